/*
 * Shows the files attached to an operation in a read-only grid and saves them back. The rows are a
 * SortableBindingList<AttachmentRow> bound as the grid's DataSource. AddRow and DeleteRow rebuild
 * that list, rebind it and set the inherited IsEdited flag; the image-button click handler sends
 * the delete and open columns to their actions. Init must run first, because it creates the
 * columns and hooks the click handler. Update reads the bound file names, adds each file to the
 * work's zip through Common, and stores the joined names on the operation row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Windows.Forms;
using pelvozo;
using mivarex;
using commondatahandler;

namespace cmdatahandler
{
    public class AddOperationAttachments : DataGridViewManager
    {
        public AddOperationAttachments(TgrDataGridView dgv)
            : base(dgv)
        {
        }
        /// <summary>
        /// Appends the row and rebinds the grid. Returns false only when no grid is attached. On
        /// each call every row, old and new, is marked as deletable.
        /// </summary>
        public bool AddRow(AttachmentRow row)
        {
            if (DataGridView == null)
                return false;

            // Starting empty lets the first AddRow create the list. When a list is already bound
            // it is copied, not changed in place.
            SortableBindingList<AttachmentRow> bl = new SortableBindingList<AttachmentRow>();
            if (DataGridView.DataSource != null)
            {
                SortableBindingList<AttachmentRow> tmpBL = DataGridView.DataSource as SortableBindingList<AttachmentRow>;
                bl = new SortableBindingList<AttachmentRow>(tmpBL);
            }

            bl.Add(row);
            foreach (AttachmentRow attachmentRow in bl)
            {
                attachmentRow.SupportsDeleteOperation = true;
            }
            // Setting DataSource to null before assigning the new list forces the grid to rebind
            // and redraw every row.
            DataGridView.DataSource = null;
            DataGridView.DataSource = bl;

            IsEdited = true;
            RaisePropertyChanged("IsEdited");
            
            return true;
        }
        public override bool Init()
        {
            if (DataGridView == null)
                return false;

            // Removing the handler before adding it keeps a single subscription when Init runs
            // more than once, so one click is never handled twice.
            DataGridView.ImageButtonCellClick -= DataGridView_ImageButtonCellClick; 
            DataGridView.ImageButtonCellClick += DataGridView_ImageButtonCellClick;

            DataGridView.ClearColumns();
            try
            {
                DataGridView.ReadOnly = true;
                DataGridView.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
                DataGridView.Selectable = true;
                DataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
                DataGridView.MultiSelect = false;
                DataGridView.AutoGenerateColumns = false;

                // Widths are shares of 790: 610 for the name and 90 (0.11392405) for each image
                // column. With the standard 17 px scroll bar the name gets 610/790 and 400 px. A
                // 20 px scroll bar shrinks it to 607/790 and 397 px.
                DataGridView.AddColumn("FileNameColumn", "FileName", GlobalResHandler.GetString("IDS_ATTACHMENTS").ToUpperInvariant(), TgrDataGridViewColumnType.Text, true, (610f - (SystemInformation.VerticalScrollBarWidth - 17))/ 790f,  400 - (SystemInformation.VerticalScrollBarWidth - 17), true);
                DataGridView.AddColumn("OpenFileImageColumn", "OpenFileImage", "", TgrDataGridViewColumnType.ImageButton, false, 0.11392405f, 50);
                DataGridView.AddColumn("DeleteImageColumn", "DeleteImage", GlobalResHandler.GetString("IDS_DELETE").ToUpperInvariant(), TgrDataGridViewColumnType.ImageButton, false, 0.11392405f, 50);
                return true;
            }
            catch (Exception ex)
            {
                TraceLogger.Instance.Error("Cannot initialize 'AttachedData' DGV.{0}{1}", Environment.NewLine, ex.ToString());
                return false;
            }
        }
        /// <summary>
        /// Binds an empty list through Control.Invoke, so LoadData runs on the thread that owns the
        /// grid and any rows shown before are cleared.
        /// </summary>
        public void Load()
        {
            SortableBindingList<AttachmentRow> bl = new SortableBindingList<AttachmentRow>();
            LoadDataHandler ldh = new LoadDataHandler(LoadData);
            DataGridView.Invoke(ldh, bl);
        }
        /// <summary>
        /// Returns true only when every file was added to the zip of workID and the UPDATE matched
        /// a row. Any exception is logged and gives false.
        /// </summary>
        public bool Update(long operationID, long workID)
        {
            try
            {
                List<string> attachments = GetAttachments();
                string attachmentsStr = "";
                
                for (int i = 0; i < attachments.Count; i++){
                    attachmentsStr += Path.GetFileName(attachments[i]) + ";";
                }
                attachmentsStr = attachmentsStr.TrimEnd(new []{';'});
                
                bool res = true;
                // &= does not short-circuit, so every file is still tried after a failure, but a
                // single failure leaves res false.
                for (int i = 0; i < attachments.Count; i++)
                {
                    res &= Common.AddAttachedDataToZip(workID, attachments[i]);
                }
                // If any file failed to reach the zip, the database is left untouched.
                if (!res)
                    return false;

                using(CmSQLiteHelper cmSQLh = new CmSQLiteHelper(false))
                {
                    SQLiteParameter param_operationID = SQLiteHelper.GetParameter("@id_operation", DbType.Int64, operationID);
                    SQLiteParameter param_attachments = SQLiteHelper.GetParameter("@attachments", DbType.String, attachmentsStr);
                    res = cmSQLh.ExecuteNonQuery("tbl_operation", "UPDATE tbl_operation SET attachments = @attachments WHERE id = @id_operation;"
                                                 , new SQLiteParameter[]{ param_operationID,
                                                                          param_attachments}) > 0;
                }
                return res;
            }
            catch (Exception ex)
            {
                TraceLogger.Instance.Error("Cannot update operation attachments (id:{0}).{1}{2}", operationID, Environment.NewLine, ex.ToString());
                return false;
            }
        }

        private void DataGridView_ImageButtonCellClick(object sender, TgrDataGridViewCellEventArgs e)
        {
            // Clicks are dispatched by column name. The two names differ, so one click runs at
            // most one action.
            if (e.ColumnName == "DeleteImageColumn")
                DeleteRow(e.RowIndex);

            if (e.ColumnName == "OpenFileImageColumn")
            {
                SortableBindingList<AttachmentRow> bl = DataGridView.DataSource as SortableBindingList<AttachmentRow>;

                if (bl == null)
                    return;

                long operationID = bl[e.RowIndex].OperationID;
                long workID  = bl[e.RowIndex].WorkID;
                string fileName = bl[e.RowIndex].FileName;

                // Rows that do not allow opening are ignored. Otherwise the row's stored file name
                // is raised as a file-opening request.
                if (!bl[e.RowIndex].SupportsOpenFileOperation)
                    return;               

                RaiseFileOpeningRequested(fileName);
            }

        }
        /// <summary>
        /// Removes the row at index, binds a copy of the list and marks the grid edited. Returns
        /// false when there is no grid or bound list, or when the count did not drop.
        /// </summary>
        private bool DeleteRow(int index)
        {
            if (DataGridView == null)
                return false;

            SortableBindingList<AttachmentRow> bl = DataGridView.DataSource as SortableBindingList<AttachmentRow>;
            if (bl == null)
                return false;

            int prevCount = bl.Count;
            bl.RemoveAt(index);
            if (bl.Count == prevCount)
                return false;

            SortableBindingList<AttachmentRow> tmpBL = new SortableBindingList<AttachmentRow>(bl);

            DataGridView.DataSource = null;
            DataGridView.DataSource = tmpBL;

            IsEdited = true;
            RaisePropertyChanged("IsEdited");
            
            return true;
        }
        /// <summary>
        /// Returns each bound row's FileName in list order, or an empty list when no list of the
        /// expected type is bound.
        /// </summary>
        private List<string> GetAttachments()
        {
            List<string> retVal = new List<string>();
            SortableBindingList<AttachmentRow> bl = DataGridView.DataSource as SortableBindingList<AttachmentRow>;
            if (bl == null)
                return retVal;


            for (int i = 0; i < bl.Count; i++)
            {
                retVal.Add(bl[i].FileName);
            }

            return retVal;
        }
    }
}
