/*
 * Fills the text of a wizard form's pages, headers and buttons from a resource manager. For a
 * fixed set of right-to-left language codes, it also replaces the font of the wizard control and
 * all its nested controls with a larger Tahoma. The constructor stores the form and resource
 * manager and decides once, from the language code, whether that right-to-left branch applies.
 * loadRes is the entry point: it runs the per-page loaders in a fixed order, then resizes fonts,
 * then writes the common title to the page headers, all inside one error handler that shows a
 * message box. Each page loader writes straight into the form's controls, and
 * loadRes_ButtonShowAllInstrument is called on its own for a button the caller supplies.
 */
using System;
using System.Drawing;
using System.Resources;
using System.Reflection;

using System.Text;
using System.Windows.Forms;

using System.Threading;
using System.Globalization;
using Gui.Wizard;

namespace PrineVio
{
    /// <summary>
    /// Holds no text of its own: each loader fetches its string by key from res when it runs, so
    /// the displayed text depends on the resources and culture in force at the moment loadRes is
    /// called.
    /// </summary>
    public class LangManager
    {
        /// <summary>
        /// Source of every string this class writes. GetString returns null for an absent key, so a
        /// prefixed label then shows only its prefix, while the upper-casing in loadRes_wizard
        /// throws instead.
        /// </summary>
        ResourceManager res;
        /// <summary>
        /// The form whose controls are written directly; this class relies on it exposing each
        /// named header, label, checkbox and button, plus setBtn, _resourcemgr and wizard1.
        /// </summary>
        WizardForm parent;
        /// <summary>
        /// Set once in the constructor and read only by IncreaseFont.
        /// </summary>
        bool RTLculture;
        /// <summary>
        /// Used only for the right-to-left test; the strings themselves are looked up through res,
        /// whose GetString(key) follows the thread's current UI culture rather than this code.
        /// </summary>
        string codLang = "";

