/*
 * Moves vehicle records between a VehicleDataGrid's edited values and an SQLite store of vehicles,
 * vehicle variants, vehicle-to-variant links and customer links, and passes on the grid's
 * property-change notifications. A manager wraps the one grid it is given at construction. Add
 * either creates a full new vehicle or only links an existing one. Update rewrites a vehicle and
 * optionally its variant link, Load fills the grid from a stored vehicle, and
 * SearchForVehiclesByPlate lists stored vehicles matching the grid's plate. Registration country
 * is stored as an ISO2 code and shown as a country name, with GeoLocationHelper converting in each
 * direction.
 */
namespace cmdatahandler
{
    using pelvozo;
    using commondatahandler;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Data.SQLite;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Xml.Serialization;
    using mivarex;

    /// <summary>
    /// Holds only the grid reference and the forwarded event; every value it reads or writes lives
    /// in VehicleDataGrid or the database, and each public method that touches the database opens
    /// its own CmSQLiteHelper in a using block.
    /// </summary>
    public sealed class VehicleDataGridManager : INotifyPropertyChanged
    {
        /// <summary>
        /// Raised with this manager as sender whenever the wrapped grid raises PropertyChanged,
        /// carrying the same property name.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The grid must not be null: it is dereferenced at once, so a null grid throws here before
        /// the null checks in ReadOnly could matter. A null or empty plate leaves the grid's
        /// current plate as it is.
        /// </summary>
        public VehicleDataGridManager(VehicleDataGrid vehicleDataGrid, string plate, int vinValueMaxLength, int plateValueMaxLength, bool @readonly = false)
        {
            VehicleDataGrid = vehicleDataGrid;
            // Subscribed before the plate and limits are assigned, so any notification the grid
            // raises for them passes through RaisePropertyChanged, which finds no handler yet
            // because nothing can have subscribed to a manager still being constructed.
            VehicleDataGrid.PropertyChanged += VehicleDataGrid_PropertyChanged;

            if (!string.IsNullOrEmpty(plate))
            {
                VehicleDataGrid.PlateValue = plate;
            }

            // The limits are only passed on to the grid; this class checks no length itself.
            VehicleDataGrid.VinValueMaxLength = vinValueMaxLength;
            VehicleDataGrid.PlateValueMaxLength = plateValueMaxLength;
            // Set last, through the property, which writes the flag onto the grid.
            ReadOnly = @readonly;
        }

        /// <summary>
        /// Pass-through to the grid's flag; this class never sets it itself.
        /// </summary>
        public bool IsEdited
        {
            get { return VehicleDataGrid.IsEdited; }
            set { VehicleDataGrid.IsEdited = value; }
        }

        public bool ReadOnly
        {
            // Reports false rather than throwing when there is no grid.
            get { return VehicleDataGrid != null && VehicleDataGrid.ReadOnly; }
            // Setting is ignored when there is no grid.
            set { if (VehicleDataGrid != null) VehicleDataGrid.ReadOnly = value; }
        }

        /// <summary>
        /// Assigned only in the constructor; the private setter stops outside code from replacing
        /// the grid, which would leave the PropertyChanged subscription on the old one.
        /// </summary>
        public VehicleDataGrid VehicleDataGrid
        {
            get;
            private set;
        }

