/*
 * Lets the user enter one new operation for a work in a single editable grid row, then inserts it
 * into tbl_operation. Init creates the date, time, reason and notes columns and hooks the edit
 * events. Load(workID) stores the work id and binds one row whose reason and notes hold caption
 * text, which LoadCompleted paints grey and italic as placeholders. While the user edits,
 * CellBeginEdit restores normal styling, CellEndEdit puts the caption back into an emptied reason
 * or notes cell, and CellValidating replaces bad dates and times. Add reads row 0, strips the
 * captions and inserts the record, reporting input problems through DgvFormatException.
 */
using pelvozo;
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SQLite;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using mivarex;
using commondatahandler;

namespace cmdatahandler
{
    public class NewOperation : DataGridViewManager
    {
        /// <summary>
        /// Set once, when the type is first initialized, not on each load. The new row's end date
        /// and every date substitution in CellValidating use that same moment.
        /// </summary>
        public static readonly DateTime DefaultDate = DateTime.Now;

        public NewOperation(TgrDataGridView dgv)
            : base(dgv)
        {
        }

        /// <summary>
        /// Set by Load and written as id_work by Add, so Load must run before Add.
        /// </summary>
        public long WorkID { get; private set; }

        /// <summary>
        /// Returns true, with the new id in operationID, only when the insert affected a row. On
        /// every failure path operationID stays -1, including a missing or empty grid.
        /// </summary>
        public bool Add(long operationType, out long operationID)
        {
            operationID = -1;
            if (DataGridView == null || DataGridView.RowCount == 0)
                return false;

            DateTime? dtEnd = null;
            // A missing time falls back to 00:00, so a date alone gives midnight of that day. A
            // blank or unparsable date leaves dtEnd null.
            string tmpOpDateEnd = DataGridView["DateColumn", 0].Value != null ? DataGridView["DateColumn", 0].Value.ToString().Trim() : "";
            string tmpOpTimeEnd = DataGridView["TimeColumn", 0].Value != null ? DataGridView["TimeColumn", 0].Value.ToString().Trim() : "00:00";
            if (!string.IsNullOrEmpty(tmpOpDateEnd))
            {
                DateTime opDT;
                if (DateTime.TryParse(tmpOpDateEnd + " " + tmpOpTimeEnd, out opDT))
                    dtEnd = opDT;
            }

            DateTime? dtStart = null;
            // The start is read from the same row 0 date and time cells as the end, so both
            // columns receive the same value.
            string tmpOpDateStart = DataGridView["DateColumn", 0].Value != null ? DataGridView["DateColumn", 0].Value.ToString().Trim() : "";
            string tmpOpTimeStart = DataGridView["TimeColumn", 0].Value != null ? DataGridView["TimeColumn", 0].Value.ToString().Trim() : "00:00";
            if (!string.IsNullOrEmpty(tmpOpDateStart))
            {
                DateTime opDT;
                if (DateTime.TryParse(tmpOpDateStart + " " + tmpOpTimeStart, out opDT))
                    dtStart = opDT;
            }

            // Removing the caption turns an untouched placeholder into an empty string. The
            // caption is also removed wherever it appears inside typed text.
            string tmpOpReason = (DataGridView["ReasonColumn", 0].Value != null) ? DataGridView["ReasonColumn", 0].Value.ToString().Trim().Replace(GlobalResHandler.GetString("IDS_OPERATION_REASON_CAPTION"),"") : "";
            string tmpONotes = (DataGridView["NotesColumn", 0].Value != null) ? DataGridView["NotesColumn", 0].Value.ToString().Trim().Replace(GlobalResHandler.GetString("IDS_OPERATION_NOTES_CAPTION"),"") : "";
            // Both dates must have parsed. Otherwise the save error and the date-required text are
            // raised together as one error, and nothing is written.
            if (!dtEnd.HasValue ||  string.IsNullOrEmpty(tmpOpDateEnd) || !dtStart.HasValue || string.IsNullOrEmpty(tmpOpDateStart))
            {
                string msg = string.Format("{0}.\r\n{1}."
                                                , GlobalResHandler.GetString("IDS_OPERATION_SAVE_ERROR")
                                                , GlobalResHandler.GetString("IDS_OPERATION_DATE_REQUIRED"));

                RaiseDgvFormatException(new DgvFormatExceptionEventArgs(GlobalResHandler.GetString("IDS_ERROR"), msg, MessageType.Error));

                return false;
            }

            try
            {
                using (CmSQLiteHelper cmSQLh = new CmSQLiteHelper(false))
                {
                    // The id comes from Common and is inserted explicitly into the id column.
                    long newOperationID = Common.GetNewOperationID();

                    SQLiteParameter param_operationID = SQLiteHelper.GetParameter("@id_operation", DbType.Int64, newOperationID);
                    SQLiteParameter param_attachments = SQLiteHelper.GetParameter("@attachments", DbType.String, "");
                    SQLiteParameter param_dtend = SQLiteHelper.GetParameter("@datetime_end", DbType.DateTime, dtEnd);
                    SQLiteParameter param_dtstart = SQLiteHelper.GetParameter("@datetime_start", DbType.DateTime, dtStart);
                    SQLiteParameter param_workID = SQLiteHelper.GetParameter("@id_work", DbType.Int64, WorkID);
                    SQLiteParameter param_opnotes = SQLiteHelper.GetParameter("@notes", DbType.String, tmpONotes);
                    SQLiteParameter param_optype = SQLiteHelper.GetParameter("@operation_type", DbType.Int64, operationType);
                    SQLiteParameter param_opreason = SQLiteHelper.GetParameter("@operation_reason", DbType.String, tmpOpReason);

                    // A new operation always starts with an empty attachments string and result 0.
                    // The parameters are bound by name, so their order in the array does not
                    // matter.
                    int result = cmSQLh.ExecuteNonQuery("tbl_operation", "INSERT INTO tbl_operation (attachments, datetime_end, datetime_start, id, id_work, notes, operation_type, operation_reason, result) VALUES(@attachments, @datetime_end, @datetime_start, @id_operation, @id_work, @notes, @operation_type, @operation_reason, 0);"
                                                 , new SQLiteParameter[]{ param_operationID,
                                                                          param_attachments,
                                                                          param_dtend,
                                                                          param_dtstart,
                                                                          param_workID,
                                                                          param_opnotes,
                                                                          param_optype,
                                                                          param_opreason});
                    if (result > 0)
                        operationID = newOperationID;

                    return result > 0;
                }
            }
            catch (Exception ex)
            {
                TraceLogger.Instance.Error("Cannot add operation data (id:{0}).{1}{2}", operationID, Environment.NewLine, ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Sets up an editable grid with single-cell selection. Returns false when there is no
        /// grid, or logs and returns false when column setup throws.
        /// </summary>
        public override bool Init()
        {
            if (DataGridView == null)
                return false;

            DataGridView.ClearColumns();
            try
            {
                DataGridView.ReadOnly = false;
                DataGridView.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
                DataGridView.Selectable = true;
                DataGridView.SelectionMode = DataGridViewSelectionMode.CellSelect;
                DataGridView.MultiSelect = false;
                DataGridView.AutoGenerateColumns = false;

                // Width shares are out of 790: 100 each for date and time (0.12658228), 295 for
                // reason (0.37341774) and 295 for notes. Notes gives back whatever the scroll bar
                // is wider than 17 px. Pixel widths follow the same rule from 90, 90, 185 and 185.
                DataGridView.AddColumn("DateColumn", "Date", GlobalResHandler.GetString("IDS_DATE").ToUpperInvariant(), TgrDataGridViewColumnType.Date, false, 0.12658228f, 90);
                DataGridViewColumn column = DataGridView.Columns["DateColumn"];
                if (column != null)
                {
                    // Date cells show the current UI culture's short date pattern, which is also
                    // the first format CellValidating lists as allowed.
                    column.DefaultCellStyle.Format = CultureInfo.CurrentUICulture.DateTimeFormat.ShortDatePattern;
                }
                DataGridView.AddColumn("TimeColumn", "Time", GlobalResHandler.GetString("IDS_TIME").ToUpperInvariant(), TgrDataGridViewColumnType.Text, false, 0.12658228f, 90);
                column = DataGridView.Columns["TimeColumn"];
                if (column != null)
                {
                    column.DefaultCellStyle.Format = CultureInfo.CurrentUICulture.DateTimeFormat.ShortTimePattern;
                }
                DataGridView.AddColumn("ReasonColumn", "Reason", GlobalResHandler.GetString("IDS_OPERATION").ToUpperInvariant(), TgrDataGridViewColumnType.Text, false, 0.37341774f, 185);
                DataGridView.AddColumn("NotesColumn", "Notes", GlobalResHandler.GetString("IDS_NOTES").ToUpperInvariant(), TgrDataGridViewColumnType.Text, false, (295 - (SystemInformation.VerticalScrollBarWidth - 17)) / 790f, 185- (SystemInformation.VerticalScrollBarWidth - 17));
                // Unsubscribing first keeps one subscription of each handler across repeated Init
                // calls.
                DataGridView.CellValidating -= DataGridView_CellValidating;
                DataGridView.CellBeginEdit -= DataGridView_CellBeginEdit;
                DataGridView.CellEndEdit -= DataGridView_CellEndEdit;

                DataGridView.CellValidating += DataGridView_CellValidating;
                DataGridView.CellBeginEdit += DataGridView_CellBeginEdit;
                DataGridView.CellEndEdit += DataGridView_CellEndEdit;
                
                return true;
            }
            catch (Exception ex)
            {
                TraceLogger.Instance.Error("Cannot initialize 'NewOperation' DGV.{0}{1}", Environment.NewLine, ex.ToString());
                return false;
            }
        }
        /// <summary>
        /// Replaces the grid contents with one fresh row for workID. Returns false when there is no
        /// grid or when binding throws.
        /// </summary>
        public bool Load(long workID)
        {
            if (DataGridView == null)
                return false;

            // Hooks the placeholder styling to LoadCompleted, removing the handler first so
            // repeated loads leave a single subscription.
            LoadCompleted -= NewOperation_LoadCompleted;
            LoadCompleted += NewOperation_LoadCompleted;

            WorkID = workID;
            SortableBindingList<OperationDetailsRow> bl = new SortableBindingList<OperationDetailsRow>();
            OperationDetailsRow row = new OperationDetailsRow();
                                         
            row.WorkID = workID;
            // -1 marks a row that has no stored operation yet. Add creates the real id.
            row.OperationID = -1;
            row.DateTimeEndValue = DefaultDate;                                                                                                                                                               
            // The captions act as placeholders: Add strips them and CellEndEdit puts them back.
            row.Notes = GlobalResHandler.GetString("IDS_OPERATION_NOTES_CAPTION");
            row.Reason = GlobalResHandler.GetString("IDS_OPERATION_REASON_CAPTION");
            bl.Add(row);

            
            try
            {
                LoadDataHandler ldh = new LoadDataHandler(LoadData);
                // Control.Invoke runs LoadData on the thread that owns the grid.
                DataGridView.Invoke(ldh, bl);

                return true;
            }
            catch (Exception ex)
            {
                TraceLogger.Instance.Error("Cannot load data to 'NewOperation' DGV.{0}{1}", Environment.NewLine, ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Undoes placeholder styling on the cell about to be edited by copying font and colours
        /// from row 0's default style, so typed text looks normal.
        /// </summary>
        private void DataGridView_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            if (DataGridView == null || DataGridView.RowCount == 0)
                return;
            DataGridViewCell cell =  DataGridView[e.ColumnIndex, e.RowIndex];

            Font defaultFont = DataGridView.Rows[0].DefaultCellStyle.Font;
            Color defaultForgeColor = DataGridView.Rows[0].DefaultCellStyle.ForeColor;
            Color defaultSelectionForeColor = DataGridView.Rows[0].DefaultCellStyle.SelectionForeColor;

            // Each style property is assigned only when it differs from the row default.
            if(!Equals(cell.Style.Font, defaultFont))
                cell.Style.Font = defaultFont;
            if (!Equals(cell.Style.ForeColor, defaultForgeColor))
                cell.Style.ForeColor = defaultForgeColor;
            if (!Equals(cell.Style.SelectionForeColor, defaultSelectionForeColor))
                cell.Style.SelectionForeColor = defaultSelectionForeColor;
        }

        /// <summary>
        /// After any edit, both the reason and the notes cell of the edited row are checked, not
        /// only the edited cell.
        /// </summary>
        private void DataGridView_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if (DataGridView == null || DataGridView.RowCount == 0)
                return;

            DataGridViewColumn colReason = DataGridView.Columns["ReasonColumn"];
            DataGridViewColumn colNotes = DataGridView.Columns["NotesColumn"];
            if (colReason == null || colNotes == null)
                return;

            DataGridViewCell cell;
            cell = DataGridView["ReasonColumn", e.RowIndex];
            // A null or empty value, or one that matches the caption after trimming and ignoring
            // case, counts as blank.
            if ( cell.Value == null ||
                (cell.Value != null && 
                (string.IsNullOrEmpty(cell.Value.ToString()) || cell.Value.ToString().Trim().Equals(GlobalResHandler.GetString("IDS_OPERATION_REASON_CAPTION"), StringComparison.OrdinalIgnoreCase))))
            {
                // Blank cells get the caption back in grey 144,144,144 italic for both normal and
                // selected text, the same look LoadCompleted applies.
                cell.Value = GlobalResHandler.GetString("IDS_OPERATION_REASON_CAPTION");
                cell.Style.SelectionForeColor = Color.FromArgb(144, 144, 144);
                cell.Style.ForeColor = Color.FromArgb(144, 144, 144);
                cell.Style.Font =  new Font(DataGridView.DefaultCellStyle.Font.Name, DataGridView.DefaultCellStyle.Font.Size, FontStyle.Italic);
            }

            cell = DataGridView["NotesColumn", e.RowIndex];
            if (cell.Value == null ||
                (cell.Value != null &&
                (string.IsNullOrEmpty(cell.Value.ToString()) || cell.Value.ToString().Trim().Equals(GlobalResHandler.GetString("IDS_OPERATION_NOTES_CAPTION"), StringComparison.OrdinalIgnoreCase))))
            {
                cell.Value = GlobalResHandler.GetString("IDS_OPERATION_NOTES_CAPTION");
                cell.Style.SelectionForeColor = Color.FromArgb(144, 144, 144);
                cell.Style.ForeColor = Color.FromArgb(144, 144, 144);
                cell.Style.Font = new Font(DataGridView.DefaultCellStyle.Font.Name, DataGridView.DefaultCellStyle.Font.Size, FontStyle.Italic);
            }
        }

        /// <summary>
        /// Checks the typed date and time text. Validation is never cancelled; bad input is
        /// replaced so the edit always commits.
        /// </summary>
        private void DataGridView_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            if (DataGridView == null)
                return;

            DataGridViewColumn colReminderDate =  DataGridView.Columns["DateColumn"];
            DataGridViewColumn colReminderTime = DataGridView.Columns["TimeColumn"];

            if (colReminderDate == null || colReminderTime == null)
                return;

            DataGridViewCell cell = DataGridView[e.ColumnIndex, e.RowIndex];
            
            if (e.ColumnIndex == colReminderDate.Index)
            {
                if(cell.EditedFormattedValue == null )
                   return;
                DateTime tmpD;
                string msg;

                // Non-empty text that does not parse as a date raises a warning and is replaced
                // with DefaultDate in short date form. Empty text is replaced with DefaultDate
                // silently, so editing cannot leave the date blank.
                if (cell.EditedFormattedValue != null && 
                    !string.IsNullOrEmpty(cell.EditedFormattedValue.ToString()) && 
                    !DateTime.TryParse(cell.EditedFormattedValue.ToString(), out tmpD))
                {
                    // The allowed formats are the culture's short date pattern plus two variants
                    // with the separator swapped. For example, dd/MM/yyyy is shown as dd/MM/yyyy,
                    // dd-MM-yyyy, dd.MM.yyyy.
                    msg = string.Format("\"{0}\": {1}\r\n({2})"
                           , colReminderDate.HeaderText
                           , GlobalResHandler.GetString("IDS_INVALID_FORMAT_VALUE")
                           , GlobalResHandler.GetString("IDS_ALLOWED_FORMATS") + " " +
                             CultureInfo.CurrentUICulture.DateTimeFormat.ShortDatePattern + ", " +
                             CultureInfo.CurrentUICulture.DateTimeFormat.ShortDatePattern.Replace(CultureInfo.CurrentUICulture.DateTimeFormat.DateSeparator, "-") + ", " +
                             CultureInfo.CurrentUICulture.DateTimeFormat.ShortDatePattern.Replace(CultureInfo.CurrentUICulture.DateTimeFormat.DateSeparator, ".")
                             );

                    RaiseDgvFormatException(new DgvFormatExceptionEventArgs(GlobalResHandler.GetString("IDS_WARNING"), msg, MessageType.Warning));
                    // The replacement goes through SetValidatedCellValue so that an open editor
                    // commits DefaultDate instead of the rejected text.
                    SetValidatedCellValue(cell, DefaultDate.ToString("d"));
                
                }else if(cell.EditedFormattedValue != null &&
                    string.IsNullOrEmpty(cell.EditedFormattedValue.ToString()))

                SetValidatedCellValue(cell, DefaultDate.ToString("d")); 
                   
                return;
            }

            if (e.ColumnIndex == colReminderTime.Index)
            {
                // Empty time text is accepted as it stands, without a warning.
                if( cell.EditedFormattedValue == null  || string.IsNullOrEmpty(cell.EditedFormattedValue.ToString()) )
                    return;
                DateTime tmpT;
                
                // Any text DateTime.TryParse accepts passes, such as 14:30. Otherwise the cell is
                // cleared first and then a warning names the short time pattern.
                if(DateTime.TryParse(cell.EditedFormattedValue.ToString(), out tmpT))
                    return;
                SetValidatedCellValue(cell, "");
                string msg = string.Format("\"{0}\": {1}\r\n({2})"
                         , colReminderTime.HeaderText
                         , GlobalResHandler.GetString("IDS_INVALID_FORMAT_VALUE")
                         , GlobalResHandler.GetString("IDS_ALLOWED_FORMATS") + " " + CultureInfo.CurrentUICulture.DateTimeFormat.ShortTimePattern);

                RaiseDgvFormatException(new DgvFormatExceptionEventArgs(GlobalResHandler.GetString("IDS_WARNING"), msg, MessageType.Warning));

            }
        }

        /// <summary>
        /// Puts the value into the active editor when the cell is being edited, so the commit that
        /// follows validation pushes it instead of the typed text.
        /// </summary>
        private void SetValidatedCellValue(DataGridViewCell cell, object value)
        {
            IDataGridViewEditingControl editingControl = DataGridView.EditingControl as IDataGridViewEditingControl;
            if (editingControl != null && cell.IsInEditMode)
                editingControl.EditingControlFormattedValue = value;
            else
                cell.Value = value;
        }

        /// <summary>
        /// Paints row 0's reason and notes cells as placeholders, grey 144,144,144 and italic in
        /// the grid's default font. Does nothing when either column is missing or the grid has no
        /// rows.
        /// </summary>
        void NewOperation_LoadCompleted(object sender, EventArgs e)
        {
            DataGridViewColumn colReason = DataGridView.Columns["ReasonColumn"];
            DataGridViewColumn colNotes = DataGridView.Columns["NotesColumn"];
            if (colReason == null || colNotes == null || DataGridView.Rows.Count == 0)
                return;

            // Layout is suspended during the six style changes and resumed with a single
            // PerformLayout at the end.
            DataGridView.SuspendLayout();

            DataGridView["ReasonColumn", 0].Style.SelectionForeColor = Color.FromArgb(144, 144, 144);
            DataGridView["ReasonColumn", 0].Style.ForeColor = Color.FromArgb(144, 144, 144);
            DataGridView["ReasonColumn", 0].Style.Font = new Font(DataGridView.DefaultCellStyle.Font.Name, DataGridView.DefaultCellStyle.Font.Size, FontStyle.Italic);
            DataGridView.Invalidate();

            DataGridView["NotesColumn", 0].Style.SelectionForeColor = Color.FromArgb(144, 144, 144);
            DataGridView["NotesColumn", 0].Style.ForeColor = Color.FromArgb(144, 144, 144);
            DataGridView["NotesColumn", 0].Style.Font = new Font(DataGridView.DefaultCellStyle.Font.Name, DataGridView.DefaultCellStyle.Font.Size, FontStyle.Italic);

            DataGridView.ResumeLayout(false);
            DataGridView.PerformLayout();
        }

        /// <summary>
        /// Carries a title, a message and a message type for the save error in Add and the format
        /// warnings in CellValidating. The class shows no message itself.
        /// </summary>
        public event EventHandler<DgvFormatExceptionEventArgs> DgvFormatException;
        private void RaiseDgvFormatException(DgvFormatExceptionEventArgs e)
        {
            // Copying the delegate to a local keeps the null check and the call on the same
            // handler list, even if a subscriber is removed in between.
            EventHandler<DgvFormatExceptionEventArgs> handler = DgvFormatException;

            if (handler != null)
            {
                handler(this, e);
            }
        }
    }
}
