using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;

using commondatahandler;

namespace cmdatahandler
{
	/// <summary>
	/// Class containing common database and zipped files related methods.
    /// <para>Project: CarManager (post USB-based architecture versions)</para>
    /// <para>Version: 1.0</para>
    /// <para>Date: 29.03.19</para>
    /// <para>Revision history: 2.0:WHM. 1.0:CarManager.</para>
	/// </summary>
	public static class Common
	{
        #region Private fields

        /// <summary>
        /// Password of the work .zip files.
        /// </summary>
        private const string ZipPassphrase = "<ZIP_PASSPHRASE>";

        /// <summary>
        /// Data type of a recorded session file linked to a test.
        /// </summary>
        private const int SessionFileDataType = 21;

        /// <summary>
        /// Data type of a spec list file linked to a test.
        /// </summary>
        private const int SpecListDataType = 55;

        /// <summary>
        /// Predicate for filtering files.
        /// </summary>
        private static Predicate<string> schemaPredicate;

        #endregion Private fields

        #region Zip file related members

        /// <summary>
        /// Adds attached data into .zip file (named as per work id).
        /// </summary>
        /// <param name="workID">ID of work related to attachment</param>
        /// <param name="filename">Attached file to be added to archive</param>
        /// <returns>True if attached data added correctly in .zip file, false otherwise</returns>
        public static bool AddAttachedDataToZip(long workID, string filename)
        {
            // A null or empty name is rejected before any directory or archive is touched.
            if (string.IsNullOrEmpty(filename))
            {
                return false;
            }

            try
            {
                // Create the zip file related to the work the attachment
                // is related to
                string workStorageDir = PathResolver.WorksStorageDir;
                if (!Directory.Exists(workStorageDir))
                {
                    pelvozo.TraceLogger.Instance.Warning("Cannot add attachment. Directory {0} doesn't exists!", workStorageDir);
                    return false;
                }

                // The archive name comes from the ZIP_FILENAME_FORMAT setting with the work id as
                // argument {0}, so each work maps to exactly one archive in the storage directory.
                string zipPath = Path.GetFullPath(Path.Combine(workStorageDir, string.Format(pelvozo.GlobalStringSettingsHandler.GetValue("ZIP_FILENAME_FORMAT"), workID)));
                if (!File.Exists(zipPath))
                {
                    // A missing archive is created on demand, so the first attachment of a work
                    // also creates that work's archive.
                    bool zipResult = commondatahandler.ZipHelper.Create(zipPath, ZipPassphrase);
                    if (!zipResult)
                    {
                        pelvozo.TraceLogger.Instance.Warning("Cannot add attachment. File {0} doesn't exists!", zipPath);
                        return false;
                    }
                }

                // Add the attachment file to it
                return commondatahandler.ZipHelper.AddItem(zipPath, ZipPassphrase, false, filename);
            }
            catch (Exception e)
            {
                pelvozo.TraceLogger.Instance.Error("Cannot add operation data to zip file (id:{0}).{1}{2}", workID, Environment.NewLine, e.ToString());
                return false;
            }
        }

        /// <summary>
        /// Creates .zip file (named as per work id), or opens its existing version,
        /// to contain all data related to an operation of the work.
        /// </summary>
        /// <param name="workID">ID of work</param>
        /// <returns>True if .zip file created/opened, false otherwise</returns>
        public static bool CreateZip(long workID)
        {
            // Unlike the add and delete methods, this method creates a missing storage directory
            // instead of giving up.
            string workStorageDir = PathResolver.WorksStorageDir;
            if (!Directory.Exists(workStorageDir))
            {
                pelvozo.TraceLogger.Instance.Warning("Directory \"{0}\" doesn't exists.", workStorageDir);
                Directory.CreateDirectory(workStorageDir);
            }

            string zipPath = Path.GetFullPath(Path.Combine(workStorageDir, string.Format(pelvozo.GlobalStringSettingsHandler.GetValue("ZIP_FILENAME_FORMAT"), workID)));
            // An existing archive is left as it is and counts as success, so calling this again
            // for the same work is harmless.
            if (File.Exists(zipPath))
            {
                return true;
            }

            // Create has no try/catch around it, so any exception it throws reaches the caller.
            return ZipHelper.Create(zipPath, ZipPassphrase);
        }

