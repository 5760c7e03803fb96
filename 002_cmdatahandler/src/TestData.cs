using System.Collections.Generic;
using System.Xml.Serialization;

namespace cmdatahandler
{
    /// <summary>
    /// Provides test data information.
    /// </summary>
    public class TblDatiInfo
    {
        /// <summary>
        /// Gets or sets data type information as integer.
        /// </summary>
        [XmlElement("T", IsNullable = false)]
        public int DataType { get; set; }

        /// <summary>
        /// Gets or sets data type information as string.
        /// </summary>
        [XmlElement("TT", IsNullable = false)]
        public string DataTypeStr { get; set; }

        /// <summary>
        /// Gets or sets data test value.
        /// </summary>
        [XmlElement("V", IsNullable = false)]
        public string DataValue { get; set; }

        /// <summary>
        /// Gets or sets unit of measurement information as integer.
        /// </summary>
        [XmlElement("U", IsNullable = false)]
        public string DataUoM { get; set; }

        /// <summary>
        /// Gets or sets unit of measurement information as string.
        /// </summary>
        [XmlElement("UU", IsNullable = false)]
        public string DataUoMStr { get; set; }

        /// <summary>
        /// Gets or sets minimum limit of measurement.
        /// </summary>
        [XmlElement("L1", IsNullable = false)]
        public string MinLimit { get; set; }

        /// <summary>
        /// Gets or sets maximum limit of measurement.
        /// </summary>
        [XmlElement("L2", IsNullable = false)]
        public string MaxLimit { get; set; }

        /// <summary>
        /// Verify <see cref="DataTypeStr"/> data type information as string
        /// is not an empty string.
        /// </summary>
        /// <returns>
        /// True if <see cref="DataTypeStr"/> is set, false otherwise.
        /// </returns>
        public bool ShouldSerializeDataTypeStr()
        {
            // The ShouldSerialize methods in this class leave out both null and empty strings, so
            // the compact file carries no empty elements.
            return !string.IsNullOrEmpty(DataTypeStr);
        }

        /// <summary>
        /// Verify <see cref="DataValue"/> data test value is not an empty string.
        /// </summary>
        /// <returns>
        /// True if <see cref="DataValue"/> is set, false otherwise.
        /// </returns>
        public bool ShouldSerializeDataValue()
        {
            return !string.IsNullOrEmpty(DataValue);
        }

        /// <summary>
        /// Verify <see cref="DataUoM"/> unit of measurement information is
        /// not an empty string.
        /// </summary>
        /// <returns>
        /// True if <see cref="DataUoM"/> is set, false otherwise.
        /// </returns>
        public bool ShouldSerializeDataUoM()
        {
            return !string.IsNullOrEmpty(DataUoM);
        }

        /// <summary>
        /// Verify <see cref="DataUoMStr"/> unit of measurement information as
        /// string is not an empty string.
        /// </summary>
        /// <returns>
        /// True if <see cref="DataUoMStr"/> is set, false otherwise.
        /// </returns>
        public bool ShouldSerializeDataUoMStr()
        {
            return !string.IsNullOrEmpty(DataUoMStr);
        }

        /// <summary>
        /// Verify <see cref="MinLimit"/> minimum limit of measurement is not
        /// an empty string.
        /// </summary>
        /// <returns>
        /// True if <see cref="MinLimit"/> is set, false otherwise.
        /// </returns>
        public bool ShouldSerializeMinLimit()
        {
            return !string.IsNullOrEmpty(MinLimit);
        }

        /// <summary>
        /// Verify <see cref="MaxLimit"/> maximum limit of measurement is not
        /// an empty string.
        /// </summary>
        /// <returns>
        /// True if <see cref="MaxLimit"/> is set, false otherwise.
        /// </returns>
        public bool ShouldSerializeMaxLimit()
        {
            return !string.IsNullOrEmpty(MaxLimit);
        }
    }

    /// <summary>
    /// Provides test info.
    /// </summary>
    [XmlInclude(typeof(TblDatiInfo))]
    public class TblProveInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TblProveInfo"/> class.
        /// </summary>
        public TblProveInfo()
        {
            // Never null after construction; deserialized "tblDati" elements are appended to this
            // list.
            TblDatiList = TblDatiList ?? new List<TblDatiInfo>();

            TblDatiList.TrimExcess();
        }

        /// <summary>
        /// Gets or sets the test type.
        /// </summary>
        [XmlElement("TP", IsNullable = false)]
        public long TestType { get; set; }

        /// <summary>
        /// Gets or sets the test date.
        /// </summary>
        [XmlElement("D", IsNullable = false)]
        public long TestDate { get; set; }

        /// <summary>
        /// Gets or sets the test schema version.
        /// </summary>
        [XmlElement("S", IsNullable = false)]
        public long TestSchemaVersion { get; set; }

        /// <summary>
        /// Gets or sets the test data list.
        /// </summary>
        [XmlElement("tblDati", IsNullable = false)]
        public List<TblDatiInfo> TblDatiList { get; set; }

        /// <summary>
        /// Gets or sets the start time of the operation related to the test.
        /// </summary>
        [XmlElement("TI", IsNullable = false)]
        public string TestStartTime { get; set; }

        /// <summary>
        /// Gets or sets the end time of the operation related to the test.
        /// </summary>
        [XmlElement("TF", IsNullable = false)]
        public string TestEndTime { get; set; }

        /// <summary>
        /// Verify <see cref="TestStartTime"/> start time of the operation
        /// related to the test is not NULL.
        /// </summary>
        /// <returns>
        /// True if <see cref="TestStartTime"/> is set, false otherwise.
        /// </returns>
        public bool ShouldSerializeTestStartTime()
        {
            // Only null is left out here; an empty time string is still written, and readers treat
            // it as no time.
            return TestStartTime != null;
        }

        /// <summary>
        /// Verify <see cref="TestEndTime"/> end time of the operation related
        /// to the test is not NULL.
        /// </summary>
        /// <returns>
        /// True if <see cref="TestEndTime"/> is set, false otherwise.
        /// </returns>
        public bool ShouldSerializeTestEndTime()
        {
            return TestEndTime != null;
        }
    }
}
