/*
 * Drives the attachments grid of one operation in one of two layouts: DiaSession, bound to a
 * SortableBindingList of DiaSessionRow, or any other type, bound to a SortableBindingList of
 * AttachmentRow. Init builds the columns for the current OperationType and hooks the image-button
 * click handler. Load then reads the semicolon-separated attachments column of tbl_operation,
 * binds the rows, and shows the delete and open columns only when some row allows those actions.
 * AddRow and DeleteRow call Init, rebind a fresh copy of the list and set IsEdited, and Update
 * later merges the grid entries into the stored list and zips them. Clicks either act on the grid
 * directly or raise events so the owner can confirm, open, print or process files.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Data.SQLite;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;

using pelvozo;
using mivarex;
using commondatahandler;
using System.Data;
using Newtonsoft.Json;

namespace cmdatahandler
{
	/// <summary>
	/// Classe helper per la gestione del datagrid view 'dgvOperationAttachments'
	/// </summary>
	public sealed class OperationAttachments : DataGridViewManager
	{
		#region Fields

		/// <summary>
		/// Set by Load; Update refuses to run while it is negative, and the constructor starts it
		/// at -1.
		/// </summary>
		private long operationID;
		/// <summary>
		/// Selects which row class the grid is bound to and which column set Init builds; Load
		/// tests this field directly to pick the DiaSession path.
		/// </summary>
		private OperationType operationType;
		/// <summary>
		/// Set by Load; it starts at the field default 0, not -1 like OperationID.
		/// </summary>
		private long workID;

		/// <summary>
		/// Event is fired when a delete attachment cell is clicked
		/// </summary>
		public event EventHandler<DeleteAttachmentEventArgs> DeleteAttachmentCellClick;

		/// <summary>
		/// Event is fired after the attachment gets deleted
		/// </summary>
		public event EventHandler<DeleteAttachmentResultEventArgs> AttachmentRowDeleted;

		/// <summary>
		/// Event is fired when 'print dia session rec' cell is clicked
		/// </summary>
		public event EventHandler<PrintOperationEventArgs> PrintDiaSessionRecCellClick;

		/// <summary>
		/// Event is fired when 'export dia session rec' cell is clicked
		/// </summary>
		public event EventHandler<PrintOperationEventArgs> ExportDiaSessionRecCellClick;

		/// <summary>
		/// Event is fired when the ISupport File has to be processed.
		/// </summary>
		public event EventHandler<ISupportRequestEventArgs> ISupportRequestCreated;
		#endregion Fields

		/// <summary>
		/// Costruttore
		/// </summary>
		/// <param name="dgv"><see cref="mivarex.TgrDataGridView"/> associato</param>
		public OperationAttachments(TgrDataGridView dgv)
			: base(dgv)
		{
			// Init() and Load read this value, so Init(OperationType) must set it before rows are
			// loaded; Undefined falls into the non-DiaSession column set.
			OperationType = OperationType.Undefined;
			OperationID = -1;
		}

		#region Properties

		/// <summary>
		/// ID dell'operazione
		/// </summary>
		public long OperationID
		{
			get { return operationID; }
			set 
			{
				operationID = value;
			}
		}

		/// <summary>
		/// Tipo operazione
		/// </summary>
		public OperationType OperationType
		{
			get { return operationType; }
			set 
			{
				operationType = value;
			}
		}

		/// <summary>
		/// ID del lavoro
		/// </summary>
		public long WorkID
		{
			get { return workID; }
			set
			{
				workID = value;
			}
		}
		#endregion Properties

		#region Methods

		/// <summary>
		/// Aggiunge un riga di dati al datagridview
		/// </summary>
		/// <param name="row">dati da aggiungere</param>
		/// <returns>true se operazione riuscita, false altrimenti</returns>
		public bool AddRow(AttachmentRow row)
		{
			// Returns false without change when there is no grid or the bound list holds the other
			// row type.
			if (DataGridView == null)
				return false;

			object res = null;

			// In DiaSession mode the AttachmentRow becomes an 'attachment' DiaSessionRow whose
			// display name and path are both the file name; the custom action later opens it in
			// place if rooted or extracts it otherwise.
			if (this.OperationType == OperationType.DiaSession)
			{
				if (DataGridView.DataSource != null)
				{
					SortableBindingList<DiaSessionRow> source = DataGridView.DataSource as SortableBindingList<DiaSessionRow>;

					if (source == null)
						return false;

					// Copying into a new list gives the grid a different object to bind after the
					// reset below, instead of the list it already holds.
					SortableBindingList<DiaSessionRow> srcBind = new SortableBindingList<DiaSessionRow>(source);
					row.SupportsDeleteOperation = true;
					DiaSessionRow diaSessAttachment = new DiaSessionRow() { Type = "attachment", TypeName = row.FileName, AbsoluteFileName = row.FileName, SupportsDeleteOperation = true };
					srcBind.Add(diaSessAttachment);

					res = srcBind;
				}
			}
			else
			{
				if (DataGridView.DataSource != null)
				{
					SortableBindingList<AttachmentRow> source = DataGridView.DataSource as SortableBindingList<AttachmentRow>;

					if (source == null)
						return false;

					SortableBindingList<AttachmentRow> srcBind = new SortableBindingList<AttachmentRow>(source);
					// Every added row is deletable; if its OperationID is negative, a delete click
					// only removes it from the grid.
					row.SupportsDeleteOperation = true;
					srcBind.Add(row);

					res = srcBind;
				}
			}

			// effettua questo giro perchè altrimenti non funziona l'aggiornamento automatico delle colonne a dimensione fissa in visualizzazione
			DataGridView.DataSource = null;
			// Init clears and recreates all columns for the current OperationType, so open or
			// delete columns removed by Load come back before rebinding.
			Init();
			// When the grid had no data source, res is still null here, so the grid is left
			// unbound and the row is not kept.
			DataGridView.DataSource = res;

			// The new row exists only in the grid until Update writes it to tbl_operation;
			// IsEdited and the notification come from the base class.
			IsEdited = true;
			RaisePropertyChanged("IsEdited");

			return true;
		}

		/// <summary>
		/// Effettua la disabilitazione del flag 'ISupport' dell'operazione corrente
		/// </summary>
		/// <param name="fullFileName">nome dell'ISupport da disabilitare</param>
		/// <param name="workID">lavoro affetto</param>
		/// <returns>true se riuscito, false altrimenti</returns>
		public bool DisableISupportRow(string fullFileName, long workID)
		{
			// Builds paths relative to the file's parent folder: for '...\sess1\req.json', oldFile
			// is 'sess1/req.json' and newFile 'sess1/ISupp_sent.json'. The rename uses the workID
			// parameter, not the WorkID property.
			string baseFileName = Path.GetFileName(fullFileName);
			string baseDirectoryName = new DirectoryInfo(Path.GetDirectoryName(fullFileName)).Name;
			string oldFile = $"{baseDirectoryName}/{baseFileName}";
			string newFile = $"{baseDirectoryName}/ISupp_sent.json";

			return DiaSessionInfo.RenameISupportJsonFile(workID, oldFile, newFile);
		}

		/// <summary>
		/// Inizializza il datagridview 'dgvDiaSessions' ed eventuali datagridview figli
		/// </summary>
		/// <param name="operationType">tipo operazione di cui inizializzare le colonne</param>
		/// <returns>true se operazione riuscita, false altrimenti</returns>
		public bool Init(OperationType operationType)
		{
			// Returns false with no change when no grid is attached.
			if (DataGridView == null)
				return false;

			this.OperationType = operationType;
			// Removing before adding keeps a single subscription however many times Init runs, and
			// AddRow and DeleteRow call it again.
			DataGridView.ImageButtonCellClick -= new EventHandler<TgrDataGridViewCellEventArgs>(DataGridView_ImageButtonCellClick);
			DataGridView.ImageButtonCellClick += new EventHandler<TgrDataGridViewCellEventArgs>(DataGridView_ImageButtonCellClick);
			// ClearColumns runs outside the try, so an exception there propagates instead of being
			// logged.
			DataGridView.ClearColumns();
			try
			{
				DataGridView.ReadOnly = true;
				DataGridView.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
				DataGridView.Selectable = true;
				DataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
				DataGridView.MultiSelect = false;
				// Columns come only from the AddColumn calls below, never from the row class's
				// properties.
				DataGridView.AutoGenerateColumns = false;

				if (operationType == OperationType.DiaSession)
				{
					// Fill weights share a total of 790: each image column gets 1/79*9, that is
					// 90/790, so 90 + 520 + 90 + 90 = 790 with a 17-pixel scroll bar. A wider
					// scroll bar shrinks only the text column's weight and minimum width by the
					// extra pixels.
					DataGridView.AddColumn("TypeImageColumn", "TypeImage", "", TgrDataGridViewColumnType.ImageColumn, false, ((float)1) / 79 * 9, 30 + 20, false, true, true, null, false);

					DataGridView.AddColumn("TypeNameColumn", "TypeName", GlobalResHandler.GetString("IDS_TYPE").ToUpperInvariant(), TgrDataGridViewColumnType.TextColumn,
						true, (float)(520 - (SystemInformation.VerticalScrollBarWidth - 17)) / 790, 310 - (SystemInformation.VerticalScrollBarWidth - 17), true, true, true, null, true);
					DataGridView.AddColumn("CustomActionImageColumn", "CustomActionImage", "", TgrDataGridViewColumnType.ImageColumn, false, ((float)1) / 79 * 9, 30 + 20, false, true, true, null, true);
					DataGridView.AddColumn("DeleteImageColumn_", "DeleteImage", GlobalResHandler.GetString("IDS_DELETE").ToUpperInvariant(), TgrDataGridViewColumnType.ImageColumn, false, ((float)1) / 79 * 9, 30 + 20, false, true, true, null, true);
				}
				else
				{
					// Same 790 split for the plain layout: 610 for the file name plus 90 each for
					// the open and delete image columns.
					DataGridView.AddColumn("FileNameColumn", "FileName", GlobalResHandler.GetString("IDS_ATTACHMENTS").ToUpperInvariant(), TgrDataGridViewColumnType.TextColumn, 
						true, (float)(610 - (SystemInformation.VerticalScrollBarWidth - 17)) / 790, 400 - (SystemInformation.VerticalScrollBarWidth - 17), true, true, true, null, true);
					DataGridView.AddColumn("OpenFileImageColumn", "OpenFileImage", "", TgrDataGridViewColumnType.ImageColumn, false, ((float)1) / 79 * 9, 30 + 20, false, true, true, null, true);
					DataGridView.AddColumn("DeleteImageColumn", "DeleteImage", GlobalResHandler.GetString("IDS_DELETE").ToUpperInvariant(), TgrDataGridViewColumnType.ImageColumn, false, ((float)1) / 79 * 9, 30 + 20, false, true, true, null, true);
				}

				return true;
			}
			catch (Exception ex)
			{
				// On failure the grid keeps whatever columns were added before the exception.
				TraceLogger.Instance.Error("Cannot initialize 'OperationAttachments' DGV.{0}{1}", Environment.NewLine, ex.ToString());
				return false;
			}
		}

		/// <summary>
		/// Rebuilds the columns for the current OperationType; AddRow and DeleteRow call this
		/// before rebinding.
		/// </summary>
		public override bool Init()
		{
			return Init(OperationType);
		}

		/// <summary>
		/// Carica nel datagridview 'dgvOperationInfo' i suoi dati relativi all'operazione passata come parametro
		/// </summary>
		/// <param name="workID">ID del lavoro</param>
		/// <param name="operationID">ID dell'operazione</param>
		/// <returns>true se operazione riuscita, false altrimenti</returns>
		public bool Load(long operationID, long workID)
		{
			// The IDs are stored before the query, so they keep the new values even if loading
			// fails.
			OperationID = operationID;
			WorkID = workID;

			// Tests the field set by Init, so Init(OperationType) must come before Load.
			if (operationType == OperationType.DiaSession)
				return LoadDiaSession();

			List<AttachmentRow> rows = new List<AttachmentRow>();
			Image delete = Image.FromFile(Path.GetFullPath(Path.Combine(PathImages, "Cestino\\Cestino_64_A.png")));
			Image deleteDisabled = Image.FromFile(Path.GetFullPath(Path.Combine(PathImages, "Cestino\\Cestino_64_D.png")));
			// Turns the setting into extensions comparable with Path.GetExtension: '*.pdf;*.txt'
			// becomes ['.pdf', '.txt']. List.Contains is case-sensitive, so '.PDF' would not match
			// '.pdf'.
			List<string> slExt = new List<string>(GlobalStringSettingsHandler.GetValue("SUPPORTED_ATTACHMENTS_EXT").Replace("*", "").Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries));

			try
			{
				using (CmSQLiteHelper helper = new CmSQLiteHelper(false))
				{
					SQLiteParameter param1 = SQLiteHelper.GetParameter("@id_operation", DbType.Int64, operationID);

					using (SQLiteDataReader reader = helper.ExecuteReader("SELECT id_work, attachments, operation_type FROM tbl_operation WHERE id = @id_operation;", new SQLiteParameter[] { param1 }))
					{
						// Each record's attachments value is split on ';' with empty entries
						// dropped.
						while (reader.Read())
						{
							// estrae i file associati all'operazione
							string[] arr = reader["attachments"].ToString().Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
							// This local hides the operationType field; an operation_type that
							// does not parse as a number counts as 0.
							long operationType = 0;
							long opType;
							if (long.TryParse(reader["operation_type"].ToString(), out opType))
							{
								operationType = opType;
							}

							for (int i = 0; i < arr.Length; i++)
							{
								// Delete and open are both refused only when the extension is
								// unlisted and the entry is the first one or the type is 1, 4 or
								// 5. A first entry 'log.bin' with '.bin' unlisted gets false, a
								// second 'log.bin' on type 2 gets true, and any '.pdf' gets true
								// when '.pdf' is listed.
								rows.Add(new AttachmentRow()
								{
									FileName = arr[i],
									OperationID = operationID,
									WorkID = (long)reader["id_work"],
									SupportsDeleteOperation = !(((i <= 0) || (operationType == 1) || (operationType == 4) || (operationType == 5)) && !slExt.Contains(Path.GetExtension(arr[i]))),
									SupportsOpenFileOperation = !(((i <= 0) || (operationType == 1) || (operationType == 4) || (operationType == 5)) && !slExt.Contains(Path.GetExtension(arr[i]))),
								});
							}
						}
					}

					// The open and delete columns are shown only when at least one row supports
					// both actions; with no rows at all they are removed.
					bool deleteAndOpenColumnsEnabled = rows.Find(x => x.SupportsOpenFileOperation && x.SupportsDeleteOperation) != null;

					if (!deleteAndOpenColumnsEnabled)
					{
						if (DataGridView.Columns.Contains("OpenFileImageColumn"))
							DataGridView.Columns.Remove("OpenFileImageColumn");

						if (DataGridView.Columns.Contains("DeleteImageColumn"))
							DataGridView.Columns.Remove("DeleteImageColumn");

						// Without the two image columns the file name takes the whole 790/790
						// weight with a 17-pixel scroll bar, and a 580 minimum width.
						DataGridView.Columns["FileNameColumn"].FillWeight = (float)(790 - (SystemInformation.VerticalScrollBarWidth - 17)) / 790;
						DataGridView.Columns["FileNameColumn"].MinimumWidth = 580 - (SystemInformation.VerticalScrollBarWidth - 17);
					}
					else
					{
						DataGridView.Columns["FileNameColumn"].FillWeight = (float)(610 - (SystemInformation.VerticalScrollBarWidth - 17)) / 790;
						DataGridView.Columns["FileNameColumn"].MinimumWidth = 400 - (SystemInformation.VerticalScrollBarWidth - 17);

						// Columns removed by an earlier Load are re-added at display positions 1
						// and 2, after the file name.
						if (!DataGridView.Columns.Contains("OpenFileImageColumn"))
						{
							DataGridView.AddColumn("OpenFileImageColumn", "OpenFileImage", "", TgrDataGridViewColumnType.ImageColumn, false, ((float)1) / 79 * 9, 30 + 20, false, true, true, null, true);
							DataGridView.Columns["OpenFileImageColumn"].DisplayIndex = 1;
						}

						if (!DataGridView.Columns.Contains("DeleteImageColumn"))
						{
							DataGridView.AddColumn("DeleteImageColumn", "DeleteImage", GlobalResHandler.GetString("IDS_DELETE").ToUpperInvariant(), TgrDataGridViewColumnType.ImageColumn, false, ((float)1) / 79 * 9, 30 + 20, false, true, true, null, true);
							DataGridView.Columns["DeleteImageColumn"].DisplayIndex = 2;
						}
					}

					SortableBindingList<AttachmentRow> bindingRows = new SortableBindingList<AttachmentRow>(rows);
					LoadDataHandler handler = new LoadDataHandler(LoadData);
					// Control.Invoke runs LoadData on the thread that owns the grid.
					DataGridView.Invoke(handler, new object[] { bindingRows });
				}

				return true;
			}
			catch (Exception ex)
			{
				TraceLogger.Instance.Error("Cannot load data to 'OperationAttachments' DGV.{0}{1}", Environment.NewLine, ex.ToString());
				return false;
			}
		}

		/// <summary>
		/// Aggiorna eventuali modifiche fatte all'attachments
		/// </summary>
		/// <returns>true se eventuali modifiche sono state fatte o se non è stata effettuata alcuna modifica, false altrimenti</returns>
		public bool Update()
		{
			// Refuses to save until both IDs are non-negative.
			if ((OperationID < 0) || (WorkID < 0))
				return false;

			try
			{
				bool res = true;

				using (CmSQLiteHelper helper = new CmSQLiteHelper(false))
				{
					SQLiteParameter param1 = SQLiteHelper.GetParameter("@id_operation", DbType.Int64, OperationID);
					object attachments = helper.ExecuteScalar("SELECT attachments FROM tbl_operation WHERE id = @id_operation;", new SQLiteParameter[] { param1 });
					List<string> att = new List<string>();

					// When the scalar is null, no grid entries are merged; the UPDATE still runs
					// with an empty list.
					if (attachments != null)
					{
						att.AddRange(attachments.ToString().Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries));
						// Stored entries keep their order, and grid entries not already present
						// are appended. The match is an exact string comparison, so a full path in
						// the grid and a bare name in the database count as different entries.
						foreach (string s in GetAttachments())
						{
							if (!att.Contains(s))
							{
								att.Add(s);
							}

						}
					}

					// Only the file name part is stored: ['a.pdf', 'C:\in\b.png'] becomes
					// 'a.pdf;b.png' after the trailing ';' is trimmed.
					string attList = "";
					for (int i = 0; i < att.Count; i++)
					{
						attList += Path.GetFileName(att[i]) + ";";
					}

					attList = attList.TrimEnd(';');
					// Every entry, including those already stored, goes to AddAttachedDataToZip
					// with its full value. &= keeps calling for the rest after a failure, and any
					// failure skips the database update.
					for (int i = 0; i < att.Count; i++)
					{
						res &= Common.AddAttachedDataToZip(WorkID, att[i]);
					}

					if (!res)
						return false;

					SQLiteParameter param2 = SQLiteHelper.GetParameter("@attachments", DbType.String, attList);
					// Succeeds only if at least one tbl_operation row changed. The list only grows
					// from what is stored, so entries removed from the grid are not dropped here.
					res = helper.ExecuteNonQuery("tbl_operation", "UPDATE tbl_operation SET attachments = @attachments WHERE id = @id_operation;", new SQLiteParameter[] { param1, param2 }) > 0;
				}

				return res;
			}
			catch (Exception ex)
			{
				TraceLogger.Instance.Error("Cannot update operation attachments (id:{0}).{1}{2}", OperationID, Environment.NewLine, ex.ToString());
				return false;
			}
		}

		/// <summary>
		/// Action eseguita al click sul datagridview del'utente 
		/// </summary>
		/// <param name="sender">datagridview sul quale è stato fatto il click</param>
		/// <param name="e">cella cliccata</param>
		private void DataGridView_ImageButtonCellClick(object sender, TgrDataGridViewCellEventArgs e)
		{
			// Four image columns are handled; clicks on any other column do nothing.
			if (e.ColumnName == "DeleteImageColumn")
			{
				// DeleteImageColumn belongs to the plain layout and expects AttachmentRow items;
				// any other bound type ends the click.
				SortableBindingList<AttachmentRow> rows = DataGridView.DataSource as SortableBindingList<AttachmentRow>;

				if (rows == null)
					return;

				long rowOpID = rows[e.RowIndex].OperationID;
				long rowWorkID = rows[e.RowIndex].WorkID;
				string fileName = rows[e.RowIndex].FileName;

				if (!rows[e.RowIndex].SupportsDeleteOperation)
					return;

				// A row with a negative OperationID is removed from the bound list only, with no
				// events and no file deletion.
				if (rowOpID < 0)
				{
					DeleteRow(e.RowIndex);
					return;
				}

				// Subscribers may set Cancel on these args to stop the deletion before any file is
				// touched.
				DeleteAttachmentEventArgs ev = new DeleteAttachmentEventArgs(rowOpID, rowWorkID, fileName);
				RaiseDeleteAttachmentCellClick(ev);

				if (ev.Cancel)
					return;

				// The grid row is not removed here; AttachmentRowDeleted subscribers get the
				// outcome through the result flag.
				bool res = Common.DeleteOperationAttachments(rowOpID, fileName);
				RaiseAttachmentRowDeleted(new DeleteAttachmentResultEventArgs(rowOpID, rowWorkID, fileName, res));
			}
			else if (e.ColumnName == "DeleteImageColumn_")
			{
				// Same flow as DeleteImageColumn, for the DiaSession layout, whose delete column
				// name ends in an underscore.
				SortableBindingList<DiaSessionRow> rows = DataGridView.DataSource as SortableBindingList<DiaSessionRow>;

				if (rows == null)
					return;

				long rowOpID = rows[e.RowIndex].OperationID;
				long rowWorkID = rows[e.RowIndex].WorkID;
				string fileName = rows[e.RowIndex].FileName;

				if (!rows[e.RowIndex].SupportsDeleteOperation)
					return;

				if (rowOpID < 0)
				{
					DeleteRow(e.RowIndex);
					return;
				}

				DeleteAttachmentEventArgs ev = new DeleteAttachmentEventArgs(rowOpID, rowWorkID, fileName);
				RaiseDeleteAttachmentCellClick(ev);

				if (ev.Cancel)
					return;

				bool res = Common.DeleteOperationAttachments(rowOpID, fileName);
				RaiseAttachmentRowDeleted(new DeleteAttachmentResultEventArgs(rowOpID, rowWorkID, fileName, res));
			}
			else if (e.ColumnName == "OpenFileImageColumn")
			{
				// Open works only for AttachmentRow items that allow it; ExtractDiaSessionFile
				// supplies the path passed to the base class's file-opening request.
				SortableBindingList<AttachmentRow> rows = DataGridView.DataSource as SortableBindingList<AttachmentRow>;

				if (rows == null)
					return;

				long rowOpID = rows[e.RowIndex].OperationID;
				long rowWorkID = rows[e.RowIndex].WorkID;
				string fileName = rows[e.RowIndex].FileName;

				if (!rows[e.RowIndex].SupportsOpenFileOperation)
					return;

				string dn = Common.ExtractDiaSessionFile(rowWorkID, rowOpID, fileName);
				RaiseFileOpeningRequested(dn);
			}
			else if (e.ColumnName == "CustomActionImageColumn")
			{
				// The custom action column exists only in the DiaSession layout and dispatches on
				// the row's Type.
				SortableBindingList<DiaSessionRow> rows = DataGridView.DataSource as SortableBindingList<DiaSessionRow>;

				if (rows == null)
					return;

				long rowOpID = rows[e.RowIndex].OperationID;
				long rowWorkID = rows[e.RowIndex].WorkID;
				string attachmentName = rows[e.RowIndex].FileName;
				string absFileName = rows[e.RowIndex].AbsoluteFileName;

				// Rows without a FileName are ignored, while the branches below work on
				// AbsoluteFileName.
				if (string.IsNullOrEmpty(attachmentName))
					return;

				// Types not listed below end the click without any action.
				switch (rows[e.RowIndex].Type)
				{
					case "isupport":
						{   // handler per la gestione degli isupport
							string jsonFileName = Common.ExtractDiaSessionFile(rowWorkID, rowOpID, absFileName);
							RaiseISupportRequestCreated(jsonFileName, rowWorkID, rowOpID);
						}
						break;
					case "screenshot":
						{   // apertura di screenshot
							string dn = Common.ExtractDiaSessionFile(rowWorkID, rowOpID, absFileName);
							RaiseFileOpeningRequested(dn);
						}
						break;
					case "attachment":
						{   // apertura di eventuali allegati classici
							// A rooted path is opened in place; a relative name is first extracted
							// with ExtractDiaSessionFile.
							string dn = System.IO.Path.IsPathRooted(absFileName) ? absFileName : Common.ExtractDiaSessionFile(rowWorkID, rowOpID, absFileName);
							RaiseFileOpeningRequested(dn);
						}
						break;
					// The three rec_ types share one path: the extracted file goes to
					// PrintDiaSessionRecCellClick.
					case "rec_parameters":
					case "rec_errors":
					case "rec_infoecu":
						{   // handler per la stampa degli allegati
							string dn = Common.ExtractDiaSessionFile(rowWorkID, rowOpID, absFileName);
							RaisePrintDiaSessionRecCellClick(rowOpID, dn);
						}
						break;
				}
			}
		}

		/// <summary>
		/// Cancella la riga dell'offline o del dgv
		/// </summary>
		/// <param name="index">indice della riga da cancellare</param>
		/// <returns>true se operazione riuscita, false altrimenti</returns>
		private bool DeleteRow(int index)
		{
			// Returns false when no grid is attached, the bound list holds the other row type, or
			// the removal left the count unchanged.
			if (DataGridView == null)
				return false;

			Object res = null;
			if (OperationType == OperationType.DiaSession)
			{
				SortableBindingList<DiaSessionRow> source = DataGridView.DataSource as SortableBindingList<DiaSessionRow>;

				if (source == null)
					return false;

				int oldCount = source.Count;
				// The item is removed from the list the grid is bound to before the grid is reset.
				source.RemoveAt(index);

				if (source.Count == oldCount)
					return false;

				// A copy is taken before unbinding; Init then recreates the full DiaSession column
				// set.
				List<DiaSessionRow> ds = new List<DiaSessionRow>(source);
				DataGridView.DataSource = null;
				Init();

				// If no remaining row is deletable, the delete column goes and TypeNameColumn
				// takes its 90 of the 790 weight: 520 + 90 = 610.
				bool deleteColumnEnabled = ds.Find(x => x.SupportsDeleteOperation) != null;

				if (!deleteColumnEnabled)
				{
					if (DataGridView.Columns.Contains("DeleteImageColumn_"))
						DataGridView.Columns.Remove("DeleteImageColumn_");

					DataGridView.Columns["TypeNameColumn"].FillWeight = (float)(610 - (SystemInformation.VerticalScrollBarWidth - 17)) / 790;
					DataGridView.Columns["TypeNameColumn"].MinimumWidth = 400 - (SystemInformation.VerticalScrollBarWidth - 17);
				}
				else
				{
					// The 520/310 sizing is applied only when the column has to be added here.
					if (!DataGridView.Columns.Contains("DeleteImageColumn_"))
					{
						DataGridView.AddColumn("DeleteImageColumn_", "DeleteImage", GlobalResHandler.GetString("IDS_DELETE").ToUpperInvariant(), TgrDataGridViewColumnType.ImageColumn, false, ((float)1) / 79 * 9, 30 + 20, false, true, true, null, true);
						DataGridView.Columns["DeleteImageColumn_"].DisplayIndex = 3;
						DataGridView.Columns["TypeNameColumn"].FillWeight = (float)(520 - (SystemInformation.VerticalScrollBarWidth - 17)) / 790;
						DataGridView.Columns["TypeNameColumn"].MinimumWidth = 310 - (SystemInformation.VerticalScrollBarWidth - 17);
					}
				}

				// A fresh copy of the shortened list becomes the new data source.
				res = new SortableBindingList<DiaSessionRow>(source);
			}
			else
			{
				SortableBindingList<AttachmentRow> source = DataGridView.DataSource as SortableBindingList<AttachmentRow>;

				if (source == null)
					return false;

				int oldCount = source.Count;
				source.RemoveAt(index);

				if (source.Count == oldCount)
					return false;

				DataGridView.DataSource = null;
				// Init restores the open and delete columns, which the checks below remove again
				// when no row supports both actions.
				Init();
				List<AttachmentRow> ds = new List<AttachmentRow>(source);

				bool deleteAndOpenColumnsEnabled = ds.Find(x => x.SupportsOpenFileOperation && x.SupportsDeleteOperation) != null;

				if (!deleteAndOpenColumnsEnabled)
				{
					if (DataGridView.Columns.Contains("OpenFileImageColumn"))
						DataGridView.Columns.Remove("OpenFileImageColumn");

					if (DataGridView.Columns.Contains("DeleteImageColumn"))
						DataGridView.Columns.Remove("DeleteImageColumn");

					DataGridView.Columns["FileNameColumn"].FillWeight = (float)(790 - (SystemInformation.VerticalScrollBarWidth - 17)) / 790;
					DataGridView.Columns["FileNameColumn"].MinimumWidth = 580 - (SystemInformation.VerticalScrollBarWidth - 17);
				}
				else
				{
					DataGridView.Columns["FileNameColumn"].FillWeight = (float)(610 - (SystemInformation.VerticalScrollBarWidth - 17)) / 790;
					DataGridView.Columns["FileNameColumn"].MinimumWidth = 400 - (SystemInformation.VerticalScrollBarWidth - 17);

					if (!DataGridView.Columns.Contains("OpenFileImageColumn"))
					{
						DataGridView.AddColumn("OpenFileImageColumn", "OpenFileImage", "", TgrDataGridViewColumnType.ImageColumn, false, ((float)1) / 79 * 9, 30 + 20, false, true, true, null, true);
						DataGridView.Columns["OpenFileImageColumn"].DisplayIndex = 1;
					}

					if (!DataGridView.Columns.Contains("DeleteImageColumn"))
					{
						DataGridView.AddColumn("DeleteImageColumn", "DeleteImage", GlobalResHandler.GetString("IDS_DELETE").ToUpperInvariant(), TgrDataGridViewColumnType.ImageColumn, false, ((float)1) / 79 * 9, 30 + 20, false, true, true, null, true);
						DataGridView.Columns["DeleteImageColumn"].DisplayIndex = 2;
					}
				}


				res = new SortableBindingList<AttachmentRow>(source);
			}

			DataGridView.DataSource = res;
			// The removal exists only in the grid; nothing in this method touches the database.
			IsEdited = true;
			RaisePropertyChanged("IsEdited");

			return true;
		}

		/// <summary>
		/// Ritorna la lista degli attachments dell'operazione corrente
		/// </summary>
		/// <returns>le attachments dell'operazione</returns>
		private List<string> GetAttachments()
		{
			// Returns an empty list when there is no bound list or it holds the other row type.
			List<string> ret = new List<string>();

			if (this.OperationType == OperationType.DiaSession)
			{
				SortableBindingList<DiaSessionRow> source = DataGridView.DataSource as SortableBindingList<DiaSessionRow>;

				if (source == null)
					return ret;

				for (int i = 0; i < source.Count; i++)
				{
					// In DiaSession mode only rows of Type 'attachment' count, and their
					// AbsoluteFileName is returned; rows built from the folder are left out.
					if (source[i].Type != "attachment")
						continue;

					ret.Add(source[i].AbsoluteFileName);
				}
			}
			else
			{
				SortableBindingList<AttachmentRow> source = DataGridView.DataSource as SortableBindingList<AttachmentRow>;

				if (source == null)
					return ret;

				for (int i = 0; i < source.Count; i++)
				{
					// In the plain layout each row's FileName is returned as shown, whether a bare
					// name or a path.
					ret.Add(source[i].FileName);
				}
			}

			return ret;
		}

		/// <summary>
		/// Carica le informazioni dell'operazione di Dia Session
		/// </summary>
		/// <returns>true se tutto ok, false altrimenti</returns>
		private bool LoadDiaSession()
		{
			List<DiaSessionRow> rows = new List<DiaSessionRow>();

			try
			{
				using (CmSQLiteHelper helper = new CmSQLiteHelper(false))
				{
					SQLiteParameter param1 = SQLiteHelper.GetParameter("@id_operation", DbType.Int64, OperationID);

					using (SQLiteDataReader reader = helper.ExecuteReader("SELECT id_work, attachments FROM tbl_operation WHERE id = @id_operation;", new SQLiteParameter[] { param1 }))
					{
						while (reader.Read())
						{
							string attachments = reader["attachments"].ToString();
							// Split on ';' with empty entries dropped; order matters because the
							// first entry is treated as the dia session folder.
							string[] arr = attachments.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);

							// cartella dia session nelle proprietà dell'operazione
							string absDiaSessionFolder = arr[0];
							// ProcessDiaSessionFolderContent turns the folder's contents into
							// rows. An empty attachments value leaves arr empty, so arr[0] throws
							// and the catch logs it and returns false.
							List<DiaSessionRow> rowsDiaSession = DiaSessionInfo.ProcessDiaSessionFolderContent(absDiaSessionFolder, (long)reader["id_work"], operationID);
							rows.AddRange(rowsDiaSession);

							// trasferimento degli altri file non contenuti in folder dia session
							for (int i = 1; i < arr.Length; i++)
							{
								// Entries after the first become deletable 'attachment' rows,
								// tagged with the WorkID and OperationID properties rather than
								// the record's id_work.
								rows.Add(new DiaSessionRow()
								{
									WorkID = WorkID,
									OperationID = OperationID,
									Type = "attachment",
									TypeName = arr[i],
									AbsoluteFileName = arr[i],
									SupportsDeleteOperation = true
								});
							}
						}
					}

					// data visibility update
					bool deleteColumnEnabled = rows.Find(x => x.SupportsDeleteOperation) != null;

					// The delete column is removed only when no row is deletable; any entry after
					// the folder keeps it, since those rows are always deletable.
					if (!deleteColumnEnabled)
					{
						if (DataGridView.Columns.Contains("DeleteImageColumn_"))
							DataGridView.Columns.Remove("DeleteImageColumn_");

						// impostazioni più larghe nel caso in cui la colonna DeleteImageColumn_ non sia visibile
						DataGridView.Columns["TypeNameColumn"].FillWeight = (float)(610 - (SystemInformation.VerticalScrollBarWidth - 17)) / 790;
						DataGridView.Columns["TypeNameColumn"].MinimumWidth = 400 - (SystemInformation.VerticalScrollBarWidth - 17);
					}
					else
					{
						// Width settings change only when the column is added here; otherwise
						// Init's 520/310 sizing stays.
						if (!DataGridView.Columns.Contains("DeleteImageColumn_"))
						{
							DataGridView.AddColumn("DeleteImageColumn_", "DeleteImage", GlobalResHandler.GetString("IDS_DELETE").ToUpperInvariant(), TgrDataGridViewColumnType.ImageColumn, false, ((float)1) / 79 * 9, 30 + 20, false, true, true, null, true);
							DataGridView.Columns["DeleteImageColumn_"].DisplayIndex = 3;
							DataGridView.Columns["TypeNameColumn"].FillWeight = (float)(520 - (SystemInformation.VerticalScrollBarWidth - 17)) / 790;
							DataGridView.Columns["TypeNameColumn"].MinimumWidth = 310 - (SystemInformation.VerticalScrollBarWidth - 17);
						}
					}
					

					SortableBindingList<DiaSessionRow> bindingRows = new SortableBindingList<DiaSessionRow>(rows);
					LoadDataHandler handler = new LoadDataHandler(LoadData);
					// Bound on the grid's thread, as in Load.
					DataGridView.Invoke(handler, new object[] { bindingRows });

					return true;
				}
			}
			catch (Exception ex)
			{
				TraceLogger.Instance.Error("Cannot load data to 'OperationAttachments' DGV.{0}{1}", Environment.NewLine, ex.ToString());
				return false;
			}
		}

		/// <summary>
		/// Raises the <see cref="DeleteAttachmentCellClick"/> event
		/// </summary>
		/// <param name="e">An <see cref="DeleteAttachmentEventArgs"/> that contains the event data</param>
		private void RaiseDeleteAttachmentCellClick(DeleteAttachmentEventArgs e)
		{
			// Copying the delegate to a local before the null check means a subscriber removed in
			// between cannot cause a call on null.
			EventHandler<DeleteAttachmentEventArgs> handler = this.DeleteAttachmentCellClick;
			if (handler != null)
			{
				handler(this, e);
			}
		}

		/// <summary>
		/// Raises the <see cref="AttachmentRowDeleted"/> event
		/// </summary>
		/// <param name="e">An <see cref="DeleteAttachmentResultEventArgs"/> that contains the event data</param>
		private void RaiseAttachmentRowDeleted(DeleteAttachmentResultEventArgs e)
		{
			EventHandler<DeleteAttachmentResultEventArgs> handler = this.AttachmentRowDeleted;
			if (handler != null)
			{
				handler(this, e);
			}
		}

		/// <summary>
		/// Raises the <see cref="PrintDiaSessionRecCellClick"/> event
		/// </summary>
		/// <param name="operationID">ID dell'operazione</param>
		/// <param name="fileName">nome del file con path da analizzare</param>
		private void RaisePrintDiaSessionRecCellClick(long operationID, string fileName)
		{
			EventHandler<PrintOperationEventArgs> handler = this.PrintDiaSessionRecCellClick;
			if (handler != null)
			{
				// The third constructor argument is 1 here and in the export variant.
				handler(this, new PrintOperationEventArgs(operationID, fileName, 1));
			}
		}

		/// <summary>
		/// Raises the <see cref="ExportDiaSessionRecCellClick"/> event
		/// </summary>
		/// <param name="operationID">ID dell'operazione</param>
		/// <param name="fileName">nome del file con path da analizzare</param>
		private void RaiseExportDiaSessionRecCellClick(long operationID, string fileName)
		{
			EventHandler<PrintOperationEventArgs> handler = this.ExportDiaSessionRecCellClick;
			if (handler != null)
			{
				// Uses the same PrintOperationEventArgs arguments as the print event; only the
				// event raised differs.
				handler(this, new PrintOperationEventArgs(operationID, fileName, 1));
			}
		}

		/// <summary>
		/// Raises the <see cref="ISupportRequestCreated"/> event
		/// </summary>
		/// <param name="jsonFileName"></param>
		private void RaiseISupportRequestCreated(string jsonFileName, long workID, long operationID)
		{
			EventHandler<ISupportRequestEventArgs> handler = this.ISupportRequestCreated;
			if (handler != null)
			{
				// Passes the extracted JSON path together with the row's work and operation IDs.
				handler(this, new ISupportRequestEventArgs(jsonFileName, workID, operationID));
			}
		}

		#endregion Methods
	}
}
