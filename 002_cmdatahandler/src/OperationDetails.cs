/*
 * Shows and edits a single operation record from tbl_operation in an editable grid. Init builds
 * four columns (date, time, reason, notes) and hooks cell validation; Load reads the record for an
 * operation id and binds it to the grid on the control's thread; Update reads the first grid row
 * back, writes it to the same record and reloads. Load must run before Update, since Update relies
 * on the OperationID and WorkID that Load stores. Invalid date or time edits are reported to
 * subscribers through the DgvFormatException event.
 */
using pelvozo;
using commondatahandler;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Globalization;
using System.Windows.Forms;
using mivarex;

namespace cmdatahandler
{
  //-----------------------------------------------------------------------------
  public class OperationDetails : DataGridViewManager
  {
    /// <summary></summary>
    public OperationDetails(TgrDataGridView dgv) : base(dgv) { }

    /// <summary></summary>
    public long OperationID { get; private set; }
    /// <summary></summary>
    public long WorkID { get; private set; }

    /// <summary></summary>
    public override bool Init()
    {
      // Exit if object is not initialized
      if (DataGridView == null)
        return false;

      // Clear dgv columns
      DataGridView.ClearColumns();

      // Fill weights are fractions of 790: date and time take 100/790 each, reason and notes
      // 295/790 each, summing to 1.
      try
      {
        // Dgv properties
        DataGridView.ReadOnly = false;
        DataGridView.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
        DataGridView.Selectable = true;
        DataGridView.SelectionMode = DataGridViewSelectionMode.CellSelect;        
        DataGridView.MultiSelect = false;
        DataGridView.AutoGenerateColumns = false;


        // Columns
        DataGridView.AddColumn("DateColumn", "Date", GlobalResHandler.GetString("IDS_DATE").ToUpperInvariant(), TgrDataGridViewColumnType.NoneReadOnlyDateTime,
                               false, 0.12658228f, 90); // 80 + 10 (75 + 15)
        // The date and time columns format their cells with the current UI culture's short date
        // and short time patterns, which the validation messages also quote back to the user.
        DataGridViewColumn column = DataGridView.Columns["DateColumn"];
        if (column != null) { column.DefaultCellStyle.Format = CultureInfo.CurrentUICulture.DateTimeFormat.ShortDatePattern; }

        DataGridView.AddColumn("TimeColumn", "Time", GlobalResHandler.GetString("IDS_TIME").ToUpperInvariant(), TgrDataGridViewColumnType.NoneReadOnlyText, 
                               false, 0.12658228f, 90); // 80 + 10 (75 + 15)
        column = DataGridView.Columns["TimeColumn"];
        if (column != null) { column.DefaultCellStyle.Format = CultureInfo.CurrentUICulture.DateTimeFormat.ShortTimePattern; }

        // If minimum client resolution (134%), "ReasonColumn" = 295
        DataGridView.AddColumn("ReasonColumn", "Reason", GlobalResHandler.GetString("IDS_OPERATION").ToUpperInvariant(), TgrDataGridViewColumnType.NoneReadOnlyText,
                               false, 0.37341774f, 185);

        // The notes column absorbs any vertical scrollbar wider than 17 pixels: with a 17-pixel
        // bar it gets 295/790 and a 185 minimum, with a 21-pixel bar 291/790 and 181.
        DataGridView.AddColumn("NotesColumn", "Notes", GlobalResHandler.GetString("IDS_NOTES").ToUpperInvariant(), TgrDataGridViewColumnType.NoneReadOnlyText,
                               false, (295 - (SystemInformation.VerticalScrollBarWidth - 17)) / 790f, 185 - (SystemInformation.VerticalScrollBarWidth - 17));


        // Cell validating event handler
        DataGridView.CellValidating -= DataGridView_CellValidating;
        // Removing the handler first keeps a repeated Init from subscribing it twice and raising
        // each warning twice.
        DataGridView.CellValidating += DataGridView_CellValidating;

        return true;
      }
      catch (Exception e)
      {
        TraceLogger.Instance.Error("Cannot initialize 'OperationDetails' DGV.{0}{1}", Environment.NewLine, e.ToString());
        return false;
      }
    }


