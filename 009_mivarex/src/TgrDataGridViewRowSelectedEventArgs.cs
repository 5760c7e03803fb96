using System;

namespace mivarex {
    /// <summary>
    /// RowSelectedEventArgs is used to update the selected row index in the DataGridView cell mouse events
    /// </summary>
    public class TgrDataGridViewRowSelectedEventArgs : EventArgs {
        // initializes a new instance of the class TgrDataGridViewRowSelectedEventArgs
        public TgrDataGridViewRowSelectedEventArgs(int rowIndex) {
            // The setter is protected, so only derived argument classes can change the index after
            // construction.
            SelectedRowIndex = rowIndex;
        }

        // the index of the selected row
        public int SelectedRowIndex { get; protected set; }
    }
}
