/*
 * Moves the selected vehicle between the SQLite database, a serialized data file and a
 * VehicleDataGrid. Save looks up one vehicle by id, builds a data object from the joined tables
 * and serializes it to the global DataXml path. Retrieve deserializes a file, by default that same
 * path, into a fresh data object whose listed string fields are trimmed, with nulls turned into
 * "". SetVehicleFromDataXml copies a given data object into the grid.
 * GetVehicleInfoFromDataXmlAfterSelection calls Retrieve itself and copies only brand, model and
 * engine fields. The file path is the only shared state, so a read shows a vehicle only after Save
 * or some other writer has filled that file.
 */
using pelvozo;
using commondatahandler;
using System;
using System.IO;
using System.Data.SQLite;
using mivarex;

namespace cmdatahandler
{
    /// <summary>
    /// Holds no fields of its own. The extension methods take the grid as their first argument, and
    /// the file location comes from GlobalBrandyLiteManager.
    /// </summary>
    public static class dataxmlInfo
    {
        /// <summary>
        /// Set the vehicleDataGrid with data saved with Save method (since Brandy Lite v3.7)
        /// </summary>
        public static bool SetVehicleFromDataXml(this VehicleDataGrid vehicleDataGrid, data dataxml)
        {
            // Leaves the grid untouched and returns false when there is no data, no vehicles
            // section or an empty vehicles.id; an empty id means no vehicle is stored.
            if (dataxml == null || dataxml.vehicles == null || String.IsNullOrEmpty(dataxml.vehicles.id))
                return false;

            // File names differ from grid names: motor feeds Engine, motorcode feeds EngineCode
            // and targa feeds Plate.
            vehicleDataGrid.BrandValue = dataxml.vehicles.brand;
            vehicleDataGrid.ModelValue = dataxml.vehicles.model;
            vehicleDataGrid.EngineValue = dataxml.vehicles.motor;
            vehicleDataGrid.EngineCodeValue = dataxml.vehicles.motorcode;
            vehicleDataGrid.PlateValue = dataxml.vehicles.targa;
            vehicleDataGrid.VinValue = dataxml.vehicles.vin;
            // The file stores nazione as the country name (see Save), as the grid shows it.
            vehicleDataGrid.RegistrationCountryValue = dataxml.vehicles.nazione;
            
            DateTime registrationDate;
            // The date is parsed with the current culture's formats. An empty or unparsable string
            // leaves the grid's previous date in place instead of clearing it.
            if (DateTime.TryParse(dataxml.vehicles.data_immatricolazione, out registrationDate))
                vehicleDataGrid.RegistrationDateValue = registrationDate;

            // Returns true once the identity fields are copied, even when the date could not be
            // parsed.
            return true;
        }

        /// <summary>
        /// Set the vehicleDataGrid with data saved in DataXml after selection on Tecnical Data tab (only Brand-Model-Engine-EngineCode)
        /// </summary>
        public static bool GetVehicleInfoFromDataXmlAfterSelection(this VehicleDataGrid vehicleDataGrid, out data dataxml)
        {
            // Retrieve reads the default DataXml path. On failure dataxml still comes back as an
            // empty, non-null object, because out parameters must be assigned.
            if (!Retrieve(out dataxml))
                return false;

            // After a successful Retrieve, dataxml and vehicles are never null, so this returns
            // false exactly when the stored id is empty. Retrieve has already turned a missing id
            // into "".
            if (dataxml != null && dataxml.vehicles != null && String.IsNullOrEmpty(dataxml.vehicles.id))
                return false;

            // Only these four fields are copied. Plate, VIN, country and registration date keep
            // whatever the grid already shows.
            vehicleDataGrid.BrandValue      = dataxml.vehicles.brand;
            vehicleDataGrid.ModelValue      = dataxml.vehicles.model;
            vehicleDataGrid.EngineValue     = dataxml.vehicles.motor;
            vehicleDataGrid.EngineCodeValue = dataxml.vehicles.motorcode;

            return true;
        }

