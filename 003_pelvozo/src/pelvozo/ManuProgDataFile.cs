using System.Xml.Serialization;

namespace pelvozo
{
    /// <summary>
    /// The result file of a maintenance (service interval) reset: the interval, the choice made and
    /// the state of each parameter (stato 1 = done).
    /// </summary>
    [XmlRoot("manuprog")]
    public class ManuProgDataFile
    {
        [XmlElement("intervals")]
        public manuprogItem intervals { get; set; }

        [XmlElement("choice")]
        public manuprogItem choice { get; set; }

        [XmlArray("params")]
        [XmlArrayItem("param")]
        public manuprogParams[] @params { get; set; }
    }

    public class manuprogItem
    {
        [XmlAttribute("desc")]
        public string desc { get; set; }
    }

    public class manuprogParams
    {
        [XmlAttribute("desc")]
        public string desc { get; set; }

        [XmlAttribute("stato")]
        public string stato { get; set; }
    }
}
