using System.Collections.Generic;
using System.Xml.Serialization;

namespace cmdatahandler
{
    /// <summary>
    /// Represents a saved test data file information.
    /// </summary>
    [XmlInclude(typeof(TestValuesInfo))]
    [XmlInclude(typeof(VehicleInfo))]
    [XmlInclude(typeof(SystemInfo))]
    [XmlInclude(typeof(TestTypeInfo))]
    [XmlRoot("NewDataSet")]
    public class SavedTestDataFile
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SavedTestDataFile"/> class.
        /// </summary>
        public SavedTestDataFile()
        {
            // The constructor runs before deserialization, so TestValues is never null and
            // "ValoriProva" elements are appended to it.
            TestValues = TestValues ?? new List<TestValuesInfo>();

            // Has no effect on the freshly created list.
            TestValues.TrimExcess();
        }

        /// <summary>
        /// Gets or sets the test identifier.
        /// </summary>
        [XmlIgnore]
        public long TestID { get; set; }

        /// <summary>
        /// Gets or sets the vehicle information.
        /// </summary>
        [XmlElement("Veicolo")]
        public VehicleInfo Vehicle { get; set; }

        /// <summary>
        /// Gets or sets the test type information.
        /// </summary>
        [XmlElement("TipoProva")]
        public TestTypeInfo TestType { get; set; }

        /// <summary>
        /// Gets or sets the test values information.
        /// </summary>
        [XmlElement("ValoriProva")]
        public List<TestValuesInfo> TestValues { get; set; }

        /// <summary>
        /// Gets or sets the ECU test results data information.
        /// </summary>
        /// <remarks>
        /// Used only for certain tests and not all.
        /// </remarks>
        [XmlElement("InfoEcu")]
        public InfoEcu InfoEcu { get; set; }

        /// <summary>
        /// Gets or sets the system information.
        /// </summary>
        /// <remarks>
        /// Used only for certain tests and not all.
        /// </remarks>
        [XmlElement("Impianto")]
        public SystemInfo System { get; set; }

        /// <summary>
        /// Verify the InfoEcu is not NULL.
        /// </summary>
        /// <returns>
        /// True if the InfoEcu has been set, false otherwise.
        /// </returns>
        public bool ShouldSerializeInfoEcu()
        {
            // With this check the "InfoEcu" element is left out when unset, rather than written
            // empty.
            return InfoEcu != null;
        }

        /// <summary>
        /// Verify the <see cref="System"/> is not NULL.
        /// </summary>
        /// <returns>
        /// True if the <see cref="System"/> has been set, false otherwise.
        /// </returns>
        public bool ShouldSerializeSystem()
        {
            // Keeps the "Impianto" element out for tests that carry no system family or name data.
            return System != null;
        }
    }
}
