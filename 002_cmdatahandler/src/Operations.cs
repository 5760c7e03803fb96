/*
 * Manages a grid that lists the operations recorded for one work item and turns clicks on it into
 * events. Init clears and rebuilds the grid's six columns and subscribes to its row and image-cell
 * events. Load then reads the operations of a given work ID from tbl_operation, shows or hides the
 * print column depending on whether any row can be printed, and hands a sortable list to LoadData
 * on the grid's thread. Image-cell clicks, double-clicks and selection are reported with the row's
 * operation ID, work ID and operation type. A delete click raises a cancellable event, deletes the
 * stored data and reports the outcome. Init must run before Load, which looks columns up by name.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Drawing;
using System.Windows.Forms;
using pelvozo;
using commondatahandler;
using mivarex;

namespace cmdatahandler
{
    public class Operations : DataGridViewManager
    {
        public Operations(TgrDataGridView dgvOperations)
            : base(dgvOperations)
        {
        }

        #region Properties

        /// <summary>
        /// Set by Load from its argument before the query runs, so it keeps the new value even when
        /// loading then fails; a negative argument leaves it unchanged.
        /// </summary>
        public long WorkID { get; private set; }

        #endregion Properties

        #region Public Methods

        /// <summary>
        /// Appends a row by binding a fresh copy of the current list; returns false only when no
        /// grid is attached.
        /// </summary>
        public bool AddRow(OperationRow row)
        {
            if (DataGridView == null)
            {
                return false;
            }

            SortableBindingList<OperationRow> rows = new SortableBindingList<OperationRow>();

            if (DataGridView.DataSource != null)
            {
                SortableBindingList<OperationRow> l = DataGridView.DataSource as SortableBindingList<OperationRow>;

                rows = new SortableBindingList<OperationRow>(l);
            }

            // Existing rows are re-flagged: delete on, export off, print only for operation types
            // 1 and 3, so for example a type-3 row can be printed and a type-2 row cannot.
            foreach (OperationRow r in rows)
            {
                r.SupportsDeleteOperation = true;
                r.SupportsExportOperation = false;
                r.SupportsPrintOperation = r.OperationType == 1 || r.OperationType == 3;
            }

            // The new row starts with every action disabled; a later AddRow call treats it as an
            // existing row and enables delete, and print for types 1 and 3.
            row.SupportsDeleteOperation = false;
            row.SupportsExportOperation = false;
            row.SupportsPrintOperation = false;

            rows.Add(row);

            // Setting null first detaches the old list so the grid rebuilds its rows from the
            // copy.
            DataGridView.DataSource = null;

            DataGridView.DataSource = rows;

            return true;
        }

        /// <summary>
        /// Resets the grid to read-only, single full-row selection, adds its columns and subscribes
        /// the three handlers below. On any exception the error is logged and false is returned;
        /// false is also returned when no grid is attached.
        /// </summary>
        public override bool Init()
        {
            if (DataGridView == null)
            {
                return false;
            }

            // Cleared outside the try, so the old columns are gone even if rebuilding them fails.
            DataGridView.ClearColumns();

            try
            {
                DataGridView.ReadOnly = true;
                DataGridView.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
                DataGridView.Selectable = true;
                DataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
                DataGridView.MultiSelect = false;
                DataGridView.AutoGenerateColumns = false;

                // Fill weights are shares of a 790-unit width: date and time 100 each, operation
                // 410 and the three image columns 60 each, which sums to 790.
                DataGridView.AddColumn("DateColumn", "Date", GlobalResHandler.GetString("IDS_DATE").ToUpperInvariant(), TgrDataGridViewColumnType.Date,
                    true, 0.12658228F, 100, false, true, true, null, true);
                DataGridView.AddColumn("TimeColumn", "Time", GlobalResHandler.GetString("IDS_TIME").ToUpperInvariant(), TgrDataGridViewColumnType.Text,
                    true, 0.12658228F, 100, false, true, true, null, true);
                // Each pixel by which the system vertical scroll bar is wider than 17 is taken
                // from the operation column: with a width of 21 its weight becomes 406/790 and its
                // minimum width 196.
                DataGridView.AddColumn("OperationColumn", "Operation", GlobalResHandler.GetString("IDS_OPERATION").ToUpperInvariant(), TgrDataGridViewColumnType.Text,
                    true,
                    (410F - (SystemInformation.VerticalScrollBarWidth - 17)) / 790F,
                    200 - (SystemInformation.VerticalScrollBarWidth - 17),
                    false, true, true, null, true);
                DataGridView.AddColumn("OpenImageColumn", "OpenImage", GlobalResHandler.GetString("IDS_SHOW").ToUpperInvariant(), TgrDataGridViewColumnType.Image,
                    false, 0.07594936F, 50, false, true, true, null, true);
                DataGridView.AddColumn("PrintImageColumn", "PrintImage", GlobalResHandler.GetString("IDS_PRINT").ToUpperInvariant(), TgrDataGridViewColumnType.Image,
                    false, 0.07594936F, 50, false, true, true, null, true);
                DataGridView.AddColumn("DeleteImageColumn", "DeleteImage", GlobalResHandler.GetString("IDS_DELETE").ToUpperInvariant(), TgrDataGridViewColumnType.Image,
                    false, 0.07594936F, 50, false, true, true, null, true);

                DataGridView.RowDoubleClick += new EventHandler<TgrDataGridViewCellEventArgs>(DataGridView_RowDoubleClick);
                DataGridView.ImageButtonCellClick += new EventHandler<TgrDataGridViewCellEventArgs>(DataGridView_ImageButtonCellClick);
                DataGridView.RowSelected += new EventHandler<TgrDataGridViewRowSelectedEventArgs>(DataGridView_RowSelected);

                return true;
            }
            catch (Exception ex)
            {
                TraceLogger.Instance.Error("Cannot initialize 'Operations' DGV.{0}{1}",
                    Environment.NewLine, ex.ToString());

                return false;
            }
        }

        /// <summary>
        /// Replaces the grid's contents with the operations of workID. Returns false when no grid
        /// is attached, when workID is negative, or when reading or binding throws, in which case
        /// the error is logged.
        /// </summary>
        public bool Load(long workID)
        {
            if (DataGridView == null)
            {
                return false;
            }
            if (workID < 0)
            {
                return false;
            }

            WorkID = workID;

            try
            {
                List<OperationRow> rows = new List<OperationRow>();
                using (CmSQLiteHelper helper = new CmSQLiteHelper(false))
                {
                    SQLiteParameter p = SQLiteHelper.GetParameter("@id_work", System.Data.DbType.Int64, workID);

                    using (SQLiteDataReader reader = helper.ExecuteReader("SELECT id, id_work, datetime_end, operation_reason, operation_type "
                        + "FROM tbl_operation WHERE id_work = @id_work;", new SQLiteParameter[] { p }))
                    {
                        // Each record becomes one row, in the order the reader returns them, since
                        // the query has no ORDER BY.
                        while (reader.Read())
                        {
                            DateTime? dateTimeEnd = null;
                            DateTime dt;
                            // datetime_end is read as text and parsed with the current culture; a
                            // NULL or unparsable value leaves the row without an end time instead
                            // of failing the load.
                            if (DateTime.TryParse(reader["datetime_end"].ToString(), out dt))
                            {
                                dateTimeEnd = dt;
                            }

                            long? operationType = null;
                            long tmp;
                            // A NULL or non-numeric operation_type becomes 0, which does not
                            // enable printing.
                            if (long.TryParse(reader["operation_type"].ToString(), out tmp))
                            {
                                operationType = tmp;
                            }

                            long iOperationType = operationType != null ? operationType.Value : 0;

                            // id is unboxed directly as long, so a value stored with another type
                            // throws and the whole load is abandoned through the catch.
                            rows.Add(new OperationRow()
                            {
                                OperationID = (long)reader["id"],
                                WorkID = workID,
                                Operation = reader["operation_reason"].ToString(),
                                OperationType = iOperationType,
                                DateTimeEndValue = dateTimeEnd,
                                SupportsDeleteOperation = true,
                                SupportsExportOperation = false,
                                SupportsPrintOperation = iOperationType == 1 || iOperationType == 3
                            });
                        }
                    }
                }

                // Invoke runs the column changes on the thread that owns the grid, so Load can be
                // called from a worker thread.
                DataGridView.Invoke((MethodInvoker)delegate
                {
                // With no printable row, including an empty result, the print column is removed
                // and its 60 units are shared out: operation grows by 30 to 440, open and delete
                // by 15 each to 75 (0.0949 is 75/790), with minimum widths 230, 65 and 65.
                if (rows.Find(x => { return x.SupportsPrintOperation; }) == null)
                {
                    if (DataGridView.Columns.Contains("PrintImageColumn"))
                    {
                        DataGridView.Columns.Remove("PrintImageColumn");
                    }

                    DataGridView.Columns["OperationColumn"].FillWeight = (440 - (SystemInformation.VerticalScrollBarWidth - 17)) / 790F;
                    DataGridView.Columns["OperationColumn"].MinimumWidth = 230 - (SystemInformation.VerticalScrollBarWidth - 17);
                    DataGridView.Columns["OpenImageColumn"].FillWeight = 0.094936706F;
                    DataGridView.Columns["OpenImageColumn"].MinimumWidth = 65;
                    DataGridView.Columns["DeleteImageColumn"].FillWeight = 0.094936706F;
                    DataGridView.Columns["DeleteImageColumn"].MinimumWidth = 65;
                }
                else
                {
                    // When rows can be printed and an earlier Load removed the column, it is
                    // re-added at display index 4, between open and delete, and the Init widths
                    // are restored; if it is already present the widths are left as they are.
                    if (!DataGridView.Columns.Contains("PrintImageColumn"))
                    {
                        DataGridView.AddColumn("PrintImageColumn", "PrintImage", GlobalResHandler.GetString("IDS_PRINT").ToUpperInvariant(), TgrDataGridViewColumnType.Image,
                            false, 0.07594936F, 50, false, true, true, null, true);
                        DataGridView.Columns["PrintImageColumn"].DisplayIndex = 4;

                        DataGridView.Columns["OperationColumn"].FillWeight = (410 - (SystemInformation.VerticalScrollBarWidth - 17)) / 790F;
                        DataGridView.Columns["OperationColumn"].MinimumWidth = 200 - (SystemInformation.VerticalScrollBarWidth - 17);
                        DataGridView.Columns["OpenImageColumn"].FillWeight = 0.07594936F;
                        DataGridView.Columns["OpenImageColumn"].MinimumWidth = 50;
                        DataGridView.Columns["DeleteImageColumn"].FillWeight = 0.07594936F;
                        DataGridView.Columns["DeleteImageColumn"].MinimumWidth = 50;
                    }
                }
                });

                // LoadData receives the list through Invoke, so binding also happens on the grid's
                // thread.
                SortableBindingList<OperationRow> sbl = new SortableBindingList<OperationRow>(rows);

                LoadDataHandler ldh = new LoadDataHandler(LoadData);
                DataGridView.Invoke(ldh, new Object[] { sbl });

                return true;
            }
            catch (Exception ex)
            {
                TraceLogger.Instance.Error("Cannot load data to 'Operations' DGV.{0}{1}",
                    Environment.NewLine, ex.ToString());

                return false;
            }
        }

        #endregion Public Methods

        #region DataGridView Events

        /// <summary>
        /// Dispatches a click on an image cell by column name; e.RowIndex indexes the bound list,
        /// and clicks are ignored when the grid is not bound to a list of OperationRow.
        /// </summary>
        private void DataGridView_ImageButtonCellClick(object sender, TgrDataGridViewCellEventArgs e)
        {
            if (e.ColumnName == "PrintImageColumn")
            {
                SortableBindingList<OperationRow> sbl = DataGridView.DataSource as SortableBindingList<OperationRow>;
                if (sbl == null)
                {
                    return;
                }

                // Rows flagged as not printable do not raise the print event.
                if (!sbl[e.RowIndex].SupportsPrintOperation)
                {
                    return;
                }

                long operationID = sbl[e.RowIndex].OperationID;
                long workID = sbl[e.RowIndex].WorkID;
                // The file name passed to listeners is whatever Common.ExtractOperationFile
                // returns for this work and operation pair.
                string fileName = Common.ExtractOperationFile(workID, operationID);
                long operationType = sbl[e.RowIndex].OperationType;

                RaisePrintOperationCellClick(operationID, fileName, operationType);
            }
            // Handled like print, but gated on SupportsExportOperation and raised as
            // ExportOperationCellClick.
            if (e.ColumnName == "ExportImageColumn")
            {
                SortableBindingList<OperationRow> sbl = DataGridView.DataSource as SortableBindingList<OperationRow>;
                if (sbl == null)
                {
                    return;
                }

                if (!sbl[e.RowIndex].SupportsExportOperation)
                {
                    return;
                }

                long operationID = sbl[e.RowIndex].OperationID;
                long workID = sbl[e.RowIndex].WorkID;
                string fileName = Common.ExtractOperationFile(workID, operationID);
                long operationType = sbl[e.RowIndex].OperationType;
                RaiseExportOperationCellClick(operationID, fileName, operationType);
            }
            if (e.ColumnName == "DeleteImageColumn")
            {
                SortableBindingList<OperationRow> sbl = DataGridView.DataSource as SortableBindingList<OperationRow>;
                if (sbl == null)
                {
                    return;
                }

                long operationID = sbl[e.RowIndex].OperationID;
                long workID = sbl[e.RowIndex].WorkID;

                if (!sbl[e.RowIndex].SupportsDeleteOperation)
                {
                    return;
                }

                // Listeners can set Cancel to stop the deletion before anything is removed.
                DeleteOperationEventArgs args = new DeleteOperationEventArgs(operationID, workID);
                RaiseDeleteOperationCellClick(args);

                if (args.Cancel)
                {
                    return;
                }

                // Related data is deleted before the operation itself, and both calls run even if
                // the first fails; b is true only when both report success.
                bool b = Common.DeleteOperationRelatedData(operationID);
                b &= Common.DeleteOperation(operationID);

                // The grid is not changed here; listeners of OperationRowDeleted receive the
                // combined result and the IDs.
                DeleteOperationResultEventArgs resArgs = new DeleteOperationResultEventArgs(operationID, workID, b);
                RaiseOperationRowDeleted(resArgs);
            }
            // Opening by the image cell raises the same event as a row double-click.
            if (e.ColumnName == "OpenImageColumn")
            {
                SortableBindingList<OperationRow> sbl = DataGridView.DataSource as SortableBindingList<OperationRow>;
                if (sbl == null)
                {
                    return;
                }

                long opID = sbl[e.RowIndex].OperationID;
                long wID = sbl[e.RowIndex].WorkID;
                long opType = sbl[e.RowIndex].OperationType;

                RaiseOperationRowDoubleClick(opID, wID, opType);
            }
        }

        /// <summary>
        /// Looks the row up in the sender's bound list and reports it through
        /// OperationRowDoubleClick; non-grid senders, unbound grids and null rows are ignored.
        /// </summary>
        private void DataGridView_RowDoubleClick(object sender, TgrDataGridViewCellEventArgs e)
        {
            TgrDataGridView dgv = sender as TgrDataGridView;
            if (dgv == null)
            {
                return;
            }

            SortableBindingList<OperationRow> sbl = dgv.DataSource as SortableBindingList<OperationRow>;
            if (sbl == null)
            {
                return;
            }

            OperationRow row = sbl[e.RowIndex];
            if (row == null)
            {
                return;
            }

            RaiseOperationRowDoubleClick(row.OperationID, row.WorkID, row.OperationType);
        }

        /// <summary>
        /// Reports the selected row's IDs and type through RowSelected, reading them from a copy of
        /// the bound list at e.SelectedRowIndex.
        /// </summary>
        private void DataGridView_RowSelected(object sender, TgrDataGridViewRowSelectedEventArgs e)
        {
            SortableBindingList<OperationRow> rows = new SortableBindingList<OperationRow>();

            if (DataGridView.DataSource != null)
            {
                SortableBindingList<OperationRow> l = DataGridView.DataSource as SortableBindingList<OperationRow>;

                rows = new SortableBindingList<OperationRow>(l);
            }

            RaiseRowSelected(rows[e.SelectedRowIndex].OperationID, rows[e.SelectedRowIndex].WorkID,
                rows[e.SelectedRowIndex].OperationType);
        }

        #endregion DataGridView Events

        #region Events

        /// <summary>
        /// Raised before a delete; handlers decide through Cancel whether the operation and its
        /// related data are deleted.
        /// </summary>
        public event EventHandler<DeleteOperationEventArgs> DeleteOperationCellClick;

        /// <summary>
        /// The delegate is copied to a local first so that a handler removed after the null check
        /// cannot cause a null call; the other Raise methods follow the same pattern.
        /// </summary>
        private void RaiseDeleteOperationCellClick(DeleteOperationEventArgs e)
        {
            EventHandler<DeleteOperationEventArgs> handler = DeleteOperationCellClick;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Uses the same argument type as the print event.
        /// </summary>
        public event EventHandler<PrintOperationEventArgs> ExportOperationCellClick;

        private void RaiseExportOperationCellClick(long operationID, string fileName,
            long operationType)
        {
            EventHandler<PrintOperationEventArgs> handler = ExportOperationCellClick;
            if (handler != null)
            {
                handler(this, new PrintOperationEventArgs(operationID, fileName, operationType));
            }
        }

        public event EventHandler<PrintOperationEventArgs> PrintOperationCellClick;

        private void RaisePrintOperationCellClick(long operationID, string fileName,
            long operationType)
        {
            EventHandler<PrintOperationEventArgs> handler = PrintOperationCellClick;
            if (handler != null)
            {
                handler(this, new PrintOperationEventArgs(operationID, fileName, operationType));
            }
        }

        /// <summary>
        /// Raised after a delete was attempted, carrying whether both deletions succeeded.
        /// </summary>
        public event EventHandler<DeleteOperationResultEventArgs> OperationRowDeleted;

        protected virtual void RaiseOperationRowDeleted(DeleteOperationResultEventArgs e)
        {
            EventHandler<DeleteOperationResultEventArgs> handler = OperationRowDeleted;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Raised both by a row double-click and by a click in the open image column.
        /// </summary>
        public event EventHandler<OperationRowSelectedEventArgs> OperationRowDoubleClick;

        protected virtual void RaiseOperationRowDoubleClick(long operationID, long workID,
            long operationType)
        {
            EventHandler<OperationRowSelectedEventArgs> handler = OperationRowDoubleClick;
            if (handler != null)
            {
                handler(this, new OperationRowSelectedEventArgs(operationID, workID, operationType));
            }
        }

        public event EventHandler<OperationRowSelectedEventArgs> RowSelected;

        protected void RaiseRowSelected(long operationID, long workID, long operationType)
        {
            EventHandler<OperationRowSelectedEventArgs> handler = RowSelected;
            if (handler != null)
            {
                handler(this, new OperationRowSelectedEventArgs(operationID, workID, operationType));
            }
        }

        #endregion Events
    }
}
