/*
 * Drives a one-row editable grid where the user enters a new work entry's date, mileage, operator,
 * status and notes, then writes that entry to SQLite. Init builds the five columns and hooks the
 * edit handlers, Load binds a single placeholder row, and Add reads that row back, inserts it into
 * tbl_work and links it to a customer and vehicle in v_c_w. While empty, the notes cell shows a
 * gray italic caption: LoadCompleted and CellEndEdit apply it, CellBeginEdit clears its styling,
 * and Add strips the caption text before saving. Format problems go to listeners through the
 * DgvFormatException event instead of blocking the edit.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SQLite;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using commondatahandler;
using pelvozo;
using mivarex;

namespace cmdatahandler
{
   #region [ - CLASS: AddWorkDetails1 - ]
   public class AddWorkDetails1 : DataGridViewManager
   {
      /// <summary>
      /// Evaluated once, when the type is first initialized, so every row built by Load gets that
      /// day's date in the current culture's short format, even if the application keeps running
      /// into a later day.
      /// </summary>
      public static readonly string DefaultDate = DateTime.Now.ToShortDateString();

      #region [ - EVENTS - ]
      /// <summary>
      /// Carries a title, message and severity when Add finds no usable date or when a date or
      /// mileage cell fails to parse during validation; with no listener attached nothing happens.
      /// </summary>
      public event EventHandler<DgvFormatExceptionEventArgs> DgvFormatException;
      #endregion

      #region [ - CONSTRUCTORS - ]
      public AddWorkDetails1(TgrDataGridView dgv)
         : base(dgv)
      {
      }
      #endregion
      #region [ - PROPERTIES - ]
      /// <summary>
      /// Holds the id of the last entry that Add saved with both writes changing a row; a failed
      /// Add leaves the previous value in place.
      /// </summary>
      public Int64 WorkID { get; private set; }
      #endregion
      #region [ - FUNCTION: Add - ]
      /// <summary>
      /// Add work data
      /// </summary>
      /// <param name="vehicleID"></param>
      /// <param name="customerID"></param>
      /// <param name="workid"></param>
      /// <returns></returns>
      public bool Add(Int64 vehicleID, Int64 customerID, out Int64 workid)
      {
         // Only row 0 is read. -1 means no id has been issued yet, but once Common.GetNewWorkID
         // has run, the out value keeps the new id even if a later step fails and Add returns
         // false.
         workid = -1;
         // An unbound or empty grid has nothing to save.
         if (DataGridView == null || DataGridView.RowCount == 0) return false;

         // date
         Nullable<DateTime> date = new Nullable<DateTime>();
         // A null cell becomes an empty string, so the checks below treat missing and blank text
         // alike.
         string dateStr = (GetCellValue("DateColumn", 0) == null ? "" : GetCellValue("DateColumn", 0).ToString().Trim());
         DateTime dateTmp;
         // The text is parsed with DateTime.TryParse in the current culture, so a day past the end
         // of its month is rejected like any other bad text.
         if (!string.IsNullOrEmpty(dateStr) && DateTime.TryParse(dateStr, out dateTmp)) date = dateTmp;
         // The date is the only required field: blank or unparsable text raises an Error-level
         // DgvFormatException and returns before anything is written.
         if (date == null || string.IsNullOrEmpty(dateStr))
         {
            // error: date is required
            string message = (GlobalResHandler.GetString("IDS_WORK_SAVE_ERROR") + ".\r\n" + GlobalResHandler.GetString("IDS_WORK_DATE_REQUIRED") + ".");
            RaiseDgvFormatException(new DgvFormatExceptionEventArgs(GlobalResHandler.GetString("IDS_ERROR"), message, MessageType.Error));
            return false;
         }

         // mileage
         Nullable<Int64> mileage = 0;
         string mileageStr = (GetCellValue("MileageColumn", 0) == null ? "" : GetCellValue("MileageColumn", 0).ToString().Trim());
         Int64 mileageTmp;
         // Mileage falls back to 0 when blank or not a whole Int64, so "12a" and "1.5" both save
         // as 0.
         if (!string.IsNullOrEmpty(mileageStr) && Int64.TryParse(mileageStr, out mileageTmp)) mileage = mileageTmp;

         // operator
         string @operator = (GetCellValue("OperatorColumn", 0) == null ? "" : GetCellValue("OperatorColumn", 0).ToString().Trim());

         // status
         Nullable<Int64> status = 1;   // open
         string statusStr = (GetCellValue("StatusColumn", 0) == null ? "" : GetCellValue("StatusColumn", 0).ToString().Trim());
         // The cell holds one of the two localized choice strings: the open text gives 1, the
         // closed text gives 2, and any other value keeps the default 1.
         if (!string.IsNullOrEmpty(statusStr))
         {
            if (statusStr == GlobalResHandler.GetString("IDS_OPEN")) status = 1;      // open
            if (statusStr == GlobalResHandler.GetString("IDS_CLOSED")) status = 2;    // closed
         }

         // notes
         string notes = (GetCellValue("NotesColumn", 0) == null ? "" : GetCellValue("NotesColumn", 0).ToString().Trim().Replace(GlobalResHandler.GetString("IDS_WORK_NOTES_CAPTION"), ""));

         #region [ - save to db - ]
         // The notes caption has already been removed with Replace, so an untouched placeholder
         // saves as an empty string. Any exception while opening the helper or running the SQL is
         // logged with the current workid and turned into false.
         try
         {
            // The helper is disposed when the block ends, whether by return or by exception.
            using(CmSQLiteHelper helper = new CmSQLiteHelper(false))
            {
               // v_c_w
               SQLiteParameter parIdCustomerVCW = SQLiteHelper.GetParameter("@id_customer", DbType.Int64, customerID);
               // Both lookup parameters are reused in the v_c_w write further down.
               SQLiteParameter parIdVehicleVCW = SQLiteHelper.GetParameter("@id_vehicle", DbType.Int64, vehicleID);

               // Reads the work currently linked to this customer and vehicle pair before the new
               // work row exists; the result picks the v_c_w statement below.
               object wID = helper.ExecuteScalar("SELECT id_work FROM v_c_w WHERE id_customer = @id_customer AND id_vehicle = @id_vehicle;", new SQLiteParameter[]{
                  parIdCustomerVCW, 
                  parIdVehicleVCW
               });

               // work details
               workid = Common.GetNewWorkID();
               // The id comes from Common.GetNewWorkID rather than from SQLite, so the same value
               // can go to both tables as @id_work.
               SQLiteParameter parID = SQLiteHelper.GetParameter("@id_work", DbType.Int64, workid);
               SQLiteParameter parKm = SQLiteHelper.GetParameter("@km", DbType.Int64, mileage);
               SQLiteParameter parNotes = SQLiteHelper.GetParameter("@notes", DbType.String, notes);
               SQLiteParameter parOperator = SQLiteHelper.GetParameter("@operator", DbType.String, @operator);
               // date is never null here, because the guard above has already returned in that
               // case.
               SQLiteParameter parRegistrationDate = SQLiteHelper.GetParameter("@registration_date", DbType.DateTime, date);
               SQLiteParameter parStatus = SQLiteHelper.GetParameter("@status", DbType.Int64, status);
               // The reason starts empty; AddWorkDetails2.Update can later set it on the row with
               // this id.
               SQLiteParameter parWorkReason = SQLiteHelper.GetParameter("@work_reason", DbType.String, "");

               // A zero count here makes Add return false, even though the v_c_w write below still
               // runs.
               int affectedRowsWork = helper.ExecuteNonQuery("tbl_work", @"INSERT INTO tbl_work (id, km, notes, operator, registration_date, status, work_reason) 
                                                                   VALUES (@id_work, @km, @notes, @operator, @registration_date, @status, @work_reason);", new SQLiteParameter[]{
                  parID, 
                  parKm, 
                  parNotes, 
                  parOperator, 
                  parRegistrationDate, 
                  parStatus, 
                  parWorkReason
               });


               // v_c_w
               Int64 vcwID = Common.GetNewVCWID();
               // A fresh v_c_w id is taken on every call, but only the INSERT statement refers to
               // it.
               SQLiteParameter parIdVCW = SQLiteHelper.GetParameter("@id_v_c_w", DbType.Int64, vcwID);
               // Newly inserted links are stored as not archived.
               SQLiteParameter parArchived = SQLiteHelper.GetParameter("@archived", DbType.Boolean, false);

               // A DBNull lookup result selects the UPDATE of the existing customer and vehicle
               // row; any other result selects the INSERT of a new link row.
               string vcwQuery = (wID == DBNull.Value ?
                                 "UPDATE v_c_w SET id_work = @id_work WHERE id_customer = @id_customer AND id_vehicle = @id_vehicle;" :
                                 "INSERT INTO v_c_w (archived, id, id_customer, id_vehicle, id_work) VALUES (@archived, @id_v_c_w, @id_customer, @id_vehicle, @id_work);");

               // All five parameters are passed to whichever statement was chosen; the UPDATE
               // names three of them.
               int affectedRowsVCW = helper.ExecuteNonQuery("v_c_w", vcwQuery, new SQLiteParameter[] {
                  parIdVCW, 
                  parIdCustomerVCW, 
                  parIdVehicleVCW, 
                  parID, 
                  parArchived
               });

               // WorkID moves only when both writes changed a row, so it names only entries whose
               // link was also written.
               if (affectedRowsWork > 0 && affectedRowsVCW > 0) WorkID = workid;

               return (affectedRowsWork > 0 && affectedRowsVCW > 0);
            }
         }
         catch(Exception ex)
         {
            TraceLogger.Instance.Error(String.Format("Cannot add work data (id:{0}).{1}{2}", workid, Environment.NewLine, ex.ToString()));
            return false;
         }
         #endregion
      }
      #endregion
      #region [ - FUNCTION: Init - ]
      /// <summary>
      /// Rebuilds the columns on each call and wires the edit handlers; returns false for a missing
      /// grid or an exception inside the try.
      /// </summary>
      public override bool Init()
      {
         if (DataGridView == null) return false;

         // Clearing first lets Init run again without doubling the columns; this call sits outside
         // the try, so an exception here is not caught.
         DataGridView.ClearColumns();

         try
         {
            DataGridView.ReadOnly = false;
            // Editing starts on a keystroke or F2, one cell at a time, so each cell is validated
            // and restyled on its own.
            DataGridView.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
            DataGridView.Selectable = true;
            DataGridView.SelectionMode = DataGridViewSelectionMode.CellSelect;
            DataGridView.MultiSelect = false;
            // With auto-generation off, only the columns added below appear, whatever properties
            // the bound rows have.
            DataGridView.AutoGenerateColumns = false;

            // Each size is passed as a share of 790 plus a fixed figure: 100/790 is about 12.7
            // percent of the width.
            DataGridView.AddColumn("DateColumn", 
                                   "Date", 
                                   GlobalResHandler.GetString("IDS_DATE").ToUpperInvariant(), 
                                   TgrDataGridViewColumnType.DateTime, 
                                   false, 
                                   100.0f / 790.0f, 90, 
                                   false, 
                                   true, 
                                   true);

            DataGridView.AddColumn("MileageColumn", 
                                   "Mileage", 
                                   GlobalResHandler.GetString("IDS_MILEAGE").ToUpperInvariant(), 
                                   TgrDataGridViewColumnType.Integer, 
                                   false, 
                                   100.0f / 790.0f, 90, 
                                   false, 
                                   true, 
                                   true);

            DataGridView.AddColumn("OperatorColumn", 
                                   "Operator", 
                                   GlobalResHandler.GetString("IDS_OPERATOR").ToUpperInvariant(),
                                   TgrDataGridViewColumnType.Integer, 
                                   false, 
                                   100.0f / 790.0f, 90, 
                                   false, 
                                   true, 
                                   true);

            // A choice column limited to the localized open and closed strings, which Add maps
            // back to 1 and 2.
            DataGridView.AddColumn("StatusColumn", 
                                   "Status", 
                                   GlobalResHandler.GetString("IDS_STATUS").ToUpperInvariant(), 
                                   TgrDataGridViewColumnType.Choice, 
                                   false, 
                                   80.0f / 790.0f, 80, 
                                   false, 
                                   true, 
                                   true, 
                                   null, 
                                   true,
                                   GlobalResHandler.GetString("IDS_OPEN"),
                                   GlobalResHandler.GetString("IDS_CLOSED"));

            // Notes takes the remaining share, reduced by how far the system vertical scrollbar
            // exceeds 17 pixels: a 17-pixel bar gives 410/790 and 200, a 21-pixel bar 406/790 and
            // 196.
            DataGridView.AddColumn("NotesColumn", 
                                   "Notes", 
                                   GlobalResHandler.GetString("IDS_NOTES").ToUpperInvariant(), 
                                   TgrDataGridViewColumnType.Integer, 
                                   false, 
                                   (410.0f - (SystemInformation.VerticalScrollBarWidth - 17)) / 790.0f, 200 - (SystemInformation.VerticalScrollBarWidth - 17), 
                                   false, 
                                   true, 
                                   true);

            // Removing each handler before adding it keeps a repeated Init from attaching it
            // twice, which would raise every validation warning twice.
            DataGridView.CellValidating -= DataGridView_CellValidating;
            DataGridView.CellBeginEdit -= DataGridView_CellBeginEdit;
            DataGridView.CellEndEdit -= DataGridView_CellEndEdit;

            DataGridView.CellValidating += DataGridView_CellValidating;
            DataGridView.CellBeginEdit += DataGridView_CellBeginEdit;
            DataGridView.CellEndEdit += DataGridView_CellEndEdit;

            return true;
         }
         catch(Exception ex)
         {
            TraceLogger.Instance.Error(String.Format("Cannot delete 'AddWorkDetails1' DGV.{0}{1}", Environment.NewLine, ex.ToString()));
            return false;
         }
      }
      #endregion
      #region [ - FUNCTION: Load - ]
      /// <summary>
      /// Binds one fresh placeholder row and marshals the bind onto the grid's thread.
      /// </summary>
      public bool Load()
      {
         if (DataGridView == null) return false;

         // Same remove-then-add pattern as Init, so the notes styling runs once per load however
         // often Load is called.
         LoadCompleted -= AddWorkDetails1_LoadCompleted;
         LoadCompleted += AddWorkDetails1_LoadCompleted;

         SortableBindingList<WorkDetails1Row> workDetails = new SortableBindingList<WorkDetails1Row>();

         WorkDetails1Row wDetails1Row = new WorkDetails1Row();

         // -1 marks the row as not yet saved; Update writes the real id in its place.
         wDetails1Row.IdWork = -1;
         wDetails1Row.Date = DefaultDate;
         wDetails1Row.Mileage = "";
         wDetails1Row.Operator = "";
         wDetails1Row.Status = GlobalResHandler.GetString("IDS_OPEN");
         // The caption fills notes as a prompt; LoadCompleted grays it and Add strips it before
         // saving.
         wDetails1Row.Notes = GlobalResHandler.GetString("IDS_WORK_NOTES_CAPTION");

         workDetails.Add(wDetails1Row);

         try
         {
            LoadDataHandler handler = new LoadDataHandler(this.LoadData);
            // Control.Invoke runs LoadData on the thread that owns the grid and waits for it to
            // finish, so Load can be called from a worker thread; an exception thrown inside
            // LoadData comes back through Invoke and is logged below.
            DataGridView.Invoke(handler, new object[] { workDetails });

            return true;
         }
         catch(Exception ex)
         {
            TraceLogger.Instance.Error(String.Format("Cannot load data to 'AddWorkDetails1' DGV.{0}{1}", Environment.NewLine, ex.ToString()));
            return false;
         }
      }
      /// <summary>
      /// Update the ID of the loaded work
      /// </summary>
      /// <param name="workID"></param>
      public void Update(Int64 workID)
      {
         // Only a grid bound to a WorkDetails1Row list of exactly one row is updated; anything
         // else returns silently. There is no try block here, so an Invoke failure reaches the
         // caller.
         SortableBindingList<WorkDetails1Row> workDetails = DataGridView.DataSource as SortableBindingList<WorkDetails1Row>;
         if (workDetails == null || workDetails.Count != 1) return;

         // The id is set on the first row of a list built from the bound one, and that list is
         // bound again so the grid redraws it.
         SortableBindingList<WorkDetails1Row> updateData = new SortableBindingList<WorkDetails1Row>(workDetails);
         updateData[0].IdWork = workID;

         LoadDataHandler handler = new LoadDataHandler(this.LoadData);
         DataGridView.Invoke(handler, new object[] { updateData });
      }
      #endregion

      #region [ - METHOD: AddWorkDetails1_LoadCompleted - ]
      /// <summary>
      /// Runs after each load and gives row 0's notes cell the placeholder look: gray 144,144,144
      /// text, also when selected, in the grid's default font made italic.
      /// </summary>
      private void AddWorkDetails1_LoadCompleted(object sender, EventArgs e)
      {
         DataGridViewColumn notesColumn = DataGridView.Columns["NotesColumn"];
         if (notesColumn == null || DataGridView.Rows.Count == 0) return;

         // Layout is suspended during the three style changes, resumed without an immediate pass,
         // then performed once.
         DataGridView.SuspendLayout();
         DataGridView["NotesColumn", 0].Style.SelectionForeColor = Color.FromArgb(144, 144, 144);
         DataGridView["NotesColumn", 0].Style.ForeColor = Color.FromArgb(144, 144, 144);
         DataGridView["NotesColumn", 0].Style.Font = new Font(DataGridView.DefaultCellStyle.Font.Name, DataGridView.DefaultCellStyle.Font.Size, FontStyle.Italic);
         DataGridView.ResumeLayout(false);
         DataGridView.PerformLayout();
      }
      #endregion
      #region [ - METHOD: DataGridView_CellBeginEdit - ]
      /// <summary>
      /// Before a cell enters edit mode, its own style is reset to row 0's default font and colors,
      /// so text typed over the placeholder looks normal; row 0 is the reference because the grid
      /// holds one row.
      /// </summary>
      private void DataGridView_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
      {
         if (DataGridView == null || DataGridView.RowCount == 0) return;

         DataGridViewCell placeholderCell = DataGridView[e.ColumnIndex, e.RowIndex];

         Font defaultFont = DataGridView.Rows[0].DefaultCellStyle.Font;
         Color defaultForecolor = DataGridView.Rows[0].DefaultCellStyle.ForeColor;
         Color defaultSelectionForeColor = DataGridView.Rows[0].DefaultCellStyle.SelectionForeColor;

         // Each property is assigned only when it differs from the default.
         if (!Object.Equals(placeholderCell.Style.Font, defaultFont)) placeholderCell.Style.Font = defaultFont;
         if (!Object.Equals(placeholderCell.Style.ForeColor, defaultForecolor)) placeholderCell.Style.ForeColor = defaultForecolor;
         if (!Object.Equals(placeholderCell.Style.SelectionForeColor, defaultSelectionForeColor)) placeholderCell.Style.SelectionForeColor = defaultSelectionForeColor;
      }
      #endregion
      #region [ - METHOD: DataGridView_CellEndEdit - ]
      /// <summary>
      /// After any cell edit ends, the notes cell of that row is checked: if it is null, empty, or
      /// just the caption (trimmed, case-insensitive), the caption and gray italic style are
      /// restored; typed notes are left as they are.
      /// </summary>
      private void DataGridView_CellEndEdit(object sender, DataGridViewCellEventArgs e)
      {
         if (DataGridView == null || DataGridView.RowCount == 0) return;
         DataGridViewColumn notesColumn = DataGridView.Columns["NotesColumn"];
         if (notesColumn == null) return;

         DataGridViewCell cellNotes = DataGridView[notesColumn.Name, e.RowIndex];

         if (!(cellNotes.Value == null || string.IsNullOrEmpty(cellNotes.Value.ToString()) ||
             cellNotes.Value.ToString().Trim().Equals(GlobalResHandler.GetString("IDS_WORK_NOTES_CAPTION"), StringComparison.OrdinalIgnoreCase))) return;

         cellNotes.Value = GlobalResHandler.GetString("IDS_WORK_NOTES_CAPTION");
         cellNotes.Style.SelectionForeColor = Color.FromArgb(144, 144, 144);
         cellNotes.Style.ForeColor = Color.FromArgb(144, 144, 144);
         cellNotes.Style.Font = new Font(DataGridView.DefaultCellStyle.Font.Name, DataGridView.DefaultCellStyle.Font.Size, FontStyle.Italic);

      }
      #endregion
      #region [ - METHOD: DataGridView_CellValidating - ]
      /// <summary>
      /// Only warns: e.Cancel is never set, so this handler does not hold a bad value in the cell.
      /// </summary>
      private void DataGridView_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
      {
         if (DataGridView == null) return;
         DataGridViewColumn datetimeColumn = DataGridView.Columns["DateColumn"];
         DataGridViewColumn krColumn = DataGridView.Columns["MileageColumn"];

         DataGridViewCell cell = DataGridView[e.ColumnIndex, e.RowIndex];

         // EditedFormattedValue is the text now in the editor, before it is committed.
         if (cell.EditedFormattedValue == null) return;

         string errorText = string.Empty;

         // Empty text passes here; Add is where a blank date is refused.
         if (datetimeColumn != null && e.ColumnIndex == datetimeColumn.Index &&
             cell.EditedFormattedValue != null && !String.IsNullOrEmpty(cell.EditedFormattedValue.ToString()))
         {
            DateTime parsedDate;
            if (!DateTime.TryParse(cell.EditedFormattedValue.ToString(), out parsedDate))
            {
               // The warning lists three spellings built from the UI culture's short date pattern:
               // a pattern dd/MM/yyyy with separator / gives dd/MM/yyyy, dd-MM-yyyy, dd.MM.yyyy.
               errorText = String.Format("\"{0}\": {1}({2})",
                                         datetimeColumn.HeaderText,
                                         GlobalResHandler.GetString("IDS_INVALID_FORMAT_VALUE"),
                                         GlobalResHandler.GetString("IDS_ALLOWED_FORMATS") + " " +
                                            CultureInfo.CurrentUICulture.DateTimeFormat.ShortDatePattern + ", " +
                                            CultureInfo.CurrentUICulture.DateTimeFormat.ShortDatePattern.Replace(CultureInfo.CurrentUICulture.DateTimeFormat.DateSeparator, "-") + ", " +
                                            CultureInfo.CurrentUICulture.DateTimeFormat.ShortDatePattern.Replace(CultureInfo.CurrentUICulture.DateTimeFormat.DateSeparator, "."));

               RaiseDgvFormatException(new DgvFormatExceptionEventArgs(GlobalResHandler.GetString("IDS_WARNING"), errorText, MessageType.Warning));
            }
         }

         // Mileage text must parse as an Int32 to pass; blank passes, while "abc" raises a warning
         // naming the column header.
         if (krColumn != null && e.ColumnIndex == krColumn.Index)
         {
            int parsedNumber;
            if (cell.EditedFormattedValue != null &&
                !String.IsNullOrEmpty(cell.EditedFormattedValue.ToString()) &&
                !Int32.TryParse(cell.EditedFormattedValue.ToString(), out parsedNumber))
            {
               errorText = String.Format("\"{0}\": {1}",
                                          krColumn.HeaderText,
                                          GlobalResHandler.GetString("IDS_INVALID_FORMAT_VALUE"));

               RaiseDgvFormatException(new DgvFormatExceptionEventArgs(GlobalResHandler.GetString("IDS_WARNING"), errorText, MessageType.Warning));
            }
         }
      }
      #endregion

      #region [ - METHOD: RaiseDgvFormatException - ]
      /// <summary>
      /// The delegate is copied to a local first so an unsubscribe on another thread between the
      /// null check and the call cannot cause a null reference.
      /// </summary>
      private void RaiseDgvFormatException(DgvFormatExceptionEventArgs e)
      {
         var handler = DgvFormatException;
         if (handler != null) handler(this, e);
      }
      #endregion
   }
   #endregion
}
