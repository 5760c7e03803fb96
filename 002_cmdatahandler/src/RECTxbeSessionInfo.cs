/*
 * Turns a serialized test data file and a data.xml vehicle description into rows in a SQLite
 * database. The constructor loads data.xml, derives a search key and a work id from its vehicles
 * section, and calls GetRECTxbeSessionData to build the in-memory OperationData from the test
 * file. AddVehicle and AddWork each insert rows and return the new ids through out parameters, and
 * AddWork also stores its id in WorkID, which the parameterless AddOperation then uses.
 * AddOperation looks up the customer and vehicle linked to a work, zips the test attachments,
 * inserts the operation row and writes the resulting ids back into data.xml. WorkID is shared
 * state: several failure paths in AddOperation and GetOperationRow reset it to -1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Globalization;
using System.Xml.Serialization;
using System.Reflection;
using System.Resources;

using pelvozo;
using commondatahandler;
using System.Data.SQLite;
using mivarex;

namespace cmdatahandler
{
    /// <summary>
    /// Each instance belongs to one source file and one data.xml load. All properties have private
    /// setters, so only the constructor and the public methods of this class change them.
    /// </summary>
    public sealed class RECTxbeSessionInfo
    {
        /// <summary>
        /// A failed data.xml load does not throw: DataXml stays null, SearchKey becomes empty and
        /// WorkID stays -1. The session data is still built from srcFileName, and an unparsable
        /// test date or time in that file makes this constructor throw.
        /// </summary>
        public RECTxbeSessionInfo(string srcFileName, string dataxmlFilePath)
        {
            data dataXml = null;
            if (!dataxmlInfo.Retrieve(out dataXml, dataxmlFilePath))
            {
                // Reset here so that no partial value assigned to the out parameter by a failed
                // Retrieve is kept.
                dataXml = null;
                pelvozo.TraceLogger.Instance.Warning("Retrieving info from data.xml error.");
            }
            this.SrcFileName = srcFileName;
            this.DataXml = dataXml;
            // The key is built only when brand, model and motor are all non-empty. Trim strips
            // Environment.NewLine characters from both ends of each part, so brand "A\r\n", model
            // "B" and motor "C" give "A B C". If any part is missing, the key is the empty string.
            this.SearchKey = dataXml != null && dataXml.vehicles != null && (!String.IsNullOrEmpty(dataXml.vehicles.brand) && !String.IsNullOrEmpty(dataXml.vehicles.model) && !String.IsNullOrEmpty(dataXml.vehicles.motor)) ?
                (String.Format("{0} {1} {2}", dataXml.vehicles.brand.Trim(System.Environment.NewLine.ToCharArray()), dataXml.vehicles.model.Trim(System.Environment.NewLine.ToCharArray()), dataXml.vehicles.motor.Trim(System.Environment.NewLine.ToCharArray()))) : "";

            // Stays -1 when data.xml or its vehicles section is missing.
            long workID = -1;
            if (dataXml != null && dataXml.vehicles != null)
            {
                // TryParse writes 0 on failure, so an empty or non-numeric idintervento gives 0
                // rather than -1; IsWorkAssigned treats both values as no work.
                long.TryParse(dataXml.vehicles.idintervento, out workID);
            }
            this.WorkID = workID;
            // Must run after SrcFileName is set, because GetRECTxbeSessionData reads that
            // property.
            this.RECTxbeSessionData = GetRECTxbeSessionData();

        }

        #region Public Properties

        /// <summary>
        /// Null when data.xml could not be read. AddOperation changes its vehicle ids and
        /// serializes it back to disk, and AddVehicle reads every vehicle field from it.
        /// </summary>
        private data _dataXml;
        public data DataXml
        {
            get
            {
                return _dataXml;
            }
            private set
            {
                _dataXml = value;
            }
        }

        /// <summary>
        /// Only a positive id counts as assigned, so both the -1 default and the 0 from a failed
        /// parse mean no work.
        /// </summary>
        public bool IsWorkAssigned
        {
            get { return this.WorkID > 0; }
        }

        /// <summary>
        /// Null when SrcFileName is empty or the test file fails to deserialize. AddOperation
        /// writes id and id_work into this object before it inserts the row, so the object must
        /// exist by then.
        /// </summary>
        private OperationData _RECTxbeSessionData;
        public OperationData RECTxbeSessionData
        {
            get
            {
                return _RECTxbeSessionData;
            }
            private set
            {
                _RECTxbeSessionData = value;
            }
        }

        /// <summary>
        /// Empty when brand, model or motor is missing from data.xml.
        /// </summary>
        private string _SearchKey;
        public string SearchKey
        {
            get
            {
                return _SearchKey;
            }
            private set
            {
                _SearchKey = value;
            }
        }

        private string _SrcFileName;
        public string SrcFileName
        {
            get
            {
                return _SrcFileName;
            }
            private set
            {
                _SrcFileName = value;
            }
        }

        /// <summary>
        /// Starts from idintervento in data.xml. AddWork sets it on success, and AddOperation sets
        /// it to the linked work or to -1.
        /// </summary>
        private long _WorkID;
        public long WorkID
        {
            get
            {
                return _WorkID;
            }
            private set
            {
                _WorkID = value;
            }
        }

        #endregion

        #region Public Functions

        /// <summary>
        /// Uses whatever WorkID holds now; after a successful AddWork that is the newly created
        /// work.
        /// </summary>
        public Boolean AddOperation()
        {
            return AddOperation(WorkID);
        }

        /// <summary>
        /// Returns false when the test file does not deserialize, when v_c_w has no row for workid,
        /// when BuildArchivableDoc fails, when the insert affects no rows, or on any exception.
        /// WorkID is reset to -1 only on a missing link, a failed insert or an exception, not on
        /// the deserialize or archive failures.
        /// </summary>
        public Boolean AddOperation(long workid)
        {
            try
            {
                string srcFileName = this.SrcFileName;
                TestDataFile testData = null;
                FileInfo fi = new FileInfo(srcFileName);
                // The test file is deserialized again here, separately from the constructor,
                // because BuildArchivableDoc needs the TestDataFile object itself.
                if (!fi.Deserialize<TestDataFile>(out testData))
                {
                    pelvozo.TraceLogger.Instance.Error("Cannot get test data to add new operation. Data file: " + srcFileName + ".");
                    return false;
                }

                #region Données complémentaires

                // These stay -1 unless the v_c_w lookup below finds a row.
                long customerID = -1;
                long vehicleID = -1;

                #endregion

                using (CmSQLiteHelper sqlhelper = new CmSQLiteHelper(false))
                { 
                    // The new id and the work id are written into RECTxbeSessionData before any
                    // insert, so they stay on that object even when a later step fails.
                    long newID = Common.GetNewOperationID();
                    this.RECTxbeSessionData.id = newID;
                    this.RECTxbeSessionData.id_work = workid;

                    #region Parameters

                    // The same parameter object is passed both to the v_c_w lookup and to the
                    // operation insert.
                    SQLiteParameter workIDParameter = SQLiteHelper.GetParameter("@id_work", System.Data.DbType.Int64, workid);

                    SQLiteParameter operationParameter = SQLiteHelper.GetParameter("@id_operation", System.Data.DbType.Int64, newID);
                    SQLiteParameter operationTypeParameter = SQLiteHelper.GetParameter("@operation_type", System.Data.DbType.Int64, RECTxbeSessionData.operation_type);
                    SQLiteParameter datetimeStartParameter = SQLiteHelper.GetParameter("@datetime_start", System.Data.DbType.DateTime, RECTxbeSessionData.datetime_start);
                    SQLiteParameter datetimeEndParameter = SQLiteHelper.GetParameter("@datetime_end", System.Data.DbType.DateTime, RECTxbeSessionData.datetime_end);
                    SQLiteParameter operationReasonParameter = SQLiteHelper.GetParameter("@operation_reason", System.Data.DbType.String, RECTxbeSessionData.operation_reason);
                    SQLiteParameter notesParameter = SQLiteHelper.GetParameter("@notes", System.Data.DbType.String, RECTxbeSessionData.notes);
                    SQLiteParameter operationAttachmentsParameter = SQLiteHelper.GetParameter("@attachments", System.Data.DbType.String, RECTxbeSessionData.attachments);
                    
                    #endregion

                    // Only the first row returned is used; it supplies the customer and vehicle
                    // that are later written into data.xml.
                    string sql1 = "SELECT id_customer, id_vehicle FROM v_c_w WHERE id_work = @id_work;";

                    using (SQLiteDataReader reader = sqlhelper.ExecuteReader(sql1, workIDParameter))
                    {
                        // When no work matches, WorkID is cleared and nothing is zipped or
                        // inserted.
                        if (!reader.Read())
                        {
                            this.WorkID = -1L;

                            return false;
                        }
                        // Casts the column values straight to long; a NULL value throws an
                        // InvalidCastException, which the outer catch turns into a false result
                        // and WorkID -1.
                        customerID = (long)reader["id_customer"];
                        vehicleID = (long)reader["id_vehicle"];

                        #region Creazione Attachment: Dati perizia e file aggiuntivi

                        AttachmentsInfo attachmentsInfo = null;
                        // The archive contents are built with the new operation id; on failure the
                        // method returns false without logging here and without touching WorkID.
                        if (!testData.BuildArchivableDoc(newID, out attachmentsInfo))
                        {
                            return false;
                        }
                        // The file name comes from a configurable format string with workid as
                        // argument {0}, so every operation on the same work targets the same zip
                        // path.
                        string attachmentFileName = String.Format(GlobalStringSettingsHandler.GetValue("ZIP_FILENAME_FORMAT"), workid);
                        string attachmentFilesFolder = PathResolver.WorksStorageDir;
                        // Creates the storage folder on first use so that the zip can be written
                        // there.
                        if (!Directory.Exists(attachmentFilesFolder))
                        {
                            Directory.CreateDirectory(attachmentFilesFolder);
                        }

                        string tempzipfileanttachment = Path.GetFullPath(Path.Combine(attachmentFilesFolder, attachmentFileName));

                        // Zip errors are only logged as warnings; the operation row is still
                        // inserted even when some attachments were not added.
                        try
                        {
                            attachmentsInfo.DataFiles.ForEach((xml) =>
                            {
                                ZipHelper.AddItem(tempzipfileanttachment, "<zip-password>", false, xml);
                            });

                            attachmentsInfo.RelatedFilesOrFolders.ForEach((fileOrFolder) =>
                            {
                                ZipHelper.AddItem(tempzipfileanttachment, "<zip-password>", false, fileOrFolder);
                            });
                        }
                        catch (Exception zipEx)
                        {
                            pelvozo.TraceLogger.Instance.Warning("Adding REC Txbe file or folder to zip error.", zipEx);
                        }
                        #endregion

                        // The result column is always written as 0, and the parameters bind by
                        // name, so their order in this call does not matter.
                        int op_record_count = sqlhelper.ExecuteNonQuery("tbl_operation",
                            "INSERT INTO tbl_operation (id, operation_type, datetime_start, datetime_end, operation_reason, notes, attachments, result, id_work) " +
                            "VALUES(@id_operation, @operation_type, @datetime_start, @datetime_end, @operation_reason, @notes, @attachments, 0, @id_work);",
                            workIDParameter, operationParameter, operationTypeParameter, datetimeStartParameter, datetimeEndParameter, operationReasonParameter, notesParameter, operationAttachmentsParameter);

                        // Zero affected rows counts as failure and clears WorkID.
                        if (op_record_count <= 0)
                        {
                            this.WorkID = -1L;
                            pelvozo.TraceLogger.Instance.Error("Adding test to work {0} error.", workid);
                            return false;
                        }


                        // Only a successful insert commits the work id to this instance.
                        this.WorkID = workid;

                        // Without data.xml or its vehicles section, the database row is kept but
                        // no ids are written back to disk.
                        if (this.DataXml != null && this.DataXml.vehicles != null)
                        {
                            this.DataXml.vehicles.idintervento = workid.ToString();
                            // Only non-negative ids read from the database replace the values
                            // already in data.xml.
                            if (customerID >= 0)
                            {
                                this.DataXml.vehicles.idcliente = customerID.ToString();
                            }
                            if (vehicleID >= 0)
                            {
                                this.DataXml.vehicles.idveicolo = vehicleID.ToString();
                            }
                        
                            // The file is written to the current brand data path from the global
                            // manager, which is not necessarily the path given to the constructor.
                            this.DataXml.Serialize<data>(GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_DataDir_Paths.DataXml, "", false);
                        }

                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception from the steps above ends here, so the method returns false and
                // WorkID is -1 whichever step failed.
                this.WorkID = -1L;
                pelvozo.TraceLogger.Instance.Error("Adding test to work " + workid + " error.", ex);

                return false;
            }
        }

        /// <summary>
        /// Inserts a tbl_vehicle row from the vehicles section of data.xml, may add a
        /// tbl_vehicle_variant row parsed from pathid, then links them in tbl_vv_linked. Success
        /// needs both the vehicle and the link insert to affect rows; the variant insert is not
        /// counted. An exception, including a null DataXml, leaves vehicleid at 0, while a failed
        /// insert sets it to -1.
        /// </summary>
        public Boolean AddVehicle(out long vehicleid)
        {
            vehicleid = 0;
            {
                try
                {
                    string plate = this.DataXml.vehicles.targa;
                    string vin = this.DataXml.vehicles.vin;
                    string brand = this.DataXml.vehicles.brand;
                    string model = this.DataXml.vehicles.model;
                    string engine = this.DataXml.vehicles.motor;
                    string engine_code = this.DataXml.vehicles.motorcode;
                    string registration_date = this.DataXml.vehicles.data_immatricolazione;
                    // Registration country and notes are always empty; the country is still passed
                    // through GetISO2ByCountryName for the parameter below.
                    string registration_country = "";
                    string notes = "";

                    using (CmSQLiteHelper sqlhelper = new CmSQLiteHelper(false))
                    {
                        long id_vehicle = Common.GetNewVehicleID();
                        SQLiteParameter vehicleIDParameter = SQLiteHelper.GetParameter("@id_vehicle", System.Data.DbType.Int64, id_vehicle);
                        SQLiteParameter plateParameter = SQLiteHelper.GetParameter("@plate", System.Data.DbType.String, plate);
                        SQLiteParameter brandParameter = SQLiteHelper.GetParameter("@brand", System.Data.DbType.String, brand);
                        SQLiteParameter modelParameter = SQLiteHelper.GetParameter("@model", System.Data.DbType.String, model);
                        SQLiteParameter engineParameter = SQLiteHelper.GetParameter("@engine", System.Data.DbType.String, engine);
                        SQLiteParameter engineCodeParameter = SQLiteHelper.GetParameter("@engine_code", System.Data.DbType.String, engine_code);
                        SQLiteParameter registrationCountryParameter = SQLiteHelper.GetParameter("@registration_country", System.Data.DbType.String, GeoLocationHelper.Instance.GetISO2ByCountryName(registration_country));
                        // Formatting the current time and parsing it back drops the fraction of a
                        // second, so 10:15:42.731 is stored as 10:15:42.
                        SQLiteParameter insertionDateParameter = SQLiteHelper.GetParameter("@insertion_date", System.Data.DbType.DateTime, DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
                        SQLiteParameter notesParameter = SQLiteHelper.GetParameter("@notes", System.Data.DbType.String, notes);
                        SQLiteParameter registrationDateParameter = SQLiteHelper.GetParameter("@registration_date", System.Data.DbType.String, registration_date);
                        SQLiteParameter vinParameter = SQLiteHelper.GetParameter("@vin", System.Data.DbType.String, vin);

                        SQLiteParameter categoryParameter = SQLiteHelper.GetParameter("@category_str", System.Data.DbType.String, this.DataXml.vehicles.category);
                        SQLiteParameter silhouetteParameter = SQLiteHelper.GetParameter("@silhouette_str", System.Data.DbType.String, this.DataXml.vehicles.silhouette);



                        SQLiteParameter periodParameter = SQLiteHelper.GetParameter("@period_str", System.Data.DbType.String, this.DataXml.vehicles.period);
                        int record_count1 = sqlhelper.ExecuteNonQuery("tbl_vehicle",
                                    "INSERT INTO tbl_vehicle (id, plate, brand, model, engine, engine_code, registration_country, insertion_date, notes, registration_date, VIN, category, silhouette, period) " +
                            "VALUES(@id_vehicle, @plate, @brand, @model, @engine, @engine_code, @registration_country, @insertion_date, @notes, @registration_date, @vin, @category_str, @silhouette_str, @period_str);",
                            vehicleIDParameter, plateParameter, brandParameter, modelParameter, engineParameter, engineCodeParameter, registrationCountryParameter, insertionDateParameter, notesParameter, registrationDateParameter, vinParameter,
                            categoryParameter, silhouetteParameter, periodParameter);

                        // When pathid is empty, the link row below gets id_period 0.
                        SQLiteParameter id_period = SQLiteHelper.GetParameter("@id_period", System.Data.DbType.Int64, 0);

                        if (!String.IsNullOrEmpty(this.DataXml.vehicles.pathid))
                        {

                            // pathid needs at least seven '/'-separated segments. The first holds
                            // "sub_category,category" and each of the other six loses its first
                            // two characters before parsing, so
                            // "3,1/ab12/ab34/ab56/ab78/ab90/ab11" gives sub_category 3, category
                            // 1, id_brand 12 and id_period 11.
                            string temp = this.DataXml.vehicles.pathid.Split(new char[] { '/' })[0];

                            // A first segment without a comma makes both category values 0, which
                            // skips the variant insert below.
                            long sub_category = String.IsNullOrEmpty(temp) || !temp.Contains(",") ? 0 : long.Parse(temp.Split(new char[] { ',' })[0]);
                            long category = String.IsNullOrEmpty(temp) || !temp.Contains(",") ? 0 : long.Parse(temp.Split(new char[] { ',' })[1]);
                            // Fewer segments, or a segment that is not numeric after its prefix,
                            // throws here; the vehicle row inserted above remains and the method
                            // returns false.
                            long id_brand = long.Parse(this.DataXml.vehicles.pathid.Split(new char[] { '/' })[1].Remove(0, 2));
                            long id_model = long.Parse(this.DataXml.vehicles.pathid.Split(new char[] { '/' })[2].Remove(0, 2));
                            long id_engine = long.Parse(this.DataXml.vehicles.pathid.Split(new char[] { '/' })[3].Remove(0, 2));
                            long id_engine_code = long.Parse(this.DataXml.vehicles.pathid.Split(new char[] { '/' })[4].Remove(0, 2));
                            long id_silhouette = long.Parse(this.DataXml.vehicles.pathid.Split(new char[] { '/' })[5].Remove(0, 2));
                            long id_period_value = long.Parse(this.DataXml.vehicles.pathid.Split(new char[] { '/' })[6].Remove(0, 2));



                            SQLiteParameter categoryIDParameter = SQLiteHelper.GetParameter("@category", System.Data.DbType.Int64, category);
                            SQLiteParameter subCategoryIDParameter = SQLiteHelper.GetParameter("@sub_category", System.Data.DbType.Int64, sub_category);
                            SQLiteParameter brandIDParameter = SQLiteHelper.GetParameter("@id_brand", System.Data.DbType.Int64, id_brand);
                            SQLiteParameter modelIDParameter = SQLiteHelper.GetParameter("@id_model", System.Data.DbType.Int64, id_model);
                            SQLiteParameter engineIDParameter = SQLiteHelper.GetParameter("@id_engine", System.Data.DbType.Int64, id_engine);
                            SQLiteParameter engineCodeIDParameter = SQLiteHelper.GetParameter("@id_engine_code", System.Data.DbType.Int64, id_engine_code);
                            SQLiteParameter silhouetteIDParameter = SQLiteHelper.GetParameter("@id_silhouette", System.Data.DbType.Int64, id_silhouette);
                            id_period = SQLiteHelper.GetParameter("@id_period", System.Data.DbType.Int64, id_period_value);
                            // A zero category means no variant row is checked or created; the
                            // parsed id_period is still used for the link row.
                            if (category != 0)
                            {
                                // Existence is checked by id_period alone, so if a variant with
                                // that period exists, nothing is inserted even when the other ids
                                // differ.
                                using (SQLiteDataReader reader_check_create = sqlhelper.ExecuteReader("SELECT * FROM tbl_vehicle_variant WHERE id_period = @id_period;", id_period))
                                {
                                    if (!reader_check_create.Read())//插入新车系代码
                                    {
                                        sqlhelper.ExecuteNonQuery("tbl_vehicle_variant", "INSERT INTO tbl_vehicle_variant (category, sub_category, id_brand, id_model, id_engine, id_engine_code, id_silhouette, id_period) VALUES(@category, @sub_category, @id_brand, @id_model, @id_engine, @id_engine_code, @id_silhouette, @id_period);", id_period, categoryIDParameter, subCategoryIDParameter, brandIDParameter, modelIDParameter, engineIDParameter, engineCodeIDParameter, silhouetteIDParameter);
                                    }
                                }

                            }
                        }


                        // The deserialize result is ignored; a null object or a missing version
                        // makes the link row store "Unknown".
                        id_file xmlidfile = null;
                        FileInfo fi=new FileInfo(Path.GetFullPath(Path.Combine(GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_InstallDir_Paths.Data, "id_file")));
                        fi.Deserialize<id_file>(out xmlidfile);

                        long id_vv_linked = Common.GetNewVVLinkedID();
                        SQLiteParameter vvLinkedIDParameter = SQLiteHelper.GetParameter("@id_vv_linked", System.Data.DbType.Int64, id_vv_linked);
                        // db_vers records the version of the assembly running this code.
                        SQLiteParameter dbversParameter = SQLiteHelper.GetParameter("@db_vers", System.Data.DbType.String, Assembly.GetExecutingAssembly().GetName().Version.ToString());
                        SQLiteParameter idc4versParameter = SQLiteHelper.GetParameter("@idc4_vers", System.Data.DbType.String, xmlidfile == null || xmlidfile.version == null ? "Unknown" : xmlidfile.version.vers);
                        // Reuses the id_period parameter, which holds either 0 or the period
                        // parsed from pathid.
                        int record_count2 = sqlhelper.ExecuteNonQuery("tbl_vv_linked",
                            "INSERT INTO tbl_vv_linked (id, id_period, id_vehicle, db_vers, idc4_vers) VALUES(@id_vv_linked, @id_period, @id_vehicle, @db_vers, @idc4_vers);",
                            vvLinkedIDParameter, id_period, vehicleIDParameter, dbversParameter, idc4versParameter);

                        if (record_count1 > 0 && record_count2 > 0)
                        {
                            vehicleid = id_vehicle;
                            return true;
                        }
                        else
                        {
                            vehicleid = -1;
                            return false;
                        }

                    }
                }
                catch (Exception ex)
                {
                    pelvozo.TraceLogger.Instance.Error(ex);
                    return false;
                }
            }
        }

        /// <summary>
        /// Inserts a tbl_work row with fixed defaults (km 0, status 1, empty notes, operator and
        /// reason, registration time now) and a v_c_w row that links it to the vehicle and
        /// customer. customerid defaults to 0. The out workid keeps the new id even when an insert
        /// fails, and stays -1 only if an exception occurs before the id is issued.
        /// </summary>
        public Boolean AddWork(long vehicleid, out long workid, long customerid = 0)
        {
            workid = -1;
            DateTime? registration_date = DateTime.Now;
            long? km = 0L;
            string opertor = "";
            long? status = 1;
            string notes = "";
            try
            {
                using (CmSQLiteHelper sqlhelper = new CmSQLiteHelper(false))
                {
                    SQLiteParameter customerIDParameter = SQLiteHelper.GetParameter("@id_customer", System.Data.DbType.Int64, customerid);
                    SQLiteParameter vehicleIDParameter = SQLiteHelper.GetParameter("@id_vehicle", System.Data.DbType.Int64, vehicleid);

                    workid = Common.GetNewWorkID();
                    SQLiteParameter workIDParameter = SQLiteHelper.GetParameter("@id_work", System.Data.DbType.Int64, workid);
                    SQLiteParameter kmParameter = SQLiteHelper.GetParameter("@km", System.Data.DbType.Int64, km);
                    SQLiteParameter notesParameter = SQLiteHelper.GetParameter("@notes", System.Data.DbType.String, notes);
                    SQLiteParameter operatorParameter = SQLiteHelper.GetParameter("@operator", System.Data.DbType.String, opertor);
                    SQLiteParameter registrationDateParameter = SQLiteHelper.GetParameter("@registration_date", System.Data.DbType.DateTime, registration_date);
                    SQLiteParameter statusParameter = SQLiteHelper.GetParameter("@status", System.Data.DbType.Int64, status);
                    SQLiteParameter workreasonParameter = SQLiteHelper.GetParameter("@work_reason", System.Data.DbType.String, "");
                    
                    int record_count1 = sqlhelper.ExecuteNonQuery("tbl_work",
                                            "INSERT INTO tbl_work (id, km, notes, operator, registration_date, status, work_reason) VALUES (@id_work, @km, @notes, @operator, @registration_date, @status, @work_reason);",
                                            workIDParameter, kmParameter, notesParameter, operatorParameter, registrationDateParameter, statusParameter, workreasonParameter);

                    long id_v_c_w = Common.GetNewVCWID();
                    SQLiteParameter vCWCollationIDParameter = SQLiteHelper.GetParameter("@id_v_c_w", System.Data.DbType.Int64, id_v_c_w);
                    // New links are always stored as not archived.
                    SQLiteParameter archivedParameter = SQLiteHelper.GetParameter("@archived", System.Data.DbType.Boolean, false);

                    // This is the link row that AddOperation reads, so calling AddWork and then
                    // AddOperation() finds its customer and vehicle.
                    int record_count2 = sqlhelper.ExecuteNonQuery("v_c_w",
                        "INSERT INTO v_c_w (archived, id, id_customer, id_vehicle, id_work) VALUES (@archived, @id_v_c_w, @id_customer, @id_vehicle, @id_work);",
                        archivedParameter, vCWCollationIDParameter, customerIDParameter, vehicleIDParameter, workIDParameter);

                    // WorkID changes only when both rows were inserted; otherwise it keeps its
                    // previous value.
                    if (record_count1 > 0 && record_count2>0)
                    {
                      
                        this.WorkID = workid;
                    }

                    return record_count1 > 0 && record_count2>0;
                }
            }
            catch (Exception ex)
            {
                TraceLogger.Instance.Error("Cannot add work data (id:{0}).{1}{2}", workid, Environment.NewLine, ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Builds a display row from RECTxbeSessionData, or returns null when there is no session
        /// data or an exception occurs. The exception path also clears WorkID.
        /// </summary>
        public OperationRow GetOperationRow()
        {
            try
            {
                if (this.RECTxbeSessionData == null)
                {
                    return null;
                }

                OperationRow operationRow1 = new OperationRow();

                operationRow1.DateTimeEndValue = this.RECTxbeSessionData.datetime_end;
                operationRow1.Operation = this.RECTxbeSessionData.operation_reason;

                // When no operation type is set, the row falls back to RECTxbeSession, the same
                // type GetRECTxbeSessionData always assigns.
                operationRow1.OperationType = this.RECTxbeSessionData.operation_type.HasValue ? this.RECTxbeSessionData.operation_type.Value : ((long)OperationType.RECTxbeSession);
                // The row always carries work id -1, whatever WorkID holds.
                operationRow1.WorkID = -1;

                return operationRow1;
            }
            catch (Exception ex)
            {
                this.WorkID = -1L;
                TraceLogger.Instance.Error("Cannot get new operation row." + Environment.NewLine, ex);

                return null;
            }
        }

        #endregion

        #region Private Functions

        /// <summary>
        /// Returns null when SrcFileName is empty or the file does not deserialize, and logs only
        /// the deserialize failure. Date or time parse errors below are not caught and reach the
        /// caller.
        /// </summary>
        private OperationData GetRECTxbeSessionData()
        {
            if (string.IsNullOrEmpty(SrcFileName))
            {
                return null;
            }

            TestDataFile testData = null;
            FileInfo fi = new FileInfo(SrcFileName);
            if (!fi.Deserialize<TestDataFile>(out testData))
            {
                TraceLogger.Instance.Error("Cannot get test data from file \"" + SrcFileName + "\".");
                return null;
            }

            OperationData operationData = new OperationData();

            // The test type is padded to three digits with invariant formatting, so type 7 looks
            // up "IDS_TIPOPROVA_007"; types of three or more digits are used unchanged.
            string ss1 = string.Format("IDS_TIPOPROVA_{0}", testData.TblProve.TestType.ToString(System.Globalization.CultureInfo.InvariantCulture).PadLeft(3, '0'));
            operationData.operation_reason = GlobalResHandler.GetPrintDataString(ss1);

            // The date is a number whose digits must read as yyyyMMdd; any other form makes
            // ParseExact throw a FormatException.
            long testDate = testData.TblProve.TestDate;

            {
                DateTime EeTestDate = DateTime.ParseExact(testDate.ToString(), "yyyyMMdd", System.Globalization.CultureInfo.CurrentCulture);

                // The end time comes from TestTypeInfo.EndTime when TestTypeInfo exists, else from
                // TblProve.TestEndTime, else midnight. Only its hour and minute are used later.
                DateTime EeTestEndTime = testData.TestTypeInfo != null ? DateTime.ParseExact(testData.TestTypeInfo.EndTime, "HH:mm", System.Globalization.CultureInfo.CurrentCulture) :
                    (testData.TblProve.TestEndTime != null ? DateTime.ParseExact(testData.TblProve.TestEndTime, "HH:mm", System.Globalization.CultureInfo.CurrentCulture) : DateTime.Parse("00:00"));

                // The same TestDate is parsed a second time and serves as the date part of the
                // start value.
                DateTime DataVeicolo_Immatricolazione = DateTime.ParseExact(testData.TblProve.TestDate.ToString(), "yyyyMMdd", System.Globalization.CultureInfo.CurrentCulture);

                DateTime? DateTimeeEndValue;
                DateTime DateTimeeStartValueTmp;
                DateTime? DateTimeeStartValue;

                // The start time uses the same order of sources as the end time: TestTypeInfo,
                // then TblProve, then midnight.
                DateTime DataVeicolo_Immatricolazione_OraInizioTest = testData.TestTypeInfo != null ? DateTime.ParseExact(testData.TestTypeInfo.StartTime, "HH:mm", System.Globalization.CultureInfo.CurrentCulture) :
                    (testData.TblProve.TestStartTime != null ? DateTime.ParseExact(testData.TblProve.TestStartTime, "HH:mm", System.Globalization.CultureInfo.CurrentCulture) : DateTime.Parse("00:00"));

                // The date and time are formatted as "dd/MM/yyyy HH:mm" and parsed again in that
                // same format; when parsing fails the current time is used instead.
                if (DateTime.TryParseExact(EeTestDate.ToString("dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture) + " " + EeTestEndTime.ToString("HH:mm", System.Globalization.CultureInfo.InvariantCulture), "dd/MM/yyyy HH:mm", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out DateTimeeStartValueTmp))
                {
                    // The combined value is the test date with the end hour and minute.
                    DateTimeeEndValue = DateTimeeStartValueTmp;
                }
                else
                {
                    DateTimeeEndValue = DateTime.Now;
                }

                DateTime DateTimeeStartValueTmp1;
                // The same rebuild as for the end time, with the same fallback to now.
                if (DateTime.TryParseExact(DataVeicolo_Immatricolazione.ToString("dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture) + " " + DataVeicolo_Immatricolazione_OraInizioTest.ToString("HH:mm", System.Globalization.CultureInfo.InvariantCulture), "dd/MM/yyyy HH:mm", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out DateTimeeStartValueTmp1))
                {
                    DateTimeeStartValue = DateTimeeStartValueTmp1;
                }
                else
                {
                    DateTimeeStartValue = DateTime.Now;
                }

                // Both values are set on every path, either from the file or from the current
                // time.
                operationData.datetime_start = DateTimeeStartValue;
                operationData.datetime_end = DateTimeeEndValue;

                // The attachments text is set only when there is exactly one data entry and its
                // DataType is 21 or 55; any other case stores an empty string.
                operationData.attachments = (testData.TblProve.TblDatiList.Count == 1 && (testData.TblProve.TblDatiList[0].DataType == 21 || testData.TblProve.TblDatiList[0].DataType == 55)) ? testData.TblProve.TblDatiList[0].DataValue : "";
                operationData.notes = "";
                // The type is always RECTxbeSession, so the fallback in GetOperationRow never
                // changes the value for data built here.
                operationData.operation_type = (long)OperationType.RECTxbeSession;
                // The result is always 0, the same value AddOperation writes to the result column.
                operationData.result = 0;

                return operationData;
            }
        }

        #endregion
    }
}
