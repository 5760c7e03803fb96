using System;
using System.Collections;
using System.Windows.Forms;
using System.Xml;
using Gui.Wizard;

namespace PrineVio
{
    /// <summary>
    /// Configuration of one module of the wizard in configurationWizard.xml: the node
    /// /root/&lt;module&gt; holds product (@id the instrument, @serial) and comType (@id the
    /// connection type, @com the port, @comName the port's device name). Its three pages choose
    /// them in turn: the instrument among the customer's, its connection type, its port.
    /// </summary>
    public abstract class ModuleConf
    {
        protected WizardForm wf;
        public readonly string module;
        public WizardPageLayouted page1, page2, page3;
        private string wrongInstrument;
        public string instrument = "";
        public string connection = "";

        protected ModuleConf(WizardForm wf, string module)
        {
            this.wf = wf;
            this.module = module;
        }

        /// <summary>
        /// Clears the instrument, serial and connection of the module and saves the file.
        /// </summary>
        public virtual void eraseConfiguration()
        {
            Utility.EraseAllValue(wf.configurationWizardXML.SelectSingleNode("/root/" + module));
            wf.saveCfgWizardXML();
        }

        private XmlElement node(string name)
        {
            XmlNode m = wf.configurationWizardXML.SelectSingleNode("/root/" + module);
            if (m == null)
                m = wf.configurationWizardXML.DocumentElement.AppendChild(wf.configurationWizardXML.CreateElement(module));
            XmlNode n = m.SelectSingleNode(name);
            if (n == null)
                n = m.AppendChild(wf.configurationWizardXML.CreateElement(name));
            return (XmlElement)n;
        }

        public void attachPages(WizardPageLayouted p1, WizardPageLayouted p2, WizardPageLayouted p3, string wrongInstrument)
        {
            page1 = p1;
            page2 = p2;
            page3 = p3;
            this.wrongInstrument = wrongInstrument;
            p1.ShowFromNext += delegate { fill(p1, instrumentsFor(wf.selectedInstruments), node("product").GetAttribute("id")); };
            p2.ShowFromNext += delegate { fill(p2, wf.releaseManager.getConnections(instrument), node("comType").GetAttribute("id")); };
            p3.ShowFromNext += delegate { fillPorts(); };
            p1.CloseFromNext += new PageEventHandler(page1_CloseFromNext);
            p2.CloseFromNext += new PageEventHandler(page2_CloseFromNext);
            p3.CloseFromNext += new PageEventHandler(page3_CloseFromNext);
            p1.CloseFromBack += delegate (object s, PageEventArgs e) { e.Page = wf.wpSTART; };
            p2.CloseFromBack += delegate (object s, PageEventArgs e) { e.Page = page1; };
            p3.CloseFromBack += delegate (object s, PageEventArgs e) { e.Page = page2; };
        }

        /// <summary>
        /// The instruments of the list that serve this module.
        /// </summary>
        public ArrayList instrumentsFor(ArrayList instruments)
        {
            ArrayList ids = new ArrayList();
            foreach (string id in instruments)
                if (wf.releaseManager.getModules(id).Contains(module))
                    ids.Add(id);
            return ids;
        }

        /// <summary>
        /// One radio box per id, the stored one ticked (the only one when there is one).
        /// </summary>
        private void fill(WizardPageLayouted page, ArrayList ids, string stored)
        {
            page._flowPanel.Controls.Clear();
            page._flowPanel.FlowDirection = FlowDirection.LeftToRight;
            foreach (string id in ids)
            {
                productImg box = wf.releaseManager.newBox(id, true);
                box.Checked(id == stored || ids.Count == 1);
                page._flowPanel.Controls.Add(box);
            }
        }

        private void fillPorts()
        {
            page3._flowPanel.Controls.Clear();
            foreach (DeviceInfo.SerialDevice d in new DeviceInfo().getAllSerialDevice())
            {
                productImg box = new productImg(d.Port, null, d.ToString(), true, null, false, false, false);
                box.Checked(d.Port == node("comType").GetAttribute("com"));
                page3._flowPanel.Controls.Add(box);
            }
        }

