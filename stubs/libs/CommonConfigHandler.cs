// Stand-in for the maker's CommonConfigHandler library: reads the CommonConfig.xml that 010's
// wizard writes (WizardForm.Customer.cs saveCustomerInfo: //customerInfo/*, /root/users/user@selected).
// The application size is read from /root/applicationSize@width and @height; where the file names
// none, the defaults the caller gives are the answer.
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Xml;

namespace CommonConfigHandler
{
    public class CustomerInfo
    {
        public string RagioneSociale = "";
        public string Indirizzo = "";
        public string Civico = "";
        public string CAP = "";
        public string Citta = "";
        public string Provincia = "";
        public string Stato = "";
        public string Telefono = "";
        public string EMail = "";
    }

    public static class CommonConfigHandler
    {
        public static Size GetApplicationSize(int defaultWidth, int defaultHeight, string commonConfigXmlPath)
        {
            XmlDocument doc = Load(commonConfigXmlPath);
            var node = doc == null ? null : doc.SelectSingleNode("/root/applicationSize") as XmlElement;
            int width, height;
            if (node != null
                && int.TryParse(node.GetAttribute("width"), NumberStyles.Integer, CultureInfo.InvariantCulture, out width)
                && int.TryParse(node.GetAttribute("height"), NumberStyles.Integer, CultureInfo.InvariantCulture, out height)
                && width > 0 && height > 0)
            {
                return new Size(width, height);
            }
            return new Size(defaultWidth, defaultHeight);
        }

        /// <summary>
        /// The workshop data; fields the file does not hold are empty.
        /// </summary>
        public static CustomerInfo GetCustomerInfo(string commonConfigXmlPath)
        {
            XmlDocument doc = Load(commonConfigXmlPath);
            return new CustomerInfo
            {
                RagioneSociale = Text(doc, "//customerInfo/ragioneSociale"),
                Indirizzo = Text(doc, "//customerInfo/indirizzo"),
                Civico = Text(doc, "//customerInfo/civico"),
                CAP = Text(doc, "//customerInfo/cap"),
                Citta = Text(doc, "//customerInfo/citta"),
                Provincia = Text(doc, "//customerInfo/provincia"),
                Stato = Text(doc, "//customerInfo/stato"),
                Telefono = Text(doc, "//customerInfo/telefono"),
                EMail = Text(doc, "//customerInfo/email")
            };
        }

        /// <summary>
        /// The selected user's name, or an empty string.
        /// </summary>
        public static string GetUserInfo(string commonConfigXmlPath)
        {
            return Text(Load(commonConfigXmlPath), "/root/users/user[@selected='true']");
        }

        private static XmlDocument Load(string path)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
                return null;
            try
            {
                var doc = new XmlDocument();
                doc.Load(path);
                return doc;
            }
            catch (XmlException)
            {
                return null;
            }
        }

        private static string Text(XmlDocument doc, string xpath)
        {
            XmlNode node = doc == null ? null : doc.SelectSingleNode(xpath);
            return node == null ? "" : node.InnerText.Trim();
        }
    }
}
