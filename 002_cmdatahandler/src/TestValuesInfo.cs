using System.Xml.Serialization;

namespace cmdatahandler
{
    /// <summary>
    /// Provides a single saved test value.
    /// </summary>
    public class TestValuesInfo
    {
        /// <summary>
        /// Gets or sets the data type description.
        /// </summary>
        [XmlElement("Dato", IsNullable = false)]
        public string DataType { get; set; }

        /// <summary>
        /// Gets or sets the test value.
        /// </summary>
        [XmlElement("Valore", IsNullable = false)]
        public string Value { get; set; }

        /// <summary>
        /// Gets or sets the unit of measurement.
        /// </summary>
        [XmlElement("UnitaMisura", IsNullable = false)]
        public string UoM { get; set; }

        /// <summary>
        /// Gets or sets the minimum limit of measurement.
        /// </summary>
        [XmlElement("Limite1", IsNullable = false)]
        public string MinLimit { get; set; }

        /// <summary>
        /// Gets or sets the maximum limit of measurement.
        /// </summary>
        [XmlElement("Limite2", IsNullable = false)]
        public string MaxLimit { get; set; }

        /// <summary>
        /// Gets or sets the test result.
        /// </summary>
        [XmlElement("Esito", IsNullable = false)]
        public string Result { get; set; }

        /// <summary>
        /// Gets or sets the data type identifier.
        /// </summary>
        [XmlIgnore]
        public int DataTypeID { get; set; }

        /// <summary>
        /// Verify <see cref="DataType"/> is not NULL.
        /// </summary>
        /// <returns>
        /// True if <see cref="DataType"/> is set, false otherwise.
        /// </returns>
        public bool ShouldSerializeDataType()
        {
            // Each ShouldSerialize method here leaves out the element only when the value is null;
            // an empty string is still written as an empty element.
            return DataType != null;
        }

        /// <summary>
        /// Verify <see cref="Value"/> is not NULL.
        /// </summary>
        /// <returns>
        /// True if <see cref="Value"/> is set, false otherwise.
        /// </returns>
        public bool ShouldSerializeValue()
        {
            return Value != null;
        }

        /// <summary>
        /// Verify <see cref="UoM"/> is not NULL.
        /// </summary>
        /// <returns>
        /// True if <see cref="UoM"/> is set, false otherwise.
        /// </returns>
        public bool ShouldSerializeUoM()
        {
            return UoM != null;
        }

        /// <summary>
        /// Verify <see cref="MinLimit"/> is not NULL.
        /// </summary>
        /// <returns>
        /// True if <see cref="MinLimit"/> is set, false otherwise.
        /// </returns>
        public bool ShouldSerializeMinLimit()
        {
            return MinLimit != null;
        }

        /// <summary>
        /// Verify <see cref="MaxLimit"/> is not NULL.
        /// </summary>
        /// <returns>
        /// True if <see cref="MaxLimit"/> is set, false otherwise.
        /// </returns>
        public bool ShouldSerializeMaxLimit()
        {
            return MaxLimit != null;
        }

        /// <summary>
        /// Verify <see cref="Result"/> is not NULL.
        /// </summary>
        /// <returns>
        /// True if <see cref="Result"/> is set, false otherwise.
        /// </returns>
        public bool ShouldSerializeResult()
        {
            return Result != null;
        }
    }
}