        /// <summary>
        /// Loads no text itself; loadRes has to be called afterwards, once the form's controls
        /// exist.
        /// </summary>
        public LangManager(WizardForm parent, ResourceManager res, string codLang)
        {
            this.parent = parent;
            this.res = res;
            // Replaces the form's own resource manager with one built from the "PrineVio.Wizard"
            // resources in this assembly. It is separate from the res passed in, which is the one
            // every loadRes_ method reads from.
            this.parent._resourcemgr= new System.Resources.ResourceManager("PrineVio.Wizard", System.Reflection.Assembly.GetExecutingAssembly());
           
            this.codLang = codLang;
            // The match is exact and case-sensitive against this list: "ar-SA" or "he" sets the
            // flag, while "AR-SA", "ar_SA" or an unlisted tag leaves it false, and a null code is
            // simply unequal to every entry.
            if (this.codLang == "ar" || this.codLang == "ar-DZ" || this.codLang == "ar-BH" || this.codLang == "ar-EG" || this.codLang == "ar-IQ" || this.codLang == "ar-JO" || this.codLang == "ar-KW" || this.codLang == "ar-LB" || this.codLang == "ar-LY" || this.codLang == "ar-MA" || this.codLang == "ar-OM" || this.codLang == "ar-QA" || this.codLang == "ar-SA" || this.codLang == "ar-SY" || this.codLang == "ar-TN" || this.codLang == "ar-AE" || this.codLang == "ar-YE" || this.codLang == "fa" || this.codLang == "fa-IR" || this.codLang == "he" || this.codLang == "he-IL" || this.codLang == "ur" || this.codLang == "ur-PK")
            {
                RTLculture = true;
            }
            else
            {
                RTLculture = false;
            }
        }
        public void loadRes()
        {
            // One handler covers the whole sequence, so the first exception stops every later
            // step. The remaining pages keep their designer text, neither the font change nor the
            // header titles run, and the user only sees the message box.
            try
            {
                
                // Each page loader writes its own controls, so their relative order does not
                // matter; what matters is that all of them run before IncreaseFont and
                // LoadTitleHeader.
                loadRes_wizard();

                loadRes_wpWelcome();

                loadRes_wpCustomer();
                loadRes_wpUSERPROD();

                loadRes_wpAUTODIAGNOSIS_1();
                loadRes_wpAUTODIAGNOSIS_2();
                loadRes_wpAUTODIAGNOSIS_3();

                loadRes_wpOscillo1();
                loadRes_wpOscillo2();
                loadRes_wpOscillo3();

                loadRes_wpSignal1();
                loadRes_wpSignal2();
                loadRes_wpSignal3();

                loadRes_wpMISURE1();
                loadRes_wpMISURE2();
                loadRes_wpMISURE3();

                loadRes_wpGAS1();
                loadRes_wpGAS2();
                loadRes_wpGAS3();

                loadRes_wpBATT_1();
                loadRes_wpBATT_2();
                loadRes_wpBATT_3();

                loadRes_wpTNET1();
                loadRes_wpTNET2();
                loadRes_wpTNET3();

                loadRes_wpRC3_1();
                loadRes_wpRC3_2();
                loadRes_wpRC3_3();

                loadRes_wpTpms1();
                loadRes_wpTpms2();
                loadRes_wpTpms3();

                loadRes_wpCOM();

                loadRes_wpSTART();
                loadRes_wpEND();
                loadRes_wpFine();

                // Fonts are resized after all text is in place. Each call adds 2 points, so
                // running loadRes twice for a right-to-left code leaves text 4 points above the
                // designer size.
                IncreaseFont(parent.wizard1);
                // Runs last, so it rewrites the Titolo header each loader already set with the
                // same string, and it is the only place header19, headerSTART and headerEND get a
                // title.
                LoadTitleHeader();
            }
            catch (Exception e)
            {
                // The exception is reported and swallowed here, so the caller of loadRes cannot
                // tell that loading stopped part way.
                MsgBoxExt.ShowMyMessagebox("Error in Load Resources: " + e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Recursive walk over ctrl and every descendant in its Controls tree; for codes outside
        /// the right-to-left list it returns at once and every font stays as the designer set it.
        /// </summary>
        private void IncreaseFont(Control ctrl)
        {
            if (RTLculture == true)
            {

                // Captured before the children are visited. Example: for a 9 pt panel, an
                // inheriting child still reads 9 pt and becomes 11 pt Tahoma, then the panel
                // becomes 11 pt; had the panel changed first, that child would read 11 and end at
                // 13.
                float fontSize = ctrl.Font.SizeInPoints;
                byte ARABIC_CHARSET = 178;
                // Children go first, while those that inherit still read this control's own size.
                foreach (Control c in ctrl.Controls)
                {
                    IncreaseFont(c);
                }
                // The style is forced to Regular and the family to Tahoma, so any bold or italic
                // and the designer's face are dropped. The last argument passes ARABIC_CHARSET as
                // the GDI character set for every right-to-left code in the list, the Hebrew,
                // Persian and Urdu ones included.
                ctrl.Font = new System.Drawing.Font("Tahoma", fontSize + 2f, FontStyle.Regular, GraphicsUnit.Point, ARABIC_CHARSET); 
            }
        }
        public void loadRes_wizard()
        {
             // Captions are upper-cased with the current UI culture, so casing follows that
             // culture's rules, as with the Turkish dotted capital I. A missing key here makes
             // ToUpper throw and aborts the rest of loadRes.
             parent.setBtn(res.GetString("wizardBTN_back").ToUpper(System.Globalization.CultureInfo.CurrentUICulture), res.GetString("wizardBTN_next").ToUpper(System.Globalization.CultureInfo.CurrentUICulture), res.GetString("wizardBTN_cancel").ToUpper(System.Globalization.CultureInfo.CurrentUICulture));
        }
        public void loadRes_wpWelcome()
        {
            
             //START
            parent.header21.Title = res.GetString("Titolo");
            // A leading space is added to the quick menu title and to each checkbox caption below,
            // while the three buttons get their text unchanged.
            parent.infoContainerQuickMenu.lblTitle.Text = " " + res.GetString("wpWelcome_Titolo");
            parent.cbxA.Text = " " + res.GetString("wpInizio_Label_nome_AUTODIA");
            parent.cbxG.Text = " " + res.GetString("wpInizio_Label_nome_GAS");
            parent.cbxOscilloscopio.Text = " " + res.GetString("wpInizio_Label_nome_OSCILLO");
            parent.cbxSignal.Text = " " + res.GetString("wpInizio_Label_nome_SIGNAL");
            parent.cbxM.Text = " " + res.GetString("wpInizio_Label_nome_MISURE");
            parent.cbxOscilloscopio.Text = " " + res.GetString("wpInizio_Label_nome_OSCILLO");
            parent.cbxAvviamentoRicarica.Text = " " + res.GetString("wpInizio_Label_nome_BATT");
            parent.cbxT.Text = " " + res.GetString("wpInizio_Label_nome_TNET");
            parent.cbxRC3.Text = " " + res.GetString("wpInizio_Label_nome_CONTAGIRI");
            parent.cbxTpms.Text = " " + res.GetString("wpInizio_Label_nome_TPMS");
            parent.btn_attivaquickmenu.Text = res.GetString("wpWelcome_Button_Quick_Menu");
            parent.btn_configura.Text = res.GetString("wpWelcome_Button_Configura");
            parent.btn_cancellaConfigurazioni.Text = res.GetString("wpWelcome_Button_CancellaConfigurazione");
        }
        public void loadRes_wpWizard_manual()
        {}
        public void loadRes_wpCustomer()
        {
             // CUSTOMER INFORMATION
            parent.header2.Title = res.GetString("Titolo");
            parent.lbl_titoloCustomerInfo.Text = res.GetString("wpCustomer_Label_Titolo");
            parent.lbl_descrizioneCustomerInfo.Text = res.GetString("wpCustomer_Label_Sottotitolo");
            // An asterisk is prefixed to the company name, address, street number, city, postal
            // code and country labels, and a space to phone, fax, email, mobile and logo. The
            // operator label and both buttons get no prefix.
            parent.tLabel_ragionesociale.Text = "*"+ res.GetString("wpCustomer_Label_Ragione_Sociale");
            parent.tLabel_indirizzo.Text = "*"+ res.GetString("wpCustomer_Label_Indirizzo");
            parent.tLabel_Civico.Text = "*"+ res.GetString("wpCustomer_Label_Civico");
            parent.tLabel_citta.Text = "*" + res.GetString("wpCustomer_Label_Citta");
            // The test reads the thread's UI culture, not codLang, so the province label gets its
            // asterisk only when the thread itself runs under that LCID.
            if (Thread.CurrentThread.CurrentUICulture.LCID == 1040) // italiano
                parent.tLabel_provincia.Text = "*" + res.GetString("wpCustomer_Label_Provincia");
            else
                parent.tLabel_provincia.Text = res.GetString("wpCustomer_Label_Provincia");
            parent.tLabel_telefono.Text =" " + res.GetString("wpCustomer_Label_Telefono");
            parent.tLabel_fax.Text = " " + res.GetString("wpCustomer_Label_Fax");
            parent.tLabel_email.Text = " " + res.GetString("wpCustomer_Label_Email");
            parent.tLabel_cap.Text = "*" + res.GetString("wpCustomer_Label_CAP");
            parent.tLabel_stato.Text = "*" + res.GetString("wpCustomer_Label_Stato");
            parent.tLabel_cellulare.Text = " " + res.GetString("wpCustomer_Label_Cellulare");
            parent.tLabel_logo.Text = " " + res.GetString("wpCustomer_Label_Logo");
            parent.bt_preview.Text = res.GetString("wpCustomer_Label_Preview");
            parent.bt_resetLogo.Text = res.GetString("wpCustomer_Label_Reset");
            parent.tLabel_operatore.Text = res.GetString("wpCustomer_Label_Operatore");
            
        }
        public void loadRes_wpUSERPROD()
        {
             parent.header4.Title = res.GetString("Titolo");
            // SELEZIONA STRUMENTI CLIENTE
            parent.lbl_titoloUserprod.Text = res.GetString("wpStrumentiCliente_Titolo");
            parent.lbl_decrizioneUserprod.Text = res.GetString("wpStrumentiCliente_Sottotitolo");
        }
         public void loadRes_wpAUTODIAGNOSIS_1()
        {
            // Every instrument group has three pages, each with its own header, title label and
            // description label. The first page of each group takes its description from the
            // shared wpOscillo1_Label_Sottotitolo key, so editing that one resource changes all of
            // them.
            parent.header5.Title = res.GetString("Titolo");
            parent.lbl_titoloAutodiagnosiS_1.Text = res.GetString("wpAutodia1_Label_Titolo");
            parent.lbl_descrizioneAutodiagnosiS_1.Text = res.GetString("wpOscillo1_Label_Sottotitolo");
        }
        public void loadRes_wpAUTODIAGNOSIS_2()
        {
            parent.header6.Title = res.GetString("Titolo");
            parent.lbl_titoloAutodiagnosiS_2.Text = res.GetString("wpAutodia2_Label_Titolo");
            parent.lbl_descrizioneAutodiagnosiS_2.Text = res.GetString("wpAutodia2_Label_Sottotitolo");
        }
         public void loadRes_wpAUTODIAGNOSIS_3()
        {
            parent.header7.Title = res.GetString("Titolo");
            parent.lbl_titoloAutodiagnosiS_3.Text = res.GetString("wpAutodia3_Label_Titolo");
            parent.lbl_descrizioneAutodiagnosiS_3.Text = res.GetString("wpAutodia3_Label_Sottotitolo");
        }
        public void loadRes_wpMISURE1()
        {
            parent.header8.Title = res.GetString("Titolo");
            // The first page's title reuses the welcome checkbox key without the leading space;
            // Oscillo1, Signal1 and Tpms1 do the same with their own wpInizio keys.
            parent.lbl_titoloMisure1.Text = res.GetString("wpInizio_Label_nome_MISURE");
            parent.lbl_descrizioneMisure1.Text = res.GetString("wpOscillo1_Label_Sottotitolo");
        }
        public void loadRes_wpMISURE2()
        {
            parent.header9.Title = res.GetString("Titolo");
            parent.lbl_titoloMisure2.Text = res.GetString("wpMisure2_Label_Titolo");
            parent.lbl_descrizioneMisure2.Text = res.GetString("wpMisure2_Label_Sottotitolo");
        }
        public void loadRes_wpMISURE3()
        {
            parent.header10.Title = res.GetString("Titolo");
            // The third measures page writes to the controls numbered 4 and reads the wpMisure4
            // keys; the third oscilloscope page does the same with its _4 controls and wpOscillo4
            // title.
            parent.lbl_titoloMisure4.Text = res.GetString("wpMisure4_Label_Titolo");
            parent.lbl_descrizioneMisure4.Text = res.GetString("wpMisure4_Label_Sottotitolo");
        }
        public void loadRes_wpOscillo1()
        {
            parent.header25.Title = res.GetString("Titolo");
            parent.lbl_titoloOscilloS_1.Text = res.GetString("wpInizio_Label_nome_OSCILLO");
            parent.lbl_descrizioneOscilloS_1.Text = res.GetString("wpOscillo1_Label_Sottotitolo");
        }
        public void loadRes_wpOscillo2()
        {
            parent.header24.Title = res.GetString("Titolo");
            parent.lbl_titoloOscilloS_2.Text = res.GetString("wpOscillo2_Label_Titolo");
            parent.lbl_descrizioneOscilloS_2.Text = res.GetString("wpOscillo2_Label_Sottotitolo");
        }
        public void loadRes_wpOscillo3()
        {
            parent.header26.Title = res.GetString("Titolo");
            parent.lbl_titoloOscilloS_4.Text = res.GetString("wpOscillo4_Label_Titolo");
            // Description shared with the third autodiagnosis and signal pages through
            // wpAutodia3_Label_Sottotitolo.
            parent.lbl_descrizioneOscilloS_4.Text = res.GetString("wpAutodia3_Label_Sottotitolo");
        }

        public void loadRes_wpTpms1()
        {
            parent.header28.Title = res.GetString("Titolo");
            parent.lbl_titoloTpmsS_1.Text = res.GetString("wpInizio_Label_nome_TPMS");
            parent.lbl_sottotitoloTpmsS_1.Text = res.GetString("wpOscillo1_Label_Sottotitolo");
        }
        public void loadRes_wpTpms2()
        {
            parent.header29.Title = res.GetString("Titolo");
            // The title label is cleared rather than read from a key, so this page shows only its
            // description.
            parent.lbl_titoloTpmsS_2.Text = "";
            parent.lbl_sottotitoloTpmsS_2.Text = res.GetString("wpTpms2_Label_Sottotitolo");
        }
        public void loadRes_wpTpms3()
        {
            parent.header30.Title = res.GetString("Titolo");
            parent.lbl_titoloTpmsS_3.Text = res.GetString("wpTpms3_Label_Titolo");
            // Description shared with the third measures page through wpMisure4_Label_Sottotitolo.
            parent.lbl_sottotitoloTpmsS_3.Text = res.GetString("wpMisure4_Label_Sottotitolo");
        }

        public void loadRes_wpSignal1()
        {
            parent.header18.Title = res.GetString("Titolo");
            parent.lbl_titoloSignal1.Text = res.GetString("wpInizio_Label_nome_SIGNAL");
            parent.lbl_descrizioneSignal1.Text = res.GetString("wpOscillo1_Label_Sottotitolo");
        }
        public void loadRes_wpSignal2()
        {
            parent.header23.Title = res.GetString("Titolo");
            parent.lbl_titoloSignal2.Text = res.GetString("wpSignal2_Label_Titolo");
            parent.lbl_descrizioneSignal2.Text = res.GetString("wpSignal2_Label_Sottotitolo");
        }
        public void loadRes_wpSignal3()
        {
            parent.header27.Title = res.GetString("Titolo");
            parent.lbl_titoloSignal3.Text = res.GetString("wpSignal3_Label_Titolo");
            parent.lbl_descrizioneSignal3.Text = res.GetString("wpAutodia3_Label_Sottotitolo");
        }

        public void loadRes_wpGAS1()
        {
            parent.header11.Title = res.GetString("Titolo");
            parent.lbl_titoloGas1.Text = res.GetString("wpGas1_Label_Titolo");
            parent.lbl_descrizioneGas1.Text = res.GetString("wpOscillo1_Label_Sottotitolo");
        }
        public void loadRes_wpGAS2()
        {
            parent.header12.Title = res.GetString("Titolo");
            parent.lbl_titoloGas2.Text = res.GetString("wpGas2_Label_Titolo");
            parent.lbl_descrizioneGas2.Text = res.GetString("wpGas2_Label_Sottotitolo");
        }
        public void loadRes_wpGAS3()
        {
            parent.header13.Title = res.GetString("Titolo");
            parent.lbl_titoloGas3.Text = res.GetString("wpGas3_Label_Titolo");
            parent.lbl_descrizioneGas3.Text = res.GetString("wpGas3_Label_Sottotitolo");
        }

        public void loadRes_wpBATT_1()
        {
            parent.header14.Title = res.GetString("Titolo");
            parent.lbl_titoloBatt1.Text = res.GetString("wpBatt1_Label_Titolo");
            parent.lbl_descrizioneBatt1.Text = res.GetString("wpOscillo1_Label_Sottotitolo");
        }
        public void loadRes_wpBATT_2()
        {
            parent.header15.Title = res.GetString("Titolo");
            // All three battery pages show the wpBatt1_Label_Titolo title and differ only in
            // description; the TNET and RC3 groups follow the same pattern with their own title
            // keys.
            parent.lbl_titoloBatt2.Text = res.GetString("wpBatt1_Label_Titolo");
            parent.lbl_descrizioneBatt2.Text = res.GetString("wpBatt2_Label_Sottotitolo");
        }
        public void loadRes_wpBATT_3()
        {
            // The third battery page uses header3, and the TNET pages use header1, header16 and
            // header20, so header numbers do not follow page order and the pairing has to be read
            // from these loaders.
            parent.header3.Title = res.GetString("Titolo");
            parent.lbl_titoloBatt3.Text = res.GetString("wpBatt1_Label_Titolo");
            parent.lbl_descrizioneBatt3.Text = res.GetString("wpBatt3_Label_Sottotitolo");
        }

        public void loadRes_wpTNET1()
        {
            parent.header1.Title = res.GetString("Titolo");
            parent.lbl_titoloTnet1.Text = res.GetString("wpTnet1_Label_Titolo");
            parent.lbl_descrizioneTnet1.Text = res.GetString("wpOscillo1_Label_Sottotitolo");
        }
        public void loadRes_wpTNET2()
        {
            parent.header16.Title = res.GetString("Titolo");
            parent.lbl_titoloTnet2.Text = res.GetString("wpTnet1_Label_Titolo");
            parent.lbl_descrizioneTnet2.Text = res.GetString("wpTnet2_Label_Sottotitolo");
        }
        public void loadRes_wpTNET3()
        {
            parent.header20.Title = res.GetString("Titolo");
            parent.lbl_titoloTnet3.Text = res.GetString("wpTnet1_Label_Titolo");
            parent.lbl_descrizioneTnet3.Text = res.GetString("wpTnet3_Label_Sottotitolo");
        }

        public void loadRes_wpRC3_1()
        {
            parent.headerRC3_1.Title = res.GetString("Titolo");
            parent.lbl_titoloRc3_1.Text = res.GetString("wpRC3_Label_Titolo");
            parent.lbl_descrizioneRc3_1.Text = res.GetString("wpOscillo1_Label_Sottotitolo");
        }
        public void loadRes_wpRC3_2()
        {
            parent.headerRC3_2.Title = res.GetString("Titolo");
            parent.lbl_titoloRc3_2.Text = res.GetString("wpRC3_Label_Titolo");
            parent.lbl_descrizioneRc3_2.Text = res.GetString("wpRC3_2_Label_Sottotitolo");
        }
        public void loadRes_wpRC3_3()
        {
            parent.headerRC3_3.Title = res.GetString("Titolo");
            parent.lbl_titoloRc3_3.Text = res.GetString("wpRC3_Label_Titolo");
            parent.lbl_descrizioneRc3_3.Text = res.GetString("wpRC3_3_Label_Sottotitolo");
        }
        public void loadRes_wpCOM()
        {
            parent.header17.Title = res.GetString("Titolo");
            parent.lbl_titoloCom.Text = res.GetString("wpCOM_Titolo");
            parent.lb_descrizioneCOM.Text = res.GetString("wpCOM_Label_Combo");
            parent.buttonCercaCOM.Text = res.GetString("wpCOM_Btn_Cerca");
        }
        public void loadRes_wpSTART()
        {
            // The start and end pages get no header assignment here; headerSTART and headerEND
            // receive their title only in LoadTitleHeader, which loadRes runs after these.
            parent.tLabel_wpstart1.Text = res.GetString("wpInizio_Label_Iniziale");
            parent.tLabel_wpstart3.Text = res.GetString("wpInizio_Label_info1");
            parent.tLabel_wpstart4.Text = res.GetString("wpInizio_Label_info2");
        }
        public void loadRes_wpEND()
        {
            parent.tLabel_wpend1.Text = res.GetString("wpEnd_info1");
            parent.tLabel_wpend2.Text = res.GetString("wpEnd_info2");
        }
        public void loadRes_wpFine()
        {
            parent.header22.Title = res.GetString("Titolo");
            // The final page's title goes to infoContainer3.PageTitle instead of a label, unlike
            // the other pages.
            parent.infoContainer3.PageTitle = res.GetString("wpFine_Titolo");
            parent.lbl_descrizione.Text = res.GetString("wpFine_info2");
            parent.checkBox4.Text = res.GetString("wpFine_checkbx_report");
            

        }


        /// <summary>
        /// Reads Titolo once and writes it to 32 headers. header28 to header30, used by the TPMS
        /// pages, are not in this list and keep the value their own loaders set.
        /// </summary>
        private void LoadTitleHeader()
        {
            string strTitolo = res.GetString("Titolo");

            parent.header1.Title = strTitolo;
            parent.header2.Title = strTitolo;
            parent.header3.Title = strTitolo;
            parent.header4.Title = strTitolo;
            parent.header5.Title = strTitolo;
            parent.header6.Title = strTitolo;
            parent.header7.Title = strTitolo;
            parent.header8.Title = strTitolo;
            parent.header9.Title = strTitolo;
            parent.header10.Title = strTitolo;
            parent.header11.Title = strTitolo;
            parent.header12.Title = strTitolo;
            parent.header13.Title = strTitolo;
            parent.header14.Title = strTitolo;
            parent.header15.Title = strTitolo;
            parent.header16.Title = strTitolo;
            parent.header17.Title = strTitolo;
            parent.header18.Title = strTitolo;
            parent.header19.Title = strTitolo;
            parent.header20.Title = strTitolo;
            parent.header21.Title = strTitolo;
            parent.header22.Title = strTitolo;
            parent.header23.Title = strTitolo;
            parent.header24.Title = strTitolo;
            parent.header25.Title = strTitolo;
            parent.header26.Title = strTitolo;
            parent.header27.Title = strTitolo;

            parent.headerRC3_1.Title = strTitolo;
            parent.headerRC3_2.Title = strTitolo;
            parent.headerRC3_3.Title = strTitolo;

            parent.headerSTART.Title = strTitolo;
            parent.headerEND.Title = strTitolo;
        }

        /// <summary>
        /// Not called from loadRes: the caller passes the button, and this only stores the two
        /// captions in its strShowOther and strReturn fields, leaving to ShowOtherButton when each
        /// is displayed.
        /// </summary>
        public void loadRes_ButtonShowAllInstrument(ShowOtherButton btShowAll)
        {
            btShowAll.strShowOther = res.GetString("wpUserProd_Label_ShowAll");
            btShowAll.strReturn = res.GetString("wpUserProd_Label_Hide");
        }
    }
}
