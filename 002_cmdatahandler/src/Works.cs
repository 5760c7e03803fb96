/*
 * Manages the grid that lists the works for one vehicle and customer pair. Init sets the grid to
 * read-only, single full-row selection, adds six columns bound to WorkRow property names and
 * subscribes to the grid's events. Load runs two levels of SQLite queries, builds WorkRow items
 * that share one pair of icons and hands them to the grid on its own thread through Invoke. The
 * grid handlers then read the clicked WorkRow from the bound list and raise work-level events. A
 * delete click raises a cancellable event first, then deletes the work and reports the result.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SQLite;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using commondatahandler;
using pelvozo;
using mivarex;

namespace cmdatahandler
{
	public class Works : DataGridViewManager
	{
		/// <summary>
		/// Raised both for a row double-click and for a click on the open icon, and carries the
		/// work id.
		/// </summary>
		public event EventHandler<WorkRowSelectedEventArgs> WorkRowDoubleClick;
		protected virtual void RaiseWorkRowDoubleClick(WorkRowSelectedEventArgs e)
		{
			EventHandler<WorkRowSelectedEventArgs> handler = this.WorkRowDoubleClick;
			if (handler != null)
			{
				handler(this, e);
			}
		}

		/// <summary>
		/// Subscribers can set Cancel on the arguments to stop the deletion before anything is
		/// removed.
		/// </summary>
		public event EventHandler<DeleteWorkEventArgs> DeleteWorkCellClick;
		private void RaiseDeleteWorkCellClick(DeleteWorkEventArgs e)
		{
			EventHandler<DeleteWorkEventArgs> handler = this.DeleteWorkCellClick;
			if (handler != null)
			{
				handler(this, e);
			}
		}

		/// <summary>
		/// Raised after deletion is attempted. It carries the ids and a single flag that combines
		/// both delete steps.
		/// </summary>
		public event EventHandler<DeleteWorkResultEventArgs> WorkRowDeleted;
		protected virtual void RaiseWorkRowDeleted(DeleteWorkResultEventArgs e)
		{
			EventHandler<DeleteWorkResultEventArgs> handler = this.WorkRowDeleted;
			if (handler != null)
			{
				handler(this, e);
			}
		}

		public event EventHandler<WorkRowSelectedEventArgs> RowSelected;
		protected void RaiseRowSelected(long workid)
		{
			EventHandler<WorkRowSelectedEventArgs> handler = this.RowSelected;
			if (handler != null)
			{
				handler(this, new WorkRowSelectedEventArgs(workid));
			}
		}

		public Works(TgrDataGridView dgv)
			: base(dgv)
		{
		}

		/// <summary>
		/// Returns false when there is no grid, or when column setup throws, in which case the
		/// error is logged.
		/// </summary>
		public override bool Init()
		{
			if (this.DataGridView == null)
			{
				return false;
			}
			this.DataGridView.ClearColumns();
			try
			{
				this.DataGridView.ReadOnly = true;
				this.DataGridView.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
				this.DataGridView.Selectable = true;
				this.DataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
				this.DataGridView.MultiSelect = false;
				this.DataGridView.AutoGenerateColumns = false;
				// The second argument of each column matches a WorkRow property name, and the
				// columns rely on it because AutoGenerateColumns is off.
				this.DataGridView.AddColumn("DateColumn", "Date", GlobalResHandler.GetString("IDS_DATE").ToUpperInvariant(), TgrDataGridViewColumnType.DateTime, true, 120F / 790F, 110, false, true, true, null, true);
				// The reason column shrinks by however much the vertical scrollbar is wider than
				// 17 pixels; for example, a 21-pixel scrollbar gives 381/790 and 171.
				this.DataGridView.AddColumn("ReasonColumn", "Reason", GlobalResHandler.GetString("IDS_REASON").ToUpperInvariant(), TgrDataGridViewColumnType.String, true, (385F - ((float)SystemInformation.VerticalScrollBarWidth - 17F)) / 790F, 175 - (SystemInformation.VerticalScrollBarWidth - 17), false, true, true, null, true);
				this.DataGridView.AddColumn("OperatorColumn", "Operator", GlobalResHandler.GetString("IDS_OPERATOR").ToUpperInvariant(), TgrDataGridViewColumnType.String, true, 120F / 790F, 110, false, true, true, null, true);
				this.DataGridView.AddColumn("StatusColumn", "Status", GlobalResHandler.GetString("IDS_STATUS").ToUpperInvariant(), TgrDataGridViewColumnType.String, true, 75F / 790F, 65, false, true, true, null, true);
				this.DataGridView.AddColumn("OpenImageColumn", "OpenImage", GlobalResHandler.GetString("IDS_SHOW").ToUpperInvariant(), TgrDataGridViewColumnType.Image, false, 50F / 790F, 40, false, true, true, null, true);
				this.DataGridView.AddColumn("DeleteImageColumn", "DeleteImage", GlobalResHandler.GetString("IDS_DELETE").ToUpperInvariant(), TgrDataGridViewColumnType.Image, false, 50F / 790F, 40, false, true, true, null, true);
				// The handlers are attached only after every column has been added successfully.
				this.DataGridView.RowDoubleClick += this.DataGridView_RowDoubleClick;
				this.DataGridView.ImageButtonCellClick += this.DataGridView_ImageButtonCellClick;
				this.DataGridView.RowSelected += this.DataGridView_RowSelected;
				return true;
			}
			catch (Exception ex)
			{
				TraceLogger.Instance.Error("Cannot initialize 'Works' DGV.{0}{1}", new object[]
				{
					Environment.NewLine,
					ex.ToString()
				});
			}
			return false;
		}

		/// <summary>
		/// Returns false for a missing grid or a negative id. Query or binding errors are logged
		/// and also return false.
		/// </summary>
		public bool Load(long vehicleID, long customerID)
		{
			if (this.DataGridView == null)
			{
				return false;
			}
			if (vehicleID < 0L || customerID < 0L)
			{
				return false;
			}
			// Each icon is loaded once per call and shared by every row built in it. These loads
			// sit outside the try, so a missing file throws out of Load instead of being logged.
			Image deleteImage = Image.FromFile(Path.GetFullPath(Path.Combine(Works.PathImages, "Cestino\\Cestino_64_A.png")));
			Image openImage = Image.FromFile(Path.GetFullPath(Path.Combine(Works.PathImages, "Trova\\Trova_64_A.png")));
			try
			{
				List<WorkRow> list = new List<WorkRow>();
				using (CmSQLiteHelper cmSQLiteHelper = new CmSQLiteHelper(false))
				{
					SQLiteParameter parameter = SQLiteHelper.GetParameter("@id_customer", DbType.Int64, customerID);
					SQLiteParameter parameter2 = SQLiteHelper.GetParameter("@id_vehicle", DbType.Int64, vehicleID);
					// The outer query lists the work ids for the pair. For each id, a second query
					// on the same helper reads that work's details while the outer reader is still
					// open.
					using (SQLiteDataReader sqliteDataReader = cmSQLiteHelper.ExecuteReader("SELECT id_work FROM v_c_w WHERE id_customer = @id_customer AND id_vehicle = @id_vehicle;", new SQLiteParameter[]
					{
						parameter,
						parameter2
					}))
					{
						while (sqliteDataReader.Read())
						{
							object obj = sqliteDataReader["id_work"];
							// Null ids are skipped, so no row is produced for them.
							if (obj != DBNull.Value)
							{
								SQLiteParameter parameter3 = SQLiteHelper.GetParameter("@id_work", DbType.Int64, (long)obj);
								using (SQLiteDataReader sqliteDataReader2 = cmSQLiteHelper.ExecuteReader("SELECT tbl_work.registration_date AS registration_date, tbl_work.operator AS operator, tbl_work.work_reason AS work_reason, tbl_work.status AS status FROM tbl_work WHERE id = @id_work;", new SQLiteParameter[]
								{
									parameter3
								}))
								{
									while (sqliteDataReader2.Read())
									{
										DateTime? dateValue = null;
										DateTime value;
										// A null registration date becomes an empty string and
										// fails to parse, which leaves DateValue null so the grid
										// shows "-".
										if (DateTime.TryParse(sqliteDataReader2["registration_date"].ToString(), out value))
										{
											dateValue = new DateTime?(value);
										}
										WorkRow item = new WorkRow
										{
											CustomerID = customerID,
											VehicleID = vehicleID,
											WorkID = (long)obj,
											DateValue = dateValue,
											Operator = sqliteDataReader2["operator"].ToString(),
											Reason = sqliteDataReader2["work_reason"].ToString(),
											StatusValue = new long?((long)sqliteDataReader2["status"]),
											OpenImage = openImage,
											DeleteImage = deleteImage
										};
										list.Add(item);
									}
								}
							}
						}
					}
				}
				// The click and selection handlers cast DataSource back to this exact list type,
				// and they do nothing if it is anything else.
				SortableBindingList<WorkRow> dataSource = new SortableBindingList<WorkRow>(list);
				// Control.Invoke runs LoadData on the thread that owns the grid and waits for it,
				// so Load itself can be called from a worker thread.
				this.DataGridView.Invoke(new LoadDataHandler(this.LoadData), new object[]
				{
					dataSource
				});
				return true;
			}
			catch (Exception ex)
			{
				TraceLogger.Instance.Error("Cannot load data to 'Works' DGV.{0}{1}", new object[]
				{
					Environment.NewLine,
					ex.ToString()
				});
			}
			return false;
		}

		/// <summary>
		/// e.RowIndex indexes the bound list directly, so the grid row and the list item are
		/// expected to line up in the current order.
		/// </summary>
		private void DataGridView_ImageButtonCellClick(object sender, TgrDataGridViewCellEventArgs e)
		{
			if (e.ColumnName == "DeleteImageColumn")
			{
				SortableBindingList<WorkRow> sortableBindingList = this.DataGridView.DataSource as SortableBindingList<WorkRow>;
				if (sortableBindingList == null)
				{
					return;
				}
				long workID = sortableBindingList[e.RowIndex].WorkID;
				long customerID = sortableBindingList[e.RowIndex].CustomerID;
				long vehicleID = sortableBindingList[e.RowIndex].VehicleID;
				DeleteWorkEventArgs deleteWorkEventArgs = new DeleteWorkEventArgs(workID, customerID, vehicleID);
				this.RaiseDeleteWorkCellClick(deleteWorkEventArgs);
				// If any subscriber cancelled, nothing is deleted and WorkRowDeleted is not
				// raised.
				if (deleteWorkEventArgs.Cancel)
				{
					return;
				}
				// Related data is removed before the work itself. The non-short-circuit &= still
				// runs DeleteWork when the first step fails and keeps the result false if either
				// step fails. The grid is not reloaded here.
				bool deleted = Common.DeleteWorkRelatedData(workID);
				deleted &= Common.DeleteWork(workID);
				this.RaiseWorkRowDeleted(new DeleteWorkResultEventArgs(workID, customerID, vehicleID, deleted));
			}
			// This is checked independently of the delete branch, and an open-icon click raises
			// the same event as a row double-click.
			if (e.ColumnName == "OpenImageColumn")
			{
				SortableBindingList<WorkRow> sortableBindingList2 = this.DataGridView.DataSource as SortableBindingList<WorkRow>;
				if (sortableBindingList2 == null)
				{
					return;
				}
				long workID2 = sortableBindingList2[e.RowIndex].WorkID;
				this.RaiseWorkRowDoubleClick(new WorkRowSelectedEventArgs(workID2));
			}
		}

		private void DataGridView_RowDoubleClick(object sender, TgrDataGridViewCellEventArgs e)
		{
			TgrDataGridView tgrDataGridView = sender as TgrDataGridView;
			if (tgrDataGridView == null)
			{
				return;
			}
			SortableBindingList<WorkRow> sortableBindingList = tgrDataGridView.DataSource as SortableBindingList<WorkRow>;
			if (sortableBindingList == null)
			{
				return;
			}
			// Double-clicking a row reports only its WorkID. Subscribers look up anything else
			// they need.
			WorkRow workRow = sortableBindingList[e.RowIndex];
			if (workRow == null)
			{
				return;
			}
			this.RaiseWorkRowDoubleClick(new WorkRowSelectedEventArgs(workRow.WorkID));
		}

		private void DataGridView_RowSelected(object sender, TgrDataGridViewRowSelectedEventArgs e)
		{
			TgrDataGridView tgrDataGridView = sender as TgrDataGridView;
			if (tgrDataGridView == null)
			{
				return;
			}
			SortableBindingList<WorkRow> sortableBindingList = tgrDataGridView.DataSource as SortableBindingList<WorkRow>;
			if (sortableBindingList == null)
			{
				return;
			}
			// Uses the selected index supplied by the grid event, not the current cell, to find
			// the WorkRow.
			WorkRow workRow = sortableBindingList[e.SelectedRowIndex];
			if (workRow == null)
			{
				return;
			}
			this.RaiseRowSelected(workRow.WorkID);
		}
	}
}
