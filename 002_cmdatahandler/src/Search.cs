/*
 * Shows one row per vehicle and customer pair, with the newest work date, in a read-only grid.
 * Filter narrows the rows by text. The open and delete buttons, double-clicks and selection are
 * turned into events that carry the customer and vehicle ids. Init must run first, to set up the
 * columns and handlers. LoadSynchronously then fills values_array, the full unfiltered list.
 * Filter and the handlers read that list or the grid's current DataSource.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using System.IO;
using System.Windows.Forms;


using BrandyManagerLite;
using pelvozo;
using commondatahandler;
using mivarex;

namespace cmdatahandler
{
   public sealed class Search : DataGridViewManager
   {
      /// <summary>
      /// Full result of the last LoadSynchronously call, kept apart from the grid's DataSource. A
      /// filter then always starts again from every row. It is null until the first load, and
      /// Filter does nothing while it is null.
      /// </summary>
      private SortableBindingList<SearchRow> values_array;

      public Search(TgrDataGridView dgv) : base(dgv)
      {
         values_array = null;
      }

      /// <summary>
      /// Keeps the rows where the trimmed text appears, ignoring case, in the plate or VIN,
      /// customer name, model or last work date. For example, "abc" keeps a row whose plate
      /// contains "ABC". Blank or whitespace-only text rebinds the full list.
      /// </summary>
      public void Filter(string filter)
      {
         if(values_array == null)
            return;

         if(string.IsNullOrEmpty(filter.Trim()))
         {
            // Clearing DataSource first makes the grid rebind even when the same list is assigned
            // again.
            DataGridView.DataSource = null;
            DataGridView.DataSource = values_array;
            return;
         }

         DataGridView.SuspendLayout();

         // The filter works on a copy, so values_array keeps every row for later filters.
         List<SearchRow> val = new List<SearchRow>();
         val.AddRange(values_array);

         val = val.FindAll(item => item.PlateOrVIN.IndexOf(filter.Trim(), StringComparison.OrdinalIgnoreCase) >= 0 ||
                                   item.CustomerName.IndexOf(filter.Trim(), StringComparison.OrdinalIgnoreCase) >= 0 ||
                                   item.Model.IndexOf(filter.Trim(), StringComparison.OrdinalIgnoreCase) >= 0 ||
                                   item.LastWorkDate.IndexOf(filter.Trim(), StringComparison.OrdinalIgnoreCase) >= 0);

         // The matches go into a new binding list, which becomes the grid's DataSource. The row
         // handlers index into that list, so their row numbers refer to the filtered rows.
         SortableBindingList<SearchRow> dtsrc = new SortableBindingList<SearchRow>(val);

         DataGridView.DataSource = null;
         DataGridView.DataSource = dtsrc;

         // Layout was suspended while the source changed. Here it resumes without an immediate
         // pass, and PerformLayout then applies one layout for the new rows.
         DataGridView.ResumeLayout(false);
         DataGridView.PerformLayout();
      }

      /// <summary>
      /// Sets up a read-only, single-row, full-row-select grid with explicit columns. It binds each
      /// column by property name to SearchRow. It returns false if there is no grid or setup
      /// throws; the error is logged.
      /// </summary>
      public override bool Init()
      {
         if(DataGridView == null)
            return false;

         // Existing columns are removed first, so calling Init again does not add a second set.
         DataGridView.ClearColumns();

         try
         {
            DataGridView.ReadOnly = true;
            DataGridView.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;

            DataGridView.Selectable = true;
            DataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            DataGridView.MultiSelect = false;

            DataGridView.AutoGenerateColumns = false;

            DataGridView.AddColumn("PlateOrVINColumn", "PlateOrVIN", GlobalResHandler.GetString("IDS_PLATE_VIN").ToUpperInvariant(), TgrDataGridViewColumnType.kTextBoxColumn, true,
                                                      0.18434343F, 129+7);

            DataGridView.AddColumn("CustomerNameColumn", "CustomerName", GlobalResHandler.GetString("IDS_CUSTOMER").ToUpperInvariant(), TgrDataGridViewColumnType.kTextBoxColumn, true,
                                                      0.18434343F, 129+7);

            // The header reads the family caption for one brand and the model caption for others.
            // The column gives up any scroll bar width beyond 17 pixels. For example, a 20-pixel
            // bar gives a fraction of 277/792 and a width of 267.
            DataGridView.AddColumn("ModelColumn", "Model", GlobalBrandyLiteManager.Instance.Variable.BRAND_ID == BrandyManagerLite.BRAND_IDs.ALFA_ROMEO ? GlobalResHandler.GetString("IDS_FAMILY").ToUpperInvariant() : GlobalResHandler.GetString("IDS_MODEL").ToUpperInvariant(), TgrDataGridViewColumnType.kTextBoxColumn, true,
                                                      (280F-(SystemInformation.VerticalScrollBarWidth-17))/792F,270-(SystemInformation.VerticalScrollBarWidth-17));

            DataGridView.AddColumn("LastWorkDateColumn", "LastWorkDate", GlobalResHandler.GetString("IDS_LAST_WORK_DATE").ToUpperInvariant(), TgrDataGridViewColumnType.kTextBoxColumn, true,
                                                      0.15151516F, 103+7);

            DataGridView.AddColumn("OpenImageColumn", "OpenImage", GlobalResHandler.GetString("IDS_SHOW").ToUpperInvariant(), TgrDataGridViewColumnType.kImageButtonColumn, false,
                                                      0.06313131F, 33+7);

            DataGridView.AddColumn("DeleteImageColumn", "DeleteImage", GlobalResHandler.GetString("IDS_DELETE").ToUpperInvariant(), TgrDataGridViewColumnType.kImageButtonColumn, false,
                                                      0.06313131F, 33+7);

            // The handlers are attached here without being detached first, so each call to Init
            // subscribes them once more.
            DataGridView.ImageButtonCellClick += DataGridView_ImageButtonCellClick;
            DataGridView.RowDoubleClick += DataGridView_RowDoubleClick;
            DataGridView.RowSelected += new EventHandler<TgrDataGridViewRowSelectedEventArgs>(DataGridView_RowSelected);

            return true;
         }
         catch(Exception e)
         {
            TraceLogger.Instance.Error("Cannot initialize 'Search' DGV.{0}{1}", Environment.NewLine, e.ToString());
            return false;
         }
      }

      /// <summary>
      /// Runs the query on the calling thread and builds the deduplicated list. Binding goes
      /// through Invoke, so the grid is updated on its own UI thread and the call waits for that.
      /// It returns false and logs if there is no grid or the query or binding throws.
      /// </summary>
      public bool LoadSynchronously()
      {
         if(DataGridView == null)
            return false;

         // Reset before querying, so after a failed query Filter works on an empty or partial list
         // rather than stale rows.
         values_array = new SortableBindingList<SearchRow>();

         // Each image is loaded once, and the same Image object is given to every row's delete and
         // open buttons.
         System.Drawing.Image imageCestino = System.Drawing.Image.FromFile(Path.GetFullPath(Path.Combine(PathImages, @"Cestino\Cestino_64_A.png")));
         System.Drawing.Image imageOpen = System.Drawing.Image.FromFile(Path.GetFullPath(Path.Combine(PathImages, @"Trova\Trova_64_A.png")));

         try
         {
            List<SearchRow> first_list = new List<SearchRow>();

            using(CmSQLiteHelper h = new CmSQLiteHelper(false))
            {
               // Starts from every row of v_c_w and left-joins the vehicle, customer and work
               // tables. A pair with no work still yields a row, with null work fields. The name
               // is surname, then name, and the model is brand, model and engine.
               string query = @"SELECT tmp_2.*, tbl_work.registration_date AS work_registration_date
                                FROM
                                (
                                   SELECT tmp.id_vehicle AS id_vehicle,
                                         tmp.id_customer AS id_customer,
                                         tmp.id_work AS id_work,
                                         (tbl_customer.surname || ' ' || tbl_customer.name) AS name,
                                         tmp.brand AS brand,
                                         tmp.category AS category,
                                         tmp.model AS modelbase,
                                         tmp.engine AS motor,
                                         tmp.engine_code AS motorcode,
                                         tmp.period AS period,
                                         tmp.plate AS plate,
                                         tmp.registration_date AS registration_date,
                                         tmp.silhouette AS silhouette,
                                         tmp.VIN AS vin,
                                         (tmp.brand || ' ' || tmp.model || ' ' || tmp.engine) AS model
                                   FROM
                                      (
                                      SELECT v_c_w.id_vehicle AS id_vehicle,
                                         v_c_w.id_customer AS id_customer,
                                         v_c_w.id_work AS id_work,
                                         tbl_vehicle.brand AS brand,
                                         tbl_vehicle.category AS category,
                                         tbl_vehicle.model AS model,
                                         tbl_vehicle.engine AS engine,
                                         tbl_vehicle.engine_code AS engine_code,
                                         tbl_vehicle.period AS period,
                                         tbl_vehicle.plate AS plate,
                                         tbl_vehicle.registration_date AS registration_date,
                                         tbl_vehicle.silhouette AS silhouette,
                                         tbl_vehicle.VIN AS VIN
                                         FROM v_c_w left join tbl_vehicle
                                         on v_c_w.id_vehicle = tbl_vehicle.id
                                      ) AS tmp  LEFT JOIN tbl_customer
                                      ON tmp.id_customer = tbl_customer.id
                                ) AS tmp_2 LEFT JOIN tbl_work
                                ON tmp_2.id_work = tbl_work.id;";

               using(SQLiteDataReader reader = h.ExecuteReader(query))
               {
                  while(reader.Read())
                  {
                     DateTime reg_dt;

                     DateTime? work_reg_dt = null;
                     // A null or unparsable work date gives an empty or invalid string, so
                     // TryParse fails and the row has no last work date.
                     if(DateTime.TryParse(reader["work_registration_date"].ToString(), out reg_dt))
                     {
                        work_reg_dt = reg_dt;
                     }

                     long? work_id = null;
                     long wid;
                     // With no joined work, id_work is null and its string is empty, so
                     // WorkIdValue stays null.
                     if(long.TryParse(reader["id_work"].ToString(), out wid))
                     {
                        work_id = wid;
                     }


                     first_list.Add(new SearchRow() { Archived = false,
                                                      CustomerIdValue = (long)reader["id_customer"],
                                                      VehicleIdValue = (long)reader["id_vehicle"],
                                                      WorkIdValue = work_id,
                                                      CustomerNameValue = reader["name"].ToString(),
                                                      Plate = reader["plate"].ToString(),
                                                      VIN = reader["vin"].ToString(),
                                                      Model = reader["model"].ToString(),
                                                      LastWorkDateValue = work_reg_dt,
                                                      DeleteImage = imageCestino,
                                                      OpenImage = imageOpen});
                  }
               }

               // The query returns one row per work. Rows are grouped by a Couple of vehicle id
               // and customer id, so the same vehicle with two customers stays as two entries.
               List<IGrouping<Couple<long, long>, SearchRow>> first_round =
                                                   first_list.GroupBy(item => new Couple<long, long>(item.VehicleIdValue, item.CustomerIdValue)).ToList();

               List<SearchRow> sl = new List<SearchRow>();

               // Each group keeps its newest work. Nulls sort below any date, so a group with one
               // dated and one undated work keeps the dated one.
               sl.AddRange(first_round.Select(g => g.OrderByDescending(row => row.LastWorkDateValue).First()));

               values_array = new SortableBindingList<SearchRow>(sl);

               // The final list is ordered by vehicle id. Group order from GroupBy does not decide
               // the displayed order.
               values_array = new SortableBindingList<SearchRow>(values_array.OrderBy(r => r.VehicleIdValue).ToList());
            }

            LoadDataHandler del = new LoadDataHandler(LoadData);
            DataGridView.Invoke(del, new object[] { values_array });

            return true;
         }
         catch(Exception e)
         {
            TraceLogger.Instance.Error("Cannot load data to 'Search' DGV.{0}{1}", Environment.NewLine, e.ToString());
            return false;
         }
      }

      /// <summary>
      /// Takes the grid's selected row and looks up its SearchRow in the current DataSource, the
      /// filtered list if a filter is on. It passes the parsed vehicle id to dataxmlInfo.Save and
      /// returns that result. If nothing is selected it raises NoRowSelected and returns false.
      /// </summary>
      public bool SetSelectedVehicle()
      {
         DataGridViewSelectedRowCollection selectedrows = DataGridView.SelectedRows;

         if(selectedrows.Count == 0)
         {
            RaiseNoRowSelected();
            return false;
         }

         // MultiSelect is off, so the first selected row is the only one.
         int rowIndex = DataGridView.SelectedRows[0].Index;

         if(rowIndex < 0)
            return false;

         SortableBindingList<SearchRow> data = DataGridView.DataSource as SortableBindingList<SearchRow>;

         if(data == null)
            return false;

         SearchRow row = data[rowIndex];

         if(row == null)
            return false;

         string vehicle = row.VehicleID;

         long vehID;
         // VehicleID is a string property, so it must parse as a long before it can be saved;
         // otherwise the failure is logged and false returned.
         if(!long.TryParse(vehicle, out vehID))
         {
            TraceLogger.Instance.Error("VehicleID is in a invalid format.");
            return false;
         }

         return dataxmlInfo.Save(vehID);
      }

      /// <summary>
      /// The button column name decides the action. Delete first raises a cancellable event, so
      /// subscribers can stop it, for example after a confirmation. It then deletes through
      /// Common.Delete and reports success or failure with SearchRowDeleted. This method does not
      /// reload or refilter the grid after a delete.
      /// </summary>
      void DataGridView_ImageButtonCellClick(object sender, TgrDataGridViewCellEventArgs e)
      {
         if(e.ColumnName == "DeleteImageColumn")
         {
            SortableBindingList<SearchRow> data = DataGridView.DataSource as SortableBindingList<SearchRow>;

            if(data == null)
               return;

            long cusID = data[e.RowIndex].CustomerIdValue;
            long vehID = data[e.RowIndex].VehicleIdValue;

            DeleteSearchEventArgs del_args = new DeleteSearchEventArgs(cusID, vehID);
            RaiseSearchDeleteCellClick(del_args);
            if(del_args.Cancel)
               return;

            bool success = Common.Delete(cusID, vehID);

            RaiseSearchRowDeleted(new DeleteSearchResultEventArgs(cusID, vehID, success));
         }

         // The open button raises the same event as a row double-click, so both lead to the same
         // handler.
         if(e.ColumnName == "OpenImageColumn")
         {
            SortableBindingList<SearchRow> data = DataGridView.DataSource as SortableBindingList<SearchRow>;

            if(data == null)
               return;

            long cusID = data[e.RowIndex].CustomerIdValue;
            long vehID = data[e.RowIndex].VehicleIdValue;

            RaiseSearchRowDoubleClick(cusID, vehID);
         }
      }

      /// <summary>
      /// Resolves the double-clicked row through the sender's DataSource and reports its customer
      /// and vehicle ids. Non-grid senders, unbound grids and null rows are ignored.
      /// </summary>
      void DataGridView_RowDoubleClick(object sender, TgrDataGridViewCellEventArgs e)
      {
         TgrDataGridView dgv = sender as TgrDataGridView;
         if(dgv == null)
            return;

         SortableBindingList<SearchRow> data = dgv.DataSource as SortableBindingList<SearchRow>;

         if(data == null)
            return;

         SearchRow row = data[e.RowIndex];

         if(row == null)
            return;

         RaiseSearchRowDoubleClick(row.CustomerIdValue, row.VehicleIdValue);
      }

      /// <summary>
      /// Same lookup as the double-click handler, using the selected row index, and reports the
      /// pair through RowSelected.
      /// </summary>
      void DataGridView_RowSelected(object sender, TgrDataGridViewRowSelectedEventArgs e)
      {
         TgrDataGridView dgv = sender as TgrDataGridView;
         if(dgv == null)
            return;

         SortableBindingList<SearchRow> data = dgv.DataSource as SortableBindingList<SearchRow>;

         if(data == null)
            return;

         SearchRow row = data[e.SelectedRowIndex];

         if(row == null)
            return;

         RaiseRowSelected(row.CustomerIdValue, row.VehicleIdValue);
      }

      public event EventHandler<CustomerVehiclePairEventArgs> SearchRowDoubleClick;
      private void RaiseSearchRowDoubleClick(long customerID, long vehicleID)
      {
         // The delegate is copied to a local first, so a handler removed between the null check
         // and the call cannot cause a null invocation. The other raise methods follow the same
         // pattern.
         EventHandler<CustomerVehiclePairEventArgs> handler = SearchRowDoubleClick;
         if(handler != null)
            handler(this, new CustomerVehiclePairEventArgs(customerID, vehicleID));
      }

      public event EventHandler<DeleteSearchEventArgs> SearchDeleteCellClick;
      /// <summary>
      /// The same args object is passed to subscribers and then read back. A subscriber sets Cancel
      /// on it to stop the delete.
      /// </summary>
      private void RaiseSearchDeleteCellClick(DeleteSearchEventArgs e)
      {
         EventHandler<DeleteSearchEventArgs> handler = SearchDeleteCellClick;
         if(handler != null)
            handler(this, e);
      }

      public event EventHandler<DeleteSearchResultEventArgs> SearchRowDeleted;
      private void RaiseSearchRowDeleted(DeleteSearchResultEventArgs e)
      {
         EventHandler<DeleteSearchResultEventArgs> handler = SearchRowDeleted;
         if(handler != null)
            handler(this, e);
      }

      public event EventHandler NoRowSelected;
      private void RaiseNoRowSelected()
      {
         EventHandler handler = NoRowSelected;
         if(handler != null)
            handler(this, EventArgs.Empty);
      }

      public event EventHandler<CustomerVehiclePairEventArgs> RowSelected;
      private void RaiseRowSelected(long customerID, long vehicleID)
      {
         EventHandler<CustomerVehiclePairEventArgs> handler = RowSelected;
         if(handler != null)
            handler(this, new CustomerVehiclePairEventArgs(customerID, vehicleID));
      }
    }
}
