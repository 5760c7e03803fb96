using System;

namespace mivarex {
    /// <summary>
    /// Event argument for row header click events
    /// </summary>
    public sealed class RowHeaderClickEventArgs : EventArgs {
        /// <summary>
        /// Both names are stored as given and never change afterwards, because the setters are
        /// private.
        /// </summary>
        public RowHeaderClickEventArgs(string columnName, string dataPropertyName) {
            ColumnName = columnName;
            DataPropertyName = dataPropertyName;
        }

        // Indicates the name of the current column
        public string ColumnName { get; private set; }

        // Indicates the data property of the current column
        public string DataPropertyName { get; private set; }
    }
}
