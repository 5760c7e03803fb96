using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Gui.Wizard;
using PrineVio.Tools;

namespace PrineVio
{
    /// <summary>
    /// The walk through the modules of the customer's instruments: wpUSERPROD builds sequenza,
    /// then for each module wpSTART, its three pages (ModuleConf), wpCOM when the port is typed
    /// in, and wpEND; wpCuffie for the Bluetooth headset; wpFine at the end.
    /// </summary>
    public partial class WizardForm
    {
        private ModuleConf[] modules;
        private ModuleConf comModule;
        private WizardPage endBack, endNext;

        /// <summary>
        /// The modules in the order they are configured, each with its three pages.
        /// </summary>
        private void initModules()
        {
            modules = new ModuleConf[] {
                new AutodiaConf(this), new MisureConf(this), new OscilloConf(this), new GeneratoreSegnaliConf(this),
                new GasTestConf(this), new AvvRicaricaConf(this, true), new AvvRicaricaConf(this, false),
                new ContagiriConf(this), new TpmsConf(this) };
            WizardPageLayouted[,] pages = {
                { wpAUTODIAGNOSIS_1, wpAUTODIAGNOSIS_2, wpAUTODIAGNOSIS_3 }, { wpMISURE1, wpMISURE2, wpMISURE3 },
                { wpOscillo1, wpOscillo2, wpOscillo3 }, { wpSignal1, wpSignal2, wpSignal3 }, { wpGAS1, wpGAS2, wpGAS3 },
                { wpBATT1, wpBATT2, wpBATT3 }, { wpTNET1, wpTNET2, wpTNET3 }, { wpRC3_1, wpRC3_2, wpRC3_3 },
                { wpTpms1, wpTpms2, wpTpms3 } };
            string[] wrong = { "strumentoErratoA", "strumentoErratoM", "strumentoErratoO", "strumentoErratoS", "strumentoErratoG",
                "strumentoErratoR", "strumentoErratoT", "strumentoErratoRC3", "strumentoErratoTPMS" };
            for (int i = 0; i < modules.Length; i++)
                modules[i].attachPages(pages[i, 0], pages[i, 1], pages[i, 2], wrong[i]);

            wpSTART.CloseFromNext += new PageEventHandler(wpSTART_CloseFromNext);
            wpSTART.CloseFromBack += new PageEventHandler(wpSTART_CloseFromBack);
            wpEND.CloseFromNext += new PageEventHandler(wpEND_CloseFromNext);
            wpEND.CloseFromBack += new PageEventHandler(wpEND_CloseFromBack);
            wpCOM.CloseFromNext += new PageEventHandler(wpCOM_CloseFromNext);
            wpCOM.CloseFromBack += new PageEventHandler(wpCOM_CloseFromBack);
            wpCuffie.ShowFromNext += delegate { loadComunicationWpCuffie(wpCuffie); };
            wpWelcome.CloseFromNext += new PageEventHandler(wpWelcome_CloseFromNext);
        }

        /// <summary>
        /// With modules ticked in the quick menu, Next configures just those, for the customer's
        /// instruments stored in //userproducts (all the platform's when none is stored).
        /// </summary>
        private void wpWelcome_CloseFromNext(object sender, PageEventArgs e)
        {
            CheckBox[] boxes = { cbxA, cbxM, cbxOscilloscopio, cbxSignal, cbxG, cbxAvviamentoRicarica, cbxT, cbxRC3, cbxTpms };
            QUICKMODE = cbxA.Visible && IsAnyQuickWizardChecked();
            if (!QUICKMODE) return;
            selectedInstruments.Clear();
            foreach (XmlNode n in configurationWizardXML.SelectNodes("//userproducts/product"))
                selectedInstruments.Add(n.Attributes["id"].Value);
            if (selectedInstruments.Count == 0)
                selectedInstruments.AddRange(userProducts);
            sequenza.Clear();
            for (int i = 0; i < modules.Length; i++)
                if (boxes[i].Checked && modules[i].instrumentsFor(selectedInstruments).Count > 0)
                    sequenza.Add(modules[i].page1);
            e.Page = startSequence(0);
        }

