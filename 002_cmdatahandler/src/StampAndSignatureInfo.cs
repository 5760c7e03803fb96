using System.Xml.Serialization;

namespace cmdatahandler
{
    /// <summary>
    /// Provides trademarks and signature credential information.
    /// </summary>
    [XmlRoot("TimbroFirma")]
    public class StampAndSignatureInfo
    {
    }
}
