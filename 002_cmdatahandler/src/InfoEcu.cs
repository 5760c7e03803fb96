using System.Collections.Generic;
using System.Diagnostics;
using System.Xml.Serialization;

namespace cmdatahandler
{
    /// <summary>
    /// Represents ECU test results data on file.
    /// </summary>
    public class InfoEcuData
    {
        /// <summary>
        /// Gets or sets the ECU info data description.
        /// </summary>
        [XmlElement("description")]
        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        /// <summary>
        /// Gets or sets the ECU info data value.
        /// </summary>
        [XmlElement("value")]
        public string Value
        {
            get { return value; }
            set { this.value = value; }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string description = string.Empty;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string value = string.Empty;
    }

    /// <summary>
    /// Represents ECU test results data on file.
    /// </summary>
    public class InfoEcu
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InfoEcu"/> class.
        /// </summary>
        public InfoEcu()
        {
            // Runs before XmlSerializer fills the property, so the list is never null after
            // construction; deserialized "data" elements are appended to this list.
            InfoEcuDataList = InfoEcuDataList ?? new List<InfoEcuData>();

            // Releases spare capacity; on a fresh list this has no effect, so it only matters if
            // the list was already populated.
            InfoEcuDataList.TrimExcess();
        }

        /// <summary>
        /// Gets or sets the list of ECU test results data.
        /// </summary>
        [XmlElement("data", IsNullable = false)]
        public List<InfoEcuData> InfoEcuDataList { get; set; }

        /// <summary>
        /// Verify the InfoEcu data list is not NULL.
        /// </summary>
        /// <returns>
        /// True if the InfoEcu data list has been set, false otherwise.
        /// </returns>
        public bool ShouldSerializeInfoEcuDataList()
        {
            // The constructor always sets the list, so this returns false only after a caller sets
            // the property to null; an empty list writes no "data" elements either way.
            return InfoEcuDataList != null;
        }
    }
}
