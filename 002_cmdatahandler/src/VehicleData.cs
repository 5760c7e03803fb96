/*
 * Holds one vehicle record: display names paired with long ids for brand, category, engine, model
 * and similar lookups, plus free text fields and two nullable dates, each exposed both as
 * DateTime? and as a read-only string.
 */
using System;
using ComponentModel = System.ComponentModel;

namespace cmdatahandler
{
    public sealed class VehicleData
    {
        public string Brand { get; set; }

        public long BrandId { get; set; }

        public string Category { get; set; }

        public long CategoryId { get; set; }

        public string Engine { get; set; }

        public string EngineCode { get; set; }

        public long EngineCodeId { get; set; }

        public long EngineId { get; set; }

        public long Id { get; set; }


        /// <summary>
        /// Read-only text form of InsertionDateValue: empty for null, otherwise the current
        /// culture's short date pattern ("d"), which drops the time of day.
        /// </summary>
        [ComponentModel.Category("DateTimeString")]
        public string InsertionDate
        {
            get
            {
                if(InsertionDateValue == null)
                    return("");
                return(InsertionDateValue.Value.ToString("d"));
            }
        }

        public DateTime? InsertionDateValue { get; set; }

        public string Model { get; set; }

        public long ModelId { get; set; }

        public string Notes { get; set; }

        public string Period { get; set; }

        public long PeriodId { get; set; }

        public string Plate { get; set; }

        public string RegistrationCountry { get; set; }

        /// <summary>
        /// Formatted the same way as InsertionDate, from RegistrationDateValue.
        /// </summary>
        [ComponentModel.Category("DateTimeString")]
        public string RegistrationDate
        {
            get
            {
                if(RegistrationDateValue == null)
                    return("");
                return(RegistrationDateValue.Value.ToString("d"));
            }
        }

        public DateTime? RegistrationDateValue { get; set; }

        public string Silhouette { get; set; }

        public long SilhouetteId { get; set; }

        /// <summary>
        /// SubCategoryId has no matching name property.
        /// </summary>
        public long SubCategoryId { get; set; }

        public string VIN { get; set; }
    }
}