    /// <summary></summary>
    public bool Load(long operationID, long workID)
    {
      // Exit if object is not initialized
      if (DataGridView == null)
        return false;

      // Stored before the query, so Update can later write back to this operation even if loading
      // fails.
      OperationID = operationID;
      WorkID = workID;

      try
      {
        List<OperationDetailsRow> rows = new List<OperationDetailsRow>();

        using (CmSQLiteHelper dal = new CmSQLiteHelper(false))
        {
          #region get data

          SQLiteParameter par_id_operation = SQLiteHelper.GetParameter("@id_operation", DbType.Int64, OperationID);

          using (SQLiteDataReader dr = dal.ExecuteReader("SELECT datetime_start, datetime_end, operation_reason, notes " +
                                                         "FROM tbl_operation WHERE id = @id_operation;", par_id_operation))
          {
            // Each record returned becomes one grid row; with none, the grid is bound to an empty
            // list.
            while (dr.Read())
            {
              // A null column or text that DateTime.TryParse rejects leaves the value null instead
              // of failing the load.
              DateTime? start = null;
              DateTime dateTimeStart;
              if (DateTime.TryParse(dr["datetime_start"].ToString(), out dateTimeStart))
              {
                start = dateTimeStart;
              }

              DateTime? end = null;
              DateTime dateTimeEnd;
              if (DateTime.TryParse(dr["datetime_end"].ToString(), out dateTimeEnd))
              {
                end = dateTimeEnd;
              }

              rows.Add(new OperationDetailsRow()
              {
                OperationID = OperationID,
                WorkID = WorkID,
                DateTimeStartValue = start,
                DateTimeEndValue = end, 
                Notes = dr["notes"].ToString(),
                Reason = dr["operation_reason"].ToString()
              });
            }// end while
          }// end using dr

          #endregion


          #region Load data to the DGV         

          SortableBindingList<OperationDetailsRow> operations = new SortableBindingList<OperationDetailsRow>(rows);

          // Invoke runs LoadData on the thread that owns the grid control and blocks until it
          // finishes, so the binding happens on the UI thread whichever thread calls Load.
          LoadDataHandler myddelegate = LoadData;
          DataGridView.Invoke(myddelegate, new object[] { operations });

          return true;

          #endregion
        }
      }
      catch (Exception e)
      {
        TraceLogger.Instance.Error("Cannot load data to 'OperationDetails' DGV.{0}{1}", Environment.NewLine, e.ToString());
        return false;
      }
    }


    /// <summary></summary>
    public bool Update()
    {
      // OperationID and WorkID default to 0, so this check only rejects negative ids; it does not
      // prove Load has run.
      if (OperationID < 0 || WorkID < 0)
        return false;

      DateTime? dateTime = null;
      // Only the first grid row is read. An empty date means no date at all, while a missing time
      // falls back to midnight, so a date with no time is stored at 00:00.
      string strDate = GetCellValue("DateColumn", 0) != null ? GetCellValue("DateColumn", 0).ToString().Trim() : "";
      string strTime = GetCellValue("TimeColumn", 0) != null ? GetCellValue("TimeColumn", 0).ToString().Trim() : "00:00";
      if (!string.IsNullOrEmpty(strDate))
      {
        DateTime result;
        // Date and time are joined with a space and parsed with the current culture; if that
        // fails, the stored datetime becomes null.
        if (DateTime.TryParse(strDate + " " + strTime, out result))
        {
          dateTime = result;
        }  
      }

      object item1 = GetCellValue("ReasonColumn", 0);
      string reason = item1 != null ? item1.ToString().Trim() : "";
      object item2 = GetCellValue("NotesColumn", 0);
      string notes = item2 != null ? item2.ToString().Trim() : "";

      try
      {
        bool res = false;
        using (CmSQLiteHelper dal = new CmSQLiteHelper(false))
        {
          SQLiteParameter par_id_operation = SQLiteHelper.GetParameter("@id_operation", DbType.Int64, OperationID);
          // Start and end both receive the same edited value, so after an update both columns hold
          // the same moment, or both hold null.
          SQLiteParameter par_datetime_start = SQLiteHelper.GetParameter("@datetime_start", DbType.DateTime, dateTime);
          SQLiteParameter par_datetime_end = SQLiteHelper.GetParameter("@datetime_end", DbType.DateTime, dateTime);
          SQLiteParameter par_notes = SQLiteHelper.GetParameter("@notes", DbType.String, notes);
          SQLiteParameter par_operation_reason = SQLiteHelper.GetParameter("@operation_reason", DbType.String, reason);

          // Success means at least one row was updated; an id with no record gives false without
          // an exception.
          res = dal.ExecuteNonQuery("tbl_operation", "UPDATE tbl_operation SET datetime_start = @datetime_start, datetime_end = @datetime_end, " +
                                                     "notes = @notes, operation_reason = @operation_reason WHERE id = @id_operation;", par_id_operation,
                                                     par_datetime_start, par_datetime_end, par_notes, par_operation_reason) > 0;

          // Reloading shows the stored values as read back from the database; the reload's own
          // result is not checked.
          Load(OperationID, WorkID);
          return res;
        }
      }
      catch (Exception e)
      {
        TraceLogger.Instance.Error("Cannot update operation data (id:{0}).{1}{2}", OperationID, Environment.NewLine, e.ToString());
        return false;
      }
    }

