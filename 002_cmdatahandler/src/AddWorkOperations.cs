/*
 * Manages a grid that lists the operations recorded for one work. Init sets up a read-only,
 * single-row-select grid with date, time, operation, print and delete columns, and attaches the
 * image-button click handler. Load reads the work's rows from tbl_operation and hands them to the
 * grid's thread, while AddRow and DeleteRow rebuild the bound list in memory and mark the manager
 * as edited. An image-button click acts on a row only when that row's Supports flag is set. It
 * then either raises an event for subscribers or, for delete, removes the row or deletes it from
 * the database and reports the result.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Data;
using System.Data.SQLite;
using mivarex;
using pelvozo;

namespace cmdatahandler
{
    public class AddWorkOperations : DataGridViewManager
    {
        public AddWorkOperations(TgrDataGridView dgv) : base(dgv) { }

        public long WorkID { get; private set; }

        #region DataGridView Operations

        /// <summary>
        /// Copies the current bound list, appends the row, clears the action flags and rebinds the
        /// grid. It returns false only when no grid is attached; the database is not touched.
        /// </summary>
        public bool AddRow(OperationRow row)
        {
            if (DataGridView == null)
            {
                return false;
            }

            SortableBindingList<OperationRow> newSource = new SortableBindingList<OperationRow>();
            if (DataGridView.DataSource != null)
            {
                SortableBindingList<OperationRow> old = (DataGridView.DataSource as SortableBindingList<OperationRow>);
                newSource = new SortableBindingList<OperationRow>(old);
            }

            newSource.Add(row);

            // Clears the flags on every row, including rows already shown, so after an add no row
            // in this grid accepts print, export or delete clicks.
            foreach (OperationRow item in newSource)
            {
                item.SupportsDeleteOperation = false;
                item.SupportsExportOperation = false;
                item.SupportsPrintOperation = false;
            }

            // Clearing DataSource first detaches the old list before the new copy is bound.
            DataGridView.DataSource = null;
            DataGridView.DataSource = newSource;

            // Tells bound listeners that the grid's contents differ from what was loaded.
            IsEdited = true;
            RaisePropertyChanged("IsEdited");

            return true;
        }

        /// <summary>
        /// Rebuilds the columns from scratch and wires the click handler. Any exception is logged
        /// and reported as false, possibly after some columns were already added.
        /// </summary>
        public override bool Init()
        {
            if (DataGridView == null)
            {
                return false;
            }

            DataGridView.ClearColumns();

            try
            {
                DataGridView.ReadOnly = true;
                DataGridView.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
                DataGridView.Selectable = true;
                DataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
                DataGridView.MultiSelect = false;
                DataGridView.AutoGenerateColumns = false;

                // The widths are fractions of a 790 total (100+100+410+90+90), so with a 17-pixel
                // scrollbar they add up to exactly 1; for example, Date is 100/790 ≈ 0.127.
                DataGridView.AddColumn("DateColumn", "Date", GlobalResHandler.GetString("IDS_DATE").ToUpperInvariant(),
                    TgrDataGridViewColumnType.DateTime, true, 100f / 790f, 100, false, true, true, null, true, new string[0]);

                DataGridView.AddColumn("TimeColumn", "Time", GlobalResHandler.GetString("IDS_TIME").ToUpperInvariant(),
                    TgrDataGridViewColumnType.TextBox, true, 100f / 790f, 100, false, true, true, null, true, new string[0]);

                // The Operation column absorbs any scrollbar wider than 17 pixels. With a 21-pixel
                // bar, the fraction becomes 406/790 and the following integer becomes 196 instead
                // of 200.
                DataGridView.AddColumn("OperationColumn", "Operation", GlobalResHandler.GetString("IDS_OPERATION").ToUpperInvariant(),
                    TgrDataGridViewColumnType.TextBox, true, (410f - (SystemInformation.VerticalScrollBarWidth - 17)) / 790f,
                    200 - (SystemInformation.VerticalScrollBarWidth - 17), false, true, true, null, true, new string[0]);

                DataGridView.AddColumn("PrintImageColumn", "PrintImage", GlobalResHandler.GetString("IDS_PRINT").ToUpperInvariant(),
                    TgrDataGridViewColumnType.ImageButton, false, 90f / 790f, 80, false, true, true, null, true, new string[0]);

                DataGridView.AddColumn("DeleteImageColumn", "DeleteImage", GlobalResHandler.GetString("IDS_DELETE").ToUpperInvariant(),
                    TgrDataGridViewColumnType.ImageButton, false, 90f / 790f, 80, false, true, true, null, true, new string[0]);

                // Each call to Init attaches the handler again, so after two calls one click runs
                // the handler twice.
                DataGridView.ImageButtonCellClick += DataGridView_ImageButtonCellClick;

                return true;
            }
            catch (Exception exc)
            {
                TraceLogger.Instance.Error("Cannot initialize 'AddWorkOperations' DGV.{0}{1}", Environment.NewLine, exc.ToString());
                return false;
            }
        }

        /// <summary>
        /// Stores the work ID and binds its operations to the grid. For an ID of 0 or less,
        /// including the default -1, no query runs and an empty list is bound. It returns false
        /// when there is no grid or when binding throws.
        /// </summary>
        public bool Load(long workID = -1)
        {
            if (DataGridView == null)
            {
                return false;
            }

            WorkID = workID;

            List<OperationRow> listSource = new List<OperationRow>();

            if (workID > 0)
            {
                using (CmSQLiteHelper sqlHelper = new CmSQLiteHelper(false))
                {
                    // The work ID goes in as a typed parameter rather than being concatenated into
                    // the SQL text.
                    SQLiteParameter paramId = commondatahandler.SQLiteHelper.GetParameter("@id_work", DbType.Int64, workID);
                    using (SQLiteDataReader sqlReader = sqlHelper.ExecuteReader("SELECT id, id_work, datetime_end, operation_reason, operation_type FROM tbl_operation WHERE id_work = @id_work;",
                        paramId))
                    {
                        while (sqlReader.Read())
                        {
                            DateTime? dtOper = null;
                            DateTime dtOut;
                            // A NULL datetime_end becomes an empty string, which fails to parse
                            // and leaves DateTimeEndValue null. Text that does parse is read with
                            // the current culture's rules.
                            if (DateTime.TryParse(sqlReader["datetime_end"].ToString(), out dtOut))
                            {
                                dtOper = dtOut;
                            }

                            // The id and id_work columns are unboxed straight to long, which
                            // matches SQLite returning integer columns as Int64; any other stored
                            // type would make the cast throw.
                            OperationRow row = new OperationRow
                            {
                                OperationID = (long)sqlReader["id"],
                                WorkID = (long)sqlReader["id_work"],
                                DateTimeEndValue = dtOper,
                                Operation = sqlReader["operation_reason"].ToString(),
                                SupportsDeleteOperation = false,
                                SupportsExportOperation = false,
                                SupportsPrintOperation = false
                            };

                            listSource.Add(row);
                        }
                    }
                }
            }

            SortableBindingList<OperationRow> sortableSource = new SortableBindingList<OperationRow>(listSource);

            try
            {
                LoadDataHandler ldh = new LoadDataHandler(LoadData);
                // Invoke runs LoadData on the thread that owns the grid and blocks until it
                // finishes, so Load can be called from a worker thread. Exceptions raised there
                // surface in the catch below.
                DataGridView.Invoke(ldh, sortableSource);

                return true;
            }
            catch (Exception exc)
            {
                TraceLogger.Instance.Error("Cannot load data to 'AddWorkOperations' DGV.{0}{1}", Environment.NewLine, exc.ToString());
                return false;
            }
        }

        #endregion DataGridView Operations

        #region Events

        /// <summary>
        /// Routes clicks on the delete, export and print image columns. In each case the row is
        /// looked up by e.RowIndex directly in the bound list, and nothing happens unless that
        /// row's matching Supports flag is set.
        /// </summary>
        private void DataGridView_ImageButtonCellClick(object sender, TgrDataGridViewCellEventArgs e)
        {
            if ((e.ColumnName != "DeleteImageColumn") && (e.ColumnName != "ExportImageColumn") && (e.ColumnName != "PrintImageColumn"))
            {
                return;
            }

            if (e.ColumnName == "DeleteImageColumn")
            {
                SortableBindingList<OperationRow> sortableSource = DataGridView.DataSource as SortableBindingList<OperationRow>;

                if (sortableSource == null)
                {
                    return;
                }

                long operationID = sortableSource[e.RowIndex].OperationID;
                long workID = sortableSource[e.RowIndex].WorkID;

                if (!sortableSource[e.RowIndex].SupportsDeleteOperation)
                {
                    return;
                }

                // Subscribers can veto the deletion by setting Cancel on the shared args object
                // before this method continues.
                DeleteOperationEventArgs eventArgs = new DeleteOperationEventArgs(operationID, workID);
                RaiseDeleteOperationCellClick(eventArgs);

                if (eventArgs.Cancel)
                {
                    return;
                }

                // Rows of operation type 2 are only removed from the grid's list. Any other type
                // is deleted from the database, related data first and then the operation itself,
                // and the grid's list is not modified on that path.
                if (sortableSource[e.RowIndex].OperationType == 2)
                {
                    DeleteRow(e.RowIndex);
                }
                else
                {
                    bool bDeleted = Common.DeleteOperationRelatedData(operationID);
                    // Both deletions always run, because the second is a separate statement.
                    // bDeleted stays true only if both succeed; for example, true followed by
                    // false gives false.
                    bDeleted &= Common.DeleteOperation(operationID);
                    RaiseOperationRowDeleted(new DeleteResultEventArgs(operationID, bDeleted));
                }
            }
            if (e.ColumnName == "ExportImageColumn")
            {
                SortableBindingList<OperationRow> sortableSource = DataGridView.DataSource as SortableBindingList<OperationRow>;

                if (sortableSource == null)
                {
                    return;
                }

                if (!sortableSource[e.RowIndex].SupportsExportOperation)
                {
                    return;
                }

                long operationID = sortableSource[e.RowIndex].OperationID;
                long workID = sortableSource[e.RowIndex].WorkID;

                // The file is extracted before the event is raised, even when no handler is
                // subscribed.
                string fileName = Common.ExtractOperationFile(workID, operationID);
                long operationType = sortableSource[e.RowIndex].OperationType;
                RaiseExportOperationCellClick(operationID, fileName, operationType);

            }
            if (e.ColumnName == "PrintImageColumn")
            {
                SortableBindingList<OperationRow> sortableSource = DataGridView.DataSource as SortableBindingList<OperationRow>;

                if (sortableSource == null)
                {
                    return;
                }

                if (!sortableSource[e.RowIndex].SupportsPrintOperation)
                {
                    return;
                }

                long operationID = sortableSource[e.RowIndex].OperationID;
                long workID = sortableSource[e.RowIndex].WorkID;

                string fileName = Common.ExtractOperationFile(workID, operationID);
                long operationType = sortableSource[e.RowIndex].OperationType;
                RaisePrintOperationCellClick(operationID, fileName, operationType);

            }
        }

        /// <summary>
        /// Removes the row in place, confirms the removal by comparing counts, and then binds a
        /// fresh copy so the grid rebuilds. It also marks the manager as edited.
        /// </summary>
        private bool DeleteRow(int index)
        {
            if (DataGridView == null)
            {
                return false;
            }

            SortableBindingList<OperationRow> oldSource = DataGridView.DataSource as SortableBindingList<OperationRow>;
            if (oldSource == null)
            {
                return false;
            }

            int oldCount = oldSource.Count;
            oldSource.RemoveAt(index);
            // An unchanged count means nothing was removed, so the grid is left as it is and false
            // is returned.
            if (oldSource.Count == oldCount)
            {
                return false;
            }

            SortableBindingList<OperationRow> newSource = new SortableBindingList<OperationRow>(oldSource);
            DataGridView.DataSource = null;
            DataGridView.DataSource = newSource;

            IsEdited = true;
            RaisePropertyChanged("IsEdited");

            return true;
        }

        public event EventHandler<DeleteOperationEventArgs> DeleteOperationCellClick;
        private void RaiseDeleteOperationCellClick(DeleteOperationEventArgs e)
        {
            if (DeleteOperationCellClick != null)
            {
                DeleteOperationCellClick(this, e);
            }
        }

        /// <summary>
        /// The export event reuses PrintOperationEventArgs and carries the same ID, file name and
        /// type as the print event.
        /// </summary>
        public event EventHandler<PrintOperationEventArgs> ExportOperationCellClick;
        private void RaiseExportOperationCellClick(long operationID, string fileName, long operationType)
        {
            if (ExportOperationCellClick != null)
            {
                ExportOperationCellClick(this, new PrintOperationEventArgs(operationID, fileName, operationType));
            }
        }

        public event EventHandler<PrintOperationEventArgs> PrintOperationCellClick;
        private void RaisePrintOperationCellClick(long operationID, string fileName, long operationType)
        {
            if (PrintOperationCellClick != null)
            {
                PrintOperationCellClick(this, new PrintOperationEventArgs(operationID, fileName, operationType));
            }
        }

        /// <summary>
        /// Reports whether a database deletion succeeded; it is raised only for operations whose
        /// type is not 2.
        /// </summary>
        public event EventHandler<DeleteResultEventArgs> OperationRowDeleted;
        private void RaiseOperationRowDeleted(DeleteResultEventArgs e)
        {
            if (OperationRowDeleted != null)
            {
                OperationRowDeleted(this, e);
            }
        }

        #endregion Events
    }
}
