using System.Xml.Serialization;

namespace cmdatahandler
{
    /// <summary>
    /// Provides language information.
    /// </summary>
    [XmlRoot("Lingua")]
    public class LangInfo
    {
        /// <summary>
        /// Gets or sets the RTL value.
        /// </summary>
        [XmlElement("RTL", IsNullable = false)]
        public string Rtl { get; set; }
    }
}