        /// <summary>
        /// Links an existing vehicle to a customer without writing tbl_vehicle or
        /// tbl_vehicle_variant. It uses vehicleData.Id as the vehicle and vehicleData.PeriodId as
        /// the variant period, both of which SearchForVehiclesByPlate fills in. It inserts one
        /// tbl_vv_linked row and one v_c_w row and returns true only if both report affected rows.
        /// It has no catch, so any exception from reading id_file or from either statement reaches
        /// the caller.
        /// </summary>
        public bool Add(long customerID, VehicleData vehicleData)
        {
            string plate = VehicleDataGrid.PlateValue;
            string vin = VehicleDataGrid.VinValue;
            string brand = VehicleDataGrid.BrandValue;
            string model = VehicleDataGrid.ModelValue;
            string engine = VehicleDataGrid.EngineValue;
            string engineCode = VehicleDataGrid.EngineCodeValue;
            DateTime? registrationDate = VehicleDataGrid.RegistrationDateValue;
            string registrationCountry = VehicleDataGrid.RegistrationCountryValue;
            string notes = VehicleDataGrid.NotesValue;

            SQLiteParameter param_pi_category = SQLiteHelper.GetParameter("@category", DbType.Int64, vehicleData.CategoryId);
            SQLiteParameter param_pi_subcategory = SQLiteHelper.GetParameter("@sub_category", DbType.Int64, vehicleData.SubCategoryId);
            SQLiteParameter param_pi_bran_id = SQLiteHelper.GetParameter("@id_brand", DbType.Int64, vehicleData.BrandId);
            SQLiteParameter param_pi_model_id = SQLiteHelper.GetParameter("@id_model", DbType.Int64, vehicleData.ModelId);
            SQLiteParameter param_pi_engine_id = SQLiteHelper.GetParameter("@id_engine", DbType.Int64, vehicleData.EngineId);
            SQLiteParameter param_pi_engine_code_id = SQLiteHelper.GetParameter("@id_engine_code", DbType.Int64, vehicleData.EngineCodeId);
            SQLiteParameter param_pi_silhouette_id = SQLiteHelper.GetParameter("@id_silhouette", DbType.Int64, vehicleData.SilhouetteId);
            // These two parameters feed both inserts below: id_vehicle goes into tbl_vv_linked and
            // v_c_w, and id_period only into tbl_vv_linked.
            SQLiteParameter param_pi_id_period = SQLiteHelper.GetParameter("@id_period", DbType.Int64, vehicleData.PeriodId);
            SQLiteParameter param_pi_vehicle_id = SQLiteHelper.GetParameter("@id_vehicle", DbType.Int64, vehicleData.Id);

            id_file clientInfosFile;
            // The client info file named id_file is looked up in the data directory of the current
            // install; its version, if present, is recorded on the link row.
            FileInfo file_id_file_info = new FileInfo(Path.GetFullPath(Path.Combine(GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_InstallDir_Paths.Data, "id_file")));
            file_id_file_info.Deserialize(out clientInfosFile);

            using (CmSQLiteHelper sqLiteHandler = new CmSQLiteHelper())
            {
                // Row IDs are obtained from Common before the insert and passed explicitly,
                // instead of being left for SQLite to assign.
                long tbl_vv_linkedID = Common.GetNewVVLinkedID();
                SQLiteParameter param_pi_vv_linked_id = SQLiteHelper.GetParameter("@id_vv_linked", DbType.Int64, tbl_vv_linkedID);
                // db_vers records the version of the executing assembly, as Version.ToString
                // writes it.
                SQLiteParameter param_pi_db_vers = SQLiteHelper.GetParameter("@db_vers", DbType.String, System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString());
                // Falls back to the literal "Unknown" when deserialization yielded no object or
                // the object has no version section.
                SQLiteParameter param_pi_idc4_vers = SQLiteHelper.GetParameter("@idc4_vers", DbType.String, clientInfosFile == null || clientInfosFile.version == null ? "Unknown" : clientInfosFile.version.vers);
                int tbl_vv_linkedRows = sqLiteHandler.ExecuteNonQuery("tbl_vv_linked", 
                    string.Format("INSERT INTO {0} (id, id_period, id_vehicle, db_vers, idc4_vers) VALUES(@id_vv_linked, @id_period, @id_vehicle, @db_vers, @idc4_vers);", "tbl_vv_linked"), 
                    param_pi_vv_linked_id,
                    param_pi_id_period,
                    param_pi_vehicle_id,
                    param_pi_db_vers,
                    param_pi_idc4_vers
                );

                long vcw_id = Common.GetNewVCWID();
                SQLiteParameter param_pi_vcw_id = SQLiteHelper.GetParameter("@id_v_c_w", DbType.Int64, vcw_id);
                // Each new customer link starts unarchived, with id_work inserted as NULL.
                SQLiteParameter param_pi_archived = SQLiteHelper.GetParameter("@archived", DbType.Boolean, false);
                SQLiteParameter param_pi_customer_id = SQLiteHelper.GetParameter("@id_customer", DbType.Int64, customerID); 
                int tbl_v_c_wRows = sqLiteHandler.ExecuteNonQuery("v_c_w", 
                    string.Format("INSERT INTO {0} (archived, id, id_customer, id_vehicle, id_work) VALUES(@archived, @id_v_c_w, @id_customer, @id_vehicle, NULL);", "v_c_w"),
                    param_pi_archived,
                    param_pi_vcw_id,
                    param_pi_customer_id,
                    param_pi_vehicle_id
                ); 

                // A zero count from either insert gives false; the row written by the other insert
                // is not removed here.
                return tbl_vv_linkedRows > 0 && tbl_v_c_wRows > 0;
            }
        }

