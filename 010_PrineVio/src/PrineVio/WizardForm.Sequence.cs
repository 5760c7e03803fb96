/*
 * Part of the wizard form that loads the XML configuration documents at startup and fills in empty
 * customer data from an optional branding file. It also clears autodiagnosis instrument settings
 * in the wizard XML, answers platform and product-selection questions, and drives the
 * customer-data page. The documents are kept in shared fields (configurationWizardXML,
 * commonConfigXML, commonConfigXML_common, releaseXML, iniXML, wizardLayout). The other methods
 * read these fields, so loadXMLfiles has to run before them. The erase methods save the wizard XML
 * each time they run, so nested calls write the file several times.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Management;
using System.Threading;
using PrineVio.Tools;
using System.Text;


namespace PrineVio
{
    public partial class WizardForm : System.Windows.Forms.Form
    {
        #region funzioni
        /// <summary>
        /// Update commonConfigXML con il contenuto di commonConfigXML_common (file opzionale)
        /// </summary>
        private bool update_commonConfig(ref XmlDocument commonCfg_common, ref XmlDocument commonCfg)
        {
            // If any customerInfo node is missing from either document, SelectSingleNode returns
            // null and the next access throws. The catch then returns false, but fields already
            // copied stay changed in commonCfg.
            try
            {
                // Only non-empty source values overwrite. For example, a source citta of "" leaves
                // the destination's citta as it was, while a non-empty ragioneSociale replaces the
                // destination's value.
                if (commonCfg_common.SelectSingleNode("//customerInfo//ragioneSociale").InnerText != "")
                    commonCfg.SelectSingleNode("//customerInfo//ragioneSociale").InnerText = commonCfg_common.SelectSingleNode("//customerInfo//ragioneSociale").InnerText;
                if (commonCfg_common.SelectSingleNode("//customerInfo//indirizzo").InnerText != "")
                    commonCfg.SelectSingleNode("//customerInfo//indirizzo").InnerText = commonCfg_common.SelectSingleNode("//customerInfo//indirizzo").InnerText;
                if (commonCfg_common.SelectSingleNode("//customerInfo//civico").InnerText != "")
                    commonCfg.SelectSingleNode("//customerInfo//civico").InnerText = commonCfg_common.SelectSingleNode("//customerInfo//civico").InnerText;
                if (commonCfg_common.SelectSingleNode("//customerInfo//cap").InnerText != "")
                    commonCfg.SelectSingleNode("//customerInfo//cap").InnerText = commonCfg_common.SelectSingleNode("//customerInfo//cap").InnerText;
                if (commonCfg_common.SelectSingleNode("//customerInfo//citta").InnerText != "")
                    commonCfg.SelectSingleNode("//customerInfo//citta").InnerText = commonCfg_common.SelectSingleNode("//customerInfo//citta").InnerText;
                if (commonCfg_common.SelectSingleNode("//customerInfo//provincia").InnerText != "")
                    commonCfg.SelectSingleNode("//customerInfo//provincia").InnerText = commonCfg_common.SelectSingleNode("//customerInfo//provincia").InnerText;
                if (commonCfg_common.SelectSingleNode("//customerInfo//stato").InnerText != "")
                {
                    commonCfg.SelectSingleNode("//customerInfo//stato").InnerText = commonCfg_common.SelectSingleNode("//customerInfo//stato").InnerText;
                    // The state's "code" attribute is copied only when the state text itself is
                    // non-empty, and only if the code is non-empty too.
                    if (commonCfg_common.SelectSingleNode("//customerInfo//stato").Attributes["code"].InnerText != "")
                        commonCfg.SelectSingleNode("//customerInfo//stato").Attributes["code"].InnerText = commonCfg_common.SelectSingleNode("//customerInfo//stato").Attributes["code"].InnerText;
                }
                if (commonCfg_common.SelectSingleNode("//customerInfo//telefono").InnerText != "")
                    commonCfg.SelectSingleNode("//customerInfo//telefono").InnerText = commonCfg_common.SelectSingleNode("//customerInfo//telefono").InnerText;
                if (commonCfg_common.SelectSingleNode("//customerInfo//cellulare").InnerText != "")
                    commonCfg.SelectSingleNode("//customerInfo//cellulare").InnerText = commonCfg_common.SelectSingleNode("//customerInfo//cellulare").InnerText;
                if (commonCfg_common.SelectSingleNode("//customerInfo//fax").InnerText != "")
                    commonCfg.SelectSingleNode("//customerInfo//fax").InnerText = commonCfg_common.SelectSingleNode("//customerInfo//fax").InnerText;
                if (commonCfg_common.SelectSingleNode("//customerInfo//email").InnerText != "")
                    commonCfg.SelectSingleNode("//customerInfo//email").InnerText = commonCfg_common.SelectSingleNode("//customerInfo//email").InnerText;

                //Gestione operatori
                XmlNodeList nl_common = null;
                string path = "//users/user";
                // The operator list is read from the commonConfigXML_common field and written to
                // the commonConfigXML field, not to the parameters. loadXMLfiles passes these same
                // fields by ref, so there they are the same objects.
                nl_common = commonConfigXML_common.SelectNodes(path);

                XmlNode n = commonConfigXML.SelectSingleNode("//users");

                // If the destination has no users element, one is created under the document
                // element so the copied users have a parent.
                if (n == null)
                {
                    n = commonConfigXML.CreateNode(XmlNodeType.Element, "users", null);
                    commonConfigXML.DocumentElement.AppendChild(n);
                }

                // Each source user becomes a new user element with the same text and selected
                // flag. Existing users are not compared or removed, so every call appends one
                // element per source user.
                foreach (XmlNode user in nl_common)
                {
                    XmlNode newNode = commonConfigXML.CreateNode(XmlNodeType.Element, "user", null);
                    XmlAttribute newAtt = commonConfigXML.CreateAttribute("selected");
                    // A source user without a "selected" attribute throws here, and the method
                    // returns false.
                    newAtt.Value = user.Attributes["selected"].Value;
                    newNode.Attributes.Append(newAtt);
                    newNode.InnerText = user.InnerText;
                    n.AppendChild(newNode);
                }

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Inizializzazione dei file di configurazione (se mancanti)
        /// </summary>
        public void loadXMLfiles()
        {
            // Any failure to load a mandatory file lands in the catch below. That shows the full
            // exception and asks the application to exit.
            try
            {
                //XML wizard
                this.configurationWizardXML = new XmlDocument();
                loadCfgWizardXML();

                #region Init CommonConfigXML & commonConfigXML_common (branding)
                //XML commonConfig_common
                this.commonConfigXML_common = new XmlDocument();
                // The branding file is optional. When it is missing, commonConfigXML_common stays
                // an empty XmlDocument, so update_commonConfig later fails on its first lookup and
                // returns false.
                String fileName = Brandy.Instance().GetBrandPath(AbstractBrandyMgr.CSIDL_BRAND.CSIDL_BRAND_COMMONDATADIR_COMMON_COMMONCONFIGXML);
                if (File.Exists(fileName))
                {
                    this.commonConfigXML_common.Load(fileName);
                    Log.writeLog("CommonConfigXML_common.Load OK:"+fileName);
                }
                else
                {
                    Log.writeLog("loadXMLfiles(): "+fileName+" NOT exist! File NOT loaded!");
                }

                //XML commonConfig
                fileName = Brandy.Instance().GetBrandPath(AbstractBrandyMgr.CSIDL_BRAND.CSIDL_BRAND_COMMONDATADIR_COMMONCONFIGXML);
                // Unlike the branding file, the common configuration is mandatory: if it is
                // missing, an exception is thrown and handled by the catch below.
                if (File.Exists(fileName))
                {
                    this.commonConfigXML = new XmlDocument();          
                    this.commonConfigXML.Load(fileName);

                    //Init process with application mgr language
                    initLang_commonConfig(ref this.commonConfigXML);
                    // The common configuration is set up and saved first, because the wizard XML's
                    // language setup on the next line takes it as an argument.
                    saveCommonConfigXML();

                    initLang_configurationWizardXML(ref this.configurationWizardXML, ref this.commonConfigXML);
                    saveCfgWizardXML();

                    // The branding merge runs only while the company name is still empty, so a
                    // configuration that already has a name is not overwritten on later starts.
                    if (this.commonConfigXML.SelectSingleNode("//customerInfo/ragioneSociale").InnerText == ""){
                        // The result is ignored. On a failure the partly merged document is still
                        // saved by the next line.
                        update_commonConfig(ref this.commonConfigXML_common, ref this.commonConfigXML);
                        saveCommonConfigXML();
                    }
                    Log.writeLog("commmonConfigXML.Load OK:"+fileName);
                }
                else
                {
                    Log.writeLog("CommmonConfig.XML NON ESISTE!"+fileName);
                    throw new Exception(fileName+" non esiste!");
                }
                #endregion

                //XML release
                this.releaseXML = new XmlDocument();
                // Release.xml, IniConfig.xml and wizard_layout.xml all come from the
                // tswconfigurationwizard folder under the install configuration directory. A
                // missing file throws from Load and goes to the catch.
                String pathRelease = Path.Combine(Brandy.Instance().GetBrandPath(AbstractBrandyMgr.CSIDL_BRAND.CSIDL_BRAND_INSTALLDIR_CONF), @"tswconfigurationwizard\Release.xml");
                this.releaseXML.Load(pathRelease);
                Log.writeLog("ReleaseXML.Load OK:"+pathRelease);

                //XML inizializzazione
                this.iniXML = new XmlDocument();
                String pathIniXml = Path.Combine(Brandy.Instance().GetBrandPath(AbstractBrandyMgr.CSIDL_BRAND.CSIDL_BRAND_INSTALLDIR_CONF), @"tswconfigurationwizard\IniConfig.xml");
                this.iniXML.Load(pathIniXml);
                Log.writeLog("iniXML.Load OK:"+pathIniXml);

                //XML wizard layout
                this.wizardLayout = new XmlDocument();
                String pathWizardLayoutXml = Path.Combine(Brandy.Instance().GetBrandPath(AbstractBrandyMgr.CSIDL_BRAND.CSIDL_BRAND_INSTALLDIR_CONF), @"tswconfigurationwizard\wizard_layout.xml");
                this.wizardLayout.Load(pathWizardLayoutXml);
                Log.writeLog("wizard_layout.Load OK:"+pathWizardLayoutXml);
            }
            catch (Exception ex)
            {
                Gui.Wizard.MsgBoxExt.ShowMyMessagebox(this, "loadXMLfiles():\n\n"+ex.ToString(), "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Application.Exit only asks the message loops to stop. This method then returns
                // normally, so documents after the failing one are left unloaded.
                Application.Exit();
            }
        }

        /// <summary>
        /// Scans every known culture and compares its name, for example "it-IT", with ISOname. It
        /// returns the NativeName of the last match, or "" when no culture matches.
        /// </summary>
        public string getLangNameFromISOname(string ISOname)
        {
            string langname="";
            System.Globalization.CultureInfo[] cultures = System.Globalization.CultureInfo.GetCultures(System.Globalization.CultureTypes.AllCultures);
            foreach (System.Globalization.CultureInfo culture in cultures)
            {
                if (culture.ToString() == ISOname)
                {
                    langname = culture.NativeName;
                }
            }
            return langname;
        }


        /// <summary>
        /// Elimina tutte le informazioni che riguardano l'autdia
        /// </summary>													   

        public void eraseIdInstrument_noTrueConfig()
        {
            try
            {
                Log.writeLog("enter in eraseIdInstrument_noTrueConfig()");
                XmlNode product = this.configurationWizardXML.SelectSingleNode("//root/autodiagnosis/comType");
                // A missing comType or product node, or a missing id or com attribute, throws
                // here. The exception is only logged, and the finally block still saves.
                string productID = product.Attributes["id"].Value;
                string productName = product.Attributes["com"].Value;
                XmlNode productAutodia = this.configurationWizardXML.SelectSingleNode("//root/autodiagnosis/product");
                string instrumentNameAutodia = productAutodia.Attributes["id"].Value;
                string serialAutodia = "";
                // The serial attribute is optional: if it is missing, serialAutodia stays "" and
                // processing continues.
                try
                {
                    serialAutodia = productAutodia.Attributes["serial"].Value;
                }
                catch { }
                // If either the connection id or the com value is empty, the product id, the
                // serial and all three comType attributes are cleared.
                if (productID == "" || productName == "")
                {
                    eraseIdInstrumentAutodia();
                    eraseSerialInstrumentAutodia();
                    eraseComAutodia();
                }
                else
                {
                    if (((productID.ToLower(System.Threading.Thread.CurrentThread.CurrentUICulture) ==  "instrument_034") || (productID.ToLower(System.Threading.Thread.CurrentThread.CurrentUICulture) == "instrument_015")) && productName == "")
                    {
                        eraseIdInstrumentAutodia();
                        eraseSerialInstrumentAutodia();
                        eraseComAutodia();
                    }

                    // For a USB or Bluetooth connection with no serial recorded, when currentLogo
                    // is not 11 and the product id is one of the listed instruments, the product
                    // id and connection are cleared. The serial is already empty in that case.
                    if ((idProdMgr.isUSB(productID)|| idProdMgr.isBT(productID)) && serialAutodia == "")
                    {
                        if (this.currentLogo != 11)
                        {
                            //used for autodia with comtotcp only
                            if ((instrumentNameAutodia == "instrument_039") ||
                                    (instrumentNameAutodia == "instrument_049") ||
                                    (instrumentNameAutodia == "instrument_060") ||
                                    (instrumentNameAutodia == "instrument_040") ||
                                    (instrumentNameAutodia == "instrument_050") ||
                                    (instrumentNameAutodia == "instrument_066") ||
                                    (instrumentNameAutodia == "instrument_043") ||
                                    (instrumentNameAutodia == "instrument_051") ||
                                    (instrumentNameAutodia == "instrument_047") ||
                                    (instrumentNameAutodia == "instrument_052") ||
                                    (instrumentNameAutodia == "instrument_003") ||
                                    (instrumentNameAutodia == "instrument_056") ||
                                    (instrumentNameAutodia == "instrument_055") ||
                                    (instrumentNameAutodia == "instrument_061")
                            )
                            {
                                eraseIdInstrumentAutodia();
                                eraseComAutodia();
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log.writeLog("EXCEPTION in eraseIdInstrument_noTrueConfig(): " + e.Message);
            }
            finally
            {
                // Runs even after an exception, so any attributes cleared before the failure are
                // written to disk.
                saveCfgWizardXML();
            }
        }

        /// <summary>
        /// Blanks the autodiagnosis product's id and saves the wizard XML. The inner catch also
        /// absorbs a missing product node or a missing id attribute, so in those cases nothing
        /// changes, but the file is still saved.
        /// </summary>
        public void eraseIdInstrumentAutodia()
        {
            try
            {
                Log.writeLog("enter in eraseIdInstrumentAutodia()");
                XmlNode prodAuto = this.configurationWizardXML.SelectSingleNode("//root/autodiagnosis/product");
                try
                {
                    prodAuto.Attributes["id"].Value = "";
                }
                catch { }
            }
            catch (Exception e)
            {
                Log.writeLog("EXCEPTION da eraseIdInstrumentAutodia(): " + e.Message);
            }
            finally
            {
                saveCfgWizardXML();
            }
        }
        /// <summary>
        /// Same pattern as eraseIdInstrumentAutodia, applied to the serial attribute; a missing
        /// node or attribute is silently ignored.
        /// </summary>
        public void eraseSerialInstrumentAutodia()
        {
            try
            {
                Log.writeLog("enter in eraseSerialInstrumentAutodia()");
                XmlNode prodAuto = this.configurationWizardXML.SelectSingleNode("//root/autodiagnosis/product");
                try
                {
                    prodAuto.Attributes["serial"].Value = "";
                }
                catch { }
            }
            catch (Exception e)
            {
                Log.writeLog("EXCEPTION da eraseSerialInstrumentAutodia(): " + e.Message);
            }
            finally
            {
                saveCfgWizardXML();
            }
        }

        /// <summary>
        /// Blanks comName, id and com on comType, in that order. If one attribute is missing, the
        /// exception stops the sequence: for example, with no comName, id and com keep their
        /// values. The exception is then logged.
        /// </summary>
        public void eraseComAutodia()
        {
            try
            {
                Log.writeLog("enter in eraseComAutodia()");

                XmlNode comAuto = this.configurationWizardXML.SelectSingleNode("//root/autodiagnosis/comType");
                comAuto.Attributes["comName"].Value = "";
                comAuto.Attributes["id"].Value = "";
                comAuto.Attributes["com"].Value = "";

            }
            catch (Exception e)
            {
                Log.writeLog("EXCEPTION da eraseComAutodia(): " + e.Message);
            }
            finally
            {
                saveCfgWizardXML();
            }
        }
        #endregion

        #region Gestione Sequenza

        /// <summary>
        /// Linear scan of sequenza using ==. It returns the index of the last matching entry, or -1
        /// when the page is not in the sequence.
        /// </summary>
        private int getPositionInSequence(Gui.Wizard.WizardPage page)
        {
            int pos = -1;
            for (int i = 0; i < sequenza.Count; i++)
            {
                if (sequenza[i] == page)
                    pos = i;
            }
            return pos;
        }

        public bool isAxone3()
        {
            return (currentPlatform == PLATFORM.BRAND_PLATFORM_AXONE3);

        }
        public bool isPegasoMobile()
        {
            return (currentPlatform == PLATFORM.BRAND_PLATFORM_PEGASO_MOBILE);
        }
        //#31148 -  Configuration wizard - Life - Calculation of the platform
        //spostata la gestione della multipegaso come eredità di pegasomobile
        public bool isMultiPegaso()
        {
            return (currentPlatform == PLATFORM.BRAND_PLATFORM_MULTI_PEGASO);
        }

        public bool isAxone4()
        {
            return (currentPlatform == PLATFORM.BRAND_PLATFORM_AXONE4);
        }

        public bool isMultipegaso2()
        {
            return (currentPlatform == PLATFORM.BRAND_PLATFORM_MULTIPEGASO2);
        }
        public bool isPegasoExpander()
        {
            return (currentPlatform == PLATFORM.BRAND_PLATFORM_PEGASO_EXPANDER);
        }

        public bool isPC()
        {
            return (currentPlatform == PLATFORM.BRAND_PLATFORM_PC);
        }
        //End #31148 (1/5) -  Configuration wizard - Life
        public bool isEmbedded()
        {
            return (isAxone4() || isAxone3() || isPegasoMobile() || isMultiPegaso());
        }

        /// <summary>
        /// True for the MATRIX active type; wpCustomer_CloseFromNext uses it to skip the product
        /// pages and go straight to the final page.
        /// </summary>
        public bool isVersionWithoutInstrument()
        {
            return (activeProductType == Tools.ACTIVETYPE.BRAND_ACTIVETYPE_MATRIX);
        }

        public bool isDvdService()
        {
            return (installProductType == Tools.INSTALLTYPE.BRAND_INSTALLTYPE_SERVICE);
        }

        /// <summary>
        /// Maps the current platform to its instrument id, with MultiPegaso sharing PegasoMobile's
        /// "instrument_009". An unknown platform requests an application exit and returns "".
        /// </summary>
        public string getInstrumentPlatform()
        {
            if (isAxone3())
            {
                Log.writeLog("getInstrumentPlatform = isAxone3");
                return "instrument_011";
            }
            else if (isPegasoMobile() || isMultiPegaso())
            {
                Log.writeLog("getInstrumentPlatform = isPegasoMobile");
                return "instrument_009";
            }
            else if (isPC())
            {
                Log.writeLog("getInstrumentPlatform = isPC");
                return "instrument_001";
            }
            else if (isPegasoExpander())
            {
                Log.writeLog("getInstrumentPlatform = isPegasoExpander");
                return "instrument_010";
            }
            else if (isAxone4())
            {
                Log.writeLog("getInstrumentPlatform = isAxone4");
                return "instrument_057";
            }
            else if (isMultipegaso2())
            {
                Log.writeLog("getInstrumentPlatform = isMultiPegaso2");
                return "instrument_062";
            }
            else
            {
                Log.writeLog("getInstrumentPlatform -> unknown platform! Application EXIT!");
                Application.Exit();
                return "";
            }
        }

        /// <summary>
        /// Counter Array
        /// </summary>
        public int countSelected(productImg[] list)
        {
            int count = 0;
            foreach (productImg item in list)
            {
                if (item != null && item.isSelected())
                    count++;
            }
            return count;
        }

        /// <summary>
        /// get array of px selected
        /// </summary>
        public productImg[] getSelectedItems(productImg[] list)
        {
            int count = 0;
            // The array is sized by countSelected, and the loop then uses the same test to fill
            // it. A list with no selection gives a zero-length array, not null.
            productImg[] data = new productImg[countSelected(list)];
            foreach (productImg item in list)
            {
                if (item != null && item.isSelected())
                    data[count++] = item;
            }
            return data;
        }
        /// <summary>
        /// get px selected
        /// </summary>
        public productImg getSelectedItem(productImg[] list)
        {
            productImg data = new productImg();
            foreach (productImg item in list)
            {
                if (item != null && item.isSelected())
                    data = item;
            }
            return data;
        }
        /// <summary>
        /// Get if selected a name
        /// </summary>
        public bool isSelectedComType(string name, productImg[] list)
        {
            bool find = false;
            foreach (productImg item in list)
            {
                if (item != null && item.isSelected() && item.getProductID() == name)
                    find = true;
            }
            return find;
        }
        /// <summary>
        /// counter Radio
        /// </summary>
        public int countRadio(productImg[] list)
        {
            int count = 0;
            foreach (productImg item in list)
            {
                if (item != null && item.isRadio())
                    count++;
            }
            return count;
        }
        /// <summary>
        /// counter checkbox
        /// </summary>
        public int countCheckBox(productImg[] list)
        {
            int count = 0;
            foreach (productImg item in list)
            {
                if (item != null && !item.isRadio())
                    count++;
            }
            return count;
        }
        #endregion
        #region wpCustomer

        private void wpCustomer_Enter(object sender, System.EventArgs e)
        {
            enablePreview();
        }


        private void wpCustomer_CloseFromBack(object sender, Gui.Wizard.PageEventArgs e)
        {
            // Back from the customer page always goes to the welcome page.
            e.Page = wpWelcome;
        }

        private void wpCustomer_CloseFromNext(object sender, Gui.Wizard.PageEventArgs e)
        {
            Log.writeLog("wpCustomer_CloseFromNext()");
            // saveCustomerInfo runs before validation, so it runs even when validation fails and
            // the page stays open.
            saveCustomerInfo();

            if (this.CustomerInfoValidation())
            {
                // On valid data the user products are loaded and compared with the last saved
                // configuration. Then the product page opens, or the final page for versions
                // without an instrument; in that case the customer page is recorded as the way
                // back.
                productImg[] arrayuser = this.releaseManager.getUserProduct(this.flp_productsVisible, this.flp_productsUnvisible);
                this.releaseManager.getLastConfig_UserProducts(arrayuser, "//userproducts/product");
                e.Page = wpUSERPROD;
                if (isVersionWithoutInstrument())
                {
                    e.Page = wpFine;
                    this.PageBackFromWpFine = wpCustomer;
                }
            }
            else
            {
                String message = _resourcemgr.GetString("wizard_message3");
                System.Windows.Forms.DialogResult result = Gui.Wizard.MsgBoxExt.ShowMyMessagebox(this, message, _resourcemgr.GetString("Titolo"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // Invalid data shows a warning and keeps the user on the customer page.
                e.Page = wpCustomer;
            }

        }

        /// <summary>
        /// shows customer info
        /// </summary>
        private void showCustomerInfo()
        {

            String pathStr = Brandy.Instance().GetBrandPath(AbstractBrandyMgr.CSIDL_BRAND.CSIDL_BRAND_COMMONDATADIR_COMMONCONFIGXML);
            Log.writeLog("PATH CommonConfig:  " + pathStr);
            if (File.Exists(pathStr))
            {
                this.textBox1.Text = commonConfigXML.SelectSingleNode("//customerInfo//ragioneSociale").InnerText;
                this.textBox2.Text = commonConfigXML.SelectSingleNode("//customerInfo//indirizzo").InnerText;
                this.textBox3.Text = commonConfigXML.SelectSingleNode("//customerInfo//civico").InnerText;
                this.textBox4.Text = commonConfigXML.SelectSingleNode("//customerInfo//cap").InnerText;
                this.textBox5.Text = commonConfigXML.SelectSingleNode("//customerInfo//citta").InnerText;
                this.textBox6.Text = commonConfigXML.SelectSingleNode("//customerInfo//provincia").InnerText;
                this.cbxStati.SelectedItem = commonConfigXML.SelectSingleNode("//customerInfo//stato").InnerText;
                this.textBox8.Text = commonConfigXML.SelectSingleNode("//customerInfo//telefono").InnerText;
                this.textBox9.Text = commonConfigXML.SelectSingleNode("//customerInfo//cellulare").InnerText;
                this.textBox10.Text = commonConfigXML.SelectSingleNode("//customerInfo//fax").InnerText;
                this.textBox11.Text = commonConfigXML.SelectSingleNode("//customerInfo//email").InnerText;
                loadOperator();
            }
            else
            {
                Log.writeLog("lettura da CommonConfig fallita, file inesistente");
            }
        }

        private void wpCustomer_ShowFromBack(object sender, System.EventArgs e)
        {
            showCustomerInfo();
            this.wizard1.Focus();
        }


        private void wpCustomer_ShowFromNext(object sender, System.EventArgs e)
        {
            showCustomerInfo();
            // Each forward entry resets the preview panel to a fixed size and position.
            panelPreview.Size = new System.Drawing.Size(739, 225);
            panelPreview.Location = new System.Drawing.Point(13, 147);
            wizard1.btnNext.Focus();
        }

        private void wpCustomer_Leave(object sender, System.EventArgs e)
        {
            this.wizard1.setfocusNEXT();
        }

        private void textBox11_Leave(object sender, System.EventArgs e)
        {
            this.wizard1.setfocusNEXT();
        }


        private bool CustomerInfoValidation()
        {
            // LCID 1040 is Italian (Italy). Under that UI culture, textBox6, which holds the
            // province, is also required. In every culture, phone, mobile, fax and email are
            // optional, and a state must be selected.
            if (System.Threading.Thread.CurrentThread.CurrentUICulture.LCID == 1040)
            {
                if ((textBox1.Text != null) &&
                           (textBox1.Text != "") &&
                          (textBox2.Text != null) &&
                          (textBox2.Text != "") &&
                          (textBox3.Text != null) &&
                          (textBox3.Text != "") &&
                          (textBox4.Text != null) &&
                          (textBox4.Text != "") &&
                          (textBox5.Text != null) &&
                          (textBox5.Text != "") &&
                          (textBox6.Text != null) &&
                          (textBox6.Text != "") &&
                          (cbxStati.SelectedItem != null))
                    return true;
                else
                    return false;
            }
            else
            {
                if ((textBox1.Text != null) &&
                           (textBox1.Text != "") &&
                          (textBox2.Text != null) &&
                          (textBox2.Text != "") &&
                          (textBox3.Text != null) &&
                          (textBox3.Text != "") &&
                          (textBox4.Text != null) &&
                          (textBox4.Text != "") &&
                          (textBox5.Text != null) &&
                          (textBox5.Text != "") &&
                          (cbxStati.SelectedItem != null))
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Rebuilds the operator list from commonConfigXML, falling back to the branding file's
        /// users when it has none. The user marked selected="true" becomes the shown text, and if
        /// several are marked, the last one wins. A user without a "selected" attribute throws
        /// here.
        /// </summary>
        public void loadOperator()
        {
            cbxOperatore.Items.Clear();
            string path = "//users/user";
            XmlNodeList nl = commonConfigXML.SelectNodes(path);
            if (nl.Count == 0)
                nl = commonConfigXML_common.SelectNodes(path);
            foreach (XmlNode data in nl)
            {
                cbxOperatore.Items.Add(data.InnerText);
                if (data.Attributes["selected"].Value == "true")
                    cbxOperatore.Text = data.InnerText;
            }
        }

        /// <summary>
        /// Appends the friendly name of each geo location to the state list without clearing it
        /// first, so a second call adds the names again.
        /// </summary>
        private void loadState_new()
        {
            GeoLocationHelper geoHelper = new GeoLocationHelper();
            List<GeoLocation> states = (List<GeoLocation>)geoHelper.GetGeoLocations();
            foreach (GeoLocation state in states)
            {
                cbxStati.Items.Add(state.FriendlyName);
            }
        }

        /// <summary>
        /// Builds the location list again on each call and returns the ISO2 code of the first
        /// location whose friendly name matches. A name that matches nothing, such as one typed by
        /// hand, gives "GB".
        /// </summary>
        public string getStateCode_new(string friendlyName)
        {
            GeoLocationHelper geoHelper = new GeoLocationHelper();
            List<GeoLocation> states = (List<GeoLocation>)geoHelper.GetGeoLocations();

            foreach (GeoLocation state in states)
            {
                if (state.FriendlyName == friendlyName)
                    return state.ISO2;
            }

            return "GB";
        }
        #endregion

    }
}
