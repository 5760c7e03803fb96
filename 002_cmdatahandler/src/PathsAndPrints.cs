/*
 * Resolves absolute file and folder paths from the branding manager's install and data
 * directories, combined with names read from string settings. It also launches external viewer
 * executables for stored sessions and oscillo files, and turns maintenance program data into
 * printable XML reports. SavedManuProgPrint.Process deserializes a ManuProgDataFile and maps it
 * into a SavedManuProgDataFile dated from the source file name. It writes that through
 * BuildPrintableDoc with a maintenance stylesheet, then hands the written file to
 * PrintBase.Process, which appends workshop, operator, language and logo nodes to the loaded
 * report. Each launcher checks its input, starts the executable and waits up to five seconds for
 * it to become idle.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

using pelvozo;
using commondatahandler;

namespace cmdatahandler
{
    /// <summary>
    /// Every property recomputes its path on each read from the current branding variables and
    /// settings values, so results follow any change to them; Path.GetFullPath throws when the
    /// combined string is not a valid path.
    /// </summary>
    public static class PathResolver
    {
        #region Properties

        /// <summary>
        /// This is the fallback used by SQLiteDbPath, and it is not checked for existence here.
        /// </summary>
        public static string DefaultSQLiteDbPath
        {
            get
            {
				return Path.GetFullPath(Path.Combine(GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_DataDir_Data_Application_Path, GlobalStringSettingsHandler.GetValue("CM_DB_FILENAME")));
            }
        }

        public static string FileStatusPath
        {
            get
            {
				return Path.GetFullPath(Path.Combine(GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_DataDir_Paths.Temp, GlobalStringSettingsHandler.GetValue("CM_STATUS_FILENAME")));
            }
        }

        public static string ImagesDirPath
        {
            get
            {
				return Path.GetFullPath(GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_InstallDir_Images_Path);
            }
        }

        public static string ISupportReqFilePath
        {
            get
            {
				return Path.GetFullPath(Path.Combine(GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_DataDir_Paths.Temp, GlobalStringSettingsHandler.GetValue("ISUPPORT_REQ_INFO_FILENAME")));
            }
        }

        /// <summary>
        /// The fixed subfolder uses a backslash separator and sits under the branding data
        /// directory, like the rectxt sessions folder below.
        /// </summary>
        public static string MatrixSessionsDirPath
        {
            get
            {
				return Path.GetFullPath(Path.Combine(GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_DataDir_Paths.Data, "matrix\\sessions"));
            }
        }

        public static string RECTxxSessionsDirPath
        {
            get
            {
				return Path.GetFullPath(Path.Combine(GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_DataDir_Paths.Data, "rectxt\\sessions"));
            }
        }

        public static string MSDbPath
        {
            get
            {
				return Path.GetFullPath(Path.Combine(GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_DataDir_Paths.Data, GlobalStringSettingsHandler.GetValue("CM1_DB_RELATIVEPATH")));
            }
        }

        public static string SendAutodiaInfoFilePath
        {
            get
            {
				return Path.GetFullPath(Path.Combine(GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_DataDir_Paths.Temp, GlobalStringSettingsHandler.GetValue("ISUPPORT_POSTREQ_INFO_FILEPATH")));
            }
        }

        /// <summary>
        /// Because it derives from SQLiteDbPath, this follows the preferred database file's folder
        /// whenever that file exists; WorksStorageDir builds on it in turn.
        /// </summary>
        public static string SQLiteDbDir
        {
            get
            {
                return Path.GetDirectoryName(SQLiteDbPath);
            }
        }

        public static string SQLiteDbPath
        {
            get
            {
                // The preferred path wins only when it is set and the file already exists; it is
                // returned as written, without GetFullPath, while the default is returned whether
                // or not it exists.
                var preferredPath = GlobalStringSettingsHandler.GetValue("DATABASE_FILE_PATH");
                if ( (!string.IsNullOrEmpty(preferredPath)) && (File.Exists(preferredPath)) ) return preferredPath;

                return DefaultSQLiteDbPath;
            }
        }

        public static string TBrowserFilePath
        {
            get
            {
				return Path.GetFullPath(Path.Combine(GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_InstallDir_Paths.Bin, GlobalStringSettingsHandler.GetValue("TBROWSERAPP_FILENAME")));
            }
        }

        public static string TConnectFilePath
        {
            get
            {
				return Path.GetFullPath(Path.Combine(GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_InstallDir_Paths.Bin, GlobalStringSettingsHandler.GetValue("CONNECTAPP_FILENAME")));
            }
        }

        /// <summary>
        /// For a database at D\cm.db and a WORKS_STORAGE_DIR value of "works", the result is
        /// D\works, so moving the database moves this folder too.
        /// </summary>
        public static string WorksStorageDir
        {
            get
            {
                return Path.GetFullPath(Path.Combine(SQLiteDbDir, GlobalStringSettingsHandler.GetValue("WORKS_STORAGE_DIR")));
            }
        }

        #endregion
    }

	/// <summary>
	/// Pairs a data file name with the stylesheet name meant to render it; it holds no logic.
	/// </summary>
	public sealed class PrintInfo
	{
		public PrintInfo(string dataFileName, string stylesheetFileName)
		{
			DataFileName = dataFileName;
			StylesheetFileName = stylesheetFileName;
		}

		public string DataFileName { get; set; }

		public string StylesheetFileName { get; set; }
	}

	/// <summary>
	/// Start takes the first attachment of the operation as the session ID, extracts that session
	/// folder for the work and operation, and opens the viewer on it. The [0] index sits outside
	/// the try block, so an exception from it reaches the caller.
	/// </summary>
	public class RECTxxBattViewerProcLauncher
	{
		public static void Start(long rectxbeOperationID, long rectxbeWorkID)
		{
			string sessionId = Common.GetAttachments(rectxbeOperationID)[0];
			if (sessionId.Length == 0)
			{
				TraceLogger.Instance.Error("No session ID retrieved from db.");
				return;
			}

			// Path.GetExtension returns "" when the name has no dot suffix, so "abc" passes and
			// "abc.zip" is rejected as not being a folder.
			if (Path.GetExtension(sessionId) != "")
			{
				TraceLogger.Instance.Error("Session ID retrieved from db is not a folder.");
				return;
			}

			// Extraction must succeed before launch, since the viewer is given only the session ID
			// and not a path.
			if (!Common.ExtractRECTxxSessionFolder(rectxbeWorkID, rectxbeOperationID, sessionId))
			{
				TraceLogger.Instance.Error("Extracting REC Txbe session folder error.");
				return;
			}

			try
			{
				// build arguments
				string sessionArg = string.Format(@"-session={0}", sessionId);

				// start app
				Process proc = new Process();
				proc.StartInfo.FileName = Path.Combine(GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_InstallDir_Paths.Bin, "RecTxxBattViewer.exe");
				proc.StartInfo.WorkingDirectory = GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_InstallDir_Paths.Bin;
				proc.StartInfo.Arguments = sessionArg;
				proc.Start();
				// WaitForInputIdle waits at most 5000 ms and throws for a process without a
				// graphical interface; that exception is caught and logged below.
				if (proc != null)
					proc.WaitForInputIdle(5000);
			}
			catch (Exception ex)
			{
				TraceLogger.Instance.Error("Launching RecTxxBattViewer process error.{0}{1}", Environment.NewLine, ex.ToString());
			}
		}
	}

	/// <summary>
	/// Follows the same steps as the launcher above; only the executable name and the log texts
	/// differ.
	/// </summary>
	public class RecTXTViewerProcLauncher
	{
		public static void Start(long rectxtOperationID, long rectxtWorkID)
		{
			string sessionId = Common.GetAttachments(rectxtOperationID)[0];
			if (sessionId.Length == 0)
			{
				TraceLogger.Instance.Error("No session ID retrieved from db.");
				return;
			}

			if (Path.GetExtension(sessionId) != "")
			{
				TraceLogger.Instance.Error("Session ID retrieved from db is not a folder.");
				return;
			}

			if (!Common.ExtractRECTxxSessionFolder(rectxtWorkID, rectxtOperationID, sessionId))
			{
				TraceLogger.Instance.Error("Extracting REC Txx session folder error.");
				return;
			}

			try
			{
				// build arguments
				string sessionArg = string.Format(@"-session={0}", sessionId);

				// start app
				Process proc = new Process();
				proc.StartInfo.FileName = Path.Combine(GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_InstallDir_Paths.Bin, "RecTXTViewer.exe");
				proc.StartInfo.WorkingDirectory = GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_InstallDir_Paths.Bin;
				proc.StartInfo.Arguments = sessionArg;
				proc.Start();
				if (proc != null)
					proc.WaitForInputIdle(5000);
			}
			catch (Exception ex)
			{
				TraceLogger.Instance.Error("Launching RecTXTViewer process error.{0}{1}", Environment.NewLine, ex.ToString());
			}
		}
	}

	/// <summary>
	/// Serializes with root NewDataSet and child elements Veicolo, Testata and Dettaglio in Order
	/// 1, 2, 3; the XmlInclude attributes register the element types with the serializer.
	/// </summary>
	[System.Xml.Serialization.XmlInclude(typeof(MaintenanceDetailsInfo))]
	[System.Xml.Serialization.XmlRoot("NewDataSet")]
	[System.Xml.Serialization.XmlInclude(typeof(VehicleInfo))]
	[System.Xml.Serialization.XmlInclude(typeof(MaintenanceHeaderInfo))]
	public class SavedManuProgDataFile
	{
		/// <summary>
		/// On a new instance the list is null, so a fresh empty list is created and Process can
		/// call Add without a null check.
		/// </summary>
		public SavedManuProgDataFile()
		{
			// pre checks
			MaintenanceDetails = MaintenanceDetails ?? new List<MaintenanceDetailsInfo>();
			MaintenanceDetails.TrimExcess();
		}

		/// <summary>
		/// With XmlElement on a list, each detail is written as a repeated Dettaglio element
		/// directly under the root, with no wrapper element.
		/// </summary>
		[System.Xml.Serialization.XmlElement("Dettaglio", Order = 3)]
		public List<MaintenanceDetailsInfo> MaintenanceDetails { get; set; }

		[System.Xml.Serialization.XmlElement("Testata", Order = 2)]
		public MaintenanceHeaderInfo MaintenanceHeader { get; set; }

		/// <summary>
		/// TestID is excluded from XML, so the -1 set by SavedManuProgPrint never reaches the file.
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public long TestID { get; set; }

		[System.Xml.Serialization.XmlElement("Veicolo", Order = 1)]
		public VehicleInfo Vehicle { get; set; }
	}

    internal static class OscilloProcLauncher
	{
		#region Methods

		/// <summary>
		/// The extension picks the executable case-insensitively: "run.OSCI2" starts
		/// OscilloTwin.exe and "run.osci" starts OscilloUni.exe; any other extension, including
		/// none, logs an error and returns.
		/// </summary>
		public static void Start(string fileName)
		{
			try
			{
				GlobalMessages.StartHourglass();

				if (string.IsNullOrEmpty(fileName))
				{
					TraceLogger.Instance.Error("Oscillo process filename argument not specified.");
					return;
				}

				string ext = Path.GetExtension(fileName);

				string proc = string.Empty;
				if (ext.Equals(".osci", StringComparison.InvariantCultureIgnoreCase))
					proc = Path.GetFullPath(Path.Combine(GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_InstallDir_Paths.Bin, "OscilloUni.exe"));
				if (ext.Equals(".osci2", StringComparison.InvariantCultureIgnoreCase))
					proc = Path.GetFullPath(Path.Combine(GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_InstallDir_Paths.Bin, "OscilloTwin.exe"));

				if (string.IsNullOrEmpty(proc))
				{
					TraceLogger.Instance.Error("Cannot define oscillo executable path.");
					return;
				}

				// build arguments
				string args = string.Format(@"-m:vis -f:""{0}""", fileName);

				// start app
				Process p = new Process();
				p.StartInfo.FileName = proc;
				// The working directory is the executable's own folder, the bin directory it was
				// resolved from.
				p.StartInfo.WorkingDirectory = Path.GetDirectoryName(proc);
				p.StartInfo.Arguments = args;
				p.Start();
				if (p != null)
					p.WaitForInputIdle(5000);
			}
			catch (Exception ex)
			{
				TraceLogger.Instance.Error("Cannot launch oscillo process." + Environment.NewLine, ex);
			}
		}

		#endregion
	}

	/// <summary>
	/// Output element names come from the attributes, so renaming a property leaves the XML
	/// unchanged while renaming an attribute changes it.
	/// </summary>
	public class MaintenanceHeaderInfo
	{
		[System.Xml.Serialization.XmlElement("choise", IsNullable = false)]
		public string Choice { get; set; }

		[System.Xml.Serialization.XmlElement("IdTestataManutenzione", IsNullable = false)]
		public long HeaderId { get; set; }

		[System.Xml.Serialization.XmlElement("Datains1", IsNullable = false)]
		public string InsDate { get; set; }

		[System.Xml.Serialization.XmlElement("DataIns", IsNullable = false)]
		public string InsDateFull { get; set; }

		[System.Xml.Serialization.XmlElement("Tipo", IsNullable = false)]
		public string Type { get; set; }
	}

	/// <summary>
	/// HeaderId is filled with the same operation ID as the header's HeaderId, which ties each
	/// detail to its header in the XML.
	/// </summary>
	public class MaintenanceDetailsInfo
	{
		[System.Xml.Serialization.XmlElement("descrizione", IsNullable = false)]
		public string Description { get; set; }

		[System.Xml.Serialization.XmlElement("idTestata", IsNullable = false)]
		public long HeaderId { get; set; }

		[System.Xml.Serialization.XmlElement("Datains1", IsNullable = false)]
		public string InsDate { get; set; }

		[System.Xml.Serialization.XmlElement("DataIns", IsNullable = false)]
		public string InsDateFull { get; set; }

		[System.Xml.Serialization.XmlElement("Esito", IsNullable = false)]
		public string Result { get; set; }
	}

	public class PrintBase : IProcessable
	{
		public PrintBase(string srcFileName, WorkshopInfo workshopInfo, OperatorInfo operatorInfo, LangInfo langInfo, string logoFileName)
		{
			SrcFileName = srcFileName;
			WorkshopInfo = workshopInfo;
			OperatorInfo = operatorInfo;
			LangInfo = langInfo;
			LogoFileName = logoFileName;
		}

		public LangInfo LangInfo { get; protected set; }

		public string LogoFileName { get; protected set; }

		public OperatorInfo OperatorInfo { get; protected set; }

		public string SrcFileName { get; protected set; }

		public WorkshopInfo WorkshopInfo { get; protected set; }

		public bool ShowForm { get; protected set; }

		/// <summary>
		/// Only non-empty sources with a .xml extension, compared case-insensitively, are
		/// processed. Each present info object is turned into a node through ToXml, and an empty
		/// ToXml result aborts with false. A null info object is skipped and its node stays null.
		/// </summary>
		public virtual bool Process()
		{
			if (string.IsNullOrEmpty(SrcFileName)) return false;
			if (Path.GetExtension(SrcFileName).ToLowerInvariant() != ".xml") return false;

			// build xml document fragment
			XmlDocument xmlDocFragment = new XmlDocument();

			try
			{
				XmlNode workshopInfo = null;
				if (WorkshopInfo != null)
				{
					var xs = WorkshopInfo.ToXml();
					if (string.IsNullOrEmpty(xs)) return false;

					xmlDocFragment.LoadXml(xs);
					workshopInfo = xmlDocFragment.DocumentElement;
				}

				XmlNode operatorInfo = null;
				if (OperatorInfo != null)
				{
					var xs = OperatorInfo.ToXml();
					if (string.IsNullOrEmpty(xs)) return false;

					xmlDocFragment.LoadXml(xs);
					operatorInfo = xmlDocFragment.DocumentElement;
				}

				XmlNode langInfo = null;
				if (LangInfo != null)
				{
					var xs = LangInfo.ToXml();
					if (string.IsNullOrEmpty(xs)) return false;

					xmlDocFragment.LoadXml(xs);
					langInfo = xmlDocFragment.DocumentElement;
				}

				XmlNode logoFileName = null;
				// The logo node is built only when the file exists; SecurityElement.Escape turns
				// characters such as & and < into entities, so a path containing & still parses as
				// XML.
				if (!string.IsNullOrEmpty(LogoFileName))
				{
					if (File.Exists(LogoFileName))
					{
						string xs = String.Format("<Logo>{0}</Logo>", System.Security.SecurityElement.Escape(LogoFileName));
						xmlDocFragment.LoadXml(xs);
						logoFileName = xmlDocFragment.DocumentElement;
					}
				}

				// append xml fragment to base report
				XmlDocumentEx xmlReportDoc = new XmlDocumentEx();
				// The report is loaded from SrcFileName after every node is built, so a failing
				// ToXml returns before the file is read.
				xmlReportDoc.Load(SrcFileName);

				xmlReportDoc.AppendNode(workshopInfo);
				xmlReportDoc.AppendNode(operatorInfo);
				xmlReportDoc.AppendNode(langInfo);
				xmlReportDoc.AppendNode(logoFileName);
				return true;
			}
			catch (Exception ex)
			{
				TraceLogger.Instance.Error(ex);
				return false;
			}
		}
	}

	public class SavedManuProgPrint : PrintBase
	{
		#region Fields

		private readonly long operationID;
		private readonly VehicleInfo vehicleInfo;

        /// <summary>
        /// Signalled in the finally block of Process on every exit path, including early returns
        /// and caught exceptions.
        /// </summary>
        private System.Threading.EventWaitHandle safeWaitHandle = new System.Threading.AutoResetEvent(false);

		#endregion

		#region Constructors

		public SavedManuProgPrint(string srcFileName, WorkshopInfo workshopInfo, OperatorInfo operatorInfo, LangInfo langInfo, string logoFileName, VehicleInfo vehicleInfo, long operationID)
            : base(srcFileName, workshopInfo, operatorInfo, langInfo, logoFileName)
        {
            this.vehicleInfo = vehicleInfo;
            this.operationID = operationID;
        }

		#endregion

		#region Properties

		public string DestFileName { get; private set; }

		#endregion

		#region Methods

		public override bool Process()
		{
			// Resetting DestFileName first means any failed run leaves it empty instead of holding
			// a previous result.
			DestFileName = "";
			ShowForm = true;

			try
			{
				ManuProgDataFile mpdf;
				if (!new FileInfo(SrcFileName).Deserialize<ManuProgDataFile>(out mpdf))
				{
					TraceLogger.Instance.Error("Cannot deserialize file \"{0}\"", SrcFileName);
					return false;
				}

				var saved = new SavedManuProgDataFile { TestID = -1, Vehicle = vehicleInfo };

				#region Get the InsertDate from filename

				// The date is the text after the last underscore of the name; with no underscore,
				// LastIndexOf gives -1 and the whole name is used.
				string filenameOnly = Path.GetFileNameWithoutExtension(SrcFileName);
				string strInsDate = filenameOnly.Substring(filenameOnly.LastIndexOf("_") + 1);

				DateTime d;
				if (string.IsNullOrEmpty(strInsDate)) d = DateTime.Now;
				else
				{
					// PadRight fills short text with zeros up to 8 characters, so a four-digit
					// value becomes xxxx0000 with month 00 and fails to parse. Longer text is not
					// truncated and also fails. Both cases fall back to the current time.
					if (!DateTime.TryParseExact(strInsDate.PadRight(8, '0'), @"yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out d))
					{
						d = DateTime.Now;
					}
				}

				#endregion

				// maintenance header
				saved.MaintenanceHeader = new MaintenanceHeaderInfo
				{
					InsDate = d.ToString(@"dd-MM-yyyy"),
					InsDateFull = d.ToString(@"dd-MM-yyyy"),
					HeaderId = operationID,
					Type = mpdf.intervals != null ? mpdf.intervals.desc : "",
					Choice = mpdf.choice.desc,
				};

				// maintenance details
				MaintenanceDetailsInfo savedParam;
				// Both the header and every detail carry the same dd-MM-yyyy text in InsDate and
				// InsDateFull. A detail's stato is "OK" only when its trimmed text is exactly "1";
				// anything else, including empty, gives "KO".
				if (mpdf.@params != null)
				{
					foreach (manuprogParams pdfParam in mpdf.@params)
					{
						savedParam = new MaintenanceDetailsInfo
						{
							InsDate = d.ToString(@"dd-MM-yyyy"),
							InsDateFull = d.ToString(@"dd-MM-yyyy"),
							HeaderId = operationID,
							Description = pdfParam.desc,
							Result = pdfParam.stato.ToString().Trim() == @"1" ? @"OK" : @"KO",
						};

						saved.MaintenanceDetails.Add(savedParam);
					}
				}

				// build printable document
				string docFile;
				// BuildPrintableDoc re-reads the header's dd-MM-yyyy date, so the date chosen
				// above also decides the output file name.
				if (!saved.BuildPrintableDoc(operationID, out docFile))
					{ return false; }
				DestFileName = docFile;

				// The generated file replaces the source, so base.Process decorates that file and
				// returns false unless its name ends in .xml.
				SrcFileName = DestFileName;
				return base.Process();
			}
			catch (Exception ex)
			{
				TraceLogger.Instance.Error(ex);
				return false;
			}
			finally
			{
                if (safeWaitHandle != null) safeWaitHandle.Set();
			}
		}

		#endregion
	}

	public static class SavedManuProgPrintExtension
	{
		#region Methods

		/// <summary>
		/// Writes the raw data file into Temp, naming it through DATA_FILENAME_FORMAT with
		/// "Maintenance", the operation ID and the yyyyMMdd date. On success it adds the file as a
		/// data attachment. Any exception returns false with whatever attachments were set so far.
		/// </summary>
		public static bool BuildArchivableDoc(this ManuProgDataFile manuProgDataFile, long operationID, DateTime insDate, out AttachmentsInfo attachments)
		{
			attachments = new AttachmentsInfo();

			try
			{
				// serialize saved manu prog
				string destDocFile = Path.GetFullPath(Path.Combine(GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_DataDir_Paths.Temp, string.Format(GlobalStringSettingsHandler.GetValue("DATA_FILENAME_FORMAT"), "Maintenance", operationID, insDate.ToString(@"yyyyMMdd"))));
				// BuildPrintableDoc uses the same name scheme, so for one operation and day both
				// methods target the same path.
				if (manuProgDataFile.Serialize(destDocFile, "", true))
				{
					// set attachment
					attachments.AddDataFile(destDocFile);

					return true;
				}

				TraceLogger.Instance.Error(string.Format("Cannot create manuprog file \"{0}\"", destDocFile));
				return false;
			}
			catch (Exception) { return false; }
		}

		/// <summary>
		/// Parses the header's InsDateFull as dd-MM-yyyy and falls back to now when it is empty or
		/// unparsable. It then passes the maintenance stylesheet path from the install data
		/// directory to Serialize. A null MaintenanceHeader throws inside the try and yields false
		/// with an empty name.
		/// </summary>
		public static bool BuildPrintableDoc(this SavedManuProgDataFile savedManuProgDataFile, long operationID, out string docFileName)
		{
			docFileName = ""; // default

			try
			{
				#region Get the InsertDate

				string strInsDate = savedManuProgDataFile.MaintenanceHeader.InsDateFull;
				DateTime d;
				if (string.IsNullOrEmpty(strInsDate)) d = DateTime.Now;
				else
				{
					if (!DateTime.TryParseExact(strInsDate, @"dd-MM-yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out d))
					{
						d = DateTime.Now;
					}
				}

				#endregion

				string destDataFilePath = Path.GetFullPath(Path.Combine(GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_DataDir_Paths.Temp, string.Format(GlobalStringSettingsHandler.GetValue("DATA_FILENAME_FORMAT"), "Maintenance", operationID, d.ToString(@"yyyyMMdd"))));
				string srcDataFilePathXSLTFilePath = Path.GetFullPath(Path.Combine(GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_InstallDir_Data_Application_Path, GlobalStringSettingsHandler.GetValue("PRINT_XSLT_MAINTENANCE")));
				if (savedManuProgDataFile.Serialize(destDataFilePath, srcDataFilePathXSLTFilePath, true))
				{
					docFileName = destDataFilePath;
					return true;
				}

				TraceLogger.Instance.Error("Cannot build maintenance printable document. tbl_operation.id = {0}, File = {1}", operationID, destDataFilePath);
				return false;
			}
			catch (Exception) { return false; }
		}

		#endregion
	}
}
