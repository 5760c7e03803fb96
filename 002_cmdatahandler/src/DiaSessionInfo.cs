/*
 * Loads a diagnostic session from a source folder and files it under a work. The constructor reads
 * the data.xml info, derives SearchKey and WorkID from its vehicles section, then parses the
 * session summary JSON in the folder into an OperationData. AddOperation copies the folder into
 * the work's password-protected zip archive, inserts a tbl_operation row and writes the work,
 * customer and vehicle ids back to data.xml. The two static methods only work on an existing work
 * zip: one lists the session's files by content type, the other renames an entry.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;

using cmdatahandler;
using commondatahandler;
using pelvozo;

namespace cmdatahandler
{
    /// <summary>
    /// Instances are mutable: AddOperation rewrites WorkID, the ids inside DiaSessionData and the
    /// DataXml vehicle fields, so after a call the object reflects the last attempt.
    /// </summary>
    public sealed class DiaSessionInfo
    {
        #region Members
        /// <summary>
        /// Password passed to ZipHelper.ExtractToStream and ZipHelper.AddItem whenever this class
        /// reads the summary from a work archive or adds items to it.
        /// </summary>
        private const string ZipPassword = "ZIP_PASSWORD_PLACEHOLDER";
        #endregion Members

        #region Properties
        /// <summary>
        /// Null when retrieval failed; AddOperation then skips the data.xml update.
        /// </summary>
        public data DataXml { get; private set; }

        /// <summary>
        /// Null when the folder is empty or has no summary file; AddOperation then throws inside
        /// its try block and returns false.
        /// </summary>
        public OperationData DiaSessionData { get; private set; }

        /// <summary>
        /// True only for positive ids. The -1 default and the 0 left by a failed parse both count
        /// as unassigned.
        /// </summary>
        public bool IsWorkAssigned
        {
            get
            {
                return (WorkID > 0);
            }
        }

        public string SearchKey { get; private set; }

        public string SrcSessionFolder { get; private set; }

        public long WorkID { get; private set; }
        #endregion Properties

        #region Constructors
        public DiaSessionInfo(string srcSessionFolder)
        {
            data dataXmlInfo = null;
            if (!dataxmlInfo.Retrieve(out dataXmlInfo, ""))
            {
                dataXmlInfo = null;
                TraceLogger.Instance.Warning("Retrieving info from data.xml error.");
            }

            SrcSessionFolder = Normalization.PathNormalized(srcSessionFolder);
            DataXml = dataXmlInfo;
            // The key is built only when brand, model and motor are all non-empty. Each part is
            // trimmed of the Environment.NewLine characters at both ends and the parts are joined
            // with single spaces. For example, brand "A\r\n", model "B" and motor "C" give "A B C"
            // on Windows. Otherwise the key is the empty string.
            SearchKey = ((dataXmlInfo != null) && (dataXmlInfo.vehicles != null)) && (!string.IsNullOrEmpty(dataXmlInfo.vehicles.brand)) && (!string.IsNullOrEmpty(dataXmlInfo.vehicles.model)) && (!string.IsNullOrEmpty(dataXmlInfo.vehicles.motor)) ? string.Format("{0} {1} {2}", dataXmlInfo.vehicles.brand.Trim(Environment.NewLine.ToCharArray()), dataXmlInfo.vehicles.model.Trim(Environment.NewLine.ToCharArray()), dataXmlInfo.vehicles.motor.Trim(Environment.NewLine.ToCharArray())) : "";
            // -1 survives only when there is no vehicles section. long.TryParse sets workID to 0
            // when idintervento is null or not a number, so IsWorkAssigned is false in both cases.
            long workID = -1;
            if ((dataXmlInfo != null) && (dataXmlInfo.vehicles != null))
            {
                long.TryParse(dataXmlInfo.vehicles.idintervento, out workID);
            }
            WorkID = workID;

            // Must run last, because GetDiaSessionData reads the SrcSessionFolder and DataXml
            // values set above. Exceptions thrown while parsing the summary or the folder name are
            // not caught here and escape the constructor.
            DiaSessionData = GetDiaSessionData();
        }
        #endregion Constructors

        #region Methods
        /// <summary>
        /// Returns one row per archive entry found for the supported content types listed in the
        /// session summary. The summary is read from inside the work zip, not from
        /// SrcSessionFolder. An empty list comes back when the storage directory, the work zip or
        /// the summary entry is missing.
        /// </summary>
        public static List<DiaSessionRow> ProcessDiaSessionFolderContent(string diaSessionFolderName
            , long workID
            , long operationID)
        {
            List<DiaSessionRow> list = new List<DiaSessionRow>();
            string worksStorageDir = PathResolver.WorksStorageDir;
            if (!Directory.Exists(worksStorageDir))
            {
                TraceLogger.Instance.Warning("Directory " + worksStorageDir + " not found. Cannot get DiaSession folder.");
                return list;
            }

            // The archive name is the ZIP_FILENAME_FORMAT setting with the work id as argument
            // {0}. RenameISupportJsonFile and AddOperation use the same formula, so all three
            // address one file per work.
            var workZipFilePath = Path.GetFullPath(Path.Combine(worksStorageDir, string.Format(GlobalStringSettingsHandler.GetValue("ZIP_FILENAME_FORMAT"), workID)));
            if (!File.Exists(workZipFilePath))
            {
                TraceLogger.Instance.Warning("File " + workZipFilePath + " not found.");
                return list;
            }

            // The summary entry path inside the archive is "<diaSessionFolderName>/<summary file
            // name>", with forward slashes as entry separators.
            var entriesSessionContentStream = ZipHelper.ExtractToStream(workZipFilePath, ZipPassword, string.Format("{0}/{1}", diaSessionFolderName, GlobalStringSettingsHandler.GetValue("DIASESSION_SUMMARY_FILENAME")));
            // A Stream.Null result means there is no summary to read; it is compared by reference.
            if (entriesSessionContentStream == Stream.Null)
            {
                return list;
            }

            DiaSession dsData = JsonHelper.Deserialize<DiaSession>(entriesSessionContentStream);

            foreach (Content content in dsData.Content)
            {
                string subFolder = "";
                DiaSessionRow row = new DiaSessionRow
                {
                    WorkID = workID,
                    OperationID = operationID,
                    SupportsDeleteOperation = false
                };

                // Each known content ID picks the row type, a default subfolder and the extensions
                // to match. Any other ID reaches default, and its continue moves to the next
                // content item rather than just leaving the switch.
                string[] extensions = null;
                switch (content.ID)
                {
                    case "bin":
                        row.Type = "bin";
                        subFolder = "";
                        extensions = new string[] { ".bin" };
                        break;
                    case "isupport":
                        row.Type = "isupport";
                        subFolder = "ISupport";
                        extensions = new string[] { ".json" };
                        break;
                    case "screenshot":
                        row.Type = "screenshot";
                        subFolder = "";
                        extensions = new string[] { ".jpg", ".jpeg", ".png" };
                        break;
                    case "rec_parameters":
                        row.Type = "rec_parameters";
                        subFolder = "ParameterRecording";
                        extensions = new string[] { ".txt" };
                        break;
                    case "rec_errors":
                        row.Type = "rec_errors";
                        subFolder = "ErrorRecording";
                        extensions = new string[] { ".xml" };
                        break;
                    case "rec_infoecu":
                        row.Type = "rec_infoecu";
                        subFolder = "InfoEcuRecording";
                        extensions = new string[] { ".xml" };
                        break;
                    default: continue;
                }

                // A non-empty content.File replaces the default subfolder. With an empty File, bin
                // and screenshot search the session folder itself, e.g. "S1/", while rec_errors
                // searches "S1/ErrorRecording".
                subFolder = (string.IsNullOrEmpty(content.File)) ? string.Format("{0}/{1}", diaSessionFolderName, subFolder) : string.Format("{0}/{1}", diaSessionFolderName, content.File);

                var entries = ZipHelper.FindItems(workZipFilePath, subFolder, extensions);

                row.AbsoluteFileName = "";

                // Every matched entry becomes its own row, copying WorkID, OperationID and Type
                // from the template row.
                for (int index = 0; index < entries.Count; index++)
                {
                    DiaSessionRow tmp = new DiaSessionRow
                    {
                        WorkID = row.WorkID,
                        OperationID = row.OperationID,
                        Type = row.Type,
                        AbsoluteFileName = entries[index]
                    };

                    // An entry already listed by an earlier content item is skipped, compared
                    // case-insensitively. The first content type to match a file keeps it, and the
                    // list holds no duplicate paths.
                    var position = list.FindIndex(item => item.AbsoluteFileName.Equals(tmp.AbsoluteFileName, StringComparison.InvariantCultureIgnoreCase));
                    if (position < 0)
                    {
                        list.Add(tmp);
                    }
                }


            }

            return list;
        }

        /// <summary>
        /// Checks only that the storage directory and the work zip exist, then passes name and
        /// newName unchanged to ZipHelper.RenameEntry and returns its result. The entry names are
        /// not checked against any folder or extension here.
        /// </summary>
        public static bool RenameISupportJsonFile(long workID, string name, string newName)
        {
            string worksStorageDir = PathResolver.WorksStorageDir;
            if (!Directory.Exists(worksStorageDir))
            {
                TraceLogger.Instance.Warning("Directory " + worksStorageDir + " not found. Cannot get DiaSession folder.");
                return false;
            }

            var workZipFilePath = Path.GetFullPath(Path.Combine(worksStorageDir, string.Format(GlobalStringSettingsHandler.GetValue("ZIP_FILENAME_FORMAT"), workID)));
            if (!File.Exists(workZipFilePath))
            {
                TraceLogger.Instance.Warning("File " + workZipFilePath + " not found.");
                return false;
            }

            return ZipHelper.RenameEntry(workZipFilePath, name, newName);
        }

        /// <summary>
        /// Uses the WorkID taken from data.xml and passes it on as is, even when IsWorkAssigned is
        /// false.
        /// </summary>
        public bool AddOperation()
        {
            return AddOperation(WorkID);
        }

        /// <summary>
        /// Steps run in this order: a new operation id stamped into DiaSessionData, a work lookup
        /// for customer and vehicle, the session folder added to the work zip, the tbl_operation
        /// insert, then the WorkID and data.xml update. Returns true only when the lookup finds a
        /// row and the insert affects at least one row. Every other path, thrown exceptions
        /// included, sets WorkID to -1 and returns false, while DiaSessionData keeps the ids
        /// written at the start.
        /// </summary>
        public bool AddOperation(long workID)
        {
            try
            {
                var diaSessionFolder = SrcSessionFolder;

                long customerId = -1;
                long vehicleId = -1;

                using (var SQLiteHelper = new CmSQLiteHelper(false))
                {
                    long operationID = Common.GetNewOperationID();

                    DiaSessionData.id = operationID;
                    DiaSessionData.id_work = workID;

                    // @id_work serves both the lookup and the insert, so one parameter object is
                    // reused for the two commands.
                    SQLiteParameter paramID = commondatahandler.SQLiteHelper.GetParameter("@id_work", DbType.Int64, workID);

                    SQLiteParameter paramIDOperation = commondatahandler.SQLiteHelper.GetParameter("@id_operation", DbType.Int64, operationID);
                    SQLiteParameter paramOperationType = commondatahandler.SQLiteHelper.GetParameter("@operation_type", DbType.Int64, DiaSessionData.operation_type);
                    SQLiteParameter paramDateTimeStart = commondatahandler.SQLiteHelper.GetParameter("@datetime_start", DbType.DateTime, DiaSessionData.datetime_start);
                    SQLiteParameter paramDateTimeEnd = commondatahandler.SQLiteHelper.GetParameter("@datetime_end", DbType.DateTime, DiaSessionData.datetime_end);
                    SQLiteParameter paramOperationReason = commondatahandler.SQLiteHelper.GetParameter("@operation_reason", DbType.String, DiaSessionData.operation_reason);
                    SQLiteParameter paramNotes = commondatahandler.SQLiteHelper.GetParameter("@notes", DbType.String, DiaSessionData.notes);
                    SQLiteParameter paramAttachments = commondatahandler.SQLiteHelper.GetParameter("@attachments", DbType.String, DiaSessionData.attachments);

                    // Only the first row is read. A work with no row in v_c_w makes the method
                    // fail before anything is written.
                    SQLiteDataReader reader = SQLiteHelper.ExecuteReader(
                        "SELECT id_customer, id_vehicle FROM v_c_w WHERE id_work = @id_work;",
                        new SQLiteParameter[] { paramID });
                    using (reader)
                    {
                        if (reader.Read())
                        {
                            // A NULL column makes the cast throw, and the catch below turns that
                            // into false with WorkID -1.
                            customerId = (long)reader["id_customer"];
                            vehicleId = (long)reader["id_vehicle"];

                            // AttachmentsInfo collects the session folder. Its DataFiles and
                            // RelatedFilesOrFolders are then added to the archive one item per
                            // AddItem call.
                            AttachmentsInfo infos = new AttachmentsInfo();
                            infos.AddRelatedFileOrFolder(diaSessionFolder);

                            string workFileName = string.Format(GlobalStringSettingsHandler.GetValue("ZIP_FILENAME_FORMAT"), workID);
                            var worksStorageDir = PathResolver.WorksStorageDir;
                            // Unlike the static methods, which give up when this directory is
                            // missing, adding an operation creates it.
                            if (!Directory.Exists(worksStorageDir))
                            {
                                Directory.CreateDirectory(worksStorageDir);
                            }

                            // Add into work zip file
                            var zipFilePath = Path.GetFullPath(Path.Combine(worksStorageDir, workFileName));

                            // Data files go in before related files or folders. Archive content is
                            // written before the database insert, so items added here stay in the
                            // zip if the insert affects no rows.
                            infos.DataFiles.ForEach(xml =>
                            {
                                ZipHelper.AddItem(zipFilePath, ZipPassword, false, new string[] { xml });
                            });

                            infos.RelatedFilesOrFolders.ForEach(fileOrFolder =>
                            {
                                ZipHelper.AddItem(zipFilePath, ZipPassword, false, new string[] { fileOrFolder });
                            });

                            // Update work database
                            int rows = SQLiteHelper.ExecuteNonQuery(
                                "tbl_operation",
                                "INSERT INTO tbl_operation " +
                                "(id, operation_type, datetime_start, datetime_end, operation_reason, notes, attachments, result, id_work) " +
                                "VALUES" +
                                "(@id_operation, @operation_type, @datetime_start, @datetime_end, @operation_reason, @notes, @attachments, 0, @id_work);",
                                new SQLiteParameter[]{
                                    paramID,
                                    paramIDOperation,
                                    paramOperationType,
                                    paramDateTimeStart,
                                    paramDateTimeEnd,
                                    paramOperationReason,
                                    paramNotes,
                                    paramAttachments});

                            if (rows <= 0)
                            {
                                WorkID = -1;
                                TraceLogger.Instance.Error("Adding dia session to work {0} error.", workID);
                                return false;
                            }

                            WorkID = workID;

                            // data.xml is rewritten only when it was loaded with a vehicles
                            // section. The customer and vehicle ids written come from the v_c_w
                            // lookup above.
                            if ((DataXml != null) && (DataXml.vehicles != null))
                            {
                                // Aggiorna dati.xml
                                DataXml.vehicles.idintervento = workID.ToString();
                                if (customerId >= 0)
                                {
                                    DataXml.vehicles.idcliente = customerId.ToString();
                                }
                                if (vehicleId >= 0)
                                {
                                    DataXml.vehicles.idveicolo = vehicleId.ToString();
                                }
                                pelvozo.SerializationExtension.Serialize<data>(DataXml, GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_DataDir_Paths.DataXml, "", false);
                            }

                            return true;
                        }

                        // No matching work: nothing has been added to the zip or the table at this
                        // point.
                        WorkID = -1;
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                WorkID = -1;
                TraceLogger.Instance.Error("Adding dia session to work " + workID + " error." + Environment.NewLine, ex);
                return false;
            }
        }

        /// <summary>
        /// Builds a preview row that is not linked to any work (WorkID -1). The type falls back to
        /// DiaSession when none is set. Returns null when no session data was built.
        /// </summary>
        public OperationRow GetDiaSessionOperationRow()
        {
            try
            {
                if (DiaSessionData == null)
                {
                    return null;
                }

                OperationRow data = new OperationRow
                {
                    DateTimeEndValue = DiaSessionData.datetime_end,
                    Operation = DiaSessionData.operation_reason,
                    OperationType = (DiaSessionData.operation_type.HasValue) ? DiaSessionData.operation_type.Value : (long)OperationType.DiaSession,
                    WorkID = -1
                };
                return data;
            }
            catch (Exception ex)
            {
                // A failure here also clears WorkID, so IsWorkAssigned turns false even for a
                // session already linked to a work.
                WorkID = -1;
                TraceLogger.Instance.Error("Cannot get new operation row." + Environment.NewLine, ex);
                return null;
            }
        }

        /// <summary>
        /// Returns null when SrcSessionFolder is empty or has no summary file. Otherwise it builds
        /// an OperationData whose operation_reason is the localized session type, optionally
        /// followed by system info from data.xml, and whose times come from the folder name.
        /// </summary>
        private OperationData GetDiaSessionData()
        {
            if (string.IsNullOrEmpty(SrcSessionFolder))
            {
                return null;
            }

            var dsFile = Path.GetFullPath(Path.Combine(SrcSessionFolder, GlobalStringSettingsHandler.GetValue("DIASESSION_SUMMARY_FILENAME")));
            if (!File.Exists(dsFile))
            {
                TraceLogger.Instance.Error("File {0} does not exists.", dsFile);
                return null;
            }

            DiaSession ds = JsonHelper.Deserialize<DiaSession>(dsFile);

            OperationData data = new OperationData();

            // The resource key is IDS_SESSIONTYPE_ plus the summary Type in upper case; for
            // example, Type "scan" gives IDS_SESSIONTYPE_SCAN. A null Type throws, and the
            // exception reaches the caller.
            var resId = string.Format("IDS_SESSIONTYPE_{0}", ds.Type.ToUpperInvariant());
            data.operation_reason = GlobalResHandler.GetString(resId);

            if ((DataXml != null) && (DataXml.system != null))
            {
                string tit, model, version, period;
                tit = DataXml.system.tit;
                model = DataXml.system.model;
                version = DataXml.system.version;
                period = DataXml.system.period;
                // Non-empty parts are joined with " - ". For example, tit "T", model "M", version
                // "V" and period "P" give "T - M - V - P". With period empty the text ends in " -
                // " until the trim below.
                string info = "";
                if (!string.IsNullOrEmpty(tit))
                {
                    info += tit;
                }
                if (!string.IsNullOrEmpty(info))
                {
                    info += " - ";
                }
                if (!string.IsNullOrEmpty(model))
                {
                    info += model;
                }
                if (!string.IsNullOrEmpty(info))
                {
                    info += " - ";
                }
                if (!string.IsNullOrEmpty(version))
                {
                    info += version;
                }
                if (!string.IsNullOrEmpty(info))
                {
                    info += " - ";
                }
                if (!string.IsNullOrEmpty(period))
                {
                    info += period;
                }
                // TrimEnd treats " - " as a set of characters and strips every trailing space and
                // hyphen. For example, "T - M - V - " becomes "T - M - V".
                info = info.TrimEnd(" - ".ToCharArray());
                if (!string.IsNullOrEmpty(info))
                {
                    // The result reads "<session type text> (T - M - V)". When there is no system
                    // info, the plain type text stays.
                    data.operation_reason = string.Format("{0} ({1})", data.operation_reason, info);
                }
            }

            var diaSessionFolder = new DirectoryInfo(SrcSessionFolder);
            // The folder name is split on underscores with empty parts dropped. Part 1 must be a
            // date in yyyyMMdd form and part 2 a time in HHmmss form, both parsed exactly with the
            // current culture. Fewer than three parts, or any other format, throws out of the
            // constructor.
            var names = diaSessionFolder.Name.Split(new string[] { "_" }, StringSplitOptions.RemoveEmptyEntries);

            DateTime? dateTimeStart = null;
            DateTime dtDate = DateTime.ParseExact(names[1].ToString(), "yyyyMMdd", null);
            DateTime dtTime = DateTime.ParseExact(names[2].ToString(), "HHmmss", null);
            DateTime? dateTimeEnd = null;
            DateTime start = dtDate, end = dtTime;
            // The date of part 1 and the clock time of part 2 are merged into one DateTime with
            // unspecified kind.
            dateTimeStart = new DateTime(dtDate.Year, dtDate.Month, dtDate.Day, dtTime.Hour, dtTime.Minute, dtTime.Second);
            dateTimeEnd = new DateTime(start.Year, start.Month, start.Day, end.Hour, end.Minute, end.Second);

            data.datetime_start = dateTimeStart;
            data.datetime_end = dateTimeEnd;

            // Attachments records only the folder name, not its full path.
            data.attachments = diaSessionFolder.Name;
            data.notes = "";
            data.operation_type = (long)OperationType.DiaSession;
            data.result = 0;
            return data;
        }
        #endregion Methods
    }
}
