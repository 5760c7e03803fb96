/*
 * Turns one saved REC TXX test file and its data.xml vehicle description into rows in the SQLite
 * master database. The constructor reads data.xml, builds a search key and a work ID from its
 * vehicle section, and converts the test file into an OperationData record held for the object's
 * lifetime. AddVehicle inserts the vehicle, and AddWork links that vehicle to a new work.
 * AddOperation then stores the test under a work: it looks the work up in v_c_w, so a work added
 * by AddWork (or an existing one) must come first. WorkID is shared state: AddWork and
 * AddOperation overwrite it on success and AddOperation also resets it to -1 on failure.
 */
using commondatahandler;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Globalization;
using System.IO;

using pelvozo;

namespace cmdatahandler
{
    /// <summary>
    /// Holds the data.xml content and the converted test record for one REC TXX session, and writes
    /// them to the vehicle, work and operation tables on request.
    /// </summary>
    public sealed class RECTxxSessionInfo
    {
        #region Constructors

        /// <summary>
        /// Costruttore. Inizializza la sessione di REC TXX
        /// </summary>
        /// <param name="srcFileName">Percorso completo su disco del file di test</param>
        /// <param name="dataxmlFilePath">Percorso completo del file data.xml</param>
        public RECTxxSessionInfo(string srcFileName, string dataxmlFilePath)
        {
            // Carico il data.xml in un oggetto dataxmlInfo
            data dataxmlInfo_data;
            // A failed read leaves DataXml null. SearchKey then becomes empty and WorkID -1, and
            // AddVehicle will throw inside its try and return false.
            if (!dataxmlInfo.Retrieve(out dataxmlInfo_data, dataxmlFilePath))
            {
                dataxmlInfo_data = null;

                TraceLogger.Instance.Warning("Retrieving info from data.xml error.");
            }

            // GetRECTxxSessionData reads this path at the end of the constructor, so it must be
            // set before that call.
            SrcFileName = srcFileName;

            // The search key that follows is built only when brand, model and motor are all
            // non-empty. Each part loses leading and trailing characters of Environment.NewLine
            // before the parts are joined with single spaces, so "A\r\n", "B" and "C" give "A B
            // C". If any part is missing, the key is "".
            DataXml = dataxmlInfo_data;

            // Calcolo il chiave di ricerca
            SearchKey = dataxmlInfo_data != null && dataxmlInfo_data.vehicles != null && !String.IsNullOrEmpty(dataxmlInfo_data.vehicles.brand)
                && !String.IsNullOrEmpty(dataxmlInfo_data.vehicles.model) && !String.IsNullOrEmpty(dataxmlInfo_data.vehicles.motor)
                ? dataxmlInfo_data.vehicles.brand.Trim(Environment.NewLine.ToCharArray()) + " " +
                  dataxmlInfo_data.vehicles.model.Trim(Environment.NewLine.ToCharArray()) + " " +
                  dataxmlInfo_data.vehicles.motor.Trim(Environment.NewLine.ToCharArray())
                : "";

            // Calcolo l'ID intervento associato al veicolo
            long idIntervento = -1;
            // With no vehicle section WorkID stays -1. With a vehicle section, TryParse writes 0
            // into idIntervento when idintervento is missing or not a number, so WorkID is 0.
            // Neither counts as an assigned work.
            if (dataxmlInfo_data != null && dataxmlInfo_data.vehicles != null)
            {
                Int64.TryParse(dataxmlInfo_data.vehicles.idintervento, out idIntervento);
            }
            WorkID = idIntervento;

            // Carico i dati di test sessione REC TXX
            RECTxxSessionData = GetRECTxxSessionData();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Proprietà. I dati di data.xml
        /// </summary>
        public data DataXml { get; private set; }

        /// <summary>
        /// Proprietà. True se è valida la proprietà WorkID, False altrimenti
        /// </summary>
        public bool IsWorkAssigned
        {
            // Both the -1 and the 0 that the constructor can produce, and the -1 written after
            // failures, read as unassigned.
            get { return WorkID > 0; }
        }

        /// <summary>
        /// Proprietà ReadOnly. I dati della sessione di test REC TXX
        /// </summary>
        public OperationData RECTxxSessionData { get; private set; }

        /// <summary>
        /// Proprietà ReadOnly. La chiave di ricerca
        /// </summary>
        public string SearchKey { get; private set; }

        /// <summary>
        /// Proprietà ReadOnly. Il percorso completo del file di test nella cartella certa
        /// </summary>
        public string SrcFileName { get; private set; }

        /// <summary>
        /// Proprietà. L'ID intervento
        /// </summary>
        public long WorkID { get; private set; }
        
        #endregion

        #region Public Methods
        
        /// <summary>
        /// Metodo="memoria Ck REC TXX": Aggiunge i dati di test alla tabella tbl_operation di master.dat (se necessario aggiungo anche le tabelle principali: tbl_customer, tbl_vehicle e tbl_work)
        /// </summary>
        /// <returns></returns>
        public bool AddOperation()
        {
            // Stores the test under the work ID read from data.xml or set by the last successful
            // AddWork.
            return AddOperation(WorkID);
        }

        /// <summary>
        /// Metodo="memoria Ck REC TXX": Aggiunge i dati di test alla tabella tbl_operation di master.dat (se necessario aggiungo anche le tabelle principali: tbl_customer, tbl_vehicle e tbl_work) in corrispondenza dell'ID work specificato
        /// </summary>
        /// <param name="workid"></param>
        /// <returns></returns>
        public bool AddOperation(long workid)
        {
            try
            {
                // The test file is deserialized again here, separately from the copy the
                // constructor converted, because BuildArchivableDoc below needs the full
                // TestDataFile.
                string src = SrcFileName;

                TestDataFile testDataFile;
                if (!SerializationExtension.Deserialize<TestDataFile>(new FileInfo(src), out testDataFile))
                {
                    TraceLogger.Instance.Error("Cannot get test data to add new operation. Data file: " + src + ".");
                    return false;
                }

                // These stay at -1 only if the work lookup below fails, and that path returns
                // before they are used.
                long idcliente = -1, idveicolo = -1;

                using (CmSQLiteHelper dbSQLiteHelper = new CmSQLiteHelper(false))
                {
                    // The new operation ID and the work ID are written into the shared
                    // RECTxxSessionData before the insert. If the constructor could not load the
                    // session data, this dereference throws and the outer catch returns false with
                    // WorkID set to -1.
                    long idLog = Common.GetNewOperationID();

                    RECTxxSessionData.id = idLog;
                    RECTxxSessionData.id_work = workid;

                    SQLiteParameter sqlparam_id_work = SQLiteHelper.GetParameter("@id_work", System.Data.DbType.Int64, workid);
                    SQLiteParameter sqlparam_id_log = SQLiteHelper.GetParameter("@id_operation", System.Data.DbType.Int64, idLog);
                    SQLiteParameter sqlparam_operation_type = SQLiteHelper.GetParameter("@operation_type", System.Data.DbType.Int64, RECTxxSessionData.operation_type);
                    SQLiteParameter sqlparam_datetime_start = SQLiteHelper.GetParameter("@datetime_start", System.Data.DbType.DateTime, RECTxxSessionData.datetime_start);
                    SQLiteParameter sqlparam_datetime_end = SQLiteHelper.GetParameter("@datetime_end", System.Data.DbType.DateTime, RECTxxSessionData.datetime_end);
                    SQLiteParameter sqlparam_operation_reason = SQLiteHelper.GetParameter("@operation_reason", System.Data.DbType.String, RECTxxSessionData.operation_reason);
                    SQLiteParameter sqlparam_notes = SQLiteHelper.GetParameter("@notes", System.Data.DbType.String, RECTxxSessionData.notes);
                    SQLiteParameter sqlparam_attachments = SQLiteHelper.GetParameter("@attachments", System.Data.DbType.String, RECTxxSessionData.attachments);

                    // The work must already be linked in v_c_w, which AddWork does. With no row
                    // the method returns false and clears WorkID without touching the zip or
                    // tbl_operation.
                    using (SQLiteDataReader sqlreader = dbSQLiteHelper.ExecuteReader("SELECT id_customer, id_vehicle FROM v_c_w WHERE id_work = @id_work;", sqlparam_id_work))
                    {
                        if (!sqlreader.Read())
                        {
                            WorkID = -1;
                            return false;
                        }

                        // A NULL customer or vehicle column makes these casts throw, and the outer
                        // catch turns that into false.
                        idcliente = (long)sqlreader["id_customer"];
                        idveicolo = (long)sqlreader["id_vehicle"];

                        AttachmentsInfo attachmentsInfo;
                        // Builds the files to archive for this operation ID. A failure returns
                        // false but, unlike the other failure paths, leaves WorkID unchanged.
                        if (!SavedTestPrintExtension.BuildArchivableDoc(testDataFile, idLog, out attachmentsInfo))
                        {
                            return false;
                        }

                        // One zip per work: the configured format string receives the work ID, so
                        // every operation of the same work is added to the same archive in
                        // WorksStorageDir.
                        string zipPath = string.Format(GlobalStringSettingsHandler.GetValue("ZIP_FILENAME_FORMAT"), workid);
                        string zipDir = PathResolver.WorksStorageDir;

                        if (!Directory.Exists(zipDir))
                        {
                            Directory.CreateDirectory(zipDir);
                        }

                        string zipFilePath = Path.GetFullPath(Path.Combine(zipDir, zipPath));

                        // Errors while zipping are only logged as a warning. The database insert
                        // below still runs, so an operation row can exist without its files in the
                        // archive.
                        try
                        {
                            // Data files are added before related files or folders, one AddItem
                            // call per entry, all with the same password string.
                            attachmentsInfo.DataFiles.ForEach(
                                xml =>
                                {
                                    commondatahandler.ZipHelper.AddItem(zipFilePath, "<ZIP_PASSWORD>", false, new string[] { xml });
                                }
                            );

                            attachmentsInfo.RelatedFilesOrFolders.ForEach(
                                fileOrFolder =>
                                {
                                    commondatahandler.ZipHelper.AddItem(zipFilePath, "<ZIP_PASSWORD>", false, new string[] { fileOrFolder });
                                }
                            );
                        }
                        catch (Exception ex)
                        {
                            TraceLogger.Instance.Warning("Adding REC Txx file or folder to zip error.", ex);
                        }

                        // The row is stored with result 0. Every value except result comes from
                        // the parameters built earlier, including the new operation ID and the
                        // work ID passed in.
                        int retVal = dbSQLiteHelper.ExecuteNonQuery("tbl_operation", "INSERT INTO tbl_operation (id, operation_type, datetime_start, datetime_end, operation_reason, notes, attachments, result, id_work) VALUES(@id_operation, @operation_type, @datetime_start, @datetime_end, @operation_reason, @notes, @attachments, 0, @id_work);", sqlparam_id_work, sqlparam_id_log, sqlparam_operation_type, sqlparam_datetime_start, sqlparam_datetime_end, sqlparam_operation_reason, sqlparam_notes, sqlparam_attachments);
                        if (retVal <= 0)
                        {
                            WorkID = -1;

                            TraceLogger.Instance.Error("Adding test to work {0} error.", workid);
                            return false;
                        }
                    }
                }

                // WorkID is only set to the requested work after the insert has succeeded.
                WorkID = workid;

                // Aggiorno anche il data.xml
                if (DataXml != null && DataXml.vehicles != null)
                {
                    // Writes the work, customer and vehicle IDs back into data.xml so later
                    // sessions see the work as assigned. The file is written to the current brand
                    // data-dir path, not to the path the constructor read from.
                    DataXml.vehicles.idintervento = workid.ToString();
                    if (idcliente >= 0)
                        DataXml.vehicles.idcliente = idcliente.ToString();
                    if (idveicolo >= 0)
                        DataXml.vehicles.idveicolo = idveicolo.ToString();

                    SerializationExtension.Serialize(DataXml, GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_DataDir_Paths.DataXml, "", false);
                }

                return true;
            }
            catch (Exception ex)
            {
                // Any exception, including one from the zip directory or the settings lookup, ends
                // with WorkID cleared and false.
                WorkID = -1;

                TraceLogger.Instance.Error("Adding test to work " + workid + " error.", ex);
                return false;
            }
        }

        /// <summary>
        /// Metodo="memoria Ck REC TXX": Aggiunge un veicolo nella tabella tbl_vehicle di master.dat
        /// </summary>
        /// <param name="vehicleid">ID del veicolo aggiunto</param>
        /// <returns></returns>
        public bool AddVehicle(out long vehicleid)
        {
            // The out value is 0 if an exception occurs, -1 if an insert reports no rows, and the
            // new ID on success.
            vehicleid = 0;

            try
            {
                // Prendo i valori utili
                string plate = DataXml.vehicles.targa;
                // Every field is read from the data.xml vehicle section. A null DataXml or vehicle
                // section throws here, and the catch returns false.
                string vin = DataXml.vehicles.vin;
                string brand = DataXml.vehicles.brand;
                string modello = DataXml.vehicles.model;
                string motore = DataXml.vehicles.motor;
                string codice_motore = DataXml.vehicles.motorcode;
                string data_immatricolazione = DataXml.vehicles.data_immatricolazione;

                string paese_immatricolazione = "";
                string notes = "";

                // Registration country and notes are always empty strings for REC vehicles, so the
                // country code comes from looking up an empty name.
                using (CmSQLiteHelper dbSQLiteHelper = new CmSQLiteHelper(false))
                {
                    // Inserisco un nuovo veicolo in tbl_vehicle
                    long newVehicleID = Common.GetNewVehicleID();

                    SQLiteParameter sqlparam_idvehicle = SQLiteHelper.GetParameter("@id_vehicle", System.Data.DbType.Int64, newVehicleID);
                    SQLiteParameter sqlparam_plate = SQLiteHelper.GetParameter("@plate", System.Data.DbType.String, plate);
                    SQLiteParameter sqlparam_brand = SQLiteHelper.GetParameter("@brand", System.Data.DbType.String, brand);
                    SQLiteParameter sqlparam_model = SQLiteHelper.GetParameter("@model", System.Data.DbType.String, modello);
                    SQLiteParameter sqlparam_engine = SQLiteHelper.GetParameter("@engine", System.Data.DbType.String, motore);
                    SQLiteParameter sqlparam_enginecode = SQLiteHelper.GetParameter("@engine_code", System.Data.DbType.String, codice_motore);
                    SQLiteParameter sqlparam_registration_country = SQLiteHelper.GetParameter("@registration_country", System.Data.DbType.String, GeoLocationHelper.Instance.GetISO2ByCountryName(paese_immatricolazione));
                    // Formatting the current time and parsing it back drops the sub-second part of
                    // the insertion date.
                    SQLiteParameter sqlparam_insertion_date = SQLiteHelper.GetParameter("@insertion_date", System.Data.DbType.DateTime, DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
                    SQLiteParameter sqlparam_notes = SQLiteHelper.GetParameter("@notes", System.Data.DbType.String, notes);
                    SQLiteParameter sqlparam_registration_date = SQLiteHelper.GetParameter("@registration_date", System.Data.DbType.String, data_immatricolazione);
                    SQLiteParameter sqlparam_vin = SQLiteHelper.GetParameter("@vin", System.Data.DbType.String, vin);
                    SQLiteParameter sqlparam_category = SQLiteHelper.GetParameter("@category_str", System.Data.DbType.String, DataXml.vehicles.category);
                    SQLiteParameter sqlparam_silhouette = SQLiteHelper.GetParameter("@silhouette_str", System.Data.DbType.String, DataXml.vehicles.silhouette);
                    SQLiteParameter sqlparam_period = SQLiteHelper.GetParameter("@period_str", System.Data.DbType.String, DataXml.vehicles.period);

                    int retVal = dbSQLiteHelper.ExecuteNonQuery("tbl_vehicle", "INSERT INTO tbl_vehicle (id, plate, brand, model, engine, engine_code, registration_country, insertion_date, notes, registration_date, VIN, category, silhouette, period) VALUES(@id_vehicle, @plate, @brand, @model, @engine, @engine_code, @registration_country, @insertion_date, @notes, @registration_date, @vin, @category_str, @silhouette_str, @period_str);",
                        sqlparam_idvehicle, sqlparam_plate, sqlparam_brand, sqlparam_model, sqlparam_engine, sqlparam_enginecode, sqlparam_registration_country, sqlparam_insertion_date,
                        sqlparam_notes, sqlparam_registration_date, sqlparam_vin, sqlparam_category, sqlparam_silhouette, sqlparam_period
                    );

                    // INSERISCO DATI IN TBL_VEHICLE_VARIANT E TBL_VV_LINKED
                    SQLiteParameter sqlparam_period_id = SQLiteHelper.GetParameter("@id_period", System.Data.DbType.Int64, 0);
                    // Without a pathid, @id_period keeps the 0 created just above, and the
                    // tbl_vv_linked row is linked to period 0.
                    if (!String.IsNullOrEmpty(DataXml.vehicles.pathid))
                    {
                        // Calcolo i valori utili
                        string[] split_period_category = DataXml.vehicles.pathid.Split('/')[0].Contains(",") ? DataXml.vehicles.pathid.Split('/')[0].Split(',') : null;
                        // pathid is read as slash-separated segments. The first segment holds
                        // period and category when it contains a comma; otherwise both are 0.
                        // Segments 1 to 6 each lose their first two characters before parsing. For
                        // example "3,4/xx10/xx20/xx30/xx40/xx50/xx60" gives period 3, category 4,
                        // brand 10, model 20, engine 30, engine code 40, silhouette 50 and period
                        // ID 60. Fewer segments or non-numeric text throw and the method returns
                        // false.
                        long value_period = split_period_category != null ? Int64.Parse(split_period_category[0]) : 0;
                        long value_category = split_period_category != null ? Int64.Parse(split_period_category[1]) : 0;
                        // The first-segment period value becomes the variant's sub_category, while
                        // the seventh segment supplies id_period.
                        long value_brand = Int64.Parse(DataXml.vehicles.pathid.Split('/')[1].Remove(0, 2));
                        long value_model = Int64.Parse(DataXml.vehicles.pathid.Split('/')[2].Remove(0, 2));
                        long value_engine = Int64.Parse(DataXml.vehicles.pathid.Split('/')[3].Remove(0, 2));
                        long value_enginecode = Int64.Parse(DataXml.vehicles.pathid.Split('/')[4].Remove(0, 2));
                        long value_silhouette = Int64.Parse(DataXml.vehicles.pathid.Split('/')[5].Remove(0, 2));
                        long value_period_id = Int64.Parse(DataXml.vehicles.pathid.Split('/')[6].Remove(0, 2));

                        SQLiteParameter sqlparam_category_id = SQLiteHelper.GetParameter("@category", System.Data.DbType.Int64, value_category);
                        SQLiteParameter sqlparam_subcategory_id = SQLiteHelper.GetParameter("@sub_category", System.Data.DbType.Int64, value_period);
                        SQLiteParameter sqlparam_brand_id = SQLiteHelper.GetParameter("@id_brand", System.Data.DbType.Int64, value_brand);
                        SQLiteParameter sqlparam_model_id = SQLiteHelper.GetParameter("@id_model", System.Data.DbType.Int64, value_model);
                        SQLiteParameter sqlparam_engine_id = SQLiteHelper.GetParameter("@id_engine", System.Data.DbType.Int64, value_engine);
                        SQLiteParameter sqlparam_enginecode_id = SQLiteHelper.GetParameter("@id_engine_code", System.Data.DbType.Int64, value_enginecode);
                        SQLiteParameter sqlparam_silhouette_id = SQLiteHelper.GetParameter("@id_silhouette", System.Data.DbType.Int64, value_silhouette);
                        sqlparam_period_id = SQLiteHelper.GetParameter("@id_period", System.Data.DbType.Int64, value_period_id);

                        // A first segment without a comma leaves category 0, so no variant is
                        // inserted, but the parsed period ID is still used for tbl_vv_linked.
                        if (value_category != 0) // Se è diverso da 0 vuol dire che ha matchato con qualcosa del pathid
                        {
                            // Controllo se la variante non esiste gia, altrimenti non aggiungo nulla
                            using (SQLiteDataReader sqlreader = dbSQLiteHelper.ExecuteReader("SELECT * FROM tbl_vehicle_variant WHERE id_period = @id_period;", sqlparam_period_id))
                            {
                                // At most one variant is stored per id_period. The insert's result
                                // is not checked and does not affect the return value.
                                if (!sqlreader.Read())
                                {
                                    // Se non esiste faccio la insert, altrimenti nulla
                                    dbSQLiteHelper.ExecuteNonQuery("tbl_vehicle_variant", "INSERT INTO tbl_vehicle_variant (category, sub_category, id_brand, id_model, id_engine, id_engine_code, id_silhouette, id_period) VALUES(@category, @sub_category, @id_brand, @id_model, @id_engine, @id_engine_code, @id_silhouette, @id_period);", sqlparam_period_id, sqlparam_category_id, sqlparam_subcategory_id, sqlparam_brand_id, sqlparam_model_id, sqlparam_engine_id, sqlparam_enginecode_id, sqlparam_silhouette_id);
                                }
                            }
                        }
                    }

                    // Leggo l'id_file
                    id_file sw_info;
                    // id_file is read from the install data directory only to record a software
                    // version. If it cannot be read, sw_info is left null and the version becomes
                    // "Unknown".
                    SerializationExtension.Deserialize(new FileInfo(Path.GetFullPath(Path.Combine(GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_InstallDir_Paths.Data, "id_file"))), out sw_info);

                    // INSERISCO DATI IN TBL_VV_LINKED
                    long newVVLinkedID = Common.GetNewVVLinkedID();

                    SQLiteParameter sqlparam_idvvlinked = SQLiteHelper.GetParameter("@id_vv_linked", System.Data.DbType.Int64, newVVLinkedID);
                    SQLiteParameter sqlparam_dbvers = SQLiteHelper.GetParameter("@db_vers", System.Data.DbType.String, System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString());
                    // db_vers holds the version of the running assembly, and idc4_vers holds the
                    // version taken from id_file.
                    SQLiteParameter sqlparam_idc4vers = SQLiteHelper.GetParameter("@idc4_vers", System.Data.DbType.String, sw_info == null || sw_info.version == null ? "Unknown" : sw_info.version.vers);

                    int retVal2;
                    retVal2 = dbSQLiteHelper.ExecuteNonQuery("tbl_vv_linked", "INSERT INTO tbl_vv_linked (id, id_period, id_vehicle, db_vers, idc4_vers) VALUES(@id_vv_linked, @id_period, @id_vehicle, @db_vers, @idc4_vers);",
                        sqlparam_idvvlinked, sqlparam_period_id, sqlparam_idvehicle, sqlparam_dbvers, sqlparam_idc4vers
                    );

                    // Success needs both the tbl_vehicle and the tbl_vv_linked inserts to affect
                    // rows. On success the new ID is returned for use with AddWork.
                    if (retVal > 0 && retVal2 > 0)
                    {
                        vehicleid = newVehicleID;
                        return true;
                    }

                    vehicleid = -1;
                    return false;
                }
            }
            catch (Exception ex)
            {
                TraceLogger.Instance.Error(ex);
                return false;
            }
        }

        /// <summary>
        /// Metodo="memoria Ck REC TXX": Aggiunge un intervento nelle tabelle tbl_work e v_c_w di master.dat
        /// </summary>
        /// <param name="vehicleid">ID del veicolo aggiunto</param>
        /// <param name="workid">ID dell'intervento aggiunto</param>
        /// <param name="customerid">ID dell'ente aggiunto (nel caso ci fossero stati enti). Opzionale, default=0</param>
        /// <returns></returns>
        public bool AddWork(long vehicleid, out long workid, long customerid = 0)
        {
            // If an exception occurs after the ID is generated, workid keeps that generated value
            // even though the method returns false.
            workid = -1;

            DateTime? registrationDate = DateTime.Now;
            // The work row is created with km 0, status 1, an empty operator, empty notes and
            // reason, and the current time as registration date.
            long? km = 0; // Passo 0 poichè su REC di solito non si specifica il Km
            string operatorName = "";
            long? status = 1;
            string notes = "";

            try
            {
                using (CmSQLiteHelper dbSQLiteHelper = new CmSQLiteHelper(false))
                {
                    SQLiteParameter sqlparam_idcustomer = SQLiteHelper.GetParameter("@id_customer", System.Data.DbType.Int64, customerid);
                    SQLiteParameter sqlparam_idvehicle = SQLiteHelper.GetParameter("@id_vehicle", System.Data.DbType.Int64, vehicleid);

                    // Genera una nuovo id_work'
                    workid = Common.GetNewWorkID();
                    SQLiteParameter sqlparam_id_work = SQLiteHelper.GetParameter("@id_work", System.Data.DbType.Int64, workid);
                    SQLiteParameter sqlparam_km = SQLiteHelper.GetParameter("@km", System.Data.DbType.Int64, km);
                    SQLiteParameter sqlparam_notes = SQLiteHelper.GetParameter("@notes", System.Data.DbType.String, notes);
                    SQLiteParameter sqlparam_operator = SQLiteHelper.GetParameter("@operator", System.Data.DbType.String, operatorName);
                    SQLiteParameter sqlparam_registration_date = SQLiteHelper.GetParameter("@registration_date", System.Data.DbType.DateTime, registrationDate);
                    SQLiteParameter sqlparam_status = SQLiteHelper.GetParameter("@status", System.Data.DbType.Int64, status);
                    SQLiteParameter sqlparam_work_reason = SQLiteHelper.GetParameter("@work_reason", System.Data.DbType.String, "");

                    // The tbl_work row has no customer or vehicle column. Those links are only
                    // stored in the v_c_w row inserted next.
                    int retVal = dbSQLiteHelper.ExecuteNonQuery("tbl_work", "INSERT INTO tbl_work (id, km, notes, operator, registration_date, status, work_reason) VALUES (@id_work, @km, @notes, @operator, @registration_date, @status, @work_reason);",
                        sqlparam_id_work, sqlparam_km, sqlparam_notes, sqlparam_operator, sqlparam_registration_date, sqlparam_status, sqlparam_work_reason
                    );

                    // Genera una nuovo id_v_c_w
                    long newv_c_w_id = Common.GetNewVCWID();
                    // The link row is created unarchived, with the default customer ID 0 when no
                    // customer is passed.
                    SQLiteParameter sqlparam_id = SQLiteHelper.GetParameter("@id_v_c_w", System.Data.DbType.Int64, newv_c_w_id);
                    SQLiteParameter sqlparam_archived = SQLiteHelper.GetParameter("@archived", System.Data.DbType.Boolean, false);

                    // Se l'insert viene comunque fatta anche con id_customer = 0, poichè non ci sono enti, sia su v_c_w che su tbl_work
                    string query = "INSERT INTO v_c_w (archived, id, id_customer, id_vehicle, id_work) VALUES (@archived, @id_v_c_w, @id_customer, @id_vehicle, @id_work);";
                    // This row is what AddOperation looks up by id_work to find the customer and
                    // vehicle IDs.
                    int retVal2 = dbSQLiteHelper.ExecuteNonQuery("v_c_w", query, sqlparam_id, sqlparam_idcustomer, sqlparam_idvehicle, sqlparam_id_work, sqlparam_archived);

                    // WorkID only changes when both inserts succeed, so AddOperation() without an
                    // argument then uses the new work.
                    if (retVal > 0 && retVal2 > 0)
                        WorkID = workid;

                    return retVal > 0 && retVal2 > 0; // Ha inserito l'oggetto
                }
            }
            catch (Exception ex)
            {
                // The log message includes the work ID, which is -1 if the exception happened
                // before an ID was generated.
                TraceLogger.Instance.Error("Cannot add work data (id:{0}).{1}{2}", workid, Environment.NewLine, ex.ToString());

                return false;
            }
        }

        /// <summary>
        /// Metodo="memoria Ck REC TXX": Dà i dati di test della riga di ck_operation: master.dat
        /// </summary>
        /// <returns>I dati di test della riga di ck_operation: master.dat</returns>
        public OperationRow GetOperationRow()
        {
            try
            {
                // RECTxxSessionData is null when the source path was empty or the test file could
                // not be read.
                if (RECTxxSessionData == null)
                {
                    return null;
                }

                // The row always carries WorkID -1. An operation type that is null falls back to
                // 5, the same value GetRECTxxSessionData sets.
                return new OperationRow()
                {
                    DateTimeEndValue = RECTxxSessionData.datetime_end,
                    Operation = RECTxxSessionData.operation_reason,
                    OperationType = RECTxxSessionData.operation_type.HasValue ? RECTxxSessionData.operation_type.Value : 5,
                    WorkID = -1
                };
            }
            catch (Exception ex)
            {
                WorkID = -1;

                TraceLogger.Instance.Error("Cannot get new operation row." + Environment.NewLine, ex);
                return null;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Metodo="memoria Ck REC TXX": Prende i dati di test del file di test
        /// </summary>
        /// <returns></returns>
        private OperationData GetRECTxxSessionData()
        {
            // Returns null with nothing logged when there is no source path. A file that cannot be
            // deserialized also returns null, but logs an error.
            if (String.IsNullOrEmpty(SrcFileName))
            {
                return null;
            }

            TestDataFile x;
            if (!SerializationExtension.Deserialize(new FileInfo(SrcFileName), out x))
            {
                TraceLogger.Instance.Error("Cannot get test data from file \"" + SrcFileName + "\".");
                return null;
            }

            OperationData sessionData = new OperationData();

            // The test type is left-padded to three digits to form the resource key, so type 7
            // looks up "IDS_TIPOPROVA_007".
            string keyRes = String.Format("IDS_TIPOPROVA_{0}", x.TblProve.TestType.ToString(CultureInfo.InvariantCulture).PadLeft(3, '0'));
            sessionData.operation_reason = GlobalResHandler.GetPrintDataString(keyRes);

            // TestDate is expected to print as eight digits in yyyyMMdd order. ParseExact throws
            // on anything else, and nothing here catches it, so the constructor itself fails.
            DateTime testDate = DateTime.ParseExact(x.TblProve.TestDate.ToString(), "yyyyMMdd", null);
            // Times from TestTypeInfo take precedence over the TblProve times. A missing TblProve
            // time becomes midnight. Only the hour and minute of these values are used below;
            // their date part is discarded.
            DateTime sessionEndTime = x.TestTypeInfo != null
                ? DateTime.ParseExact(x.TestTypeInfo.EndTime, "HH:mm", null)
                : (x.TblProve.TestEndTime != null ? DateTime.ParseExact(x.TblProve.TestEndTime, "HH:mm", null) : DateTime.Parse("00:00"));
            DateTime startDate = DateTime.ParseExact(x.TblProve.TestDate.ToString(), "yyyyMMdd", null);
            DateTime sessionStartTime = x.TestTypeInfo != null
                ? DateTime.ParseExact(x.TestTypeInfo.StartTime, "HH:mm", null)
                : (x.TblProve.TestStartTime != null ? DateTime.ParseExact(x.TblProve.TestStartTime, "HH:mm", null) : DateTime.Parse("00:00"));

            DateTime endTime;
            // The date and time are joined as text and parsed back in the same format. If parsing
            // fails, the current time is used instead.
            if (!DateTime.TryParseExact(testDate.ToString("dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture) + " " + sessionEndTime.ToString("HH:mm", System.Globalization.CultureInfo.InvariantCulture), "dd/MM/yyyy HH:mm", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out endTime))
            {
                endTime = DateTime.Now;
            }

            DateTime startTime;
            if (!DateTime.TryParseExact(startDate.ToString("dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture) + " " + sessionStartTime.ToString("HH:mm", System.Globalization.CultureInfo.InvariantCulture), "dd/MM/yyyy HH:mm", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out startTime))
            {
                startTime = DateTime.Now;
            }

            sessionData.datetime_start = startTime;
            sessionData.datetime_end = endTime;
            // The attachment is filled only when the test has exactly one data entry and its
            // DataType is 21 or 55; otherwise it is "".
            sessionData.attachments = x.TblProve.TblDatiList.Count == 1 && (x.TblProve.TblDatiList[0].DataType == 21 || x.TblProve.TblDatiList[0].DataType == 55)
                ? x.TblProve.TblDatiList[0].DataValue
                : "";
            sessionData.notes = "";
            // The operation type is fixed at 5 for every REC TXX session, and AddOperation inserts
            // result 0 regardless of this field.
            sessionData.operation_type = 5; // memoria CK
            sessionData.result = 0; // result non calcolato in questa sede perchè la memoriaCk REC TXX è solo phisycal

            return sessionData;
        }

        #endregion
    }
}
