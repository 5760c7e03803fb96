using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using PrineVio.Tools;

namespace PrineVio
{
    /// <summary>
    /// Reads Release.xml: per platform product (//products/product[@id]) the features it supports
    /// (features/feature[@id]) and the instruments a customer may own with it
    /// (userproducts/product[@id], @generation="old" for the older ones); per instrument the
    /// modules it serves (modules/module[@id], a feature id) and its connection types
    /// (connections/connection[@id]).
    /// </summary>
    public class releaseXMLmanager
    {
        private WizardForm wf;
        private string platform = "";

        public releaseXMLmanager(WizardForm wf)
        {
            this.wf = wf;
        }

        public void setPlatform(string platform)
        {
            this.platform = platform;
        }

        private XmlNode product(string id)
        {
            return wf.releaseXML.SelectSingleNode("//products/product[@id='" + id + "']");
        }

        public bool isSupportedFeature(string platform, string feature)
        {
            XmlNode p = product(platform);
            return p != null && p.SelectSingleNode("features/feature[@id='" + feature + "']") != null;
        }

        /// <summary>
        /// Ids of the instruments a customer may own with the platform, in Release.xml order.
        /// </summary>
        public ArrayList loadUserProducts(string platform)
        {
            ArrayList ids = new ArrayList();
            XmlNode p = product(platform);
            if (p != null)
                foreach (XmlNode n in p.SelectNodes("userproducts/product"))
                    ids.Add(n.Attributes["id"].Value);
            return ids;
        }

        /// <summary>
        /// Modules (feature ids) the instrument serves, kept to those the platform supports.
        /// </summary>
        public ArrayList getModules(string instrument)
        {
            ArrayList ids = new ArrayList();
            XmlNode p = product(instrument);
            if (p != null)
                foreach (XmlNode n in p.SelectNodes("modules/module"))
                    if (isSupportedFeature(platform, n.Attributes["id"].Value))
                        ids.Add(n.Attributes["id"].Value);
            return ids;
        }

        /// <summary>
        /// Connection type ids (instrument_032 USB, _033 Bluetooth, _034 serial) of the instrument.
        /// </summary>
        public ArrayList getConnections(string instrument)
        {
            ArrayList ids = new ArrayList();
            XmlNode p = product(instrument);
            if (p != null)
                foreach (XmlNode n in p.SelectNodes("connections/connection"))
                    ids.Add(n.Attributes["id"].Value);
            return ids;
        }

        /// <summary>
        /// False when IniConfig.xml turns the customer's logo off (/root/ui/logo@visible).
        /// </summary>
        public bool loadUIconfiguration()
        {
            XmlNode logo = wf.iniXML.SelectSingleNode("/root/ui/logo");
            return logo == null || logo.Attributes["visible"] == null || logo.Attributes["visible"].Value != "false";
        }

        /// <summary>
        /// One box per instrument of the platform: the current ones in visible, the older ones in
        /// unvisible, each panel closed by a ShowOtherButton that swaps the two when older ones
        /// exist. Returns every box.
        /// </summary>
        public productImg[] getUserProduct(FlowLayoutPanel visible, FlowLayoutPanel unvisible)
        {
            visible.Controls.Clear();
            unvisible.Controls.Clear();
            ArrayList boxes = new ArrayList();
            XmlNode p = product(platform);
            if (p != null)
                foreach (XmlNode n in p.SelectNodes("userproducts/product"))
                {
                    productImg box = newBox(n.Attributes["id"].Value, false);
                    bool old = n.Attributes["generation"] != null && n.Attributes["generation"].Value == "old";
                    (old ? unvisible : visible).Controls.Add(box);
                    boxes.Add(box);
                }
            if (unvisible.Controls.Count > 0)
            {
                ShowOtherButton showOther = new ShowOtherButton(wf, false);
                ShowOtherButton showReturn = new ShowOtherButton(wf, true);
                showOther.ShowOtherEvent += delegate { visible.Visible = false; unvisible.Visible = true; };
                showReturn.ShowOtherEvent += delegate { unvisible.Visible = false; visible.Visible = true; };
                visible.Controls.Add(showOther);
                unvisible.Controls.Add(showReturn);
            }
            unvisible.Visible = false;
            visible.Visible = true;
            return (productImg[])boxes.ToArray(typeof(productImg));
        }

        /// <summary>
        /// A box for an instrument or connection type: its localized name and its picture.
        /// </summary>
        public productImg newBox(string id, bool radio)
        {
            string name = Brandy.Instance().GetDevLangName(id, Thread.CurrentThread.CurrentUICulture.ToString());
            string imgPath = Theme.Instance().GetPathImage(id, WizardForm.IMG_DIM);
            Image img = imgPath != "" ? Image.FromFile(imgPath) : null;
            return new productImg(id, img, name != null ? name : id, radio, null, false, false, img != null);
        }

        /// <summary>
        /// Ticks the boxes whose instrument is stored at xpath in configurationWizard.xml.
        /// </summary>
        public void getLastConfig_UserProducts(productImg[] list, string xpath)
        {
            foreach (productImg item in list)
                item.setCheckedState(false);
            foreach (XmlNode n in wf.configurationWizardXML.SelectNodes(xpath))
                foreach (productImg item in list)
                    if (n.Attributes["id"] != null && item.getProductID() == n.Attributes["id"].Value)
                        item.setCheckedState(true);
        }

        /// <summary>
        /// True when a box of the panel is ticked.
        /// </summary>
        public bool wpValidation(FlowLayoutPanel panel)
        {
            foreach (Control c in panel.Controls)
                if (c is productImg && ((productImg)c).isSelected())
                    return true;
            return false;
        }
    }
}
