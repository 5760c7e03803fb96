using System.Xml.Serialization;

namespace cmdatahandler
{
    /// <summary>
    /// Provides vehicle system information.
    /// </summary>
    public class SystemInfo
    {
        /// <summary>
        /// Gets or sets the system family.
        /// </summary>
        [XmlElement("FamigliaImpianto")]
        public string Fam { get; set; }

        /// <summary>
        /// Gets or sets the system name.
        /// </summary>
        [XmlElement("NomeImpianto")]
        public string Tit { get; set; }
    }
}
