/*
 * Builds a maintenance operation from a source data file and the vehicle record in data.xml, then
 * files it in the database under a work. The constructor reads data.xml once to derive SearchKey
 * and WorkID, and reads the source file to prefill MaintenanceData with a reason, notes,
 * attachment name and timestamps. AddOperation reads the source file again and looks up the
 * customer and vehicle for the work. It then adds the archivable documents to that work's zip,
 * inserts a tbl_operation row, saves a status and writes the ids back into data.xml. WorkID is
 * shared state: failures reset it to -1, which makes IsWorkAssigned false.
 */
using pelvozo;
using System;
using System.Data.SQLite;
using System.IO;

namespace cmdatahandler
{
    public class MaintenanceInfo
    {
        public MaintenanceInfo(string srcFileName)
        {
            data dataXml = default;
            // A failed read leaves DataXml null, so SearchKey ends up empty and WorkID stays -1.
            if (!dataxmlInfo.Retrieve(out dataXml)) { TraceLogger.Instance.Warning("Retrieving info from data.xml error."); dataXml = null; }
            SrcFileName = srcFileName;
            DataXml = dataXml;
            // Only CR/LF characters are trimmed from the ends, and inner spaces are kept: brand
            // "B\r\n", model "M", motor "E" gives "B M E". Any missing part yields "".
            SearchKey =  dataXml == null || dataXml.vehicles == null || string.IsNullOrEmpty(dataXml.vehicles.brand) || string.IsNullOrEmpty(dataXml.vehicles.model) || string.IsNullOrEmpty(dataXml.vehicles.motor) ?
                "" : string.Format("{0} {1} {2}",
                                    dataXml.vehicles.brand.Trim(Environment.NewLine.ToCharArray()), 
                                    dataXml.vehicles.model.Trim(Environment.NewLine.ToCharArray()),
                                    dataXml.vehicles.motor.Trim(Environment.NewLine.ToCharArray()));
            long workID = -1;
            if (dataXml != null && dataXml.vehicles != null)
                long.TryParse(dataXml.vehicles.idintervento, out workID);
            WorkID = workID;
            // Must run after SrcFileName is set, because GetMaintenanceData reads it.
            MaintenanceData = GetMaintenanceData();
        }
        public data DataXml { get; private set; }
        /// <summary>
        /// Both 0 (unparsable id) and -1 (no data or failed add) count as unassigned.
        /// </summary>
        public bool IsWorkAssigned { get { return WorkID > 0; } }
        public OperationData MaintenanceData { get; private set; }
        public string SearchKey { get; private set; }
        public string SrcFileName { get; private set; }
        public long WorkID { get; private set; }
        /// <summary>
        /// Uses the current WorkID, which is -1 after an earlier failed add.
        /// </summary>
        public bool AddOperation() { return AddOperation(WorkID); }
        public bool AddOperation(long workID)
        {
            try
            {
                // The source file is deserialized again here to build the archivable documents.
                // MaintenanceData only holds the values prefilled at construction.
                if (!new FileInfo(SrcFileName).Deserialize(out ManuProgDataFile manuProgDataFile))
                {
                    TraceLogger.Instance.Error("Cannot get maintenance data from file \"" + SrcFileName + "\".");
                    return false;
                }
                #region DB part
                long customerID = -1, vehicleID = -1;
                using (var conn = new CmSQLiteHelper(false))
                {
                    long newOperationID = Common.GetNewOperationID();
                    // MaintenanceData is updated before the work lookup. If it is null, this
                    // throws and the catch returns false.
                    MaintenanceData.id = newOperationID;
                    MaintenanceData.id_work = workID;
                    SQLiteParameter p_id_work = commondatahandler.SQLiteHelper.GetParameter("@id_work", System.Data.DbType.Int64, workID),
                                    p_id_operation = commondatahandler.SQLiteHelper.GetParameter("@id_operation", System.Data.DbType.Int64, newOperationID),
                                    p_operation_type = commondatahandler.SQLiteHelper.GetParameter("@operation_type", System.Data.DbType.Int64, MaintenanceData.operation_type),
                                    p_datetime_start = commondatahandler.SQLiteHelper.GetParameter("@datetime_start", System.Data.DbType.DateTime, MaintenanceData.datetime_start),
                                    p_datetime_end = commondatahandler.SQLiteHelper.GetParameter("@datetime_end", System.Data.DbType.DateTime, MaintenanceData.datetime_end),
                                    p_operation_reason = commondatahandler.SQLiteHelper.GetParameter("@operation_reason", System.Data.DbType.String, MaintenanceData.operation_reason),
                                    p_notes = commondatahandler.SQLiteHelper.GetParameter("@notes", System.Data.DbType.String, MaintenanceData.notes),
                                    p_attachments = commondatahandler.SQLiteHelper.GetParameter("@attachments", System.Data.DbType.String, MaintenanceData.attachments);
                    // The remaining steps run inside this reader's scope, so the reader stays open
                    // through archiving and the insert.
                    using (var dr = conn.ExecuteReader("SELECT id_customer, id_vehicle FROM v_c_w WHERE id_work = @id_work;", new SQLiteParameter[] { p_id_work }))
                    {
                        if(!dr.Read())
                        {
                            // An unknown work id clears WorkID without logging.
                            WorkID = -1;
                            return false;
                        }
                        customerID = (long)dr["id_customer"];
                        vehicleID = (long)dr["id_vehicle"];

                        // datetime_end.Value is the construction-time timestamp set by
                        // GetMaintenanceData.
                        if (!manuProgDataFile.BuildArchivableDoc(newOperationID, MaintenanceData.datetime_end.Value, out AttachmentsInfo attInfo))
                        {
                            return false;
                        }

                        #region Attaching archivable doc
                        // The zip name comes only from workID, so every operation of one work is
                        // added to the same archive. Each data file and each related file or
                        // folder is added by its own AddItem call.
                        string zipFileName = string.Format(GlobalStringSettingsHandler.GetValue("ZIP_FILENAME_FORMAT"), workID);
                        string zipDir = PathResolver.WorksStorageDir;
                        if (!Directory.Exists(zipDir)) { Directory.CreateDirectory(zipDir); }
                        string zipFilePath = Path.GetFullPath(Path.Combine(zipDir, zipFileName));
                        // Documents are archived before the tbl_operation row is inserted.
                        attInfo.DataFiles.ForEach(xml => commondatahandler.ZipHelper.AddItem(zipFilePath, "<ARCHIVE_STORAGE_PASSWORD>", false, new string[] { xml }));
                        attInfo.RelatedFilesOrFolders.ForEach(fileOrFolder => commondatahandler.ZipHelper.AddItem(zipFilePath, "<ARCHIVE_STORAGE_PASSWORD>", false, new string[] { fileOrFolder }));
                        #endregion ////////////////////////////////////////
                        // The result column is always written as 0, and the row id is the freshly
                        // obtained newOperationID.
                        int affected = conn.ExecuteNonQuery("tbl_operation",
                                                            "INSERT INTO tbl_operation (id, operation_type, datetime_start, datetime_end, operation_reason, notes, attachments, result, id_work) "
                                                            + "VALUES(@id_operation, @operation_type, @datetime_start, @datetime_end, @operation_reason, @notes, @attachments, 0, @id_work);",
                                                            new SQLiteParameter[] { p_id_work, p_id_operation, p_operation_type, p_datetime_start, p_datetime_end, p_operation_reason, p_notes, p_attachments });
                        if (affected <= 0)
                        {
                            // Status -3 with a generic message marks a failed insert; status 0
                            // below marks success.
                            FileStatusHelper.Save(-3, string.Format("{0}", GlobalResHandler.GetSearchPlateString("IDS_GENERIC_ERROR")));
                            WorkID = -1;
                            TraceLogger.Instance.Error("Adding maintenance to work {0} error.", workID); 
                            return false;
                        }
                        WorkID = workID;
                        FileStatusHelper.Save(0, GlobalResHandler.GetSearchPlateString("IDS_OPERATION_SUCCESS"));
                        // The database work is complete here, so a missing data.xml record still
                        // counts as success.
                        if (DataXml == null || DataXml.vehicles == null)
                            return true;
                        // The work, customer and vehicle ids go back into the in-memory record,
                        // which is then saved to the current data directory's data.xml path.
                        DataXml.vehicles.idintervento = workID.ToString();
                        if (customerID >= 0) DataXml.vehicles.idcliente = customerID.ToString();
                        if (vehicleID >= 0) DataXml.vehicles.idveicolo = vehicleID.ToString();
                        DataXml.Serialize(GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_DataDir_Paths.DataXml);
                        return true;
                    }//using reader   
                }//using dbconn          
                #endregion /////////////////
            }
            catch (Exception e)
            {
                // Any exception, including a null MaintenanceData or datetime_end, ends here with
                // WorkID reset and false returned.
                WorkID = -1;
                TraceLogger.Instance.Error("Adding maintenance to work {0} error.{1}{2}", workID, Environment.NewLine, e.ToString());
                return false;
            }
        }
        public OperationRow GetOperationRow()
        {
            try
            {
                // The row's WorkID is always -1, and a missing operation_type falls back to 3, the
                // type GetMaintenanceData assigns.
                if (MaintenanceData == null)
                    return null;
                else return new OperationRow() { DateTimeEndValue = MaintenanceData.datetime_end, Operation = MaintenanceData.operation_reason, OperationType = MaintenanceData.operation_type.HasValue ? MaintenanceData.operation_type.Value : 3, WorkID = -1 };
            }
            catch (Exception e) { WorkID = -1; TraceLogger.Instance.Error("Cannot get new operation row." + Environment.NewLine, e); return null; }
        }
        private OperationData GetMaintenanceData()
        {
            // A null or empty path yields null MaintenanceData, which makes AddOperation fail and
            // GetOperationRow return null.
            if (string.IsNullOrEmpty(SrcFileName))
                return null;
            if (!new FileInfo(SrcFileName).Deserialize(out ManuProgDataFile manuProgData))
            {
                TraceLogger.Instance.Error("Cannot get maintenance data from file \"" + SrcFileName + "\".");
                return null;
            }
            OperationData retData = new OperationData();
            // The reason joins the localized IDS_MAINTENANCE text and the interval description,
            // e.g. "<maintenance text> - <interval desc>".
            retData.operation_reason = string.Format("{0} - {1}", GlobalResHandler.GetString("IDS_MAINTENANCE"), manuProgData.intervals.desc.SQLiteNormalized());
            // Start and end share one timestamp taken when the object is built, not when
            // AddOperation runs.
            retData.datetime_end = DateTime.Now;
            retData.datetime_start = retData.datetime_end;
            // Only the file name is stored, without its directory.
            retData.attachments = Path.GetFileName(SrcFileName).SQLiteNormalized();
            retData.notes = manuProgData.choice.desc.SQLiteNormalized();
            retData.operation_type = 3;
            retData.result = 0;
            return retData;
        }
    }
}