        /// <summary>
        /// Deserializes into a temporary object, then copies each field into a freshly built one,
        /// so the caller always receives non-null vehicles and system sections.
        /// </summary>
        public static bool Retrieve(out data dataxml, string filePath = "")
        {
            // These objects are built before any I/O so the failure path can hand back a usable
            // empty object.
            data dataXmlInfo = new data();
            dataXmlInfo.vehicles = new vehicles();
            dataXmlInfo.system = new system();

            // A null or empty path falls back to the global DataXml path, the same file Save
            // writes.
            if (String.IsNullOrEmpty(filePath))
                filePath = GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_DataDir_Paths.DataXml;

            data dataDeserialized;
            // When deserialization fails, the caller gets the empty object built above and false;
            // none of the file's content is copied.
            if (!SerializationExtension.Deserialize<data>(new FileInfo(filePath), out dataDeserialized))
            {
                dataxml = dataXmlInfo;
                return false;
            }
            
            // Each listed field is trimmed, and null becomes "". For example, " FIAT " is read as
            // "FIAT", and the telaio that Save writes as null is read back as "".
            dataXmlInfo.vehicles.brand                  = dataDeserialized.vehicles.brand != null ? dataDeserialized.vehicles.brand.Trim() : "";
            dataXmlInfo.vehicles.category               = dataDeserialized.vehicles.category != null ? dataDeserialized.vehicles.category.Trim() : "";
            dataXmlInfo.vehicles.data_immatricolazione  = dataDeserialized.vehicles.data_immatricolazione != null ? dataDeserialized.vehicles.data_immatricolazione.Trim() : "";
            dataXmlInfo.vehicles.id                     = dataDeserialized.vehicles.id != null ? dataDeserialized.vehicles.id.Trim() : "";
            dataXmlInfo.vehicles.idcliente              = dataDeserialized.vehicles.idcliente != null ? dataDeserialized.vehicles.idcliente.Trim() : "";
            dataXmlInfo.vehicles.idintervento           = dataDeserialized.vehicles.idintervento != null ? dataDeserialized.vehicles.idintervento.Trim() : "";
            dataXmlInfo.vehicles.idveicolo              = dataDeserialized.vehicles.idveicolo != null ? dataDeserialized.vehicles.idveicolo.Trim() : "";
            dataXmlInfo.vehicles.kilometri              = dataDeserialized.vehicles.kilometri != null ? dataDeserialized.vehicles.kilometri.Trim() : "";
            dataXmlInfo.vehicles.matrix_vehicle         = dataDeserialized.vehicles.matrix_vehicle != null ? dataDeserialized.vehicles.matrix_vehicle.Trim() : "";
            dataXmlInfo.vehicles.model                  = dataDeserialized.vehicles.model != null ? dataDeserialized.vehicles.model.Trim() : "";
            dataXmlInfo.vehicles.motor                  = dataDeserialized.vehicles.motor != null ? dataDeserialized.vehicles.motor.Trim() : "";
            dataXmlInfo.vehicles.motorcode              = dataDeserialized.vehicles.motorcode != null ? dataDeserialized.vehicles.motorcode.Trim() : "";
            dataXmlInfo.vehicles.nazione                = dataDeserialized.vehicles.nazione != null ? dataDeserialized.vehicles.nazione.Trim() : "";
            dataXmlInfo.vehicles.pathid                 = dataDeserialized.vehicles.pathid != null ? dataDeserialized.vehicles.pathid.Trim() : "";
            dataXmlInfo.vehicles.period                 = dataDeserialized.vehicles.period != null ? dataDeserialized.vehicles.period.Trim() : "";
            dataXmlInfo.vehicles.sil_id                 = dataDeserialized.vehicles.sil_id != null ? dataDeserialized.vehicles.sil_id.Trim() : "";
            dataXmlInfo.vehicles.silhouette             = dataDeserialized.vehicles.silhouette != null ? dataDeserialized.vehicles.silhouette.Trim() : "";
            dataXmlInfo.vehicles.targa                  = dataDeserialized.vehicles.targa != null ? dataDeserialized.vehicles.targa.Trim() : "";
            dataXmlInfo.vehicles.telaio                 = dataDeserialized.vehicles.telaio != null ? dataDeserialized.vehicles.telaio.Trim() : "";
            dataXmlInfo.vehicles.vin                    = dataDeserialized.vehicles.vin != null ? dataDeserialized.vehicles.vin.Trim() : "";

            // The system section is normalized the same way. A file written by Save has every
            // system field set to "", so these all come back empty.
            dataXmlInfo.system.brand    = dataDeserialized.system.brand != null ? dataDeserialized.system.brand.Trim() : "";
            dataXmlInfo.system.fam      = dataDeserialized.system.fam != null ? dataDeserialized.system.fam.Trim() : "";
            dataXmlInfo.system.id       = dataDeserialized.system.id != null ? dataDeserialized.system.id.Trim() : "";
            dataXmlInfo.system.idgrimp  = dataDeserialized.system.idgrimp != null ? dataDeserialized.system.idgrimp.Trim() : "";
            dataXmlInfo.system.idimp    = dataDeserialized.system.idimp != null ? dataDeserialized.system.idimp.Trim() : "";
            dataXmlInfo.system.model    = dataDeserialized.system.model != null ? dataDeserialized.system.model.Trim() : "";
            dataXmlInfo.system.note     = dataDeserialized.system.note != null ? dataDeserialized.system.note.Trim() : "";
            dataXmlInfo.system.period   = dataDeserialized.system.period != null ? dataDeserialized.system.period.Trim() : "";
            dataXmlInfo.system.tit      = dataDeserialized.system.tit != null ? dataDeserialized.system.tit.Trim() : "";
            dataXmlInfo.system.type     = dataDeserialized.system.type != null ? dataDeserialized.system.type.Trim() : "";
            dataXmlInfo.system.version  = dataDeserialized.system.version != null ? dataDeserialized.system.version.Trim() : "";

            // This is the only path that returns true.
            dataxml = dataXmlInfo;
            return true;
        }