    #region Private methods
    
    /// <summary></summary>
    private void DataGridView_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
    {
      // Exit if object is not initialized
      if (DataGridView == null)
        return;

      // Validation applies only to the date and time columns and only to non-empty text; e.Cancel
      // is left unset, so the edit is committed and the effect is a warning event, plus clearing
      // the cell for times.
      DataGridViewColumn columnDate = DataGridView.Columns["DateColumn"];
      DataGridViewColumn columnTime = DataGridView.Columns["TimeColumn"];
      if (columnDate == null || columnTime == null)
        return;

      DataGridViewCell cell = DataGridView[e.ColumnIndex, e.RowIndex];

      if (e.ColumnIndex == columnDate.Index)
      {
        if (cell.EditedFormattedValue != null && cell.EditedFormattedValue != null && 
            !string.IsNullOrEmpty(cell.EditedFormattedValue.ToString()))
        {
          DateTime dateTime;
          if (!DateTime.TryParse(cell.EditedFormattedValue.ToString(), out dateTime))
          {
            // The message lists the short date pattern plus the same pattern with the culture's
            // date separator replaced by '-' and by '.'; for example a pattern dd/MM/yyyy is also
            // shown as dd-MM-yyyy and dd.MM.yyyy.
            string message = String.Format("\"{0}\": {1}\r\n({2})", columnDate.HeaderText,
                                            GlobalResHandler.GetString("IDS_INVALID_FORMAT_VALUE"),
                                            GlobalResHandler.GetString("IDS_ALLOWED_FORMATS") + " " +
                                            CultureInfo.CurrentUICulture.DateTimeFormat.ShortDatePattern + ", " +
                                            CultureInfo.CurrentUICulture.DateTimeFormat.ShortDatePattern.Replace(CultureInfo.CurrentUICulture.DateTimeFormat.DateSeparator, "-") + ", " +
                                            CultureInfo.CurrentUICulture.DateTimeFormat.ShortDatePattern.Replace(CultureInfo.CurrentUICulture.DateTimeFormat.DateSeparator, "."));

            RaiseDgvFormatException(new DgvFormatExceptionEventArgs(GlobalResHandler.GetString("IDS_WARNING"), message, MessageType.Warning));
          }
        }
      } // end if date
      if (e.ColumnIndex == columnTime.Index)
      {
        if (cell.EditedFormattedValue != null && !string.IsNullOrEmpty(cell.EditedFormattedValue.ToString()))
        {
          DateTime dateTime;
          if (!DateTime.TryParse(cell.EditedFormattedValue.ToString(), out dateTime))
          {
            // An unparsable time is cleared in the cell's value, whereas the date column keeps
            // invalid text.
            DataGridView[e.ColumnIndex, e.RowIndex].Value = "";

            string message = String.Format("\"{0}\": {1}\r\n({2})", columnTime.HeaderText,
                                            GlobalResHandler.GetString("IDS_INVALID_FORMAT_VALUE"),
                                            GlobalResHandler.GetString("IDS_ALLOWED_FORMATS") + " " +
                                            CultureInfo.CurrentUICulture.DateTimeFormat.ShortTimePattern);
            
            RaiseDgvFormatException(new DgvFormatExceptionEventArgs(GlobalResHandler.GetString("IDS_WARNING"), message, MessageType.Warning));
          }
        }
      } // end if time
    }

    #region Private methods

    /// <summary></summary>
    public event EventHandler<DgvFormatExceptionEventArgs> DgvFormatException;
    private void RaiseDgvFormatException(DgvFormatExceptionEventArgs e)
    {
      // Copying the delegate to a local first means a subscriber removed between the null check
      // and the call cannot cause a null invocation.
      EventHandler<DgvFormatExceptionEventArgs> handler = DgvFormatException;
      if (handler != null)
      {
        handler(this, e);
      }
    }

    #endregion


    #endregion Private methods
  }
}
