/*
 * Turns one test session file and a vehicle descriptor XML into vehicle, work and operation
 * records in a SQLite store. The constructor loads the XML through dataxmlInfo.Retrieve and
 * derives a search key and a work id from its vehicles element. It then deserializes the source
 * file into a TestDataFile and builds a draft OperationData from it. Callers can then add a
 * vehicle (AddVehicle), a work that links that vehicle to a customer (AddWork), and an operation
 * under a work (AddOperation), which zips the test files and writes the ids back into the XML.
 * WorkID is shared state that these methods set on success and reset to -1 on several failures.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Serialization;
using BrandyManagerLite;
using pelvozo;
using commondatahandler;

namespace cmdatahandler
{
    /// <summary>
    /// Holds what is known about one test session. Every persistence method opens its own
    /// CmSQLiteHelper connection, catches its exceptions and reports the outcome as a bool.
    /// </summary>
    public sealed class MatrixSessionInfo
    {
        /// <summary>
        /// Exceptions from GetMatrixSessionData are not caught here, so a malformed date or time in
        /// the test file makes construction throw.
        /// </summary>
        public MatrixSessionInfo(string srcFileName, string dataxmlFilePath)
        {
            data dataxml;
            // A failed retrieve is only logged as a warning. DataXml stays null, which leaves
            // SearchKey empty and WorkID at -1.
            if(!dataxmlInfo.Retrieve(out dataxml, dataxmlFilePath))
            {
                dataxml = null;
                TraceLogger.Instance.Warning("Retrieving info from data.xml error.");
            }

            // SrcFileName must be set before GetMatrixSessionData runs at the end, because that
            // method reads the path from this property.
            SrcFileName = srcFileName;

            DataXml = dataxml;
            // The key is built only when brand, model and motor are all non-empty. Trimming with
            // the newline characters strips any carriage returns or line feeds from both ends, so
            // "Fiat\r\n" becomes "Fiat". The three parts are joined with single spaces.
            SearchKey = (dataxml != null && dataxml.vehicles != null && !string.IsNullOrEmpty(dataxml.vehicles.brand) && !string.IsNullOrEmpty(dataxml.vehicles.model) && !string.IsNullOrEmpty(dataxml.vehicles.motor)) ?
                string.Format("{0} {1} {2}", dataxml.vehicles.brand.Trim(Environment.NewLine.ToCharArray()), dataxml.vehicles.model.Trim(Environment.NewLine.ToCharArray()), dataxml.vehicles.motor.Trim(Environment.NewLine.ToCharArray())) : "";

            // With no XML the value stays -1. When the XML is present, long.TryParse overwrites it
            // even on failure: "abc" gives 0 and "42" gives 42. Both -1 and 0 count as unassigned
            // in IsWorkAssigned.
            long work = -1;
            if (dataxml != null && dataxml.vehicles != null)
            {
                long.TryParse(dataxml.vehicles.idintervento, out work);
            }

            WorkID = work;

            // This runs last because it depends on SrcFileName. It is null when the path is empty
            // or the file cannot be deserialized.
            MatrixSessionData = this.GetMatrixSessionData();
        }

        public data DataXml { get; private set; }

        /// <summary>
        /// True only for a positive id. Both the -1 sentinel and the 0 left by a failed parse read
        /// as false.
        /// </summary>
        public bool IsWorkAssigned
        {
            get
            {
                return this.WorkID > 0;
            }
        }

        /// <summary>
        /// This is the draft operation built from the test file. AddOperation fills in its id and
        /// id_work before inserting it, so the object is changed in place.
        /// </summary>
        public OperationData MatrixSessionData { get; private set; }

        public string SearchKey { get; private set; }

        public string SrcFileName { get; private set; }

        public long WorkID { get; private set; }

        /// <summary>
        /// Adds the operation under the work id taken from the XML, or the one stored by an earlier
        /// AddWork.
        /// </summary>
        public bool AddOperation()
        {
            return this.AddOperation(this.WorkID);
        }

        /// <summary>
        /// Steps, in order: reload the test data, look up the customer and vehicle linked to
        /// workid, build the archivable documents, add them to the work's zip, insert the
        /// tbl_operation row, then write the ids back into data.xml. Returns true once the row is
        /// inserted, even when DataXml is missing.
        /// </summary>
        public bool AddOperation(long workid)
        {
            try
            {
                string sourcefilepath = this.SrcFileName;
                TestDataFile testdata;
                // The source file is deserialized again rather than reused from the constructor.
                // Only BuildArchivableDoc needs it.
                if(!new FileInfo(sourcefilepath).Deserialize(out testdata))
                {
                    TraceLogger.Instance.Error("Cannot get test data to add new operation. Data file: " + sourcefilepath + ".");
                    return false;
                }

                // The -1 sentinels are overwritten from the v_c_w row. The guards further down
                // only copy values that are zero or more back into the XML.
                long id_customer = -1, id_vehicle = -1;

                using (CmSQLiteHelper conn = new CmSQLiteHelper(false))
                {
                    // The new id is taken before any row exists. Even if the method later returns
                    // false, MatrixSessionData keeps this id and workid.
                    long operationid = Common.GetNewOperationID();

                    // If MatrixSessionData is null, this throws. The outer catch then resets
                    // WorkID and returns false.
                    this.MatrixSessionData.id = operationid;
                    this.MatrixSessionData.id_work = workid;

                    SQLiteParameter id_work = SQLiteHelper.GetParameter("@id_work", DbType.Int64, workid);
                    SQLiteParameter id_operation = SQLiteHelper.GetParameter("@id_operation", DbType.Int64, operationid);
                    SQLiteParameter operation_type = SQLiteHelper.GetParameter("@operation_type", DbType.Int64, this.MatrixSessionData.operation_type);
                    // The nullable start and end times go to SQLite as DateTime parameters.
                    SQLiteParameter datetime_start = SQLiteHelper.GetParameter("@datetime_start", DbType.DateTime, this.MatrixSessionData.datetime_start);
                    SQLiteParameter datetime_end = SQLiteHelper.GetParameter("@datetime_end", DbType.DateTime, this.MatrixSessionData.datetime_end);
                    SQLiteParameter operation_reason = SQLiteHelper.GetParameter("@operation_reason", DbType.String, this.MatrixSessionData.operation_reason);
                    SQLiteParameter notes = SQLiteHelper.GetParameter("@notes", DbType.String, this.MatrixSessionData.notes);
                    SQLiteParameter attachments = SQLiteHelper.GetParameter("@attachments", DbType.String, this.MatrixSessionData.attachments);
                    //Get currently referenced customer and vehicle ids
                    using (SQLiteDataReader idsReader = conn.ExecuteReader("SELECT id_customer, id_vehicle FROM v_c_w WHERE id_work = @id_work;", id_work))
                    {
                        Action<string> action_1 = null;
                        Action<string> action_2 = null;
                        // A work with no v_c_w link row skips everything below, including the zip
                        // and the insert, and falls through to reset WorkID to -1.
                        if(idsReader.Read())
                        {
                            // The direct casts to long assume both columns come back as 64-bit
                            // integers. Any other type throws and is handled by the outer catch.
                            id_customer = (long)idsReader["id_customer"];
                            id_vehicle = (long)idsReader["id_vehicle"];

                            AttachmentsInfo innerattach;
                            // When BuildArchivableDoc fails, the method returns false without
                            // logging and without changing WorkID.
                            if(!testdata.BuildArchivableDoc(operationid, out innerattach))
                            {
                                return false;
                            }

                            //Zipping
                            string _zipFileName = string.Format(GlobalStringSettingsHandler.GetValue("ZIP_FILENAME_FORMAT"), workid);
                            // The zip name comes from the ZIP_FILENAME_FORMAT setting with workid
                            // as its argument. Every operation of the same work therefore adds to
                            // the same archive.
                            string _worksDir = PathResolver.WorksStorageDir;
                            if (!Directory.Exists(_worksDir))
                                Directory.CreateDirectory(_worksDir);
                            string zipFilePath = Path.GetFullPath(Path.Combine(_worksDir, _zipFileName));

                            // Archive errors are only logged as a warning. The operation row is
                            // inserted whether or not every file reached the zip.
                            try
                            {
                                // Each data file and then each related file or folder is added one
                                // at a time to the same zipFilePath. If one item throws, the items
                                // after it are not added.
                                innerattach.DataFiles.ForEach(action_1 ?? (action_1 = xml =>
                                {
                                    ZipHelper.AddItem(zipFilePath, "<zip-password>", false, xml);
                                }));
                                innerattach.RelatedFilesOrFolders.ForEach(action_2 ?? (action_2 = fileOrFolder =>
                                {
                                    ZipHelper.AddItem(zipFilePath, "<zip-password>", false, fileOrFolder);
                                }));
                            }
                            catch(Exception exx)
                            { TraceLogger.Instance.Warning("Adding matrix file or folder to zip error.", exx); }

                            //Inserting operation
                            int count = conn.ExecuteNonQuery("tbl_operation", "INSERT INTO tbl_operation (id, operation_type, datetime_start, datetime_end, operation_reason, notes, attachments, result, id_work) VALUES(@id_operation, @operation_type, @datetime_start, @datetime_end, @operation_reason, @notes, @attachments, 0, @id_work);", id_work, id_operation, operation_type, datetime_start, datetime_end, operation_reason, notes, attachments);
                            // The row is inserted with result fixed at 0. Zero affected rows
                            // counts as failure and clears WorkID.
                            if(count <= 0)
                            {
                                this.WorkID = -1;
                                TraceLogger.Instance.Error("Adding test to work {0} error.", workid);
                                return false;
                            }

                            this.WorkID = workid;

                            // With no XML vehicles element, nothing is written back, but the
                            // operation has been stored, so the method reports success.
                            if (this.DataXml == null || this.DataXml.vehicles == null)
                                return true;

                            //Reinforcing data.xml
                            this.DataXml.vehicles.idintervento = workid.ToString();
                            // The customer and vehicle ids read from v_c_w are copied only when
                            // they are zero or more.
                            if (id_customer >= 0)
                                this.DataXml.vehicles.idcliente = id_customer.ToString();
                            if (id_vehicle >= 0)
                                this.DataXml.vehicles.idveicolo = id_vehicle.ToString();
                            // The updated XML is saved to the current data directory's data.xml
                            // path from GlobalBrandyLiteManager. That path may differ from the
                            // path the constructor read.
                            this.DataXml.Serialize(GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_DataDir_Paths.DataXml, "", false);
                            return true;
                        }
                    }

                    // Reached only when the v_c_w lookup returned no row.
                    WorkID = -1;
                    return false;
                }
            }
            catch (Exception exx1)
            {
                // Any exception, including one from the database, the XML save or a null
                // MatrixSessionData, resets WorkID and returns false.
                this.WorkID = -1;
                TraceLogger.Instance.Error("Adding test to work " + workid + " error.", exx1);
                return false;
            }
        }

        /// <summary>
        /// Projects the draft operation into an OperationRow for display. The row's WorkID is
        /// always -1, and a missing operation_type becomes 4. Returns null when no draft exists.
        /// </summary>
        public OperationRow GetOperationRow()
        {
            try
            {
                if (MatrixSessionData == null)
                    return null;

                OperationRow opRow = new OperationRow()
                {
                    DateTimeEndValue    = this.MatrixSessionData.datetime_end,
                    Operation           = this.MatrixSessionData.operation_reason,
                    OperationType       = this.MatrixSessionData.operation_type.HasValue ? MatrixSessionData.operation_type.Value : 4,
                    WorkID              = -1
                };

                return opRow;
            }
            catch (Exception exx)
            {
                // A failure while building the row also clears the instance's WorkID, not just the
                // row's.
                WorkID = -1;
                TraceLogger.Instance.Error("Cannot get new operation row." + Environment.NewLine, exx);
                return null;
            }
        }

        /// <summary>
        /// Builds the draft operation purely from the test file. It returns null for an empty path
        /// or an unreadable file, but lets parse exceptions propagate.
        /// </summary>
        private OperationData GetMatrixSessionData()
        {
            //matrix session info initialization
            string filepath = this.SrcFileName;
            if (string.IsNullOrEmpty(filepath))
                return null;

            TestDataFile testdata;
            if(!new FileInfo(filepath).Deserialize(out testdata))
            {
                TraceLogger.Instance.Error("Cannot get test data from file \"" + filepath + "\".");
                return null;
            }

            // The test type is left-padded to three digits for the resource key, so TestType 7
            // looks up "IDS_TIPOPROVA_007", and the resolved text becomes operation_reason.
            OperationData newMatrixSessionData = new OperationData();

            //Building operation info from test session info
            string keyTestType = string.Format("IDS_TIPOPROVA_{0}",
                                                testdata.TblProve.TestType.ToString(CultureInfo.InvariantCulture).PadLeft(3, '0'));
            
            newMatrixSessionData.operation_reason = GlobalResHandler.GetPrintDataString(keyTestType);

            //Should use end time of type info
            //Assuming there is always only one type info
            DateTime date = DateTime.ParseExact(testdata.TblProve.TestDate.ToString(), "yyyyMMdd", null);
            // The end time is chosen in this order: the type info's EndTime, then
            // TblProve.TestEndTime, then midnight. Each is parsed as "HH:mm", so "7:05" throws
            // while "07:05" does not. Only the time of day is used later.
            DateTime endtime = testdata.TestTypeInfo != null ? DateTime.ParseExact(testdata.TestTypeInfo.EndTime, "HH:mm", null) : (testdata.TblProve.TestEndTime != null ? DateTime.ParseExact(testdata.TblProve.TestEndTime, "HH:mm", null) : DateTime.Parse("00:00"));

            //Should use start time of type info
            //Assuming there is always only one type info
            DateTime date2 = DateTime.ParseExact(testdata.TblProve.TestDate.ToString(), "yyyyMMdd", null);
            // The start time falls back the same way, using StartTime and TestStartTime. TestDate
            // is parsed again as an eight-digit year-month-day number, and an invalid value throws
            // out of the constructor.
            DateTime statime = testdata.TestTypeInfo != null ? DateTime.ParseExact(testdata.TestTypeInfo.StartTime, "HH:mm", null) : (testdata.TblProve.TestStartTime != null ? DateTime.ParseExact(testdata.TblProve.TestStartTime, "HH:mm", null) : DateTime.Parse("00:00"));
            
            DateTime result;
            DateTime? dtend_val;
            // Only the time of day is taken from endtime. The date comes from TestDate, and the
            // two are rebuilt into one string and reparsed in the same format. If the reparse
            // fails, the current time is stored instead, so the end time never stays unset.
            if (DateTime.TryParseExact(date.ToString("dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture) + " " + endtime.ToString("HH:mm", System.Globalization.CultureInfo.InvariantCulture), "dd/MM/yyyy HH:mm", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out result))
                dtend_val = result;
            else
                dtend_val = DateTime.Now;
            DateTime result2;
            DateTime? dtstart_val;
            // This rebuilds the start value the same way as the end value above. For example, a
            // test day combined with a start of 09:15 yields that day at 09:15. If the reparse
            // fails, the current time is used instead.
            if (DateTime.TryParseExact(date2.ToString("dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture) + " " + statime.ToString("HH:mm", System.Globalization.CultureInfo.InvariantCulture), "dd/MM/yyyy HH:mm", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out result2))
                dtstart_val = result2;
            else
                dtstart_val = DateTime.Now;
            newMatrixSessionData.datetime_start = dtstart_val;
            newMatrixSessionData.datetime_end = dtend_val;
            // attachments takes the single data value only when the list has exactly one entry
            // whose DataType is 21 or 55. Any other shape leaves attachments empty.
            newMatrixSessionData.attachments = (testdata.TblProve.TblDatiList.Count == 1 && (testdata.TblProve.TblDatiList[0].DataType == 21 || testdata.TblProve.TblDatiList[0].DataType == 55)) ? testdata.TblProve.TblDatiList[0].DataValue : "";
            newMatrixSessionData.notes = "";
            // The operation type is fixed at 4, the same default that GetOperationRow falls back
            // to.
            newMatrixSessionData.operation_type = 4;
            newMatrixSessionData.result = 0;

            return newMatrixSessionData;
        }

        /// <summary>
        /// Inserts a tbl_vehicle row from the XML vehicle fields, a tbl_vehicle_variant row when
        /// needed, and a tbl_vv_linked row tying them together. Returns true with the new id only
        /// when both the vehicle insert and the link insert affect a row.
        /// </summary>
        public bool AddVehicle(out long vehicleid)
        {
            // If an exception is caught, vehicleid stays 0. An explicit insert failure sets it to
            // -1.
            vehicleid = 0;

            try
            {
                // DataXml and its vehicles element are dereferenced without a check. A null here
                // is caught below and returns false.
                string plate = this.DataXml.vehicles.targa;
                string vin = this.DataXml.vehicles.vin;
                string brand = this.DataXml.vehicles.brand;
                string model = this.DataXml.vehicles.model;
                string engine = this.DataXml.vehicles.motor;
                string engine_code = this.DataXml.vehicles.motorcode;
                string registration_date = this.DataXml.vehicles.data_immatricolazione;

                //Deprecated: product nation are used instead of vehicle registration nation
                string registration_country = "";

                //Deprecated: custom notes are used instead of vehicle notes
                string vehicleNotes = "";

                using (CmSQLiteHelper conn = new CmSQLiteHelper(false))
                {
                    long vehicle_id = Common.GetNewVehicleID();
                    SQLiteParameter id_vehicle = SQLiteHelper.GetParameter("@id_vehicle", DbType.Int64, vehicle_id);
                    SQLiteParameter plate_param = SQLiteHelper.GetParameter("@plate", DbType.String, plate);
                    SQLiteParameter brand_param = SQLiteHelper.GetParameter("@brand", DbType.String, brand);
                    SQLiteParameter model_param = SQLiteHelper.GetParameter("@model", DbType.String, model);
                    SQLiteParameter engine_param = SQLiteHelper.GetParameter("@engine", DbType.String, engine);
                    SQLiteParameter engine_code_param = SQLiteHelper.GetParameter("@engine_code", DbType.String, engine_code);
                    // The country name passed in is always the empty string above, so the ISO2
                    // value depends only on how GetISO2ByCountryName handles "".
                    SQLiteParameter registration_country_param = SQLiteHelper.GetParameter("@registration_country", DbType.String, GeoLocationHelper.Instance.GetISO2ByCountryName(registration_country));
                    // Round-tripping through a formatted string drops the fractional seconds from
                    // the insertion timestamp.
                    SQLiteParameter insertion_date = SQLiteHelper.GetParameter("@insertion_date", DbType.DateTime, DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
                    SQLiteParameter notes = SQLiteHelper.GetParameter("@notes", DbType.String, vehicleNotes);
                    SQLiteParameter registration_date_param = SQLiteHelper.GetParameter("@registration_date", DbType.String, registration_date);
                    SQLiteParameter vin_param = SQLiteHelper.GetParameter("@vin", DbType.String, vin);
                    
                    SQLiteParameter category_param = SQLiteHelper.GetParameter("@category_str", DbType.String, this.DataXml.vehicles.category);
                    SQLiteParameter silhouette_param = SQLiteHelper.GetParameter("@silhouette_str", DbType.String, this.DataXml.vehicles.silhouette);
                    SQLiteParameter period_param = SQLiteHelper.GetParameter("@period_str", DbType.String, this.DataXml.vehicles.period);
                    int count = conn.ExecuteNonQuery("tbl_vehicle", "INSERT INTO tbl_vehicle (id, plate, brand, model, engine, engine_code, registration_country, insertion_date, notes, registration_date, VIN, category, silhouette, period) VALUES(@id_vehicle, @plate, @brand, @model, @engine, @engine_code, @registration_country, @insertion_date, @notes, @registration_date, @vin, @category_str, @silhouette_str, @period_str);",
                        id_vehicle, plate_param, brand_param, model_param, engine_param, engine_code_param, registration_country_param, insertion_date, notes, registration_date_param, vin_param, category_param, silhouette_param, period_param);

                    // Without a pathid, id_period stays 0, and the tbl_vv_linked row is written
                    // with period 0.
                    SQLiteParameter id_period = SQLiteHelper.GetParameter("@id_period", DbType.Int64, 0);
                    if (!string.IsNullOrEmpty(this.DataXml.vehicles.pathid))
                    {
                        // The first slash segment holds "sub,category". For "5,2/..." subCategory
                        // is 5 and category is 2. A first segment that is empty or has no comma
                        // gives 0 for both.
                        long subCategory = string.IsNullOrEmpty(this.DataXml.vehicles.pathid.Split('/')[0]) ||
                            !this.DataXml.vehicles.pathid.Split('/')[0].Contains(",") ?
                            0 : long.Parse(this.DataXml.vehicles.pathid.Split('/')[0].Split(',')[0]);
                        long category = string.IsNullOrEmpty(this.DataXml.vehicles.pathid.Split('/')[0]) ||
                            !this.DataXml.vehicles.pathid.Split('/')[0].Contains(",") ?
                            0 : long.Parse(this.DataXml.vehicles.pathid.Split('/')[0].Split(',')[1]);
                        // Segments one to six each drop their first two characters before parsing.
                        // For example, a segment "xx45" gives 45. A pathid with fewer than seven
                        // segments, or a non-numeric remainder, throws and is caught below.
                        long brandid = long.Parse(this.DataXml.vehicles.pathid.Split('/')[1].Remove(0, 2));
                        long modelid = long.Parse(this.DataXml.vehicles.pathid.Split('/')[2].Remove(0, 2));
                        long engineid = long.Parse(this.DataXml.vehicles.pathid.Split('/')[3].Remove(0, 2));
                        long enginecodeid = long.Parse(this.DataXml.vehicles.pathid.Split('/')[4].Remove(0, 2));
                        long silhouetteid = long.Parse(this.DataXml.vehicles.pathid.Split('/')[5].Remove(0, 2));
                        long periodid = long.Parse(this.DataXml.vehicles.pathid.Split('/')[6].Remove(0, 2));
                        SQLiteParameter id_category = SQLiteHelper.GetParameter("@category", DbType.Int64, category);
                        SQLiteParameter id_sub_category = SQLiteHelper.GetParameter("@sub_category", DbType.Int64, subCategory);
                        SQLiteParameter id_brand = SQLiteHelper.GetParameter("@id_brand", DbType.Int64, brandid);
                        SQLiteParameter id_model = SQLiteHelper.GetParameter("@id_model", DbType.Int64, modelid);
                        SQLiteParameter id_engine = SQLiteHelper.GetParameter("@id_engine", DbType.Int64, engineid);
                        SQLiteParameter id_enginecode = SQLiteHelper.GetParameter("@id_engine_code", DbType.Int64, enginecodeid);
                        SQLiteParameter id_silhouette = SQLiteHelper.GetParameter("@id_silhouette", DbType.Int64, silhouetteid);
                        id_period = SQLiteHelper.GetParameter("@id_period", DbType.Int64, periodid);

                        // The variant lookup runs only for a non-zero category. A row is inserted
                        // only if no variant with this id_period exists, so repeated vehicles
                        // share one variant row.
                        if (category != 0)
                        using (var varianthandler = conn.ExecuteReader("SELECT * FROM tbl_vehicle_variant WHERE id_period = @id_period;", id_period))
                        {
                            if (!varianthandler.Read())
                                conn.ExecuteNonQuery("tbl_vehicle_variant", "INSERT INTO tbl_vehicle_variant (category, sub_category, id_brand, id_model, id_engine, id_engine_code," +
                                                                " id_silhouette, id_period) VALUES(@category, @sub_category, @id_brand, @id_model, @id_engine, @id_engine_code, @id_silhouette, @id_period);",
                                                                id_period, id_category, id_sub_category, id_brand, id_model, id_engine, id_enginecode, id_silhouette);
                        }
                    }

                    //Import linked vehicle data
                    id_file idfilepkg;
                    // The return value is ignored. If the id_file package cannot be read,
                    // idfilepkg is expected to be null and the version is recorded as "Unknown".
                    new FileInfo(Path.GetFullPath(Path.Combine(GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_InstallDir_Paths.Data, "id_file"))).Deserialize(out idfilepkg);
                    long vvLinkedId = Common.GetNewVVLinkedID();
                    SQLiteParameter id_vv_linked = SQLiteHelper.GetParameter("@id_vv_linked", DbType.Int64, vvLinkedId);
                    // db_vers records the version of the assembly that contains this class.
                    SQLiteParameter dbvers = SQLiteHelper.GetParameter("@db_vers", DbType.String, Assembly.GetExecutingAssembly().GetName().Version.ToString());
                    SQLiteParameter idc4vers = SQLiteHelper.GetParameter("@idc4_vers", DbType.String, idfilepkg == null || idfilepkg.version == null ? "Unknown" : idfilepkg.version.vers);
                    int countV_V = conn.ExecuteNonQuery("tbl_vv_linked", "INSERT INTO tbl_vv_linked (id, id_period, id_vehicle, db_vers, idc4_vers) " +
                        "VALUES(@id_vv_linked, @id_period, @id_vehicle, @db_vers, @idc4_vers);", id_vv_linked, id_period, id_vehicle, dbvers, idc4vers);

                    // The variant insert result is not part of the outcome. Only the vehicle row
                    // and the link row decide success.
                    if (count > 0 && countV_V > 0)
                    {
                        vehicleid = vehicle_id;
                        return true;
                    }
                    else
                    {
                        vehicleid = -1;
                        return false;
                    }
                }
            }
            catch (Exception exx)
            {
                TraceLogger.Instance.Error(exx);
                return false;
            }
        }
        /// <summary>
        /// Creates a tbl_work row and then a v_c_w row that links it to vehicleid and customerid.
        /// customerid defaults to 0 when no customer is given.
        /// </summary>
        public bool AddWork(long vehicleid, out long workid, long customerid = 0)
        {
            workid = -1;
            // A new work starts with the current time, 0 km, status 1 and empty notes, operator
            // and reason.
            DateTime? registration_date = DateTime.Now;
            long? km = 0;
            string notes = "";
            long? status = 1;
            string work_reason = "";

            try
            {
                using (CmSQLiteHelper conn = new CmSQLiteHelper(false))
                {
                    //Link work-customer
                    SQLiteParameter id_customer_param = SQLiteHelper.GetParameter("@id_customer", DbType.Int64, customerid);
                    SQLiteParameter id_vehicle_param = SQLiteHelper.GetParameter("@id_vehicle", DbType.Int64, vehicleid);
                    // workid is assigned before either insert runs. If an insert reports no rows
                    // or throws later, the out value still holds this new id even though the
                    // method returns false.
                    workid = Common.GetNewWorkID();

                    SQLiteParameter id_work = SQLiteHelper.GetParameter("@id_work", DbType.Int64, workid);
                    SQLiteParameter km_par = SQLiteHelper.GetParameter("@km", DbType.Int64, km);
                    SQLiteParameter notes_par = SQLiteHelper.GetParameter("@notes", DbType.String, notes);
                    SQLiteParameter operator_par = SQLiteHelper.GetParameter("@operator", DbType.String, "");
                    SQLiteParameter registration_date_par = SQLiteHelper.GetParameter("@registration_date", DbType.DateTime, registration_date);
                    SQLiteParameter status_par = SQLiteHelper.GetParameter("@status", DbType.Int64, status);
                    SQLiteParameter work_reason_par = SQLiteHelper.GetParameter("@work_reason", DbType.String, work_reason);
                    
                    int work_registration_response = conn.ExecuteNonQuery("tbl_work", "INSERT INTO tbl_work "
                        + "(id, km, notes, operator, registration_date, status, work_reason) "
                        + "VALUES (@id_work, @km, @notes, @operator, @registration_date, @status, @work_reason);",
                        id_work, km_par, notes_par, operator_par, registration_date_par, status_par, work_reason_par);

                    long vcwid = Common.GetNewVCWID();
                    SQLiteParameter id_vcw = SQLiteHelper.GetParameter("@id_v_c_w", DbType.Int64, vcwid);
                    SQLiteParameter archived_param = SQLiteHelper.GetParameter("@archived", DbType.Boolean, false);
                    // New links are always stored with archived set to false.
                    string usql = "INSERT INTO v_c_w (archived, id, id_customer, id_vehicle, id_work) VALUES (@archived, @id_v_c_w, @id_customer, @id_vehicle, @id_work);";
                    int link_registration_response = conn.ExecuteNonQuery("v_c_w",
                        usql,
                        id_vcw, id_customer_param, id_vehicle_param, id_work, archived_param);
                    
                    // WorkID is updated only when both inserts affected a row. Otherwise it keeps
                    // its previous value.
                    if (work_registration_response > 0 &&
                        link_registration_response > 0)
                    {
                        this.WorkID = workid;
                        return true;
                    }

                    return false;
                }
            }
            catch (Exception exx)
            {
                // The log message carries the id that was attempted, or -1 if the failure happened
                // before an id was taken.
                TraceLogger.Instance.Error("Cannot add work data (id:{0}).{1}{2}", workid, Environment.NewLine, exx.ToString());
                return false;
            }
        }
    }
}
