using System.Windows.Forms;

namespace mivarex {
    /// <summary>
    /// TDataGridViewCellEventArgs is used to update the column name in the DataGridView cell mouse events
    /// </summary>
    public sealed class TgrDataGridViewCellEventArgs : DataGridViewCellEventArgs {
        // ColumnName indicates the selected column
        public readonly string ColumnName = "";

        // initializes a new instance of the class TgrDataGridViewCellEventArgs
        public TgrDataGridViewCellEventArgs(int columnIndex, int rowIndex, string columnName)
            : base(columnIndex, rowIndex) {
            // This replaces the empty-string default set in the field initializer; passing null
            // leaves ColumnName null.
            ColumnName = columnName;
        }
    }
}