        /// <summary>
        /// Save tbl_vehicle.id == vehicleID to data.xml (DataXml)
        /// </summary>
        public static bool Save(long vehicleID)
        {
            // Any exception from the database query or the serialization is caught below, logged
            // with the vehicle id and the full exception text, and turned into false.
            try
            {
                // The using block disposes the helper after the reader's own using block has
                // closed the reader.
                using (CmSQLiteHelper cmsqlitehelper = new CmSQLiteHelper(false))
                {
                    // The vehicle id is bound as a named parameter rather than concatenated into
                    // the SQL text.
                    SQLiteParameter paramIDVehicle = SQLiteHelper.GetParameter("@id_vehicle", System.Data.DbType.String, vehicleID);

                    // The innermost select joins tbl_vehicle with tbl_vv_linked to get id_period.
                    // The next level joins v_c_w for id_customer, with DISTINCT. The last level
                    // joins tbl_vehicle_variant on id_period to add the category, brand, model,
                    // engine, engine code and silhouette ids, and the outer WHERE keeps one
                    // vehicle. Because every join is INNER, a vehicle missing a linked period, a
                    // v_c_w row or a variant row yields no row, and Save fails.
                    string query = "SELECT * " +
                                   "FROM (" +
                                         "SELECT tbl_tmp.id_vehicle AS id_vehicle, tbl_tmp.id_customer AS id_customer, tbl_tmp.plate AS plate, tbl_tmp.VIN AS VIN, tbl_tmp.registration_date AS registration_date, tbl_tmp.registration_country AS registration_country, tbl_tmp.notes AS notes, tbl_tmp.insertion_date AS insertion_date, tbl_tmp.category AS category, tbl_tmp.brand AS brand, tbl_tmp.model AS model, tbl_tmp.engine AS engine, tbl_tmp.engine_code AS engine_code, tbl_tmp.silhouette AS silhouette, tbl_tmp.period AS period, tbl_tmp.id_period AS id_period, tbl_vehicle_variant.sub_category AS id_sub_category, tbl_vehicle_variant.category AS id_category, tbl_vehicle_variant.id_brand AS id_brand, tbl_vehicle_variant.id_model AS id_model, tbl_vehicle_variant.id_engine AS id_engine, tbl_vehicle_variant.id_engine_code AS id_engine_code, tbl_vehicle_variant.id_silhouette AS id_silhouette " +
                                         "FROM (" +
                                               "SELECT DISTINCT tbl_tmp_1.id_vehicle AS id_vehicle, v_c_w.id_customer AS id_customer, tbl_tmp_1.plate AS plate, tbl_tmp_1.VIN AS VIN, tbl_tmp_1.registration_date AS registration_date, tbl_tmp_1.registration_country AS registration_country, tbl_tmp_1.notes AS notes, tbl_tmp_1.insertion_date AS insertion_date, tbl_tmp_1.category AS category, tbl_tmp_1.brand AS brand, tbl_tmp_1.model AS model, tbl_tmp_1.engine AS engine, tbl_tmp_1.engine_code AS engine_code, tbl_tmp_1.silhouette AS silhouette, tbl_tmp_1.period AS period, tbl_tmp_1.id_period AS id_period " +
                                               "FROM (" +
                                                     "SELECT tbl_vehicle.id AS id_vehicle, tbl_vehicle.plate AS plate, tbl_vehicle.VIN AS VIN, tbl_vehicle.registration_date AS registration_date, tbl_vehicle.registration_country AS registration_country, tbl_vehicle.notes AS notes, tbl_vehicle.insertion_date AS insertion_date, tbl_vehicle.category AS category, tbl_vehicle.brand AS brand, tbl_vehicle.model AS model, tbl_vehicle.engine AS engine, tbl_vehicle.engine_code AS engine_code, tbl_vehicle.silhouette AS silhouette, tbl_vehicle.period AS period, tbl_vv_linked.id_period AS id_period " +
                                                     "FROM tbl_vehicle " +
                                                     "INNER JOIN tbl_vv_linked ON tbl_vehicle.id = tbl_vv_linked.id_vehicle" +
                                               ") AS tbl_tmp_1 " +
                                               "INNER JOIN v_c_w ON tbl_tmp_1.id_vehicle = v_c_w.id_vehicle" +
                                         ") AS tbl_tmp " +
                                         "INNER JOIN tbl_vehicle_variant ON tbl_tmp.id_period = tbl_vehicle_variant.id_period" +
                                   ") " +
                                   "WHERE id_vehicle = @id_vehicle;";

                    using (SQLiteDataReader reader = cmsqlitehelper.ExecuteReader(query, paramIDVehicle))
                    {
                        // Only the first row is used. If the joins return several rows for the
                        // vehicle, for instance with different id_customer values, the first one
                        // the database returns is saved.
                        if (reader.Read())
                        {
                            // Builds the file content. Null database columns become "" through
                            // DBNull.ToString. The id is the period id, and pathid chains the ids:
                            // sub_category 3, category 1, brand 10, model 20, engine 30,
                            // engine_code 40, silhouette 50 and period 60 give
                            // "3,1/ID10/ID20/ID30/ID40/ID50/ID60". nazione is the country name
                            // that GeoLocationHelper gives for the stored ISO2 code. kilometri and
                            // matrix_vehicle are fixed at "0", telaio is null and every system
                            // field is "".
                            data dataXmlInfo = new data() 
                                {
                                    system = new system()
                                    {
                                        brand   = "",
                                        fam     = "",
                                        id      = "",
                                        idgrimp = "",
                                        idimp   = "",
                                        model   = "",
                                        note    = "",
                                        period  = "",
                                        tit     = "",
                                        type    = "",
                                        version = ""
                                    },
                                    vehicles = new vehicles()
                                    {
                                        id                  = reader["id_period"].ToString(),
                                        pathid              = reader["id_sub_category"].ToString() + "," + reader["id_category"].ToString() + "/ID" + reader["id_brand"].ToString() + "/ID" + reader["id_model"].ToString() + "/ID" + reader["id_engine"].ToString() + "/ID" + reader["id_engine_code"].ToString() + "/ID" + reader["id_silhouette"].ToString() + "/ID" + reader["id_period"].ToString(), 
                                        category            = reader["category"].ToString(),
                                        brand               = reader["brand"].ToString(),
                                        model               = reader["model"].ToString(),
                                        motor               = reader["engine"].ToString(),
                                        silhouette          = reader["silhouette"].ToString(),
                                        motorcode           = reader["engine_code"].ToString(),
                                        period              = reader["period"].ToString(),
                                        sil_id              = "",
                                        targa               = reader["plate"].ToString(),
                                        nazione             = GeoLocationHelper.Instance.GetCountryNameByISO2(reader["registration_country"].ToString()),
                                        data_immatricolazione = reader["registration_date"].ToString(),
                                        telaio              = null,
                                        vin                 = reader["VIN"].ToString(),
                                        idintervento        = "",
                                        idcliente           = reader["id_customer"].ToString(),
                                        idveicolo           = reader["id_vehicle"].ToString(),
                                        kilometri           = "0",
                                        matrix_vehicle      = "0"
                                    }
                                };

                            // The object is written to the same global DataXml path that Retrieve
                            // reads by default. A failed write is logged with that path and
                            // returns false.
                            if (!SerializationExtension.Serialize(dataXmlInfo, GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_DataDir_Paths.DataXml, "", false))
                            {
                                TraceLogger.Instance.Error("Saving file \"{0}\" error.", GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_DataDir_Paths.DataXml);
                                return false;
                            }
                            else
                                return true;
                        }
                        else
                        {
                            // No row means the vehicle is missing or lacks one of the joined rows.
                            // The data file is not written in this case.
                            TraceLogger.Instance.Error("Cannot set selected vehicle in data.xml file (id_vehicle={0}).", vehicleID);
                            return false;
                        }
                    }
                    
                }
            }
            catch (Exception exc)
            {
                // Logs the vehicle id followed by the full exception text on a new line, then
                // reports failure without rethrowing.
                TraceLogger.Instance.Error("Cannot set selected vehicle in data.xml file (id_vehicle={0}).{1}{2}", vehicleID, Environment.NewLine, exc.ToString());
                return false;
            }

        }
    }
}