        /// <summary>
        /// Deletes any customer-vehicle (-work) match in database, following an user request.
        /// </summary>
        /// <param name="customerID">ID of customer</param>
        /// <param name="vehicleID">ID of vehicle</param>
        /// <returns>Flag indicating operation result</returns>
        public static bool Delete(long customerID, long vehicleID)
        {
            try
            {
                bool result = true;
                using (CmSQLiteHelper sqliteHelper = new CmSQLiteHelper(/* pooling = */ false))
                {
                    SQLiteParameter idParam = SQLiteHelper.GetParameter("@id_customer", DbType.Int64, customerID);
                    SQLiteParameter idVehicleParam = SQLiteHelper.GetParameter("@id_vehicle", DbType.Int64, vehicleID);

                    int queryResult = 0;

                    // A single customer-vehicle pair can match several v_c_w rows, and each
                    // matched row is handled separately inside the loop.
                    string idWorkQuery = "SELECT id_work FROM v_c_w WHERE id_customer = @id_customer AND id_vehicle = @id_vehicle;";

                    // Get the work related to the vehicle being deleted
                    using (SQLiteDataReader reader = sqliteHelper.ExecuteReader(idWorkQuery, idParam, idVehicleParam))
                    {
                        while (reader.Read())
                        {
                            // Work id could be null (thus, no work data), in such a case we shouldn't perform
                            // following queries.
                            // The v_c_w entry must be deleted anyway.
                            long? workID;
                            workID = null;
                            // A NULL id_work means no work is attached, so only the link row is
                            // removed, and no work archive or rows are touched.
                            if (reader["id_work"] != DBNull.Value)
                            {
                                workID = (long)reader["id_work"];
                            }
                            else
                            {
                                // Deleting any match table entry
                                queryResult = sqliteHelper.ExecuteNonQuery("v_c_w",
                                    "DELETE FROM v_c_w WHERE id_customer = @id_customer AND id_vehicle = @id_vehicle;", idParam, idVehicleParam);
                                result &= (queryResult > 0);

                                continue;
                            }

                            // Delete work data on hard drive
                            DeleteWorkRelatedData(workID.Value);

                            SQLiteParameter idWorkParam = SQLiteHelper.GetParameter("@id_work", DbType.Int64, workID.Value);

                            // Deleting any match table entry
                            queryResult = sqliteHelper.ExecuteNonQuery("v_c_w",
                                "DELETE FROM v_c_w WHERE id_work = @id_work;", idWorkParam);

                            // Deleting any operation table entry
                            int queryResult1 = sqliteHelper.ExecuteNonQuery("tbl_operation",
                                "DELETE FROM tbl_operation WHERE id_work = @id_work;", idWorkParam);

                            // Deleting any work table entry
                            int queryResult2 = sqliteHelper.ExecuteNonQuery("tbl_work",
                                "DELETE FROM tbl_work WHERE id = @id_work;", idWorkParam);

                            // An entry counts as handled when at least one of the three deletes
                            // removed a row; result stays true only if every entry in the loop
                            // succeeded.
                            result &= (queryResult > 0 || queryResult1 > 0 || queryResult2 > 0);
                        }
                    }

                    // When no v_c_w row matches, the loop never runs and true is returned.
                    return result;
                }
            }
            catch (Exception e)
            {
                pelvozo.TraceLogger.Instance.Error("Cannot load data to 'Search' DGV.{0}{1}", Environment.NewLine, e.ToString());
                return false;
            }
        }

        /// <summary>
        /// Deletes operation data from database, following an user request.
        /// </summary>
        /// <param name="operationID">ID of operation</param>
        /// <returns>Flag indicating operation result</returns>
        public static bool DeleteOperation(long operationID)
        {
            try
            {
                SQLiteParameter idParam = SQLiteHelper.GetParameter("@id_operation", DbType.Int64, operationID);
                using (CmSQLiteHelper sqliteHelper = new CmSQLiteHelper(false))
                {
                    return (sqliteHelper.ExecuteNonQuery("tbl_operation",
                        "DELETE FROM tbl_operation WHERE id = @id_operation;", idParam) > 0);
                }
            }
            catch (Exception e)
            {
                pelvozo.TraceLogger.Instance.Error("Cannot delete operation data (id:{0}).{1}{2}", operationID, Environment.NewLine, e.ToString());
                return false;
            }
        }

