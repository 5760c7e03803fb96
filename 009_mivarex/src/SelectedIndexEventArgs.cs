using System.ComponentModel;

namespace mivarex {
    /// <summary>
    /// Cancelable event argument carrying the index of a selected element
    /// </summary>
    public sealed class SelectedIndexEventArgs : CancelEventArgs {
        // initializes a new instance of the CancelEventArgs differenced by the Index property
        public SelectedIndexEventArgs(int index) {
            // Index is stored as given; nothing here checks the range, and handlers may set Cancel
            // to veto the selection.
            Index = index;
        }

        // Indicates that the index of the element selected
        public int Index { get; private set; }
    }
}