        /// <summary>
        /// The instruments ticked on wpUSERPROD.
        /// </summary>
        public ArrayList selectedInstruments = new ArrayList();

        /// <summary>
        /// Stores the ticked instruments in //userproducts and lines up the modules they serve.
        /// </summary>
        private void wpUSERPROD_CloseFromNext(object sender, PageEventArgs e)
        {
            if (!releaseManager.wpValidation(flp_productsVisible) && !releaseManager.wpValidation(flp_productsUnvisible))
            {
                MsgBoxExt.ShowMyMessagebox(this, _resourcemgr.GetString("wizard_message4"), _resourcemgr.GetString("Titolo"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                e.Page = wpUSERPROD;
                return;
            }
            selectedInstruments.Clear();
            foreach (FlowLayoutPanel panel in new FlowLayoutPanel[] { flp_productsVisible, flp_productsUnvisible })
                foreach (Control c in panel.Controls)
                    if (c is productImg && ((productImg)c).isSelected())
                        selectedInstruments.Add(((productImg)c).getProductID());

            XmlNode up = configurationWizardXML.SelectSingleNode("/root/userproducts");
            if (up == null)
                up = configurationWizardXML.DocumentElement.AppendChild(configurationWizardXML.CreateElement("userproducts"));
            up.RemoveAll();
            foreach (string id in selectedInstruments)
                ((XmlElement)up.AppendChild(configurationWizardXML.CreateElement("product"))).SetAttribute("id", id);
            saveCfgWizardXML();

            sequenza.Clear();
            foreach (ModuleConf m in modules)
                if (m.instrumentsFor(selectedInstruments).Count > 0)
                    sequenza.Add(m.page1);
            if (selectedInstruments.Contains(Configurations.IDprodotti.CUFFIE_BLUETOOTH))
                sequenza.Add(wpCuffie);
            e.Page = startSequence(0);
        }

        /// <summary>
        /// wpSTART for the module at pos of sequenza, wpFine past the last.
        /// </summary>
        private WizardPage startSequence(int pos)
        {
            configCorrente = pos;
            if (pos >= sequenza.Count)
            {
                setWpFine(sequenza.Count > 0 ? wpEND : (QUICKMODE ? wpWelcome : wpUSERPROD));
                return wpFine;
            }
            WizardPage first = (WizardPage)sequenza[pos];
            lbl_titoloWpStart.Text = _resourcemgr.GetString("wpInizio_Config_Titolo");
            lbl_descrizioneWpStart.Text = first.FrendlyName;
            tLabel_wpstart2.Text = first.FrendlyName;
            return wpSTART;
        }

        private void wpSTART_CloseFromNext(object sender, PageEventArgs e)
        {
            e.Page = (WizardPage)sequenza[configCorrente];
        }

        private void wpSTART_CloseFromBack(object sender, PageEventArgs e)
        {
            e.Page = configCorrente > 0 ? wpEND : (QUICKMODE ? wpWelcome : wpUSERPROD);
            if (configCorrente > 0) configCorrente--;
        }

        /// <summary>
        /// The module at configCorrente is done: wpEND names the next one.
        /// </summary>
        public WizardPage moduleDone(WizardPage last, string name)
        {
            WizardPage next = configCorrente + 1 < sequenza.Count ? (WizardPage)sequenza[configCorrente + 1] : wpFine;
            setWpEND(_resourcemgr.GetString("wpInizio_Config_Titolo"), name, name, next == wpFine ? _resourcemgr.GetString("wpFine_Titolo") : next.FrendlyName, last, next);
            return wpEND;
        }

        public void setWpEND(string title, string msgOk, string msg2, string nextName, WizardPage cur, WizardPage next)
        {
            lbl_titoloWpEnd.Text = title;
            lbl_descrizioneWpEnd.Text = msgOk;
            tLabel_wpend3.Text = nextName;
            tLabel_wpend4.Text = msg2 != msgOk ? msg2 : "";
            endBack = cur;
            endNext = next;
        }

        private void wpEND_CloseFromNext(object sender, PageEventArgs e)
        {
            e.Page = endNext == wpFine ? startSequence(sequenza.Count) : startSequence(configCorrente + 1);
        }

        private void wpEND_CloseFromBack(object sender, PageEventArgs e)
        {
            e.Page = endBack != null ? endBack : wpUSERPROD;
        }

        /// <summary>
        /// The port of the module's cable connection, typed in or picked from the ports found.
        /// </summary>
        public WizardPage showCOM(ModuleConf m)
        {
            comModule = m;
            setHeaderCOM(m.instrument);
            buttonCercaCOM_Click(this, EventArgs.Empty);
            return wpCOM;
        }

        private void buttonCercaCOM_Click(object sender, EventArgs e)
        {
            removeAllItemsFromComboBox(comboBoxCOM);
            foreach (object d in dev.getAllSerialDevice())
                comboBoxCOM.Items.Add(((DeviceInfo.SerialDevice)d).Port);
        }

        private void wpCOM_CloseFromNext(object sender, PageEventArgs e)
        {
            if (comboBoxCOM.Text.Trim() == "")
            {
                MsgBoxExt.ShowMyMessagebox(this, _resourcemgr.GetString("msgBox_message9"), _resourcemgr.GetString("Titolo"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                e.Page = wpCOM;
                return;
            }
            comModule.setPort(comboBoxCOM.Text.Trim(), "");
            e.Page = moduleDone(wpCOM, comModule.page1.FrendlyName);
        }

        private void wpCOM_CloseFromBack(object sender, PageEventArgs e)
        {
            e.Page = comModule.page3;
        }

        #region Bluetooth and instrument helpers
        /// <summary>
        /// Runs a helper program of the product from the program folder and returns its exit code;
        /// -1 when it can't be started.
        /// </summary>
        private int runTool(string exe, string args)
        {
            string path = Path.Combine(Application.StartupPath, exe);
            if (!File.Exists(path))
            {
                Log.writeLog(exe + " not found");
                return -1;
            }
            try
            {
                Process p = new Process();
                p.StartInfo.FileName = path;
                p.StartInfo.Arguments = blu ? args + " -blu" : args;
                p.StartInfo.UseShellExecute = false;
                p.Start();
                p.WaitForExit();
                return p.ExitCode;
            }
            catch (Exception ex)
            {
                Log.writeLog(exe + ": " + ex.Message);
                return -1;
            }
        }

        /// <summary>
        /// CheckBT.exe tells the Bluetooth stack of the machine: 1 Microsoft, 2 Widcomm, 3
        /// Toshiba; -2 when it has already told the user why not.
        /// </summary>
        public int launchCheckBT()
        {
            return runTool("CheckBT.exe", "");
        }

        /// <summary>
        /// Searches the instrument just paired by hand (BluetoothManager.exe -discover).
        /// </summary>
        public bool Discover()
        {
            return runTool("BluetoothManager.exe", "-discover") == 1;
        }

        /// <summary>
        /// Has the diagnosis service take the instrument just paired by hand.
        /// </summary>
        public bool DiaService()
        {
            return runTool("BluetoothManager.exe", "-diaservice") == 1;
        }

        /// <summary>
        /// True when the brand sells only one of the Navigator mobile and TXT instruments, which
        /// then share the Bluetooth pairing.
        /// </summary>
        public bool logoConUnicoStrumentoTXT_NMB()
        {
            return userProducts.Contains(Configurations.IDprodotti.NAVIGATOR_MOBILE) != userProducts.Contains(Configurations.IDprodotti.TXT);
        }
        #endregion
    }
}