        /// <summary>
        /// Deletes operation attachments from "operation db table" and from the work .zip file, given an operation id
        /// and a match.
        /// </summary>
        /// <param name="operationID">ID of operation</param>
        /// <param name="match">Name of the attachment to delete</param>
        /// <returns>Flag indicating operation result</returns>
        public static bool DeleteOperationAttachments(long operationID, string match)
        {
            // Ensure dir exists
            string workStorageDir = PathResolver.WorksStorageDir;
            if (!Directory.Exists(workStorageDir))
            {
                // With no storage directory there is no archive to clean, so the database is left
                // unchanged and true is returned.
                return true;
            }

            // return value
            bool result = true;

            // Items collect across rows; since ids are unique, at most one row comes back.
            List<string> allItems = new List<string>();
            using (CmSQLiteHelper sqliteHelper = new CmSQLiteHelper(/* pooling = */ false))
            {
                SQLiteParameter idParam = SQLiteHelper.GetParameter("@id_operation", DbType.Int64, operationID);

                // Get the work related to the operation
                using (SQLiteDataReader reader = sqliteHelper.ExecuteReader("SELECT id_work, attachments FROM tbl_operation WHERE id = @id_operation;", idParam))
                {
                    while (reader.Read())
                    {
                        long workID = (long)reader["id_work"];

                        string attachments = reader["attachments"].ToString();

                        string zipFile = Path.GetFullPath(Path.Combine(workStorageDir, string.Format(pelvozo.GlobalStringSettingsHandler.GetValue("ZIP_FILENAME_FORMAT"), workID)));

                        // The name that equals the match is taken out of the semicolon-separated
                        // list. Example: "a.pdf;b.jpg;ab.jpg" with match "b.jpg" gives "a.pdf;ab.jpg".
                        SQLiteParameter attachParam = SQLiteHelper.GetParameter("@attachments", DbType.String,
                            string.Join(";", Array.FindAll(attachments.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries), a => a != match)));

                        // Update attachment name(s) in db (removing the references to the given match!)
                        result &= (sqliteHelper.ExecuteNonQuery("tbl_operation",
                            "UPDATE tbl_operation SET attachments = @attachments WHERE id = @id_operation;", attachParam, idParam) > 0);
                        // The database row is updated before this check, so references are dropped
                        // even when the archive no longer exists.
                        if (!File.Exists(zipFile))
                        {
                            break;
                        }

                        // Only the archive entry of that name is removed, not others that contain it;
                        // RemoveEntries looks the name up itself.
                        allItems.Add(match);

                        // Delete operation related data
                        result &= ZipHelper.RemoveEntries(zipFile, allItems.ToArray());

                        // Remove work file if empty
                        if (ZipHelper.IsEmpty(zipFile))
                        {
                            File.Delete(zipFile);
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Deletes operation data from .zip file.
        /// </summary>
        /// <param name="operationID">ID of operation</param>
        /// <returns>Flag indicating operation result</returns>
        public static bool DeleteOperationRelatedData(long operationID)
        {
            // Ensure dir exists
            string workStorageDir = PathResolver.WorksStorageDir;
            // With no storage directory there is nothing to remove, and true is returned.
            if (!Directory.Exists(workStorageDir))
            {
                return true;
            }

            // return value
            bool result = true;

            List<string> allItems = new List<string>();
            using (CmSQLiteHelper sqliteHelper = new CmSQLiteHelper(/* pooling = */ false))
            {
                SQLiteParameter idParam = SQLiteHelper.GetParameter("@id_operation", DbType.Int64, operationID);

                // Get the work related to the operation
                using (SQLiteDataReader reader = sqliteHelper.ExecuteReader("SELECT id_work, attachments FROM tbl_operation WHERE id = @id_operation;", idParam))
                {
                    while (reader.Read())
                    {
                        long workID = (long)reader["id_work"];

                        string attachments = reader["attachments"].ToString();

                        string zipFile = Path.GetFullPath(Path.Combine(workStorageDir, string.Format(pelvozo.GlobalStringSettingsHandler.GetValue("ZIP_FILENAME_FORMAT"), workID)));
                        // This method only removes archive entries and never updates
                        // tbl_operation; the operation row and its attachments value stay as they
                        // are.
                        if (!File.Exists(zipFile))
                        {
                            break;
                        }

                        // Attachments (not identified by operation id)
                        allItems.AddRange(attachments.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries));

                        // Operation related data
                        List<string> items = ZipHelper.FindItems(zipFile, string.Format("_{0}_", operationID));
                        allItems.AddRange(items);

                        // Delete operation related data
                        result &= ZipHelper.RemoveEntries(zipFile, allItems.ToArray());

                        // Remove work file if empty
                        if (ZipHelper.IsEmpty(zipFile))
                        {
                            File.Delete(zipFile);
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Deletes work and any related (operation, match) data from database, following an user request.
        /// </summary>
        /// <param name="workID">ID of work</param>
        /// <returns>Flag indicating operation result</returns>
        public static bool DeleteWork(long workID)
        {
            try
            {
                // The operation rows are removed before the work row, and the links are nulled
                // instead of deleted, so the customer-vehicle pair survives and only loses its
                // work.
                using (CmSQLiteHelper sqliteHelper = new CmSQLiteHelper(/* pooling = */ false))
                {
                    SQLiteParameter idParam = SQLiteHelper.GetParameter("@id_work", DbType.Int64, workID);

                    // First delete operation data.
                    int queryResult = sqliteHelper.ExecuteNonQuery("tbl_operation",
                        "DELETE FROM tbl_operation WHERE id_work = @id_work;", idParam);

                    // Unlink any v_c_w data
                    int queryResult1 = sqliteHelper.ExecuteNonQuery("v_c_w",
                        "UPDATE v_c_w SET id_work = NULL WHERE id_work = @id_work;", idParam);

                    // Then the work data
                    int queryResult2 = sqliteHelper.ExecuteNonQuery("tbl_work",
                        "DELETE FROM tbl_work WHERE id = @id_work;", idParam);

                    // True when any of the three statements changed a row; a work with no
                    // operations and no links still counts when its own row is deleted.
                    return (queryResult > 0 || queryResult1 > 0 || queryResult2 > 0);
                }
            }
            catch (Exception e)
            {
                pelvozo.TraceLogger.Instance.Error("Cannot delete work data (id:{0}).{1}{2}", workID, Environment.NewLine, e.ToString());
                return false;
            }
        }

        /// <summary>
        /// Deletes work related .zip file from hard drive, following an user request.
        /// </summary>
        /// <param name="workID">ID of work</param>
        /// <returns>Flag indicating operation result</returns>
        public static bool DeleteWorkRelatedData(long workID)
        {
            // Ensure dir exists
            string workStorageDir = PathResolver.WorksStorageDir;
            // A missing directory or archive means there is nothing to delete, and both cases
            // return true.
            if (!Directory.Exists(workStorageDir))
            {
                return true;
            }

            string zipPath = Path.GetFullPath(Path.Combine(workStorageDir, string.Format(pelvozo.GlobalStringSettingsHandler.GetValue("ZIP_FILENAME_FORMAT"), workID)));
            if (!File.Exists(zipPath))
            {
                return true;
            }

            try
            {
                File.Delete(zipPath);
                return true;
            }
            catch (Exception e)
            {
                // The error is logged and then rethrown, so Delete aborts before it removes the
                // work's database rows.
                pelvozo.TraceLogger.Instance.Error(e);
                throw;
            }
        }

        /// <summary>
        /// Extracts data from .zip file (medium session file), given work id and file name;
        /// for .xml files it extracts also the related test files.
        /// <para>For .txt files it creates an .xml data file to be used for printing.</para>
        /// </summary>
        /// <param name="workID">ID of work</param>
        /// <param name="operationID">ID of operation</param>
        /// <param name="fileName">Name of operation file to extract</param>
        /// <returns>Full path of medium session main file</returns>
        public static string ExtractDiaSessionFile(long workID, long operationID, string fileName)
        {
            // Ensure dir exists
            string workStorageDir = PathResolver.WorksStorageDir;
            if (!Directory.Exists(workStorageDir))
            {
                pelvozo.TraceLogger.Instance.Warning("Directory " + workStorageDir + " not found. Cannot extract file " + fileName);
                return "";
            }

            string dataDirTemp = pelvozo.GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_DataDir_Paths.Temp;

            string zipPath = Path.GetFullPath(Path.Combine(workStorageDir, string.Format(pelvozo.GlobalStringSettingsHandler.GetValue("ZIP_FILENAME_FORMAT"), workID)));
            if (!File.Exists(zipPath))
            {
                pelvozo.TraceLogger.Instance.Warning("File " + zipPath + " not found.");
                return "";
            }

            // Exactly one extracted entry is required; no match or several matches both give an
            // empty result.
            List<string> extracted = ZipHelper.ExtractEntries(zipPath, ZipPassphrase, dataDirTemp, fileName);
            if (extracted.Count != 1)
            {
                return "";
            }

            // Found file extension
            string file = extracted[0];
            string fileExt = Path.GetExtension(file);
            if (fileExt.Equals(".xml", StringComparison.InvariantCultureIgnoreCase))
            {
                // An .xml session also needs its linked record or spec list files next to it for
                // viewing or printing.
                ExtractOperationRelatedFiles(zipPath, ZipPassphrase, file);
                return file;
            }

            if (fileExt.Equals(".txt", StringComparison.InvariantCultureIgnoreCase))
            {
                // We need a xml file to print it - so let's create one with data for printing only

                string dateName = Path.GetFileName(file);

                // A fixed layout of the name is assumed: eight digits of date, then start HHmm at
                // offset 9 and end HHmm at offset 14. A shorter name or non-digit date throws
                // here, and this method has no catch.
                string datePart = dateName.Substring(0, 8);
                long testDate = long.Parse(datePart);
                string h1Part = dateName.Substring(9, 2);
                string m1Part = dateName.Substring(11, 2);
                string h2Part = dateName.Substring(14, 2);
                string m2Part = dateName.Substring(16, 2);

                // File path info for xml data for printing...
                PrintInfo pinfo = SavedTestPrintExtension.GetPrintInfo(99, operationID, datePart);

                List<TblDatiInfo> tblDatiList = new List<TblDatiInfo>();

                tblDatiList.Add(new TblDatiInfo()
                {
                    DataType = SessionFileDataType,
                    DataValue = file,
                });

                // TestDataFile to be serialized for printer needs...
                TestDataFile testData = new TestDataFile()
                {
                    TblProve = new TblProveInfo()
                    {
                        TestType = 99,
                        TestDate = testDate,
                        TestSchemaVersion = 1,
                        TestStartTime = string.Format("{0}:{1}", h1Part, m1Part),
                        TestEndTime = string.Format("{0}:{1}", h2Part, m2Part),
                        TblDatiList = tblDatiList
                    }
                };

                // Serialize TestDataFile to be used by export/print formatter (xml+stylesheet)
                pelvozo.SerializationExtension.Serialize(testData, pinfo.DataFileName, pinfo.StylesheetFileName, /* alsoAsZipped = */ true);
                // The generated xml path is returned, not the extracted text file.
                return pinfo.DataFileName;
            }

            return file;
        }

        /// <summary>
        /// Extracts matrix operation folder from .zip file (medium session file), given work id.
        /// </summary>
        /// <param name="workID">ID of work</param>
        /// <param name="operationID">ID of operation</param>
        /// <param name="folderName">Name of operation folder to extract</param>
        /// <returns>Flag indicating operation result</returns>
        public static bool ExtractMatrixSessionFolder(long workID, long operationID, string folderName)
        {
            // Check if the folder already exists
            if (Directory.Exists(Path.Combine(PathResolver.MatrixSessionsDirPath, folderName)))
            {
                return true;
            }

            // Ensure dir exists
            string workStorageDir = PathResolver.WorksStorageDir;
            if (!Directory.Exists(workStorageDir))
            {
                pelvozo.TraceLogger.Instance.Warning("Directory " + workStorageDir + " not found. Cannot extract folder \"" + folderName + "\"");
                return false;
            }

            string zipPath = Path.GetFullPath(Path.Combine(workStorageDir, string.Format(pelvozo.GlobalStringSettingsHandler.GetValue("ZIP_FILENAME_FORMAT"), workID)));
            if (!File.Exists(zipPath))
            {
                pelvozo.TraceLogger.Instance.Warning("File " + zipPath + " not found.");
                return false;
            }

            // The result is true when at least one entry matched the folder name.
            List<string> extracted = ZipHelper.ExtractEntries(zipPath, ZipPassphrase, PathResolver.MatrixSessionsDirPath, folderName);
            return (extracted.Count > 0);
        }

        /// <summary>
        /// Extracts RECTxx operation folder from .zip file (medium session file), given work id.
        /// </summary>
        /// <param name="workID">ID of work</param>
        /// <param name="operationID">ID of operation</param>
        /// <param name="folderName">Name of operation folder to extract</param>
        /// <returns>Flag indicating operation result</returns>
        public static bool ExtractRECTxxSessionFolder(long workID, long operationID, string folderName)
        {
            // Check if the folder already exists
            if (Directory.Exists(Path.Combine(PathResolver.RECTxxSessionsDirPath, folderName)))
            {
                return true;
            }

            // Ensure dir exists
            string workStorageDir = PathResolver.WorksStorageDir;
            if (!Directory.Exists(workStorageDir))
            {
                pelvozo.TraceLogger.Instance.Warning("Directory " + workStorageDir + " not found. Cannot extract folder \"" + folderName + "\"");
                return false;
            }

            string zipPath = Path.GetFullPath(Path.Combine(workStorageDir, string.Format(pelvozo.GlobalStringSettingsHandler.GetValue("ZIP_FILENAME_FORMAT"), workID)));
            if (!File.Exists(zipPath))
            {
                pelvozo.TraceLogger.Instance.Warning("File " + zipPath + " not found.");
                return false;
            }

            List<string> extracted = ZipHelper.ExtractEntries(zipPath, ZipPassphrase, PathResolver.RECTxxSessionsDirPath, folderName);
            return (extracted.Count > 0);
        }

        /// <summary>
        /// Extracts data from .zip file (work file), given work id, and returns the extracted XML file.
        /// </summary>
        /// <param name="workID">ID of work</param>
        /// <param name="operationID">ID of operation</param>
        /// <returns>Full path of main operation file</returns>
        public static string ExtractOperationFile(long workID, long operationID)
        {
            // Ensure dir exists
            string workStorageDir = PathResolver.WorksStorageDir;
            if (!Directory.Exists(workStorageDir))
            {
                pelvozo.TraceLogger.Instance.Warning("Directory " + workStorageDir + " not found. Cannot extract file (operationID = " + operationID);
                return "";
            }

            string dataDirTemp = pelvozo.GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_DataDir_Paths.Temp;

            string zipPath = Path.GetFullPath(Path.Combine(workStorageDir, string.Format(pelvozo.GlobalStringSettingsHandler.GetValue("ZIP_FILENAME_FORMAT"), workID)));
            if (!File.Exists(zipPath))
            {
                pelvozo.TraceLogger.Instance.Warning("File " + zipPath + " not found.");
                return "";
            }

            // All entries carrying "_<operationID>_" are extracted; only the first .xml one is
            // returned, and it is null when none matched.
            List<string> extracted = ZipHelper.ExtractEntries(zipPath, ZipPassphrase, dataDirTemp, string.Format("_{0}_", operationID));
            string firstXmlFile = extracted.Find(f => Path.GetExtension(f).Equals(".xml", StringComparison.InvariantCultureIgnoreCase));

            // Extract other files linked to a recorded test (txt spec list, rec file, etc.)
            ExtractOperationRelatedFiles(zipPath, ZipPassphrase, firstXmlFile);
            return firstXmlFile;
        }

        /// <summary>
        /// Extracts data from medium session file linked with recorded test (spec list, rec file, etc.)
        /// </summary>
        /// <param name="zip">Archive path</param>
        /// <param name="pwd">Archive password</param>
        /// <param name="xmlFile">Operation main xml data file</param>
        public static void ExtractOperationRelatedFiles(string zip, string pwd, string xmlFile)
        {
            try
            {
                // A null result from ExtractOperationFile ends the method here, so no related file
                // is extracted.
                if (string.IsNullOrEmpty(xmlFile))
                {
                    return;
                }

                TestDataFile xmlFileData;
                if (!pelvozo.SerializationExtension.Deserialize(new FileInfo(xmlFile), out xmlFileData))
                {
                    pelvozo.TraceLogger.Instance.Error("Cannot extract test related files for printing. Data file: " + xmlFile + ".");
                    return;
                }

                string dataDir = pelvozo.GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_DataDir_Paths.Data;
                string dataDirTemp = pelvozo.GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_DataDir_Paths.Temp;

                // Recorded session file: extracted into the data dir matching its extension
                if (xmlFileData.TblProve.TblDatiList.Count == 1 && xmlFileData.TblProve.TblDatiList[0].DataType == SessionFileDataType)
                {
                    string dir = dataDir;
                    string fileName = xmlFileData.TblProve.TblDatiList[0].DataValue;

                    // The extension checks run in order, so when both suffixes match the OSC
                    // directory takes precedence.
                    if (fileName.EndsWith(pelvozo.GlobalStringSettingsHandler.GetValue("AD_REC_EXT"), StringComparison.OrdinalIgnoreCase))
                    {
                        dir = Path.GetFullPath(Path.Combine(dataDir, pelvozo.GlobalStringSettingsHandler.GetValue("AD_REC_DIR")));
                    }
                    if (fileName.EndsWith(pelvozo.GlobalStringSettingsHandler.GetValue("OSC_REC_EXT"), StringComparison.OrdinalIgnoreCase)
                        || fileName.EndsWith(pelvozo.GlobalStringSettingsHandler.GetValue("TWN_REC_EXT"), StringComparison.OrdinalIgnoreCase))
                    {
                        dir = Path.GetFullPath(Path.Combine(dataDir, pelvozo.GlobalStringSettingsHandler.GetValue("OSC_REC_DIR")));
                    }

                    ZipHelper.ExtractEntries(zip, pwd, dir, fileName);
                }

                // Spec list file: extracted into the temp dir
                if (xmlFileData.TblProve.TblDatiList.Count == 1 && xmlFileData.TblProve.TblDatiList[0].DataType == SpecListDataType)
                {
                    string fileName = xmlFileData.TblProve.TblDatiList[0].DataValue;
                    ZipHelper.ExtractEntries(zip, pwd, dataDirTemp, fileName);
                }
            }
            catch (Exception e)
            {
                pelvozo.TraceLogger.Instance.Error("Cannot extract test related files for printing. Data file: " + xmlFile + ".", e);
            }
        }

        /// <summary>
        /// Gets operation attachments from database.
        /// </summary>
        /// <param name="operationID">ID of operation</param>
        /// <returns>Array containing attachment filenames</returns>
        public static string[] GetAttachments(long operationID)
        {
            try
            {
                using (CmSQLiteHelper sqliteHelper = new CmSQLiteHelper(false))
                {
                    SQLiteParameter idOpParam = SQLiteHelper.GetParameter("@id_operation", DbType.Int64, operationID);

                    using (SQLiteDataReader reader = sqliteHelper.ExecuteReader("SELECT attachments FROM tbl_operation WHERE id = @id_operation;", idOpParam))
                    {
                        if (reader.Read())
                        {
                            // An empty or NULL column yields a one-element array with an empty
                            // string, not an empty array.
                            return reader["attachments"].ToString().Split(';');
                        }

                        return new string[0];
                    }
                }
            }
            catch (Exception e)
            {
                pelvozo.TraceLogger.Instance.Error("Retrieving attachments info error (id={0}).{1}{2}", operationID, Environment.NewLine, e.ToString());
                return new string[0];
            }
        }

        /// <summary>
        /// Gets customer name from database.
        /// </summary>
        /// <param name="customerID">ID of customer</param>
        /// <returns>Customer name</returns>
        public static string GetCustomerName(long customerID)
        {
            try
            {
                using (CmSQLiteHelper sqliteHelper = new CmSQLiteHelper(/* pooling = */ false))
                {
                    SQLiteParameter idParam = SQLiteHelper.GetParameter("@id_customer", DbType.Int64, customerID);

                    using (SQLiteDataReader reader = sqliteHelper.ExecuteReader("SELECT surname, name FROM tbl_customer WHERE id = @id_customer;", idParam))
                    {
                        string customerName = "";
                        while (reader.Read())
                        {
                            // Trim removes the space left when surname or name is empty.
                            customerName = (reader["surname"].ToString() + " " + reader["name"].ToString()).Trim();
                        }

                        return customerName;
                    }
                }
            }
            catch (Exception e)
            {
                pelvozo.TraceLogger.Instance.Error("Retrieving customer info error (id={0}).{1}{2}", customerID, Environment.NewLine, e.ToString());
                return "";
            }
        }

        /// <summary>
        /// Gets new customer id from database.
        /// </summary>
        /// <returns>Valid customer id</returns>
        public static long GetNewCustomerID()
        {
            using (CmSQLiteHelper sqliteHelper = new CmSQLiteHelper(false))
            {
                // A new id is max(id)+1, so an empty table gives 1. Two callers running at the
                // same time can get the same id, and ids freed by deleting the highest row are
                // handed out again.
                object value = sqliteHelper.ExecuteScalar("SELECT max(id) FROM tbl_customer;");
                if (value == DBNull.Value)
                {
                    return 1;
                }

                return (long)value + 1;
            }
        }

        /// <summary>
        /// Gets new operation id from database.
        /// </summary>
        /// <returns>Valid operation id</returns>
        public static long GetNewOperationID()
        {
            using (CmSQLiteHelper sqliteHelper = new CmSQLiteHelper(false))
            {
                // Same max+1 rule as the customer id: an empty table gives 1, and the id is only
                // reserved once a row is inserted.
                object value = sqliteHelper.ExecuteScalar("SELECT max(id) FROM tbl_operation;");
                if (value == DBNull.Value)
                {
                    return 1;
                }

                return (long)value + 1;
            }
        }

        /// <summary>
        /// Gets new match id from database.
        /// </summary>
        /// <returns>Valid match id</returns>
        public static long GetNewVCWID()
        {
            using (CmSQLiteHelper sqliteHelper = new CmSQLiteHelper(false))
            {
                // Same max+1 rule: an empty table gives 1, and the id is only reserved once a row
                // is inserted.
                object value = sqliteHelper.ExecuteScalar("SELECT max(id) FROM v_c_w;");
                if (value == DBNull.Value)
                {
                    return 1;
                }

                return (long)value + 1;
            }
        }

        /// <summary>
        /// Gets new vehicle id from database.
        /// </summary>
        /// <returns>Valid vehicle id</returns>
        public static long GetNewVehicleID()
        {
            using (CmSQLiteHelper sqliteHelper = new CmSQLiteHelper(false))
            {
                // Same max+1 rule: an empty table gives 1, and the id is only reserved once a row
                // is inserted.
                object value = sqliteHelper.ExecuteScalar("SELECT max(id) FROM tbl_vehicle;");
                if (value == DBNull.Value)
                {
                    return 1;
                }

                return (long)value + 1;
            }
        }

        /// <summary>
        /// Gets new vehicle-variant id from database.
        /// </summary>
        /// <returns>Valid vehicle-variant id</returns>
        public static long GetNewVVLinkedID()
        {
            using (CmSQLiteHelper sqliteHelper = new CmSQLiteHelper(false))
            {
                // Same max+1 rule: an empty table gives 1, and the id is only reserved once a row
                // is inserted.
                object value = sqliteHelper.ExecuteScalar("SELECT max(id) FROM tbl_vv_linked;");
                if (value == DBNull.Value)
                {
                    return 1;
                }

                return (long)value + 1;
            }
        }

        /// <summary>
        /// Gets new work id from database.
        /// </summary>
        /// <returns>Valid work id</returns>
        public static long GetNewWorkID()
        {
            using (CmSQLiteHelper sqliteHelper = new CmSQLiteHelper(false))
            {
                // Same max+1 rule; the work id also names the work archive, so an id that is
                // handed out again can meet an archive left over from a deleted work.
                object value = sqliteHelper.ExecuteScalar("SELECT max(id) FROM tbl_work;");
                if (value == DBNull.Value)
                {
                    return 1;
                }

                return (long)value + 1;
            }
        }

        #endregion Zip file related members
    }
}
