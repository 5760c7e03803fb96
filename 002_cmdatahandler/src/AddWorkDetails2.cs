/*
 * Manages a second one-row grid for entering the reason of a work entry, and writes that reason
 * onto an existing tbl_work row. Init builds a single editable reason column and attaches the edit
 * and load-completed handlers, Load binds one placeholder row holding the reason caption, and
 * Update reads row 0 back and saves it against a given work id, such as the one
 * AddWorkDetails1.Add produces. The caption acts as a gray italic prompt: it is styled after each
 * load, its styling is cleared when editing starts, it returns when the cell is left empty, and
 * Update strips it before saving.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data.SQLite;
using System.Data;
using commondatahandler;
using pelvozo;
using mivarex;

namespace cmdatahandler
{
   #region [ - CLASS: AddWorkDetails2 - ]
   public class AddWorkDetails2 : DataGridViewManager
   {
      #region [ - CONSTRUCTORS - ]
      public AddWorkDetails2(TgrDataGridView dgv)
         : base(dgv)
      {
      }
      #endregion

      #region [ - FUNCTION: Init - ]
      public override bool Init()
      {
         if (DataGridView == null) return false;

         // Clearing first keeps a repeated Init from duplicating the column; the clear is outside
         // the try, so its exceptions are not caught.
         DataGridView.ClearColumns();

         try
         {
            DataGridView.ReadOnly = false;
            DataGridView.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
            DataGridView.Selectable = true;
            DataGridView.SelectionMode = DataGridViewSelectionMode.CellSelect;
            DataGridView.MultiSelect = false;
            DataGridView.AutoGenerateColumns = false;

            // The single column takes the full share, reduced by any scrollbar width above 17
            // pixels: a 17-pixel bar gives 790/790 and 580, a 20-pixel bar 787/790 and 577.
            DataGridView.AddColumn("ReasonColumn", 
                                   "Reason", 
                                   GlobalResHandler.GetString("IDS_WORK_REASON").ToUpperInvariant(), 
                                   TgrDataGridViewColumnType.Integer, 
                                   false, 
                                   (790.0f - (SystemInformation.VerticalScrollBarWidth - 17)) / 790.0f, 580 - (SystemInformation.VerticalScrollBarWidth - 17), 
                                   false, 
                                   true, 
                                   true);


            DataGridView.CellBeginEdit += DataGridView_CellBeginEdit;
            DataGridView.CellEndEdit += DataGridView_CellEndEdit;

            // Hooking LoadCompleted here makes the placeholder styling run after each load.
            LoadCompleted += AddWorkDetails2_LoadCompleted;

            return true;
         }
         catch(Exception ex)
         {
            TraceLogger.Instance.Error(String.Format("Cannot initialize 'AddWorkDetails2' DGV.{0}{1}", Environment.NewLine, ex.ToString()));
            return false;
         }
      }
      #endregion

      #region [ - FUNCTION: Load - ]
      /// <summary>
      /// Builds one unsaved row (id -1) whose reason is the caption and binds it through Invoke on
      /// the grid's thread; Invoke waits for LoadData and passes its exceptions back to be logged.
      /// </summary>
      public bool Load()
      {
         if (DataGridView == null) return false;

         SortableBindingList<WorkDetails2Row> workDetails = new SortableBindingList<WorkDetails2Row>();

         WorkDetails2Row wDetails2Row = new WorkDetails2Row();

         wDetails2Row.IdWork = -1;
         wDetails2Row.Reason = GlobalResHandler.GetString("IDS_WORK_REASON_CAPTION");

         workDetails.Add(wDetails2Row);

         try
         {
            LoadDataHandler handler = new LoadDataHandler(this.LoadData);
            DataGridView.Invoke(handler, new object[] { workDetails });

            return true;
         }
         catch(Exception ex)
         {
            TraceLogger.Instance.Error(String.Format("Cannot load data to 'AddWorkDetails2' DGV.{0}{1}", Environment.NewLine, ex.ToString()));
            return false;
         }
      }
      #endregion

      #region [ - METHOD: Update - ]
      /// <summary>
      /// Returns true only when the UPDATE changed a row; an id with no tbl_work row gives 0 and so
      /// false, and any exception is logged and also gives false.
      /// </summary>
      public bool Update(Int64 workID)
      {
         object valueObj = GetCellValue("ReasonColumn", 0);
         // Stripping the caption makes an untouched prompt save as an empty reason; a null cell
         // also saves as empty.
         string reason = (valueObj == null ? "" : valueObj.ToString().Trim().Replace(GlobalResHandler.GetString("IDS_WORK_REASON_CAPTION"), ""));

         try
         {
            using(CmSQLiteHelper helper = new CmSQLiteHelper(false))
            {
               SQLiteParameter parWorkID = SQLiteHelper.GetParameter("@id_work", DbType.Int64, workID);
               SQLiteParameter parReason = SQLiteHelper.GetParameter("@work_reason", DbType.String, reason);

               return (helper.ExecuteNonQuery("tbl_work", "UPDATE tbl_work SET work_reason = @work_reason WHERE id = @id_work;", new SQLiteParameter[] {
                  parReason, 
                  parWorkID
               }) > 0);
            }
         }
         catch(Exception ex)
         {
            TraceLogger.Instance.Error(String.Format("Cannot update work data (id:{0}).{1}{2}", workID, Environment.NewLine, ex.ToString()));
            return false;
         }
      }
      #endregion

      #region [ - METHOD: AddWorkDetails2_LoadCompleted - ]
      /// <summary>
      /// Gives row 0's reason cell the placeholder look after each load: gray 144,144,144 text in
      /// normal and selected states, in the default font made italic; it returns early if the
      /// column is missing or no rows are bound.
      /// </summary>
      private void AddWorkDetails2_LoadCompleted(object sender, EventArgs e)
      {
         DataGridViewColumn reasonColumn = DataGridView.Columns["ReasonColumn"];
         if (reasonColumn == null || DataGridView.Rows.Count == 0) return;

         DataGridView.SuspendLayout();
         DataGridView["ReasonColumn", 0].Style.SelectionForeColor = Color.FromArgb(144, 144, 144);
         DataGridView["ReasonColumn", 0].Style.ForeColor = Color.FromArgb(144, 144, 144);
         DataGridView["ReasonColumn", 0].Style.Font = new Font(DataGridView.DefaultCellStyle.Font.Name, DataGridView.DefaultCellStyle.Font.Size, FontStyle.Italic);
         DataGridView.ResumeLayout(false);
         DataGridView.PerformLayout();
      }
      #endregion
      #region [ - METHOD: DataGridView_CellBeginEdit - ]
      /// <summary>
      /// Resets the edited cell to row 0's default font and colors, so text typed over the prompt
      /// is shown normally.
      /// </summary>
      private void DataGridView_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
      {
         if (DataGridView == null || DataGridView.RowCount == 0) return;

         DataGridViewCell placeholderCell = DataGridView[e.ColumnIndex, e.RowIndex];

         Font defaultFont = DataGridView.Rows[0].DefaultCellStyle.Font;
         Color defaultForecolor = DataGridView.Rows[0].DefaultCellStyle.ForeColor;
         Color defaultSelectionForeColor = DataGridView.Rows[0].DefaultCellStyle.SelectionForeColor;

         if (!Object.Equals(placeholderCell.Style.Font, defaultFont)) placeholderCell.Style.Font = defaultFont;
         if (!Object.Equals(placeholderCell.Style.ForeColor, defaultForecolor)) placeholderCell.Style.ForeColor = defaultForecolor;
         if (!Object.Equals(placeholderCell.Style.SelectionForeColor, defaultSelectionForeColor)) placeholderCell.Style.SelectionForeColor = defaultSelectionForeColor;
      }
      #endregion
      #region [ - METHOD: DataGridView_CellEndEdit - ]
      /// <summary>
      /// When editing ends with the reason null, empty, or equal to the caption ignoring case and
      /// outer spaces, the caption and gray italic style are put back; a real reason is left as
      /// typed.
      /// </summary>
      private void DataGridView_CellEndEdit(object sender, DataGridViewCellEventArgs e)
      {
         if (DataGridView == null || DataGridView.RowCount == 0) return;
         DataGridViewColumn reasonColumn = DataGridView.Columns["ReasonColumn"];
         if (reasonColumn == null) return;

         DataGridViewCell cellReason = DataGridView[reasonColumn.Name, e.RowIndex];

         if (!(cellReason.Value == null || string.IsNullOrEmpty(cellReason.Value.ToString()) ||
             cellReason.Value.ToString().Trim().Equals(GlobalResHandler.GetString("IDS_WORK_REASON_CAPTION"), StringComparison.OrdinalIgnoreCase))) return;

         cellReason.Value = GlobalResHandler.GetString("IDS_WORK_REASON_CAPTION");
         cellReason.Style.SelectionForeColor = Color.FromArgb(144, 144, 144);
         cellReason.Style.ForeColor = Color.FromArgb(144, 144, 144);
         cellReason.Style.Font = new Font(DataGridView.DefaultCellStyle.Font.Name, DataGridView.DefaultCellStyle.Font.Size, FontStyle.Italic);
      }
      #endregion
   }
   #endregion
}
