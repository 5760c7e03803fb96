/*
 * Defines XML-serializable models whose English property names map to the element names in their
 * XmlElement and XmlRoot attributes. TestDataFile is the Dataset root holding optional InfoEcu,
 * tblProve, TipoProva and Translations children, and leaves out InfoEcu and Translations when they
 * are null. VehicleInfo and WorkshopInfo carry their own roots. String fields start as
 * String.Empty, so an unset property reads as empty rather than null. VehicleInfo adds two typed
 * properties that are not serialized and whose setters rewrite their string counterparts, plus a
 * static loader that fills an instance from the SQLite database.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Xml;
using System.Xml.Serialization;

using pelvozo;

namespace cmdatahandler
{
    /// <summary>
    /// Values are kept as plain text exactly as they appear in the XML; no date or time parsing
    /// takes place.
    /// </summary>
    public class TestTypeInfo
    {
        #region Members
        [XmlIgnore]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string date = String.Empty;
        [XmlIgnore]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string description = String.Empty;
        [XmlIgnore]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string endTime = String.Empty;
        [XmlIgnore]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string startTime = String.Empty;
        #endregion Members

        #region Properties
        /// <summary>
        /// Not part of the XML, so a deserialized instance holds 0 here until code sets it.
        /// </summary>
        [XmlIgnore]
        public Int64 TestTypeID { get; set; }

        [XmlElement("DataProva")]
        public string Date
        {
            get
            {
                return date;
            }
            set
            {
                date = value;
            }
        }

        [XmlElement("Descrizione")]
        public string Description
        {
            get
            {
                return description;
            }
            set
            {
                description = value;
            }
        }

        [XmlElement("OraInizio")]
        public string StartTime
        {
            get
            {
                return startTime;
            }
            set
            {
                startTime = value;
            }
        }

        [XmlElement("OraFine")]
        public string EndTime
        {
            get
            {
                return endTime;
            }
            set
            {
                endTime = value;
            }
        }
        #endregion Properties
    }

    /// <summary>
    /// XmlInclude registers the child types with the serializer built for this root.
    /// </summary>
    [
        XmlRoot("Dataset"),
        XmlInclude(typeof(InfoEcu)),
        XmlInclude(typeof(TestTypeInfo)),
        XmlInclude(typeof(TblProveInfo)),
        XmlInclude(typeof(TranslationsInfo))
    ]
    public class TestDataFile
    {
        #region Properties
        /// <summary>
        /// Not serialized; it holds whatever name the caller assigns.
        /// </summary>
        [XmlIgnore]
        public string FileName { get; set; }

        [XmlElement("InfoEcu")]
        public InfoEcu InfoEcu { get; set; }

        [XmlElement("tblProve")]
        public TblProveInfo TblProve { get; set; }

        [XmlElement("TipoProva")]
        public TestTypeInfo TestTypeInfo { get; set; }

        [XmlElement("Translations")]
        public TranslationsInfo Translations { get; set; }
        #endregion Properties

        #region Methods
        /// <summary>
        /// XmlSerializer looks for a public ShouldSerialize method named after a property and omits
        /// that element when the method returns false. A null InfoEcu therefore produces no InfoEcu
        /// element.
        /// </summary>
        public bool ShouldSerializeInfoEcu()
        {
            return (InfoEcu != null);
        }

        public bool ShouldSerializeTestType()
        {
            return (TestTypeInfo != null);
        }

        /// <summary>
        /// Same pattern: a null Translations produces no Translations element.
        /// </summary>
        public bool ShouldSerializeTranslations()
        {
            return (Translations != null);
        }
        #endregion Methods
    }

    /// <summary>
    /// XmlAnyElement makes the serializer put every child element of Translations here as a raw
    /// XmlElement, whatever its name, so a new translation tag needs no new property.
    /// </summary>
    [Serializable()]
    public class TranslationsInfo
    {
        #region Properties
        [XmlAnyElement]
        public List<XmlElement> TranslationsList { get; set; }
        #endregion Properties

        #region Constructors
        /// <summary>
        /// Guarantees a non-null list from construction on, so callers and the serializer can add
        /// to it without a null check.
        /// </summary>
        public TranslationsInfo()
        {
            TranslationsList = TranslationsList ?? new List<XmlElement>();
            TranslationsList.TrimExcess();
        }
        #endregion Constructors
    }

    /// <summary>
    /// Vehicle details, with string properties for the XML and two XmlIgnore typed properties,
    /// IdPeriod64 and RegistrationDateValue, that are set from code.
    /// </summary>
    [XmlRoot("Veicolo")]
    public class VehicleInfo
    {
        #region Members
        [XmlIgnore]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string brand = String.Empty;
        [XmlIgnore]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string category = String.Empty;
        [XmlIgnore]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string idPeriod = String.Empty;
        /// <summary>
        /// Changes only through IdPeriod64. Assigning IdPeriod, deserialization included, leaves it
        /// at its previous value, which is 0 by default.
        /// </summary>
        [XmlIgnore]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Int64 idPeriod64;
        [XmlIgnore]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string model = String.Empty;
        [XmlIgnore]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string motor = String.Empty;
        [XmlIgnore]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string motorCode = String.Empty;
        [XmlIgnore]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string period = String.Empty;
        [XmlIgnore]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string plate = String.Empty;
        [XmlIgnore]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string registrationDate = String.Empty;
        /// <summary>
        /// Likewise set only through RegistrationDateValue; a deserialized RegistrationDate string
        /// does not fill it.
        /// </summary>
        [XmlIgnore]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime? registrationDateValue = null;
        [XmlIgnore]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string silhouette = String.Empty;
        [XmlIgnore]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string vin = String.Empty;
        #endregion Members

        #region Properties
        [XmlElement("Marca")]
        public string Brand
        {
            get
            {
                return brand;
            }
            set
            {
                brand = value;
            }
        }

        [XmlElement("Categoria")]
        public string Category
        {
            get
            {
                return category;
            }
            set
            {
                category = value;
            }
        }

        /// <summary>
        /// Bound to VarianteVeicolo as text; this setter does not touch IdPeriod64.
        /// </summary>
        [XmlElement("VarianteVeicolo")]
        public string IdPeriod
        {
            get
            {
                return idPeriod;
            }
            set
            {
                idPeriod = value;
            }
        }

        [XmlIgnore]
        public Int64 IdPeriod64
        {
            get
            {
                return idPeriod64;
            }
            // The number is also written as text, so setting 42 stores "42" in IdPeriod and the
            // XML element follows the numeric value.
            set
            {
                idPeriod64 = value;
                idPeriod = idPeriod64.ToString();
            }
        }

        [XmlElement("Modello")]
        public string Model
        {
            get
            {
                return model;
            }
            set
            {
                model = value;
            }
        }

        [XmlElement("Motorizzazione")]
        public string Motor
        {
            get
            {
                return motor;
            }
            set
            {
                motor = value;
            }
        }

        [XmlElement("CodiceMotore")]
        public string MotorCode
        {
            get
            {
                return motorCode;
            }
            set
            {
                motorCode = value;
            }
        }

        [XmlElement("Periodo")]
        public string Period
        {
            get
            {
                return period;
            }
            set
            {
                period = value;
            }
        }

        [XmlElement("Targa")]
        public string Plate
        {
            get
            {
                return plate;
            }
            set
            {
                plate = value;
            }
        }

        [XmlElement("Data_Immatricolazione")]
        public string RegistrationDate
        {
            get
            {
                return registrationDate;
            }
            set
            {
                registrationDate = value;
            }
        }

        [XmlIgnore]
        public DateTime? RegistrationDateValue
        {
            get
            {
                return registrationDateValue;
            }
            // Setting a date rewrites RegistrationDate with ToShortDateString, whose format
            // depends on the current culture. Setting null clears the string to empty.
            set
            {
                registrationDateValue = value;
                registrationDate = (registrationDateValue.HasValue) ? registrationDateValue.Value.ToShortDateString() : "";
            }
        }

        [XmlElement("Silhouette")]
        public string Silhouette
        {
            get
            {
                return silhouette;
            }
            set
            {
                silhouette = value;
            }
        }

        [XmlElement("VIN")]
        public string VIN
        {
            get
            {
                return vin;
            }
            set
            {
                vin = value;
            }
        }
        #endregion Properties

        #region Methods
        /// <summary>
        /// Always returns an instance. It holds empty defaults when no row matches, and whatever
        /// was filled so far when an exception is caught and logged. Because of the inner join, a
        /// vehicle without a tbl_vv_linked row is not found, and when several linked rows exist
        /// only the first one read is used.
        /// </summary>
        public static VehicleInfo Retrieve(Int64 vehicleID)
        {
            VehicleInfo data = new VehicleInfo();
            try
            {
                using (CmSQLiteHelper SQLiteHelper = new CmSQLiteHelper(false))
                {
                    System.Data.SQLite.SQLiteParameter paramID = commondatahandler.SQLiteHelper.GetParameter("@id_vehicle", System.Data.DbType.Int64, vehicleID);

                    System.Data.SQLite.SQLiteDataReader reader = SQLiteHelper.ExecuteReader(
                        "SELECT * " +
                        "FROM " +
                        "( " +
                        "   SELECT tbl_vehicle.id AS id_vehicle " +
                        "   ,tbl_vehicle.plate AS plate " +
                        "   ,tbl_vehicle.VIN AS VIN " +
                        "   ,tbl_vehicle.registration_date AS registration_date " +
                        "   ,tbl_vehicle.registration_country AS registration_country " +
                        "   ,tbl_vehicle.notes AS notes " +
                        "   ,tbl_vehicle.insertion_date AS insertion_date " +
                        "   ,tbl_vehicle.category AS category " +
                        "   ,tbl_vehicle.brand AS brand " +
                        "   ,tbl_vehicle.model AS model " +
                        "   ,tbl_vehicle.engine AS engine " +
                        "   ,tbl_vehicle.engine_code AS engine_code " +
                        "   ,tbl_vehicle.silhouette AS silhouette " +
                        "   ,tbl_vehicle.period AS period " +
                        "   ,tbl_vv_linked.id_period AS id_period " +
                        "   FROM tbl_vehicle " +
                        "   INNER JOIN tbl_vv_linked ON tbl_vehicle.id = tbl_vv_linked.id_vehicle " +
                        ") " +
                        "WHERE id_vehicle = @id_vehicle;",
                        new System.Data.SQLite.SQLiteParameter[]{ paramID }
                    );
                    
                    using (reader)
                    {
                        if (reader.Read())
                        {
                            // registration_date is parsed with DateTime.TryParse in the current
                            // culture. A NULL column turns into an empty string, fails the parse
                            // and leaves the date null.
                            DateTime dtValue;
                            DateTime? dtValueRegistrationDate = null;
                            if (DateTime.TryParse(reader["registration_date"].ToString(), out dtValue))
                            {
                                dtValueRegistrationDate = dtValue;
                            }
                            // ToString turns NULL text columns into empty strings rather than
                            // null.
                            data.Plate = reader["plate"].ToString();
                            data.Brand = reader["brand"].ToString();
                            data.Category = reader["category"].ToString();
                            data.Motor = reader["engine"].ToString();
                            data.MotorCode = reader["engine_code"].ToString();
                            // Set through IdPeriod64, so the IdPeriod string follows. A NULL
                            // id_period makes the cast throw, which the catch below handles.
                            data.IdPeriod64 = (Int64)reader["id_period"];
                            data.Model = reader["model"].ToString();
                            data.Period = reader["period"].ToString();
                            // This setter also overwrites RegistrationDate, so the string holds
                            // the short-date form of the parsed value, not the stored text. An
                            // unparsable value leaves it empty.
                            data.RegistrationDateValue = dtValueRegistrationDate;
                            data.Silhouette = reader["silhouette"].ToString();
                            data.VIN = reader["VIN"].ToString();
                        }
                        
                        return data;
                    }
                }
            }
            catch (Exception ex)
            {
                TraceLogger.Instance.Error("Retrieving vehicle info error (id_vehicle={0}).{1}{2}", vehicleID, Environment.NewLine, ex.ToString());
                return data;
            }
        }
        #endregion Methods
    }

    /// <summary>
    /// Workshop details mapped to the Officina root: plain get/set properties with no validation,
    /// each empty until set.
    /// </summary>
    [XmlRoot("Officina")]
    public class WorkshopInfo
    {
        #region Members
        [XmlIgnore]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string address = String.Empty;
        [XmlIgnore]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string businessName = String.Empty;
        [XmlIgnore]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string country = String.Empty;
        [XmlIgnore]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string district = String.Empty;
        [XmlIgnore]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string email = String.Empty;
        [XmlIgnore]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string phoneNo = String.Empty;
        [XmlIgnore]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string streetNo = String.Empty;
        [XmlIgnore]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string town = String.Empty;
        [XmlIgnore]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string zipcode = String.Empty;
        #endregion Members

        #region Properties
        [XmlElement("Indirizzo")]
        public string Address
        {
            get
            {
                return address;
            }
            set
            {
                address = value;
            }
        }

        [XmlElement("RagioneSociale")]
        public string BusinessName
        {
            get
            {
                return businessName;
            }
            set
            {
                businessName = value;
            }
        }

        [XmlElement("Nazione")]
        public string Country
        {
            get
            {
                return country;
            }
            set
            {
                country = value;
            }
        }

        [XmlElement("Provincia")]
        public string District
        {
            get
            {
                return district;
            }
            set
            {
                district = value;
            }
        }

        [XmlElement("EMail")]
        public string Email
        {
            get
            {
                return email;
            }
            set
            {
                email = value;
            }
        }

        [XmlElement("Telefono")]
        public string PhoneNo
        {
            get
            {
                return phoneNo;
            }
            set
            {
                phoneNo = value;
            }
        }

        [XmlElement("Civico")]
        public string StreetNo
        {
            get
            {
                return streetNo;
            }
            set
            {
                streetNo = value;
            }
        }

        [XmlElement("Citta")]
        public string Town
        {
            get
            {
                return town;
            }
            set
            {
                town = value;
            }
        }

        [XmlElement("CAP")]
        public string Zipcode
        {
            get
            {
                return zipcode;
            }
            set
            {
                zipcode = value;
            }
        }
        #endregion Properties
    }
}
