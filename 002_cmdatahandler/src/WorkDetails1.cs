/*
 * Shows and edits one record of tbl_work in a one-row grid. Init sets up the editable grid with
 * five columns and hooks cell validation. Load(workID) reads the matching row from SQLite, turns
 * it into row objects and binds them through LoadData on the grid's own thread. Update reads the
 * cells of row 0 back, converts them to database values, writes them with an UPDATE keyed on the
 * WorkID stored by the last Load, and then reloads. Validation during editing only raises
 * DgvFormatException warnings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SQLite;
using System.Globalization;
using System.Windows.Forms;

using commondatahandler;
using pelvozo;
using mivarex;

namespace cmdatahandler
{
    //
    // CLASS: WorkDetails1
    //

    public class WorkDetails1 : DataGridViewManager
    {
        //
        // Constructor
        //
        public WorkDetails1(TgrDataGridView dgv) : base(dgv)
        {
        }


        //
        // Properties
        //
        public long WorkID { get; private set; }


        //
        // Methods
        //
        public override bool Init()
        {
            // With no grid attached, nothing is configured and Init reports failure.
            if(DataGridView == null)
                return false;

            DataGridView.ClearColumns();

            try
            {
                DataGridView.ReadOnly = false;
                DataGridView.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
                DataGridView.Selectable = true;
                DataGridView.SelectionMode = DataGridViewSelectionMode.CellSelect;
                DataGridView.MultiSelect = false;
                // Automatic column generation is off, so binding the row list does not add a
                // column for every public property of the row type.
                DataGridView.AutoGenerateColumns = false;

                // PHASE: COLUMNS

                DataGridView.AddColumn(
                    "DateColumn",
                    "Date",
                    GlobalResHandler.GetString("IDS_DATE").ToUpperInvariant(),
                    TgrDataGridViewColumnType.DATE,
                    false,
                    0.12658228f,
                    90,
                    false,
                    true,
                    true,
                    null,
                    true);

                // The fractional widths are shares of 790: 0.12658228 is 100/790 and 0.101265825
                // is 80/790. Three 100s, one 80 and the Notes 410 add up to 790.
                DataGridView.AddColumn(
                    "MileageColumn",
                    "Mileage",
                    GlobalResHandler.GetString("IDS_MILEAGE").ToUpperInvariant(),
                    TgrDataGridViewColumnType.TEXT,
                    false,
                    0.12658228f,
                    90,
                    false,
                    true,
                    true,
                    null,
                    true);

                DataGridView.AddColumn(
                    "OperatorColumn",
                    "Operator",
                    GlobalResHandler.GetString("IDS_OPERATOR").ToUpperInvariant(),
                    TgrDataGridViewColumnType.TEXT,
                    false,
                    0.12658228f,
                    90,
                    false,
                    true,
                    true,
                    null,
                    true);

                // The combo box offers the localized open and closed strings. Update maps these
                // same strings back to status 1 and 2.
                DataGridView.AddColumn(
                    "StatusColumn",
                    "Status",
                    GlobalResHandler.GetString("IDS_STATUS").ToUpperInvariant(),
                    TgrDataGridViewColumnType.COMBOBOX,
                    false,
                    0.101265825f,
                    80,
                    false,
                    true,
                    true,
                    null,
                    true,
                    GlobalResHandler.GetString("IDS_OPEN"),
                    GlobalResHandler.GetString("IDS_CLOSED"));

                // Notes shrinks by however much the system scroll bar is wider than 17 pixels.
                // With 17 the share is 410/790 and the integer argument is 200. With 20 they
                // become 407/790 and 197.
                DataGridView.AddColumn(
                    "NotesColumn",
                    "Notes",
                    GlobalResHandler.GetString("IDS_NOTES").ToUpperInvariant(),
                    TgrDataGridViewColumnType.TEXT,
                    false,
                    ((float)(410 - (SystemInformation.VerticalScrollBarWidth - 17))) / 790f,
                    200 - (SystemInformation.VerticalScrollBarWidth - 17),
                    false,
                    true,
                    true,
                    null,
                    true);

                // Removing the handler before adding it keeps one subscription when Init runs more
                // than once.
                DataGridView.CellValidating -= DataGridView_CellValidating;
                DataGridView.CellValidating += DataGridView_CellValidating;

                return true;
            }
            catch(Exception e)
            {
                // Any setup exception is logged and turned into a false result.
                TraceLogger.Instance.Error("Cannot initialize 'WorkDetails1' DGV.{0}{1}", Environment.NewLine, e);
                return false;
            }
        }


        public bool Load(long workID)
        {
            if(DataGridView == null)
                return false;

            // Negative IDs are rejected before WorkID changes.
            if(workID < 0)
                return false;

            // WorkID is stored before querying, so it is kept even when the query fails or matches
            // nothing. Update relies on it.
            WorkID = workID;

            try
            {
                List<WorkDetails1Row> rowsList = new List<WorkDetails1Row>();

                using(CmSQLiteHelper cmSQLiteHelper = new CmSQLiteHelper(false))
                {
                    SQLiteParameter workIDParameter = SQLiteHelper.GetParameter("@id_work", DbType.Int64, workID);

                    using(SQLiteDataReader dataReader = cmSQLiteHelper.ExecuteReader(
                    "SELECT id, registration_date, km, operator, status, notes FROM tbl_work WHERE id = @id_work;",
                    workIDParameter))
                    {
                        // Each matching row becomes one grid row. With no match, the grid is bound
                        // to an empty list.
                        while(dataReader.Read())
                        {
                            DateTime? date = null;
                            DateTime tDate;

                            // The date is read as text and parsed with the current culture. A NULL
                            // column gives an empty string, which fails parsing and leaves the
                            // date null.
                            if(DateTime.TryParse(dataReader["registration_date"].ToString(), out tDate))
                                date = tDate;

                            long? status = null;
                            long tStatus;

                            // Status follows the same text-parse path. NULL or non-numeric values
                            // become null.
                            if(long.TryParse(dataReader["status"].ToString(), out tStatus))
                                status = tStatus;

                            // km is cast rather than parsed, so it must hold a 64-bit integer. Any
                            // other value throws and ends in the catch below with false.
                            rowsList.Add(new WorkDetails1Row()
                            {
                                IdWork = workID,
                                DateValue = date,
                                MileageValue = (long)dataReader["km"],
                                Operator = dataReader["operator"].ToString(),
                                StatusValue = status,
                                Notes = dataReader["notes"].ToString()
                            });
                        }
                    }

                    SortableBindingList<WorkDetails1Row> bList = new SortableBindingList<WorkDetails1Row>(rowsList);

                    LoadDataHandler updateCallback = LoadData;
                    // Invoke runs LoadData on the thread that owns the grid and waits for it. This
                    // lets Load be called from another thread.
                    DataGridView.Invoke(updateCallback, new object[] { bList });
                    return true;
                }
            }
            catch(Exception e)
            {
                TraceLogger.Instance.Error("Cannot load data to 'WorkDetails1' DGV.{0}{1}", Environment.NewLine, e);
                return false;
            }
        }


        public bool Update()
        {
            // Only row 0 is read. Each cell value is trimmed text, with an empty string standing
            // in for a null cell.
            if(WorkID < 0)
                return false;

            // PHASE: READ DATA FROM GRID

            DateTime? curDate = null;
            // Empty or unparsable date text leaves curDate null for the registration_date
            // parameter.
            string strDate = GetCellValue("DateColumn", 0) != null ? GetCellValue("DateColumn", 0).ToString().Trim() : "";
            DateTime tDate;
            if(!string.IsNullOrEmpty(strDate) && DateTime.TryParse(strDate, out tDate))
                curDate = tDate;

            // Mileage starts at 0, not null, so blank or unparsable text such as "12a" is written
            // as 0.
            long? curMileage = 0;
            string strMileage = GetCellValue("MileageColumn", 0) != null ? GetCellValue("MileageColumn", 0).ToString().Trim() : "";
            long tMileage;
            if(!string.IsNullOrEmpty(strMileage) && (long.TryParse(strMileage, out tMileage)))
                curMileage = tMileage;

            object curOperator = GetCellValue("OperatorColumn", 0) != null ? GetCellValue("OperatorColumn", 0).ToString().Trim() : "";

            long? curStatus = null;
            // Status text equal to IDS_OPEN gives 1 and IDS_CLOSED gives 2. Anything else,
            // including empty text, stays null.
            object curStatusString = GetCellValue("StatusColumn", 0) != null ? GetCellValue("StatusColumn", 0).ToString().Trim() : "";
            if(!string.IsNullOrEmpty((string)curStatusString))
            {
                if((string)curStatusString == GlobalResHandler.GetString("IDS_OPEN"))
                    curStatus = 1;

                if((string)curStatusString == GlobalResHandler.GetString("IDS_CLOSED"))
                    curStatus = 2;
            }

            object curNotes = GetCellValue("NotesColumn", 0) != null ? GetCellValue("NotesColumn", 0).ToString().Trim() : "";
            // Every occurrence of the IDS_WORK_NOTES_CAPTION text is removed from the trimmed
            // notes before saving.
            curNotes = curNotes.ToString().Trim().Replace(GlobalResHandler.GetString("IDS_WORK_NOTES_CAPTION"), "");

            // PHASE: UPDATE DATA ON DATABASE

            try
            {
                bool queryResult = false;

                using(CmSQLiteHelper cmSQLiteHelper = new CmSQLiteHelper(false))
                {
                    SQLiteParameter workIDParameter = SQLiteHelper.GetParameter("@id_work", DbType.Int64, WorkID);
                    SQLiteParameter kmParameter = SQLiteHelper.GetParameter("@km", DbType.Int64, curMileage);
                    SQLiteParameter statusParameter = SQLiteHelper.GetParameter("@status", DbType.Int64, curStatus);
                    SQLiteParameter operatorParameter = SQLiteHelper.GetParameter("@operator", DbType.String, curOperator.ToString());
                    SQLiteParameter notesParameter = SQLiteHelper.GetParameter("@notes", DbType.String, curNotes.ToString());
                    SQLiteParameter registrationDateParameter = SQLiteHelper.GetParameter("@registration_date", DbType.DateTime, curDate);

                    // The result is true only when at least one row was changed.
                    queryResult = cmSQLiteHelper.ExecuteNonQuery(
                        "tbl_work",
                        "UPDATE tbl_work SET registration_date = @registration_date, km = @km, operator = @operator, " +
                        "status = @status, notes = @notes WHERE id = @id_work;",
                        workIDParameter,
                        kmParameter,
                        statusParameter,
                        operatorParameter,
                        notesParameter,
                        registrationDateParameter) > 0 ? true : false;

                    // The reload runs whatever queryResult is, so the grid shows what was stored,
                    // such as 0 after blank mileage. Load's own result is ignored.
                    Load(WorkID);

                    return queryResult;
                }
            }
            catch(Exception e)
            {
                // Database exceptions are logged with the work ID and reported as false. In that
                // case no reload happens.
                TraceLogger.Instance.Error("Cannot update work data (id:{0}).{1}{2}", WorkID, Environment.NewLine, e);
                return false;
            }
        }

        #region MANAGE DATA ERRORS

        //
        // VALIDATIONS
        //
        private void DataGridView_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            // The handler may still fire after the grid is detached; then it does nothing.
            if(DataGridView == null)
                return;

            // Retrieve columns
            DataGridViewColumn dateColumn = DataGridView.Columns["DateColumn"];
            DataGridViewColumn mileageColumn = DataGridView.Columns["MileageColumn"];

            DataGridViewCell curCell = DataGridView[e.ColumnIndex, e.RowIndex];
            // The pending text of the cell being left is what gets checked, not its committed
            // value.
            if(curCell.EditedFormattedValue == null)
                return;

            // 1. Date
            DateTime curDate;
            // Only non-empty date text that fails to parse warns. An empty date is accepted.
            // e.Cancel is never set, so the edit still commits and Update later stores it as null.
            if(
                dateColumn != null && e.ColumnIndex == dateColumn.Index &&
                curCell.EditedFormattedValue != null && !string.IsNullOrEmpty(curCell.EditedFormattedValue.ToString()) &&
                !DateTime.TryParse(curCell.EditedFormattedValue.ToString(), out curDate)
            )
            {
                // The hint shows the culture's short date pattern three times: as is, with the
                // separator replaced by "-", and replaced by ".". For pattern "dd/MM/yyyy" with
                // separator "/", that gives dd/MM/yyyy, dd-MM-yyyy and dd.MM.yyyy.
                string errorMessage = string.Format("\"{0}\": {1}({2})",
                    dateColumn.HeaderText,
                    GlobalResHandler.GetString("IDS_INVALID_FORMAT_VALUE"),
                     GlobalResHandler.GetString("IDS_ALLOWED_FORMATS") + " " +
                    CultureInfo.CurrentUICulture.DateTimeFormat.ShortDatePattern + ", " +
                    CultureInfo.CurrentUICulture.DateTimeFormat.ShortDatePattern.Replace(CultureInfo.CurrentUICulture.DateTimeFormat.DateSeparator, "-") + ", " +
                    CultureInfo.CurrentUICulture.DateTimeFormat.ShortDatePattern.Replace(CultureInfo.CurrentUICulture.DateTimeFormat.DateSeparator, ".")
                );

                RaiseDgvFormatException(new DgvFormatExceptionEventArgs(GlobalResHandler.GetString("IDS_WARNING"), errorMessage, MessageType.WARNING));
            }

            // 2. Mileage
            int curMileage;
            // Non-empty mileage text must parse as a 32-bit integer. For example, "3000000000"
            // raises a warning here even though Update parses 64-bit values.
            if(
                mileageColumn != null && e.ColumnIndex == mileageColumn.Index &&
                curCell.EditedFormattedValue != null && !string.IsNullOrEmpty(curCell.EditedFormattedValue.ToString()) &&
                !Int32.TryParse(curCell.EditedFormattedValue.ToString(), out curMileage)
            )
            {
                string errorMessage = string.Format("\"{0}\": {1}", mileageColumn.HeaderText, GlobalResHandler.GetString("IDS_INVALID_FORMAT_VALUE"));
                RaiseDgvFormatException(new DgvFormatExceptionEventArgs(GlobalResHandler.GetString("IDS_WARNING"), errorMessage, MessageType.WARNING));
            }
        }


        #endregion


        //
        // EVENTS
        //
        public event EventHandler<DgvFormatExceptionEventArgs> DgvFormatException;

        private void RaiseDgvFormatException(DgvFormatExceptionEventArgs e)
        {
            // With no subscribers, validation warnings are simply dropped.
            if(DgvFormatException != null)
                DgvFormatException(this, e);
        }
    }
}
