/*
 * Modal dialog that lists the serial devices found by DeviceInfo in a drop-down and writes the
 * chosen port into the parent wizard's configuration XML. The constructor fills the list,
 * localizes the labels through the parent's resource manager and subscribes to display changes,
 * which keep the form centred until Dispose unsubscribes. On OK, saveAndExit warns when the device
 * name mentions neither "bluetooth" nor "bt", asks for confirmation, takes the text inside the
 * last pair of parentheses and stores it in the "com" attribute of the node at xpath. Both buttons
 * record on the parent whether manual setup was cancelled, and the combo box items are owner-drawn
 * with theme colors.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using PrineVio.Tools;
using Gui.Wizard;
using Microsoft.Win32;

namespace PrineVio
{
    public class BTManuale : System.Windows.Forms.Form
    {
        private Label label1;
        /// <summary>
        /// Filled in the constructor with the ToString text of each detected serial device;
        /// saveAndExit later reads the port out of the selected entry's text, so the entries must
        /// keep that text form.
        /// </summary>
        public ComboBox comboBoxCOM;
        private Button buttonOK;
        private Button buttonANNULLA;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// XPath into the parent's configurationWizardXML; the node it selects must carry a "com"
        /// attribute, or the write in saveAndExit throws and the error is shown in a message box.
        /// </summary>
        private String xpath = null;
        private String comType = null;
        /// <summary>
        /// Set to true only after the port has been written and saveCfgWizardXML has run; it stays
        /// false on cancel, on a No answer and on any failure.
        /// </summary>
        public bool saved = false;
        private Panel panel1;
        private Panel panel2;
        private Panel panel3;
        private Label lbl_titolo;
        /// <summary>
        /// Source of the localized strings, the configuration XML, the save call, the cancel flag
        /// and currentLogo, so the constructor needs a non-null wizard before it can build the
        /// form.
        /// </summary>
        private WizardForm parentWF = null;

        public BTManuale(WizardForm parentWF, String xpath, String comType)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            this.xpath = xpath;
            this.comType = comType;
            this.parentWF = parentWF;

            // The handler recentres the form whenever the screen resolution changes; Dispose
            // removes this subscription.
            SystemEvents.DisplaySettingsChanged += new EventHandler(displaySettingsChanged);

            // All visible texts come from the parent's resource manager, so they override whatever
            // InitializeComponent applied from the form's own resources.
            this.lbl_titolo.Text = this.parentWF._resourcemgr.GetString("IDS_SELEZIONE_PORTA_COM");

            //setto le immagini dei bottoni
            this.buttonANNULLA.Image = Image.FromFile(Theme.Instance().GetPathImage("Chiudi", 32, FLAG_IMAGE.A));
            this.buttonANNULLA.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.buttonANNULLA.Text = this.parentWF._resourcemgr.GetString("wizardBTN_cancel");

            this.buttonOK.Image = Image.FromFile(Theme.Instance().GetPathImage("Conferma", 32, FLAG_IMAGE.A));
            this.buttonOK.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.buttonOK.Text = this.parentWF._resourcemgr.GetString("IDS_BTN_OK");

            this.label1.Text = this.parentWF._resourcemgr.GetString("wpCOM_Label_Combo");

            // The combo box shows only devices found at construction time; a port that appears
            // while the dialog is open is not added.
            DeviceInfo di = new DeviceInfo();
            System.Collections.ArrayList dev = di.getAllSerialDevice();
            // Clearing first leaves the list empty, with no selection, when no devices are found,
            // so OK then shows the msgBox_message9 warning.
            comboBoxCOM.Items.Clear();
            comboBoxCOM.Text = "";

            //DEVICE RICONOSCIUTI
            foreach (Object o in dev)
            {
                comboBoxCOM.Items.Add(o.ToString());

            } //fine while


            // Theme colors are applied last so they replace the fixed colors set by
            // InitializeComponent.
            setGraphicBTManuale();
        }

        /********************************************** DISPLAY SETTINGS CHANGED *********************************************/
        private void displaySettingsChanged(object sender, EventArgs e)
        {
            // The form is centred on the primary screen even if it is shown on another monitor.
            int NOMINAL_SCREEN_HEIGHT = Screen.PrimaryScreen.Bounds.Height;
            int NOMINAL_SCREEN_WIDTH = Screen.PrimaryScreen.Bounds.Width;

            // Integer division centres the form, e.g. a 1920x1080 screen and a 400x300 form give X
            // = 760 and Y = 390.
            int X = (NOMINAL_SCREEN_WIDTH - this.Width) / 2;
            int Y = (NOMINAL_SCREEN_HEIGHT - this.Height) / 2;

            Location = new Point(X, Y);
        }

        /***************************************** IMPOSTA TUTTI GLI ASPETTI GRAFICI DELLA FORM ******************************/
        private void setGraphicBTManuale()
        {
            // Any exception from Theme is swallowed, and colors already assigned before the
            // failing call remain, while the rest keep the designer values.
            try
            {
                this.BackColor = Theme.Instance().GetColor(LIST_COLOR.BTMANUAL_BKG);
                this.panel3.BackColor = Theme.Instance().GetColor(LIST_COLOR.BTMANUAL_PNLHEADER_BKG);
                this.panel2.BackColor = Theme.Instance().GetColor(LIST_COLOR.BTMANUAL_PNLPADDING_BKG);
                this.lbl_titolo.ForeColor = Theme.Instance().GetColor(LIST_COLOR.BTMANUAL_LBLTITLE_FORE);
                this.lbl_titolo.BackColor = Theme.Instance().GetColor(LIST_COLOR.BTMANUAL_LBLTITLE_BKG);

                this.buttonOK.BackColor = Theme.Instance().GetColor(LIST_COLOR.BTMANUAL_BUTTON_BKG);
                this.buttonOK.ForeColor = Theme.Instance().GetColor(LIST_COLOR.BTMANUAL_BUTTON_FORE);
                this.buttonANNULLA.BackColor = Theme.Instance().GetColor(LIST_COLOR.BTMANUAL_BUTTON_BKG);
                this.buttonANNULLA.ForeColor = Theme.Instance().GetColor(LIST_COLOR.BTMANUAL_BUTTON_FORE);

                this.label1.BackColor = Theme.Instance().GetColor(LIST_COLOR.BTMANUAL_LBLGENERIC_BKG);
                this.label1.ForeColor = Theme.Instance().GetColor(LIST_COLOR.BTMANUAL_LBLGENERIC_FORE);

                this.comboBoxCOM.BackColor = Theme.Instance().GetColor(LIST_COLOR.BTMANUAL_COMBOBOX_BKG);
                this.comboBoxCOM.ForeColor = Theme.Instance().GetColor(LIST_COLOR.BTMANUAL_COMBOBOX_FORE);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // SystemEvents raises a static event, so without this removal the form would stay
                // referenced after closing; a fresh delegate still removes the subscription
                // because delegates compare equal by target and method.
                SystemEvents.DisplaySettingsChanged -= new EventHandler(displaySettingsChanged);
                if (components != null)
                {
                    components.Dispose();
                }
            }

            // Base disposal runs whether or not disposing is true, as the Form pattern requires.
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BTManuale));
            this.label1 = new System.Windows.Forms.Label();
            this.comboBoxCOM = new System.Windows.Forms.ComboBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonANNULLA = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.lbl_titolo = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            this.panel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // comboBoxCOM
            // 
            this.comboBoxCOM.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.comboBoxCOM.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBoxCOM, "comboBoxCOM");
            this.comboBoxCOM.Name = "comboBoxCOM";
            this.comboBoxCOM.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.comboBoxCOM_DrawItem);
            // 
            // buttonOK
            // 
            this.buttonOK.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.ForeColor = System.Drawing.Color.White;
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = false;
            this.buttonOK.MouseLeave += new System.EventHandler(this.buttonOK_MouseLeave);
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            this.buttonOK.MouseEnter += new System.EventHandler(this.buttonOK_MouseEnter);
            // 
            // buttonANNULLA
            // 
            this.buttonANNULLA.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            resources.ApplyResources(this.buttonANNULLA, "buttonANNULLA");
            this.buttonANNULLA.ForeColor = System.Drawing.Color.White;
            this.buttonANNULLA.Name = "buttonANNULLA";
            this.buttonANNULLA.UseVisualStyleBackColor = false;
            this.buttonANNULLA.MouseLeave += new System.EventHandler(this.buttonANNULLA_MouseLeave);
            this.buttonANNULLA.Click += new System.EventHandler(this.buttonANNULLA_Click);
            this.buttonANNULLA.MouseEnter += new System.EventHandler(this.buttonANNULLA_MouseEnter);
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Controls.Add(this.buttonANNULLA);
            this.panel1.Controls.Add(this.buttonOK);
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Name = "panel1";
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.panel2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.panel3.Controls.Add(this.lbl_titolo);
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // lbl_titolo
            // 
            resources.ApplyResources(this.lbl_titolo, "lbl_titolo");
            this.lbl_titolo.ForeColor = System.Drawing.Color.White;
            this.lbl_titolo.Name = "lbl_titolo";
            // 
            // BTManuale
            // 
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(233)))), ((int)(((byte)(233)))));
            this.ControlBox = false;
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.comboBoxCOM);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BTManuale";
            this.TopMost = true;
            this.panel1.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// OK delegates all checks and the save to saveAndExit; the dialog closes only on a save or
        /// a No answer.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            saveAndExit();
        }

        /// <summary>
        /// Flow: no selection gives a warning; a name without "bluetooth" or "bt" first asks
        /// OK/Cancel; then a Yes/No confirm; Yes extracts the port and saves, No just closes.
        /// </summary>
        private void saveAndExit()
        {
            //verifica che l'utente ha selezionato una porta COM dalla combobox comboBoxCOM
            if (comboBoxCOM.SelectedItem != null)
            {
                // Any exception in the extraction, the XML write or the save is caught and its
                // full text is shown, leaving the form open and saved false.
                try
                {
                    // The matching below lowercases with the UI culture and uses LastIndexOf only
                    // as a contains test, so "bt" also matches inside longer words.
                    String deviceName = this.comboBoxCOM.SelectedItem.ToString();

                    //se il device selezionato non riguarda Bluetooth, avvisa l'utente
                    if (deviceName.ToLower(Thread.CurrentThread.CurrentUICulture).LastIndexOf("bluetooth") < 0 && deviceName.ToLower(Thread.CurrentThread.CurrentUICulture).LastIndexOf("bt") < 0)
                    {
                        // OK continues to the same save confirmation used for Bluetooth devices;
                        // Cancel returns at once and leaves the dialog open with the parent flag
                        // untouched.
                        DialogResult dr2 = MsgBoxExt.ShowMyMessagebox(this, parentWF._resourcemgr.GetString("IDS_ATTENZIONE_NO_BT"), parentWF._resourcemgr.GetString("Titolo"), MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);

                        if (dr2 != DialogResult.Cancel) // dr2==OK
                        {
                            DialogResult dr = MsgBoxExt.ShowMyMessagebox(this, parentWF._resourcemgr.GetString("IDS_SALVA"), parentWF._resourcemgr.GetString("Titolo"), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                            // A No answer closes the dialog without writing anything; saved stays
                            // false.
                            if (dr == DialogResult.Yes)
                            {
                                // A selected item is never null here, so this only catches an
                                // entry whose text is empty.
                                if (deviceName != "")
                                {
                                    //scrittura della porta COM scelta manualmente (comboBoxCOM.SelectedItem.ToString()) nel file xml relativo
                                    //per comodità, si setta un nuovo attributo "com", in "LocalizationDB" associato al BT(xpath) corretto
                                    //in "LocalizationDB" si scrive: com=" "
                                    //l'aggiornamento del tag xml di ciascun localizzatore è stata effettuato in parallelo a questo progetto per comodità.
                                    int startIndexCOMforBT = deviceName.LastIndexOf("(");
                                    // Example: for "BT Port (COM7)" the last "(" is at 8 and the
                                    // last ")" at 13, so the length is 13 - 8 - 1 = 4.
                                    int endIndexCOMforBT = deviceName.LastIndexOf(")");
                                    // Continuing the example, Substring(9, 4) returns "COM7", the
                                    // text strictly between the last pair of parentheses.
                                    int lengthCOMforBT = endIndexCOMforBT - startIndexCOMforBT - 1;

                                    //finalmente posso scrivere nel file xml la porta COM desiderata
                                    deviceName = this.comboBoxCOM.SelectedItem.ToString().Substring(startIndexCOMforBT + 1, lengthCOMforBT);

                                    Log.writeLog("scrive su xml -> " + deviceName);
                                    // Replaces the "com" attribute's text on the node at xpath in
                                    // the in-memory document; nothing reaches disk until the next
                                    // call.
                                    this.parentWF.configurationWizardXML.SelectSingleNode(this.xpath).Attributes["com"].InnerText = deviceName;
                                    // Persists the whole configuration document through the
                                    // parent, then saved is raised and the dialog closes.
                                    this.parentWF.saveCfgWizardXML();
                                    this.saved = true;

                                    Close();
                                    //---> END <--- scrittura della porta COM scelta manualmente nel file xml relativo
                                }
                                else
                                    MsgBoxExt.ShowMyMessagebox(this, this.parentWF._resourcemgr.GetString("msgBox_message9"), parentWF._resourcemgr.GetString("Titolo"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            } // fine if if YES
                            else
                            {
                                Close();
                            }
                        }
                        else
                            return;
                    }
                    else
                    {
                        // Bluetooth-looking names skip the warning and go straight to the Yes/No
                        // save question; the code from here on is the same as the non-Bluetooth
                        // branch.
                        DialogResult dr = MsgBoxExt.ShowMyMessagebox(this, parentWF._resourcemgr.GetString("IDS_SALVA"), parentWF._resourcemgr.GetString("Titolo"), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        if (dr == DialogResult.Yes)
                        {
                            if (deviceName != "")
                            {
                                //scrittura della porta COM scelta manualmente (comboBoxCOM.SelectedItem.ToString()) nel file xml relativo
                                //per comodità, si setta un nuovo attributo "com", in "LocalizationDB" associato al BT(xpath) corretto
                                //in "LocalizationDB" si scrive: com=" "
                                //l'aggiornamento del tag xml di ciascun localizzatore è stata effettuato in parallelo a questo progetto per comodità.
                                int startIndexCOMforBT = deviceName.LastIndexOf("(");
                                int endIndexCOMforBT = deviceName.LastIndexOf(")");
                                int lengthCOMforBT = endIndexCOMforBT - startIndexCOMforBT - 1;

                                //finalmente posso scrivere nel file xml la porta COM desiderata
                                deviceName = this.comboBoxCOM.SelectedItem.ToString().Substring(startIndexCOMforBT + 1, lengthCOMforBT);

                                Log.writeLog("scrive su xml -> " + deviceName);
                                this.parentWF.configurationWizardXML.SelectSingleNode(this.xpath).Attributes["com"].InnerText = deviceName;
                                this.parentWF.saveCfgWizardXML();
                                this.saved = true;

                                Close();
                                //---> END <--- scrittura della porta COM scelta manualmente nel file xml relativo
                            }
                            else
                                MsgBoxExt.ShowMyMessagebox(this, this.parentWF._resourcemgr.GetString("msgBox_message9"), parentWF._resourcemgr.GetString("Titolo"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        } // fine if if YES
                        else
                        {
                            Close();
                        }
                    }
                    // Reached after every outcome of the confirmations except the Cancel return
                    // and exceptions, so a No answer or an empty name also marks manual setup as
                    // not cancelled.
                    this.parentWF.IMPOSTAZIONE_MANUALE_COM_BT_ANNULLATA = false;
                }
                catch (Exception exc)
                {
                    // This overload gets no owner window, unlike the other message boxes in this
                    // form, and shows the whole exception text including the stack trace.
                    MsgBoxExt.ShowMyMessagebox(exc.ToString(), parentWF._resourcemgr.GetString("Titolo"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            } // FINE IF  if (comboBoxCOM.SelectedItem != null)
            else
                MsgBoxExt.ShowMyMessagebox(this, this.parentWF._resourcemgr.GetString("msgBox_message9"), parentWF._resourcemgr.GetString("Titolo"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }


        /// <summary>
        /// Cancel sets the parent's cancel flag before closing, which OK leaves false, so the
        /// wizard can tell the two exits apart.
        /// </summary>
        private void buttonANNULLA_Click(object sender, EventArgs e)
        {
            this.parentWF.IMPOSTAZIONE_MANUALE_COM_BT_ANNULLATA = true;
            Close();
        }

        private void buttonANNULLA_MouseEnter(object sender, EventArgs e)
        {
            // Hover colors come from the wizard's button theme entries, not the BTMANUAL ones used
            // at setup, so the first hover may change the look set by setGraphicBTManuale.
            if (!this.DesignMode)
            {
                //colore quando passo sopra
                Button b = (Button)sender;
                // Same hover colors as buttonOK_MouseEnter; the sender cast assumes the handler is
                // attached only to buttons.
                b.ForeColor = Theme.Instance().GetColor(LIST_COLOR.WIZ_PNLBUTTON_BTCLICK_FORE);
                b.BackColor = Theme.Instance().GetColor(LIST_COLOR.WIZ_PNLBUTTON_BTCLICK_BKG);
            }
            else
            { //quando trascino un bottone in proggettazione
                Button b = (Button)sender;
                b.ForeColor = System.Drawing.Color.Red;
            }
        }

        private void buttonANNULLA_MouseLeave(object sender, EventArgs e)
        {
            if (!this.DesignMode)
            {
                //evento mouse_leave
                Button b = (Button)sender;
                // Restores the wizard's normal button colors rather than the BTMANUAL_BUTTON
                // colors applied in setGraphicBTManuale.
                b.ForeColor = Theme.Instance().GetColor(LIST_COLOR.WIZ_PNLBUTTON_BT_FORE);
                b.BackColor = Theme.Instance().GetColor(LIST_COLOR.WIZ_PNLBUTTON_BT_BKG);
            }
            else
            { //quando trascino un bottone in proggettazione
                Button b = (Button)sender;
                b.ForeColor = System.Drawing.Color.White;
            }
        }

        private void buttonOK_MouseEnter(object sender, EventArgs e)
        {
            // Same logic as the Cancel button's hover handler, with red text at design time.
            if (!this.DesignMode)
            {
                //colore quando passo sopra
                Button b = (Button)sender;
                b.ForeColor = Theme.Instance().GetColor(LIST_COLOR.WIZ_PNLBUTTON_BTCLICK_FORE);
                b.BackColor = Theme.Instance().GetColor(LIST_COLOR.WIZ_PNLBUTTON_BTCLICK_BKG);
            }
            else
            { //quando trascino un bottone in proggettazione
                Button b = (Button)sender;
                b.ForeColor = System.Drawing.Color.Red;
            }
        }

        private void buttonOK_MouseLeave(object sender, EventArgs e)
        {
            if (!this.DesignMode)
            {
                //evento mouse_leave
                Button b = (Button)sender;
                // Mouse leave resets the OK button to the wizard's normal button colors, with
                // white text at design time.
                b.ForeColor = Theme.Instance().GetColor(LIST_COLOR.WIZ_PNLBUTTON_BT_FORE);
                b.BackColor = Theme.Instance().GetColor(LIST_COLOR.WIZ_PNLBUTTON_BT_BKG);
            }
            else
            { //quando trascino un bottone in proggettazione
                Button b = (Button)sender;
                b.ForeColor = System.Drawing.Color.White;
            }
        }

        /// <summary>
        /// Funzione di disegna sulla combobox l'opzione relativa al Tipo
        /// che al momento è stata selezionata.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comboBoxCOM_DrawItem(object sender, DrawItemEventArgs e)
        {
            // Called for each item because DrawMode is OwnerDrawVariable; background, fill, text
            // and focus rectangle are all painted here.
            e.DrawBackground();
            Rectangle bounds = e.Bounds;
            // Only the text rectangle is doubled in height, giving DrawString room to wrap; the
            // fill below still uses the original e.Bounds.
            bounds.Height = bounds.Height * 2;
            Brush TextColor = null;
            Color CurrentItemColor;

            // Selected is tested as a flag because State can combine several DrawItemState values.
            bool IsItemSelected = (e.State & DrawItemState.Selected) == DrawItemState.Selected;
            Graphics g = e.Graphics;

            //si abilitano solo gli elementi della combobox che sono effetivamente definiti...
            if ((e.Index > -1) && (e.Index < ((System.Windows.Forms.ComboBox)sender).Items.Count))
            {
                //il caso in cui l'elemento corrente sul quale cade il mouse è stato selezionato,
                //vaene disegnato di nero con il testo bianco
                if (IsItemSelected)
                {
                    //se logo è marroncino allora la combobox del tipo localizzatore di colore marroncino
                    if (this.parentWF.currentLogo == 10)
                    {
                        // When currentLogo equals 10 the colors are swapped: the selected item is
                        // black on white and the others use the theme's WF_BTQUIKCLICK_BKG.
                        TextColor = new SolidBrush(System.Drawing.Color.Black);
                        CurrentItemColor = System.Drawing.Color.White;
                    }
                    else
                    {
                        // For every other currentLogo value the selected item gets
                        // WF_BTQUIKCLICK_BKG behind black text.
                        TextColor = System.Drawing.Brushes.Black;
                        CurrentItemColor = Theme.Instance().GetColor(LIST_COLOR.WF_BTQUIKCLICK_BKG);
                    }
                    //viene selezionato l'elemento sul quale cade il puntatore del mouse
                    g.FillRectangle(new SolidBrush(CurrentItemColor), e.Bounds);
                    // Text is drawn after the fill so it stays visible; the index was checked
                    // above, so Items[e.Index] is in range.
                    e.Graphics.DrawString(((ComboBox)sender).Items[e.Index].ToString(), e.Font, TextColor, bounds, StringFormat.GenericDefault);

                }//...altrimenti questo verrà disegnato come bianco con testo nero
                else
                {
                    //se logo è marroncino allora la combobox del tipo localizzatore di colore marroncino
                    if (this.parentWF.currentLogo == 10)
                    {
                        // Unselected items with currentLogo 10 show white text on the theme
                        // background.
                        TextColor = System.Drawing.Brushes.White;
                        CurrentItemColor = Theme.Instance().GetColor(LIST_COLOR.WF_BTQUIKCLICK_BKG);
                    }
                    else
                    {
                        TextColor = System.Drawing.Brushes.Black;
                        CurrentItemColor = System.Drawing.Color.White;
                    }
                    //viene selezionato l'elemento sul quale cade il puntatore del mouse
                    g.FillRectangle(new SolidBrush(CurrentItemColor), e.Bounds);
                    e.Graphics.DrawString(((ComboBox)sender).Items[e.Index].ToString(), e.Font, TextColor, bounds, StringFormat.GenericDefault);
                }
            }//...altrimenti questo verrà disegnato come bianco
            else
            {
                // Called with index -1 or past the end, such as the edit area with nothing
                // selected, only the theme background is filled and no text is drawn.
                CurrentItemColor = Theme.Instance().GetColor(LIST_COLOR.WF_BTQUIKCLICK_BKG);
                g.FillRectangle(new SolidBrush(CurrentItemColor), e.Bounds);
            }

            // The focus rectangle is drawn in every branch, including the empty one.
            e.DrawFocusRectangle();
        }
    }
}