        private string selected(WizardPageLayouted page)
        {
            foreach (Control c in page._flowPanel.Controls)
                if (c is productImg && ((productImg)c).isSelected())
                    return ((productImg)c).getProductID();
            return null;
        }

        private void page1_CloseFromNext(object sender, PageEventArgs e)
        {
            instrument = selected(page1);
            if (instrument == null)
            {
                MsgBoxExt.ShowMyMessagebox(wf, wf._resourcemgr.GetString(wrongInstrument), wf._resourcemgr.GetString("Titolo"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                e.Page = page1;
                return;
            }
            node("product").SetAttribute("id", instrument);
            wf.saveCfgWizardXML();
            e.Page = page2;
        }

        private void page2_CloseFromNext(object sender, PageEventArgs e)
        {
            connection = selected(page2);
            if (connection == null)
            {
                MsgBoxExt.ShowMyMessagebox(wf, wf._resourcemgr.GetString("wizard_message6"), wf._resourcemgr.GetString("Titolo"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                e.Page = page2;
                return;
            }
            node("comType").SetAttribute("id", connection);
            wf.saveCfgWizardXML();
            e.Page = page3;
            if (wf.idProdMgr.isBT(connection))
            {
                // Bluetooth: the port comes from the pairing, by hand (BTManuale) or by the
                // Bluetooth tools, so the port page is skipped.
                new Comunication().setComunication(wf, "/root/" + module + "/comType", connection, node("comType").GetAttribute("com"), instrument, module == "smokeAnalysis", module == "autodiagnosis");
                e.Page = wf.moduleDone(page2, page1.FrendlyName);
            }
        }

        /// <summary>
        /// A cable takes the port ticked here, else the one typed on wpCOM.
        /// </summary>
        private void page3_CloseFromNext(object sender, PageEventArgs e)
        {
            string port = selected(page3);
            if (port == null)
            {
                e.Page = wf.showCOM(this);
                return;
            }
            setPort(port, "Serial port");
            e.Page = wf.moduleDone(page3, page1.FrendlyName);
        }

        public void setPort(string port, string name)
        {
            XmlElement com = node("comType");
            com.SetAttribute("com", port);
            com.SetAttribute("comName", name);
            wf.saveCfgWizardXML();
        }
    }

    public class AutodiaConf : ModuleConf
    {
        public AutodiaConf(WizardForm wf) : base(wf, "autodiagnosis") { }

        public override void eraseConfiguration()
        {
            wf.eraseIdInstrumentAutodia();
            wf.eraseSerialInstrumentAutodia();
            wf.eraseComAutodia();
        }
    }

    public class MisureConf : ModuleConf
    {
        public MisureConf(WizardForm wf) : base(wf, "measures") { }
    }

    public class OscilloConf : ModuleConf
    {
        public OscilloConf(WizardForm wf) : base(wf, "oscillo") { }
    }

    public class GeneratoreSegnaliConf : ModuleConf
    {
        public GeneratoreSegnaliConf(WizardForm wf) : base(wf, "signgen") { }
    }

    public class GasTestConf : ModuleConf
    {
        public GasTestConf(WizardForm wf) : base(wf, "smokeAnalysis") { }
    }

    public class ContagiriConf : ModuleConf
    {
        public ContagiriConf(WizardForm wf) : base(wf, "revcounter") { }
    }

    public class TpmsConf : ModuleConf
    {
        public TpmsConf(WizardForm wf) : base(wf, "tpms") { }
    }

    /// <summary>
    /// Battery tester and T-net share their instruments: one class, two modules.
    /// </summary>
    public class AvvRicaricaConf : ModuleConf
    {
        public AvvRicaricaConf(WizardForm wf) : base(wf, "battery") { }

        public AvvRicaricaConf(WizardForm wf, bool battery) : base(wf, battery ? "battery" : "tnet") { }

        public void eraseConfiguration(bool battery)
        {
            Utility.EraseAllValue(wf.configurationWizardXML.SelectSingleNode("/root/" + (battery ? "battery" : "tnet")));
            wf.saveCfgWizardXML();
        }
    }
}
