/*
 * Edits the reason text of one work record in a single-column grid. Load stores the work id, reads
 * that work's reason and binds it through Invoke on the grid's thread. Update reads the first
 * row's cell, removes the caption text, writes the result to that work by id, then calls Load
 * again so the grid shows the stored value. Init must run before Load, and Load before Update, for
 * WorkID to name the intended work.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Windows.Forms;

using pelvozo;
using commondatahandler;
using mivarex;

namespace cmdatahandler
{
   public class WorkDetails2 : DataGridViewManager
   {
      public WorkDetails2(TgrDataGridView dgv) : base(dgv)
      {
      }

      /// <summary>
      /// Set only by Load, before the query runs, so a failed load still changes the id that Update
      /// writes to. It is 0 until the first Load.
      /// </summary>
      public long WorkID
      {
         get; private set;
      }

      public override bool Init()
      {
         if(DataGridView == null)
            return false;

         DataGridView.ClearColumns();

         try
         {
            // Unlike the search grid, this one is editable, and cell selection lets the user edit
            // the single reason cell.
            DataGridView.ReadOnly = false;
            DataGridView.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;

            DataGridView.Selectable = true;
            DataGridView.SelectionMode = DataGridViewSelectionMode.CellSelect;
            DataGridView.MultiSelect = false;

            DataGridView.AutoGenerateColumns = false;

            DataGridView.AddColumn("ReasonColumn", "Reason", GlobalResHandler.GetString("IDS_WORK_REASON").ToUpperInvariant(), TgrDataGridViewColumnType.kTextBoxColumn, false,
                                                      (790F-(SystemInformation.VerticalScrollBarWidth-17))/790F, 580-(SystemInformation.VerticalScrollBarWidth-17));

            return true;
         }
         catch(Exception e)
         {
            TraceLogger.Instance.Error("Cannot initialize 'WorkDetails2' DGV.{0}{1}", Environment.NewLine, e.ToString());
            return false;
         }
      }

      public bool Load(long workID)
      {
         if(DataGridView == null)
            return false;

         // Negative ids are rejected before WorkID changes. The id is bound as a parameter, so a
         // missing work gives an empty grid and still returns true.
         if(workID < 0)
            return false;

         WorkID = workID;

         try
         {
            List<WorkDetails2Row> list = new List<WorkDetails2Row>();

            using(CmSQLiteHelper h = new CmSQLiteHelper(false))
            {
               var param = SQLiteHelper.GetParameter("@id_work", System.Data.DbType.Int64, workID);

               using(SQLiteDataReader reader = h.ExecuteReader("SELECT work_reason FROM tbl_work WHERE id = @id_work;", param))
               {
                  while(reader.Read())
                  {
                     list.Add(new WorkDetails2Row { IdWork = workID,
                                                    Reason = reader["work_reason"].ToString()});
                  }
               }

               SortableBindingList<WorkDetails2Row> dts = new SortableBindingList<WorkDetails2Row>(list);

               LoadDataHandler del = new LoadDataHandler(LoadData);
               DataGridView.Invoke(del, new object[] { dts });

               return true;
            }
         }
         catch(Exception e)
         {
            TraceLogger.Instance.Error("Cannot load data to 'WorkDetails2' DGV.{0}{1}", Environment.NewLine, e.ToString());
            return false;
         }
      }

      /// <summary>
      /// Returns true only if the UPDATE changed at least one row, so a work id with no record
      /// gives false. Both outcomes reload the grid.
      /// </summary>
      public bool Update()
      {
         if(WorkID < 0)
            return false;

         // Only row 0 is read, which matches Load giving at most one row for an id.
         object rsnobj = GetCellValue("ReasonColumn", 0);

         if(rsnobj != null)
         {
            // The trimmed cell text has every occurrence of the caption string removed. An empty
            // cell stays null, and null is passed as the parameter value.
            rsnobj = rsnobj.ToString().Trim().Replace(GlobalResHandler.GetString("IDS_WORK_REASON_CAPTION"), "");
         }

         try
         {
            bool res = false;

            using(CmSQLiteHelper h = new CmSQLiteHelper(false))
            {
               var param1 = SQLiteHelper.GetParameter("@id_work", System.Data.DbType.Int64, WorkID);
               var param2 = SQLiteHelper.GetParameter("@work_reason", System.Data.DbType.String, rsnobj);

               res = h.ExecuteNonQuery("tbl_work", "UPDATE tbl_work SET work_reason = @work_reason WHERE id = @id_work;", param1, param2) > 0;

               // The reload's own result is ignored, and the value returned is the update result.
               Load(WorkID);

               return res;
            }
         }
         catch(Exception e)
         {
            TraceLogger.Instance.Error("Cannot update work data (id:{0}).{1}{2}", WorkID, Environment.NewLine, e.ToString());
            return false;
         }
      }
   }
}
