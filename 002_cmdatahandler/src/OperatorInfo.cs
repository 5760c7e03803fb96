using System.Xml.Serialization;

namespace cmdatahandler
{
    /// <summary>
    /// Provides the operator (technician) information.
    /// </summary>
    [XmlRoot("Operatore")]
    public class OperatorInfo
    {
        /// <summary>
        /// Gets or sets the operator name.
        /// </summary>
        [XmlElement("Nome", IsNullable = false)]
        public string Name { get; set; }
    }
}