        /// <summary>
        /// Creates a new vehicle from the grid's current values plus the exchange data in dataxml,
        /// then links it to a variant period and to the customer. The steps run in order through
        /// one CmSQLiteHelper: the tbl_vehicle insert, an optional tbl_vehicle_variant insert, the
        /// tbl_vv_linked insert and the v_c_w insert. vehicleID receives the new ID on success. On
        /// any failure it receives -1, and that includes exceptions, which are logged instead of
        /// thrown.
        /// </summary>
        public bool Add(long customerID, data dataxml, out long vehicleID)
        {
            try
            {
                string plate = VehicleDataGrid.PlateValue;
                string vin = VehicleDataGrid.VinValue;
                string brand = VehicleDataGrid.BrandValue;
                string model = VehicleDataGrid.ModelValue;
                string engine = VehicleDataGrid.EngineValue;
                string engineCode = VehicleDataGrid.EngineCodeValue;
                DateTime? registrationDate = VehicleDataGrid.RegistrationDateValue;
                string registrationCountry = VehicleDataGrid.RegistrationCountryValue;
                string notes = VehicleDataGrid.NotesValue;

                using (CmSQLiteHelper sqLiteHandler = new CmSQLiteHelper())
                {
                    SQLiteParameter param_pi_plate = SQLiteHelper.GetParameter("@plate", DbType.String, plate);
                    // The new vehicle ID is drawn once and reused for the tbl_vehicle,
                    // tbl_vv_linked and v_c_w rows, so all three refer to the same vehicle.
                    long vehicleID_local = Common.GetNewVehicleID();
                    SQLiteParameter param_pi_vehicle_id = SQLiteHelper.GetParameter("@id_vehicle", DbType.Int64, vehicleID_local);
                    SQLiteParameter param_pi_brand = SQLiteHelper.GetParameter("@brand", DbType.String, brand);
                    SQLiteParameter param_pi_model = SQLiteHelper.GetParameter("@model", DbType.String, model);
                    SQLiteParameter param_pi_engine = SQLiteHelper.GetParameter("@engine", DbType.String, engine);
                    SQLiteParameter param_pi_engine_code = SQLiteHelper.GetParameter("@engine_code", DbType.String, engineCode);
                    // The grid holds a country name; the database gets the ISO2 code
                    // GeoLocationHelper maps it to, and Load maps it back.
                    SQLiteParameter param_pi_reg_country = SQLiteHelper.GetParameter("@registration_country", DbType.String, GeoLocationHelper.Instance.GetISO2ByCountryName(registrationCountry));
                    // Formatting to whole seconds and parsing back drops the fraction of a second,
                    // e.g. 14:05:09.731 becomes 14:05:09.
                    SQLiteParameter param_pi_insert_date = SQLiteHelper.GetParameter("@insertion_date", DbType.DateTime, DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
                    SQLiteParameter param_pi_notes = SQLiteHelper.GetParameter("@notes", DbType.String, notes);
                    SQLiteParameter param_pi_reg_date = SQLiteHelper.GetParameter("@registration_date", DbType.DateTime, registrationDate);
                    SQLiteParameter param_pi_vin = SQLiteHelper.GetParameter("@vin", DbType.String, vin);

                    // dataxml and dataxml.vehicles must be non-null from here on; a null one
                    // throws, and the catch returns false with vehicleID -1.
                    SQLiteParameter param_pi_category_str = SQLiteHelper.GetParameter("@category_str", DbType.String, dataxml.vehicles.category);
                    SQLiteParameter param_pi_subcategory_str = SQLiteHelper.GetParameter("@silhouette_str", DbType.String, dataxml.vehicles.silhouette);
                    SQLiteParameter param_pi_period_str = SQLiteHelper.GetParameter("@period_str", DbType.String, dataxml.vehicles.period);

                    // The row count is kept and checked only at the end, after the variant and
                    // link rows have also been written.
                    int tbl_vehicleRows = sqLiteHandler.ExecuteNonQuery("tbl_vehicle",
                        string.Format("INSERT INTO {0} (id, plate, brand, model, engine, engine_code, registration_country, insertion_date, notes, registration_date, VIN, category, silhouette, period) VALUES(@id_vehicle, @plate, @brand, @model, @engine, @engine_code, @registration_country, @insertion_date, @notes, @registration_date, @vin, @category_str, @silhouette_str, @period_str);", "tbl_vehicle"),
                        param_pi_vehicle_id,
                        param_pi_plate,
                        param_pi_brand,
                        param_pi_model,
                        param_pi_engine,
                        param_pi_engine_code,
                        param_pi_reg_country,
                        param_pi_insert_date,
                        param_pi_notes,
                        param_pi_reg_date,
                        param_pi_vin,
                        param_pi_category_str,
                        param_pi_subcategory_str,
                        param_pi_period_str
                    );

                    // Defaults the link's period to 0, which is what tbl_vv_linked receives when
                    // dataxml carries no pathid.
                    SQLiteParameter param_pi_id_cat = SQLiteHelper.GetParameter("@id_period", DbType.Int64, 0);
                    // pathid is a slash-separated path of at least seven segments: the first is
                    // "subcategory,category" and each later one is a two-character prefix followed
                    // by a number. For example "12,3/ab45/ab67/ab8/ab9/ab10/ab11" yields
                    // subcategory 12, category 3, brand 45, model 67, engine 8, engine code 9,
                    // silhouette 10 and period 11. Fewer segments or non-numeric parts throw and
                    // end in the catch.
                    if (dataxml != null && dataxml.vehicles != null && !string.IsNullOrEmpty(dataxml.vehicles.pathid))
                    {
                        string subcategorydatastr = dataxml.vehicles.pathid.Split('/')[0];
                        // With no comma in the first segment, category and subcategory both become
                        // 0. The variant insert below is then skipped, but the brand-to-period IDs
                        // are still parsed and the link still uses the parsed period.
                        long id_category = string.IsNullOrEmpty(subcategorydatastr) || !subcategorydatastr.Contains(',') ? 0 : long.Parse(subcategorydatastr.Split(',')[1]);
                        long id_subcategory = string.IsNullOrEmpty(subcategorydatastr) || !subcategorydatastr.Contains(',') ? 0 : long.Parse(subcategorydatastr.Split(',')[0]);
                        // Remove(0, 2) drops the segment's first two characters; a segment shorter
                        // than two characters throws ArgumentOutOfRangeException.
                        long id_brand = long.Parse(dataxml.vehicles.pathid.Split('/')[1].Remove(0, 2));
                        long id_model = long.Parse(dataxml.vehicles.pathid.Split('/')[2].Remove(0, 2));
                        long id_engine = long.Parse(dataxml.vehicles.pathid.Split('/')[3].Remove(0, 2));
                        long id_enginecode = long.Parse(dataxml.vehicles.pathid.Split('/')[4].Remove(0, 2));
                        long id_silhouette = long.Parse(dataxml.vehicles.pathid.Split('/')[5].Remove(0, 2));
                        long id_period = long.Parse(dataxml.vehicles.pathid.Split('/')[6].Remove(0, 2));

                        SQLiteParameter param_pi_category = SQLiteHelper.GetParameter("@category", DbType.Int64, id_category);
                        SQLiteParameter param_pi_subcategory = SQLiteHelper.GetParameter("@sub_category", DbType.Int64, id_subcategory);
                        SQLiteParameter param_pi_bran_id = SQLiteHelper.GetParameter("@id_brand", DbType.Int64, id_brand);
                        SQLiteParameter param_pi_model_id = SQLiteHelper.GetParameter("@id_model", DbType.Int64, id_model);
                        SQLiteParameter param_pi_engine_id = SQLiteHelper.GetParameter("@id_engine", DbType.Int64, id_engine);
                        SQLiteParameter param_pi_engine_code_id = SQLiteHelper.GetParameter("@id_engine_code", DbType.Int64, id_enginecode);
                        SQLiteParameter param_pi_silhouette_id = SQLiteHelper.GetParameter("@id_silhouette", DbType.Int64, id_silhouette);
                        // Replaces the 0 default, so the link row below uses the parsed period.
                        param_pi_id_cat = SQLiteHelper.GetParameter("@id_period", DbType.Int64, id_period);

                        // A variant is created only when the category is known. With category 0
                        // the link may point to a period that has no variant row, and such a
                        // vehicle is then left out by the inner joins in SearchForVehiclesByPlate.
                        if (id_category != 0)
                        {
                            // Keeps one variant row per id_period: if any row already has this
                            // period it is kept as it is, even when its brand, model or other IDs
                            // differ from the parsed ones.
                            using (SQLiteDataReader sqLiteDataReader = sqLiteHandler.ExecuteReader(string.Format("SELECT * FROM {0} WHERE id_period = @id_period;", "tbl_vehicle_variant"), param_pi_id_cat))
                            {
                                if (!sqLiteDataReader.Read())
                                {
                                    // Its row count is not checked, so this insert does not affect
                                    // the method's result.
                                    sqLiteHandler.ExecuteNonQuery("tbl_vehicle_variant",
                                        string.Format("INSERT INTO {0} (category, sub_category, id_brand, id_model, id_engine, id_engine_code, id_silhouette, id_period) VALUES(@category, @sub_category, @id_brand, @id_model, @id_engine, @id_engine_code, @id_silhouette, @id_period);", "tbl_vehicle_variant"),
                                        param_pi_id_cat,
                                        param_pi_category,
                                        param_pi_subcategory,
                                        param_pi_bran_id,
                                        param_pi_model_id,
                                        param_pi_engine_code_id,
                                        param_pi_engine_id,
                                        param_pi_silhouette_id
                                    ); 
                                }
                            }
                        }
                    }

                    // Same client-info lookup and "Unknown" fallback as in the other Add overload.
                    id_file clientInfosFile;
                    FileInfo file_id_file_info = new FileInfo(Path.GetFullPath(Path.Combine(GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_InstallDir_Paths.Data, "id_file")));
                    file_id_file_info.Deserialize(out clientInfosFile);

                    long tbl_vv_linkedID = Common.GetNewVVLinkedID();
                    SQLiteParameter param_pi_vv_linked_id = SQLiteHelper.GetParameter("@id_vv_linked", DbType.Int64, tbl_vv_linkedID);
                    SQLiteParameter param_pi_db_vers = SQLiteHelper.GetParameter("@db_vers", DbType.String, System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString());
                    SQLiteParameter param_pi_idc4_vers = SQLiteHelper.GetParameter("@idc4_vers", DbType.String, clientInfosFile == null || clientInfosFile.version == null ? "Unknown" : clientInfosFile.version.vers);
                    // id_period comes from param_pi_id_cat: 0 without a pathid, otherwise the
                    // parsed period.
                    int tbl_vv_linkedRows = sqLiteHandler.ExecuteNonQuery("tbl_vv_linked", 
                        string.Format("INSERT INTO {0} (id, id_period, id_vehicle, db_vers, idc4_vers) VALUES(@id_vv_linked, @id_period, @id_vehicle, @db_vers, @idc4_vers);", "tbl_vv_linked"), 
                        param_pi_vv_linked_id, 
                        param_pi_id_cat, 
                        param_pi_vehicle_id, 
                        param_pi_db_vers, 
                        param_pi_idc4_vers
                    );

                    long vcw_id = Common.GetNewVCWID();
                    SQLiteParameter param_pi_vcw_id = SQLiteHelper.GetParameter("@id_v_c_w", DbType.Int64, vcw_id);
                    SQLiteParameter param_pi_archived = SQLiteHelper.GetParameter("@archived", DbType.Boolean, false);
                    SQLiteParameter param_pi_customer_id = SQLiteHelper.GetParameter("@id_customer", DbType.Int64, customerID);
                    // Same unarchived customer link, with id_work NULL, as in the other Add
                    // overload.
                    int tbl_v_c_wRows = sqLiteHandler.ExecuteNonQuery("v_c_w", 
                        string.Format("INSERT INTO {0} (archived, id, id_customer, id_vehicle, id_work) VALUES(@archived, @id_v_c_w, @id_customer, @id_vehicle, NULL);", "v_c_w"), 
                        param_pi_archived, 
                        param_pi_vcw_id, 
                        param_pi_customer_id, 
                        param_pi_vehicle_id
                    ); 

                    // Requires affected rows from the vehicle, link and customer inserts; the
                    // variant insert plays no part in the result.
                    if (tbl_vehicleRows > 0 && tbl_vv_linkedRows > 0 && tbl_v_c_wRows > 0)
                    {
                        vehicleID = vehicleID_local;
                        return true;
                    }
                    else
                    {
                        vehicleID = -1;
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                // Logs the grid's type and name together with the full exception text.
                TraceLogger.Instance.Error("Cannot save data from {0} '{1}'. {2}", typeof(VehicleDataGrid), VehicleDataGrid.Name, ex.ToString());
                vehicleID = -1;
                return false;
            }
        }

        /// <summary>
        /// Fills the grid from one tbl_vehicle row. It returns false without touching the database
        /// for a null grid or a negative ID, and returns false with a log entry when no row has
        /// that ID or any step throws. Only plate, VIN, brand, model, engine, engine code, notes,
        /// registration country and registration date reach the grid. Category, period, silhouette
        /// and insertion date are read but not copied by LoadVehicleData.
        /// </summary>
        public bool Load(long vehicleID)
        {
            if (VehicleDataGrid == null)
            {
                return false;
            }

            // ID 0 passes this check and is looked up like any other ID.
            if (vehicleID < 0)
            {
                return false;
            }

            try
            {
                using (CmSQLiteHelper sqLiteHandler = new CmSQLiteHelper())
                {
                    SQLiteParameter param_pi_id = SQLiteHelper.GetParameter("@id_vehicle", DbType.Int64, vehicleID);
                    // The column list and table name are fixed text spliced into the SQL; only the
                    // vehicle ID is passed as a parameter.
                    using (SQLiteDataReader sqLiteDataReader = sqLiteHandler.ExecuteReader(string.Format("SELECT {0} FROM {1} WHERE id = @id_vehicle;", "id, VIN, brand, category, engine, engine_code, insertion_date, model, notes, period, plate, registration_country, registration_date, silhouette", "tbl_vehicle"), param_pi_id))
                    {
                        if (!sqLiteDataReader.Read())
                        {
                            TraceLogger.Instance.Error("Cannot find vehicle corresponding to id {0}.", vehicleID);
                            return false;
                        }

                        // A NULL column becomes "" through ToString, fails TryParse and gives a
                        // null date instead of an exception.
                        DateTime? insDate = null;
                        DateTime date;
                        // TryParse uses the current culture, so the stored text must be in a form
                        // that culture accepts; otherwise the date stays null.
                        if (DateTime.TryParse(sqLiteDataReader["insertion_date"].ToString(), out date))
                        {
                            insDate = date;
                        }

                        DateTime? regDate = null;
                        DateTime regDateValue;
                        if (DateTime.TryParse(sqLiteDataReader["registration_date"].ToString(), out regDateValue))
                        {
                            regDate = regDateValue;
                        }

                        // id is cast straight to long, so the column must come back as an SQLite
                        // integer; every other column goes through ToString, which turns NULL into
                        // an empty string.
                        VehicleData vhclData = new VehicleData
                        {
                            Id = (long)sqLiteDataReader["id"],
                            VIN = sqLiteDataReader["VIN"].ToString(),
                            Brand = sqLiteDataReader["brand"].ToString(),
                            Category = sqLiteDataReader["category"].ToString(),
                            Engine = sqLiteDataReader["engine"].ToString(),
                            EngineCode = sqLiteDataReader["engine_code"].ToString(),
                            InsertionDateValue = insDate,
                            Model = sqLiteDataReader["model"].ToString(),
                            Notes = sqLiteDataReader["notes"].ToString(),
                            Period = sqLiteDataReader["period"].ToString(),
                            Plate = sqLiteDataReader["plate"].ToString(),
                            RegistrationCountry = GeoLocationHelper.Instance.GetCountryNameByISO2(sqLiteDataReader["registration_country"].ToString()),
                            RegistrationDateValue = regDate,
                            Silhouette = sqLiteDataReader["silhouette"].ToString()
                        };

                        LoadVehicleDataHandler loadVehicleDataHandler = new LoadVehicleDataHandler(LoadVehicleData);
                        // The grid's own Invoke runs LoadVehicleData with the built record, rather
                        // than this method writing the grid's properties directly.
                        VehicleDataGrid.Invoke(loadVehicleDataHandler, vhclData);
                        // Returns true once Invoke has returned.
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                TraceLogger.Instance.Error("Cannot load data in {0} '{1}'. {2}", typeof(VehicleDataGrid), VehicleDataGrid.Name, ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Returns each stored vehicle whose plate equals the grid's trimmed plate, ignoring ASCII
        /// letter case through COLLATE NOCASE, along with its linked variant IDs. A vehicle appears
        /// only if it has a tbl_vv_linked row and a tbl_vehicle_variant row for that link's period.
        /// A vehicle linked to several periods that all have variants yields one entry per period.
        /// On an error the entries gathered so far are returned after logging, so an empty list can
        /// mean no match or an early failure.
        /// </summary>
        public List<VehicleData> SearchForVehiclesByPlate()
        {
            List<VehicleData> retList = new List<VehicleData>();
            try
            {
                using (CmSQLiteHelper sqLiteHandler = new CmSQLiteHelper())
                {
                    // Only the grid's value is trimmed; stored plates are compared as they are, so
                    // a stored plate with surrounding spaces does not match.
                    SQLiteParameter param_pi_plate = SQLiteHelper.GetParameter("@plate", DbType.String, VehicleDataGrid.PlateValue.Trim());
                    // The inner query pairs each vehicle's columns with the id_period of its
                    // tbl_vv_linked rows, using DISTINCT. The outer query joins that to
                    // tbl_vehicle_variant on id_period and renames the variant's category and
                    // sub_category to id_category and id_sub_category, keeping them apart from the
                    // vehicle's own category text column. The plate filter is applied to the
                    // joined result.
                    using (SQLiteDataReader sqLiteDataReader = sqLiteHandler.ExecuteReader(string.Format("SELECT * FROM (SELECT tbl_tmp.id_vehicle AS id_vehicle, tbl_tmp.plate AS plate, tbl_tmp.VIN AS VIN, tbl_tmp.registration_date AS registration_date, tbl_tmp.registration_country AS registration_country, tbl_tmp.notes AS notes, tbl_tmp.insertion_date AS insertion_date, tbl_tmp.category AS category, tbl_tmp.brand AS brand, tbl_tmp.model AS model, tbl_tmp.engine AS engine, tbl_tmp.engine_code AS engine_code, tbl_tmp.silhouette AS silhouette, tbl_tmp.period AS period, tbl_tmp.id_period AS id_period, {0}.sub_category AS id_sub_category, {0}.category AS id_category, {0}.id_brand AS id_brand, {0}.id_model AS id_model, {0}.id_engine AS id_engine, {0}.id_engine_code AS id_engine_code, {0}.id_silhouette AS id_silhouette FROM (SELECT DISTINCT {1}.id AS id_vehicle, {1}.plate AS plate, {1}.VIN AS VIN, {1}.registration_date AS registration_date, {1}.registration_country AS registration_country, {1}.notes AS notes, {1}.insertion_date AS insertion_date, {1}.category AS category, {1}.brand AS brand, {1}.model AS model, {1}.engine AS engine, {1}.engine_code AS engine_code, {1}.silhouette AS silhouette, {1}.period AS period, {2}.id_period AS id_period FROM {1} INNER JOIN {2} ON {1}.id = {2}.id_vehicle) AS tbl_tmp INNER JOIN tbl_vehicle_variant ON tbl_tmp.id_period = tbl_vehicle_variant.id_period) WHERE plate = @plate COLLATE NOCASE;", "tbl_vehicle_variant", "tbl_vehicle", "tbl_vv_linked"), param_pi_plate))
                    {
                        while (sqLiteDataReader.Read())
                        {
                            VehicleData vd = new VehicleData();

                            DateTime? insDate = null;
                            DateTime date;
                            if (DateTime.TryParse(sqLiteDataReader["insertion_date"].ToString(), out date))
                            {
                                insDate = date;
                            }

                            DateTime? regDate = null;
                            DateTime regDateValue;
                            if (DateTime.TryParse(sqLiteDataReader["registration_date"].ToString(), out regDateValue))
                            {
                                regDate = regDateValue;
                            }

                            vd.Plate = sqLiteDataReader["plate"].ToString();
                            vd.Brand = sqLiteDataReader["brand"].ToString();
                            vd.Category = sqLiteDataReader["category"].ToString();
                            vd.Engine = sqLiteDataReader["engine"].ToString();
                            vd.EngineCode = sqLiteDataReader["engine_code"].ToString();
                            // The vehicle ID is read from the id_vehicle alias, because the query
                            // exposes no column named id.
                            vd.Id = (long)sqLiteDataReader["id_vehicle"];
                            vd.InsertionDateValue = insDate;
                            vd.Model = sqLiteDataReader["model"].ToString();
                            vd.Notes = sqLiteDataReader["notes"].ToString();
                            vd.Period = sqLiteDataReader["period"].ToString();
                            // Converts the stored ISO2 code back to a country name, as Load does.
                            vd.RegistrationCountry = GeoLocationHelper.Instance.GetCountryNameByISO2(sqLiteDataReader["registration_country"].ToString());
                            vd.RegistrationDateValue = regDate;
                            vd.Silhouette = sqLiteDataReader["silhouette"].ToString();
                            vd.VIN = sqLiteDataReader["VIN"].ToString();

                            // These casts need integer values; a NULL variant ID throws
                            // InvalidCastException and ends the loop, leaving only the earlier
                            // rows in the returned list.
                            vd.BrandId = (long)sqLiteDataReader["id_brand"];
                            vd.CategoryId = (long)sqLiteDataReader["id_category"];
                            vd.EngineCodeId = (long)sqLiteDataReader["id_engine_code"];
                            vd.EngineId = (long)sqLiteDataReader["id_engine"];
                            vd.ModelId = (long)sqLiteDataReader["id_model"];
                            vd.PeriodId = (long)sqLiteDataReader["id_period"];
                            vd.SilhouetteId = (long)sqLiteDataReader["id_silhouette"];
                            // id_sub_category holds tbl_vehicle_variant.sub_category, which Add
                            // and Update fill from the first number of pathid.
                            vd.SubCategoryId = (long)sqLiteDataReader["id_sub_category"];

                            retList.Add(vd);
                        }

                        // An empty list here means no stored vehicle matched.
                        return retList;
                    }
                }
            }
            catch (Exception ex)
            {
                TraceLogger.Instance.Error("Finding vehicle with plate '{0}' error.{1}{2}", VehicleDataGrid.PlateValue.Trim(), Environment.NewLine, ex.ToString());
                return retList;
            }
        }

        /// <summary>
        /// Overwrites the stored vehicle's editable columns with the grid's values. When dataxml
        /// has a pathid, it also points the vehicle's link rows at the parsed period and creates
        /// that period's variant if it is missing. It then reloads the grid with Load and returns
        /// true, unless a link or variant statement touched no rows or something threw, which is
        /// logged and gives false.
        /// </summary>
        public bool Update(long vehicleID, data dataxml = null)
        {
            try
            {
                using (CmSQLiteHelper sqliteHandler = new CmSQLiteHelper())
                {
                    SQLiteParameter param_pi_vehicle_id = SQLiteHelper.GetParameter("@id_vehicle", DbType.Int64, vehicleID);
                    SQLiteParameter param_pi_vin = SQLiteHelper.GetParameter("@vin", DbType.String, VehicleDataGrid.VinValue);
                    SQLiteParameter param_pi_pi_plate = SQLiteHelper.GetParameter("@plate", DbType.String, VehicleDataGrid.PlateValue);
                    SQLiteParameter param_pi_reg_date = SQLiteHelper.GetParameter("@registration_date", DbType.DateTime, VehicleDataGrid.RegistrationDateValue);
                    // The country name is converted to ISO2 before storing, as in Add.
                    SQLiteParameter param_pi_reg_country = SQLiteHelper.GetParameter("@registration_country", DbType.String, GeoLocationHelper.Instance.GetISO2ByCountryName(VehicleDataGrid.RegistrationCountryValue));
                    SQLiteParameter param_pi_notes = SQLiteHelper.GetParameter("@notes", DbType.String, VehicleDataGrid.NotesValue);
                    SQLiteParameter param_pi_brand = SQLiteHelper.GetParameter("@brand", DbType.String, VehicleDataGrid.BrandValue);
                    SQLiteParameter param_pi_model = SQLiteHelper.GetParameter("@model", DbType.String, VehicleDataGrid.ModelValue);
                    SQLiteParameter param_pi_engine = SQLiteHelper.GetParameter("@engine", DbType.String, VehicleDataGrid.EngineValue);
                    SQLiteParameter param_pi_engine_code = SQLiteHelper.GetParameter("@engine_code", DbType.String, VehicleDataGrid.EngineCodeValue);

                    // Without exchange data (the default) these three columns are cleared.
                    vehicles dataVehicles = dataxml != null ? dataxml.vehicles : null;
                    SQLiteParameter param_pi_category_str = SQLiteHelper.GetParameter("@category_str", DbType.String, dataVehicles != null ? dataVehicles.category : null);
                    SQLiteParameter param_pi_subcategory_str = SQLiteHelper.GetParameter("@silhouette_str", DbType.String, dataVehicles != null ? dataVehicles.silhouette : null);
                    SQLiteParameter param_pi_period_str = SQLiteHelper.GetParameter("@period_str", DbType.String, dataVehicles != null ? dataVehicles.period : null);

                    // Every listed column is replaced, so a field left empty in the grid
                    // overwrites the stored value.
                    int tbl_vehicleRows = sqliteHandler.ExecuteNonQuery("tbl_vehicle", 
                        string.Format("UPDATE {0} SET VIN = @vin, plate = @plate, registration_date = @registration_date, registration_country = @registration_country, notes = @notes, brand = @brand, model = @model, engine = @engine, engine_code = @engine_code, category = @category_str, silhouette = @silhouette_str, period = @period_str WHERE id = @id_vehicle;", "tbl_vehicle"), 
                        param_pi_vehicle_id, 
                        param_pi_vin, 
                        param_pi_pi_plate, 
                        param_pi_reg_date, 
                        param_pi_reg_country, 
                        param_pi_notes, 
                        param_pi_brand, 
                        param_pi_model, 
                        param_pi_engine, 
                        param_pi_engine_code,
                        param_pi_category_str,
                        param_pi_subcategory_str,
                        param_pi_period_str
                    );

                    // Both counters start at 1, so skipping the pathid block, or skipping the
                    // variant insert because the category is 0 or the period already has a
                    // variant, does not count as a failure.
                    int tbl_vehicleVariantRows = 1;
                    int tbl_vv_linkedRows = 1;
                    // Same pathid layout and parsing as in the second Add overload, including its
                    // exceptions for short or non-numeric segments.
                    if (dataxml != null && dataxml.vehicles != null && !string.IsNullOrEmpty(dataxml.vehicles.pathid))
                    {
                        string subcategorydatastr = dataxml.vehicles.pathid.Split('/')[0];
                        long id_category = string.IsNullOrEmpty(subcategorydatastr) || !subcategorydatastr.Contains(',') ? 0 : long.Parse(subcategorydatastr.Split(',')[1]);
                        long id_subcategory = string.IsNullOrEmpty(subcategorydatastr) || !subcategorydatastr.Contains(',') ? 0 : long.Parse(subcategorydatastr.Split(',')[0]);
                        long id_brand = long.Parse(dataxml.vehicles.pathid.Split('/')[1].Remove(0, 2));
                        long id_model = long.Parse(dataxml.vehicles.pathid.Split('/')[2].Remove(0, 2));
                        long id_engine = long.Parse(dataxml.vehicles.pathid.Split('/')[3].Remove(0, 2));
                        long id_enginecode = long.Parse(dataxml.vehicles.pathid.Split('/')[4].Remove(0, 2));
                        long id_silhouette = long.Parse(dataxml.vehicles.pathid.Split('/')[5].Remove(0, 2));
                        long id_period = long.Parse(dataxml.vehicles.pathid.Split('/')[6].Remove(0, 2));

                        SQLiteParameter param_pi_category = SQLiteHelper.GetParameter("@category", DbType.Int64, id_category);
                        SQLiteParameter param_pi_subcategory = SQLiteHelper.GetParameter("@sub_category", DbType.Int64, id_subcategory);
                        SQLiteParameter param_pi_bran_id = SQLiteHelper.GetParameter("@id_brand", DbType.Int64, id_brand);
                        SQLiteParameter param_pi_model_id = SQLiteHelper.GetParameter("@id_model", DbType.Int64, id_model);
                        SQLiteParameter param_pi_engine_id = SQLiteHelper.GetParameter("@id_engine", DbType.Int64, id_engine);
                        SQLiteParameter param_pi_engine_code_id = SQLiteHelper.GetParameter("@id_engine_code", DbType.Int64, id_enginecode);
                        SQLiteParameter param_pi_silhouette_id = SQLiteHelper.GetParameter("@id_silhouette", DbType.Int64, id_silhouette);
                        SQLiteParameter param_pi_id_period = SQLiteHelper.GetParameter("@id_period", DbType.Int64, id_period);

                        if (id_category != 0)
                        {
                            // Keeps one variant row per id_period, as Add does; an existing row is
                            // left unchanged.
                            using (SQLiteDataReader sqLiteDataReader = sqliteHandler.ExecuteReader(string.Format("SELECT * FROM tbl_vehicle_variant WHERE id_period = @id_period;"), param_pi_id_period))
                            {
                                if (!sqLiteDataReader.Read())
                                {
                                    tbl_vehicleVariantRows = sqliteHandler.ExecuteNonQuery("tbl_vehicle_variant",
                                        string.Format("INSERT INTO {0} (category, sub_category, id_brand, id_model, id_engine, id_engine_code, id_silhouette, id_period) VALUES(@category, @sub_category, @id_brand, @id_model, @id_engine, @id_engine_code, @id_silhouette, @id_period);", "tbl_vehicle_variant"),
                                        param_pi_id_period,
                                        param_pi_category,
                                        param_pi_subcategory,
                                        param_pi_bran_id,
                                        param_pi_model_id,
                                        param_pi_engine_code_id,
                                        param_pi_engine_id,
                                        param_pi_silhouette_id
                                    ); 
                                }
                            }
                        }

                        // Updates every tbl_vv_linked row of this vehicle, so a vehicle with
                        // several links ends with all of them on the new period. With no link row
                        // the count is 0 and Update returns false.
                        tbl_vv_linkedRows = sqliteHandler.ExecuteNonQuery("tbl_vv_linked",
                                        string.Format("UPDATE tbl_vv_linked SET id_period = @id_period WHERE id_vehicle = @id_vehicle;"),
                                        param_pi_id_period,
                                        param_pi_vehicle_id
                        );
                    }

                    // Reloads the grid from the row just written, so it shows the stored form,
                    // e.g. a registration date without a time of day. Load's own result is ignored
                    // here, and a reload error is logged by Load rather than here.
                    Load(vehicleID);

                    // The >= 0 test lets a vehicle update that matched no row still count as
                    // success; the variant and link counts must be positive.
                    return tbl_vehicleRows >= 0 && tbl_vehicleVariantRows > 0 && tbl_vv_linkedRows > 0;
                }
            }
            catch (Exception ex)
            {
                // Logs the grid's type and name together with the full exception text.
                TraceLogger.Instance.Error("Cannot update data in {0} '{1}'. {2}", typeof(VehicleDataGrid), VehicleDataGrid.Name, ex.ToString());
                return false;
            }
        }

        // *** INTERNAL METHODS ***
        private void LoadVehicleData(VehicleData vehicleData)
        {
            // Copies the record's values into the grid one property at a time; any notification
            // the grid raises for an assignment is forwarded by this manager.
            VehicleDataGrid.BrandValue = vehicleData.Brand;
            VehicleDataGrid.EngineCodeValue = vehicleData.EngineCode;
            VehicleDataGrid.EngineValue = vehicleData.Engine;
            VehicleDataGrid.ModelValue = vehicleData.Model;
            VehicleDataGrid.NotesValue = vehicleData.Notes;
            VehicleDataGrid.PlateValue = vehicleData.Plate;
            VehicleDataGrid.RegistrationCountryValue = vehicleData.RegistrationCountry;
            DateTime? registrationDateValue = vehicleData.RegistrationDateValue;
            // A null registration date leaves the grid's current date, and its previous date,
            // unchanged rather than cleared.
            if (registrationDateValue != null)
            {
                DateTime date;
                // Formatting to dd/MM/yyyy and parsing back drops the time of day. If parsing
                // fails, both grid dates keep their previous values.
                if (DateTime.TryParseExact(registrationDateValue.Value.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture), "dd/MM/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                {
                    VehicleDataGrid.RegistrationDateValue = date;
                    VehicleDataGrid.PreviousRegistrationDateValue = date;
                }
            }
            // VIN is set last, after the date handling.
            VehicleDataGrid.VinValue = vehicleData.VIN;
        }

        // *** EVENTS ***
        private void VehicleDataGrid_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Re-raises the event with this manager as sender, so listeners see the manager rather
            // than the grid.
            RaisePropertyChanged(e.PropertyName);
        }

        // *** RAISE EVENTS ***
        private void RaisePropertyChanged(string propertyName)
        {
            // Copies the delegate to a local first, so a handler removed on another thread between
            // the check and the call cannot cause a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
