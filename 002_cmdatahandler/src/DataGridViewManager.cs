using System;
using System.ComponentModel;
using System.Windows.Forms;
using mivarex;
using pelvozo;

namespace cmdatahandler
{
    /// <summary>
    /// Manages the connection for a given grid-viw with the data-modeling layer.
    /// </summary>
    public abstract class DataGridViewManager : INotifyPropertyChanged
    {
        protected static readonly string PathImages = GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_InstallDir_Images_Path; 

        /// <summary>
        /// Initializes data in the datagridview (must be implemented by inheritors)
        /// </summary>
        public abstract bool Init();

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="dgv"></param>
        protected DataGridViewManager(TgrDataGridView dgv)
        {
            DataGridView = dgv;
            // The grid keeps a reference to this manager for as long as the handler stays
            // attached; it is never detached here.
            DataGridView.PropertyChanged += DataGridView_PropertyChanged;
        }

        /// <summary>
        /// Referece of the user-grid-view
        /// </summary>
        protected volatile TgrDataGridView DataGridView;

        /// <summary>
        /// The flag lives on the grid, so setting it here changes the grid's own state.
        /// </summary>
        public bool IsEdited { get { return DataGridView.IsEdited; } set { DataGridView.IsEdited = value; } }

        public object GetCellValue(string columnName, int rowIndex = 0)
        {
            // Null when there is no grid or no column by that name. rowIndex is not range-checked
            // and defaults to the first row.
            return DataGridView == null ? null : DataGridView.Columns[columnName] != null ? DataGridView[columnName, rowIndex].Value : null;
        }

        protected void LoadData(object values_array)
        {
            // Clearing the source first makes the grid rebind even when the same object is passed
            // again.
            DataGridView.DataSource = null;
            DataGridView.DataSource = values_array;
            // Raised synchronously after binding, so handlers already see the new rows.
            RaiseLoadCompleted();
        }

        private void DataGridView_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Re-raised with this manager as sender, so listeners need not know the grid.
            RaisePropertyChanged(e.PropertyName);
        }

        #region Events
        /// <summary>
        /// Implements the System.INotifyPropertyChanged interface.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the System.INotifyPropertyChanged.PropertyChanged event.
        /// </summary>
        /// <param name="propertyName"></param>
        protected void RaisePropertyChanged(string propertyName)
        {
            // A local copy keeps a concurrent unsubscribe from nulling the handler between check
            // and call.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Raised when the initialization is completed.
        /// </summary>
        public event EventHandler LoadCompleted;

        /// <summary>
        /// Raises the cmdatahandler.DataGridViewManager.LoadCompleted event
        /// </summary>
        protected void RaiseLoadCompleted()
        {
            EventHandler handler = LoadCompleted;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// Raised when the attached file is requested to be opened.
        /// </summary>
        public event EventHandler<AttachedFileEventArgs> FileOpeningRequested;

        /// <summary>
        /// Raises the cmdatahandler.DataGridViewManager.FileOpeningRequested event
        /// </summary>
        protected void RaiseFileOpeningRequested(string fileName)
        {
            EventHandler<AttachedFileEventArgs> handler = FileOpeningRequested;
            if (handler != null)
                handler(this, new AttachedFileEventArgs(fileName));
        }
        #endregion
    }
}
