/*
 * Launches and watches external configuration programs, handles the headset page and the
 * quick-menu erase of saved configurations, and keeps the wizard panel placed correctly while an
 * on-screen keyboard appears, disappears or the display changes on the Axone4 platform. External
 * tools run synchronously on the UI thread, and pWndBtConfig holds the running tool's window so
 * that WizardForm_Activated can bring it back to the front. Messages to and from other processes
 * use ids obtained from RegisterWindowMessage; they are registered on first need and cached in
 * fields, where zero means not yet registered. WndProc, displaySettingsChanged and the keyboard
 * helpers share isVisibleKeyboard and locationWizard, and fOperator is non-null only while the
 * add-operator dialog is open.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Xml;
using System.Xml.XPath;
using System.Windows.Forms;
using System.Resources;
using System.Media;
using System.Xml.Xsl;
using System.Security.Permissions;
using Microsoft.Win32;

using Gui.Wizard;
using PrineVio.Tools;


namespace PrineVio
{
    public partial class WizardForm : System.Windows.Forms.Form
    {

        #region Metodi

		#region Lancio BTConfig
		/// <summary>
		/// Runs a configuration tool, waits for it to exit and turns its exit code into the result,
		/// also stored in retValueLastLaunchBtConfig. Exit codes 1, 2 and 3 give true; 0, 128 and
		/// any other code give false, and 128 also shows msgBox_message16. If starting or waiting
		/// throws, an error box is shown and false is returned without updating
		/// retValueLastLaunchBtConfig. BluetoothManager.exe is used when present; otherwise
		/// launchCheckBT picks the executable.
		/// </summary>
		public bool launchBTConfig(string param)
		{
			Log.writeLog("launchBTConfig()");

			int intEsitoBtConfig = 1;

			Process p;
			Exception ex;

				#region CASO PREVALENTE LANCIO DEL BLUETOOTH MANAGER
				// A relative name, so File.Exists checks the process's current working directory,
				// not necessarily the application folder.
				if (File.Exists("BluetoothManager.exe"))
				{
					Log.writeLog("Launch BluetoothManager.exe");

					p = new Process();
					p.StartInfo.FileName = "BluetoothManager.exe";
					// Appending changes only this method's copy of param; the caller's string is
					// not affected.
					if (blu == true) param += " -blu";
					p.StartInfo.Arguments = param;
					p.StartInfo.UseShellExecute = false;
					p.StartInfo.ErrorDialog = true;

					try
					{
						p.Start();
						// The handle is read right after Start and kept in the shared field while
						// the tool runs, so WizardForm_Activated can raise the tool again if the
						// wizard gets activated.
						pWndBtConfig = p.MainWindowHandle;

						// Polls every 100 ms and keeps pushing the tool's window to the
						// foreground; the calling thread stays blocked in this loop until the tool
						// exits.
						while (!p.HasExited)
						{
							SetForegroundWindow(pWndBtConfig);
							Thread.Sleep(100);
						}
						// Cleared before the exit code is evaluated so WizardForm_Activated stops
						// targeting a window that has closed.
						pWndBtConfig = IntPtr.Zero;
						intEsitoBtConfig = p.ExitCode;

						// Example: an exit code of 2 sets retValueLastLaunchBtConfig to true and
						// returns true; an exit code of 5 falls to default and returns false with
						// no message.
						switch (intEsitoBtConfig)
						{
							//messaggi a carico di BTCONFIG
							case 0: retValueLastLaunchBtConfig = false;     return false;
							case 1: retValueLastLaunchBtConfig = true;      return true;
							case 2: retValueLastLaunchBtConfig = true;      return true;
							case 3: retValueLastLaunchBtConfig = true;      return true;
							// 128 is the only exit code that shows a message from this side before
							// returning false.
							case 128: MsgBoxExt.ShowMyMessagebox(_resourcemgr.GetString("msgBox_message16"), _resourcemgr.GetString("Titolo"), MessageBoxButtons.OK, MessageBoxIcon.Error); retValueLastLaunchBtConfig = false; return false;
							default: retValueLastLaunchBtConfig = false;    return false;
						}
					}
					catch (Exception exc)
					{
						ex = exc;
						MsgBoxExt.ShowMyMessagebox(this, "BTConfig: " + ex.Message, _resourcemgr.GetString("msgBox_message10"), MessageBoxButtons.OK, MessageBoxIcon.Error);
						return false;
					}
				}
				#endregion
				#region RITROVAMENTO FORZATO DEL TIPO PRODOTTO
				else
				{
					// Starts empty so the outer error message still has a value if something
					// throws before a tool is chosen.
					string filep = "";

					// The code from launchCheckBT selects the tool: 1 and 3 have separate Axone4
					// variants, 2 uses the same tool on every platform. Example: code 3 on Axone4
					// gives Ax4TbtConfig.exe, and on other platforms tbtconfig.exe.
					int INITIAL_CHECKBT = launchCheckBT();

					Log.writeLog("CheckBT.exe -> " + INITIAL_CHECKBT.ToString());

					try
					{
						switch (INITIAL_CHECKBT)
						{
							case 1: filep = isAxone4() == true ? "Ax4MsBtConfig.exe" : "MSBtConfig.exe"; break;
							case 2: filep = "BtConfig.exe"; break;
							case 3: filep = isAxone4() == true ? "Ax4TbtConfig.exe" : "tbtconfig.exe"; break;
						}

						// Same start, foreground loop and exit-code mapping as the
						// BluetoothManager branch, applied to the tool chosen above.
						if (INITIAL_CHECKBT == 1 || INITIAL_CHECKBT == 2 || INITIAL_CHECKBT == 3)
						{
							p = new Process();
							p.StartInfo.FileName = filep;
							if (blu == true) param += " -blu";
							p.StartInfo.Arguments = param;
							p.StartInfo.UseShellExecute = false;
							p.StartInfo.ErrorDialog = true;

							try
							{
								p.Start();
								pWndBtConfig = p.MainWindowHandle;

								while (!p.HasExited)
								{
									SetForegroundWindow(pWndBtConfig);
									Thread.Sleep(100);
								}
								pWndBtConfig = IntPtr.Zero;
								intEsitoBtConfig = p.ExitCode;

								switch (intEsitoBtConfig)
								{
									//messaggi a carico di BTCONFIG
									case 0: retValueLastLaunchBtConfig = false;     return false;
									case 1: retValueLastLaunchBtConfig = true;      return true;
									case 2: retValueLastLaunchBtConfig = true;      return true;
									case 3: retValueLastLaunchBtConfig = true;      return true;
									case 128: 
										MsgBoxExt.ShowMyMessagebox(_resourcemgr.GetString("msgBox_message16"), _resourcemgr.GetString("Titolo"), MessageBoxButtons.OK, MessageBoxIcon.Error); 
										retValueLastLaunchBtConfig = false; 
										return false;
									default: retValueLastLaunchBtConfig = false; return false;
								}
							}
							catch (Exception exc)
							{
								ex = exc;
								MsgBoxExt.ShowMyMessagebox(this, "BTConfig: " + ex.Message, _resourcemgr.GetString("msgBox_message10"), MessageBoxButtons.OK, MessageBoxIcon.Error);
								return false;
							}
						}
						else
						{
							// A code of -2 returns false silently; any other code outside 1 to 3
							// first shows msgBox_message13.
							if (INITIAL_CHECKBT != -2) MsgBoxExt.ShowMyMessagebox(this, _resourcemgr.GetString("msgBox_message13"), _resourcemgr.GetString("msgBox_message10"), MessageBoxButtons.OK, MessageBoxIcon.Error);
							return false;
						}
					}
					catch (Exception exc)
					{
						// Reached when something outside the inner try throws, such as isAxone4;
						// the message is prefixed with filep, which is still empty if the failure
						// came before a tool was chosen.
						MsgBoxExt.ShowMyMessagebox(filep + " " + exc.ToString(), _resourcemgr.GetString("Titolo"), MessageBoxButtons.OK, MessageBoxIcon.Error);
						return false;
					}
				}
				#endregion
		}
		#endregion

        #region JALVEFEN_BROWSER
        /// <summary>
        /// Copies the two XML configuration files and the two XSL stylesheets into the brand temp
        /// folder, overwriting existing copies. File.Copy exceptions are not caught here, so a
        /// missing source stops the remaining copies and reaches the caller.
        /// </summary>
        public void copyFilesForJalvefenBrowser()
        {
            string cc, cw, cs, src, dst;

            cc = Brandy.Instance().GetBrandPath(Tools.AbstractBrandyMgr.CSIDL_BRAND.CSIDL_BRAND_COMMONDATADIR_COMMONCONFIGXML);
            cw = Brandy.Instance().GetBrandPath(Tools.AbstractBrandyMgr.CSIDL_BRAND.CSIDL_BRAND_COMMONDATADIR_CONFWIZARDXML);
            cs = Path.Combine(Brandy.Instance().GetBrandPath(Tools.AbstractBrandyMgr.CSIDL_BRAND.CSIDL_BRAND_COMMONDATADIR_CONF), "reports.xsl");
            src = Path.Combine(Brandy.Instance().GetBrandPath(Tools.AbstractBrandyMgr.CSIDL_BRAND.CSIDL_BRAND_COMMONDATADIR_CONF), "CommonConfig.xsl");


            dst = Path.Combine(Brandy.Instance().GetBrandPath(Tools.AbstractBrandyMgr.CSIDL_BRAND.CSIDL_BRAND_COMMONDATADIR_TEMP), "CommonConfig.xml");
            File.Copy(cc, dst, true);
            dst = Path.Combine(Brandy.Instance().GetBrandPath(Tools.AbstractBrandyMgr.CSIDL_BRAND.CSIDL_BRAND_COMMONDATADIR_TEMP), "ConfigurationWizard.xml");
            File.Copy(cw, dst, true);
            dst = Path.Combine(Brandy.Instance().GetBrandPath(Tools.AbstractBrandyMgr.CSIDL_BRAND.CSIDL_BRAND_COMMONDATADIR_TEMP), "reports.xsl");
            File.Copy(cs, dst, true);
            dst = Path.Combine(Brandy.Instance().GetBrandPath(Tools.AbstractBrandyMgr.CSIDL_BRAND.CSIDL_BRAND_COMMONDATADIR_TEMP), "CommonConfig.xsl");
            File.Copy(src, dst, true);
        }
        /// <summary>
        /// Hides the wizard, posts a broadcast message, runs CustomerManagement.exe from the
        /// application folder and waits for it to exit before showing the wizard again. The -fs
        /// argument names ConfigurationWizard.xml, the same file name copyFilesForJalvefenBrowser
        /// writes into the temp folder.
        /// </summary>
        public void launchJalvefenBrowser()
        {
            Process p = new Process();

            p.StartInfo.FileName = Path.Combine(Application.StartupPath, "CustomerManagement.exe");
            p.StartInfo.Arguments = "-t:5 -fs:ConfigurationWizard.xml";
            if (blu == true) p.StartInfo.Arguments += " -blu";

            try
            {
                this.Visible = false;
                // Posted to HWND_BROADCAST, so every top-level window that registered the same
                // message string receives it; PostMessage returns without waiting for any of them.
                PostMessage(new IntPtr(HWND_BROADCAST), new IntPtr(RegisterWindowMessage("3CF60186-63B5-4597-8516-FD89E678245C")), 0, 0);
                p.Start();
                // Blocks the UI thread until the program exits; the form stays hidden for that
                // whole time.
                p.WaitForExit();
                this.Visible = true;
                this.Focus();
            }
            catch (Exception e)
            {
                // If Start or WaitForExit throws, the form is shown again before the error box.
                this.Visible = true;
                MsgBoxExt.ShowMyMessagebox(this, p.StartInfo.FileName + ": " + e.Message, _resourcemgr.GetString("msgBox_message10"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }
        #endregion
        #region EVENTI INIZIALIZZAZIONE CUFFIE
        /// <summary>
        /// Leaving the headset page forward: if releaseManager.wpValidation accepts the selection
        /// on the page panel, the configuration tool is run with "-s -b01" and the wizard moves to
        /// the wpEND summary page, which is set to continue with the next page. If validation
        /// fails, the user stays on wpCuffie.
        /// </summary>
        private void wpCuffie_CloseFromNext(object sender, PageEventArgs e)
        {
            Log.writeLog("wpCuffie_CloseFromNext");

            if (true == releaseManager.wpValidation(wpCuffie._flowPanel)) //if wpValidation (valida la chiamata e la lancia)
            {
                // The boolean result is not checked here, so wpEND is shown whatever the tool
                // returned.
                launchBTConfig("-s -b01");

                WizardPage wp;

                // The next page is taken from sequenza after configCorrente, or wpFine when this
                // was the last one. Example: configCorrente 2 with 3 pages gives 3 < 3 false, so
                // wpFine.
                if (configCorrente + 1 < sequenza.Count) wp = (WizardPage)sequenza[configCorrente + 1]; else wp = wpFine;

                string title;
                string mexSuccess;

                title = _resourcemgr.GetString("wpInizio_Config_Titolo");
                // The same label text is passed as both message arguments of setWpEND.
                mexSuccess = _resourcemgr.GetString("wpCuffie_Label_nome");
                
                setWpFine(wpCuffie);
                setWpEND(title, mexSuccess, mexSuccess, wp.FrendlyName, wpCuffie, wp);
                e.Page = wpEND;
            }
            else
            {
                e.Page = wpCuffie;
            }
        }
        /// <summary>
        /// Going back from the headset page always lands on wpUSERPROD, whatever page came before.
        /// </summary>
        private void wpCuffie_CloseFromBack(object sender, PageEventArgs e)
        {
            e.Page = wpUSERPROD;
        }
        /// <summary>
        /// Rebuilds the panel with one productImg button per module listed under product
        /// instrument_058 in releaseXML and returns how many were added, 0 when none match. Each
        /// module needs an id attribute and a theme image at IMG_DIM; a missing attribute or image
        /// file makes this throw.
        /// </summary>
        public int loadComunicationWpCuffie(WizardPageLayouted panel)
        {
            panel._flowPanel.Controls.Clear();

            string query = "//products/product[@id=\"instrument_058\"]/modules/module";

            XmlNodeList nl = releaseXML.SelectNodes(query);

            foreach (XmlNode node in nl)
            {
                string id = node.Attributes["id"].InnerText;

                string name = Brandy.Instance().GetDevLangName(id, Thread.CurrentThread.CurrentUICulture.ToString());

                Image img = Image.FromFile(Theme.Instance().GetPathImage(id, IMG_DIM));
                string descrizione = Brandy.Instance().GetDevLangName(id, Thread.CurrentThread.CurrentUICulture.ToString());
                productImg _buttonbox1 = new productImg(id, img, descrizione, true, null, false, false, true);

                panel._flowPanel.Controls.Add(_buttonbox1);
                _buttonbox1.Parent = panel._flowPanel;
            }

            return nl.Count;
        }
        #endregion
        #region EVENTI PROGRAMMA
        /// <summary>
        /// Disposes the logo header and every numbered, RC3, start and end header once the form has
        /// closed; a new header field has to be added here to be disposed too.
        /// </summary>
        private void WizardForm_Closed(object sender, System.EventArgs e)
        {
            logoHeader.Dispose();

            header1.Dispose();
            header2.Dispose();
            header3.Dispose();
            header4.Dispose();
            header5.Dispose();
            header6.Dispose();
            header7.Dispose();
            header8.Dispose();
            header9.Dispose();
            header10.Dispose();
            header11.Dispose();
            header12.Dispose();
            header13.Dispose();
            header14.Dispose();
            header15.Dispose();
            header16.Dispose();
            header17.Dispose();
            header18.Dispose();
            header19.Dispose();
            header20.Dispose();
            header21.Dispose();
            header22.Dispose();
            header23.Dispose();
            header24.Dispose();
            header25.Dispose();
            header26.Dispose();
            header27.Dispose();

            headerRC3_1.Dispose();
            headerRC3_2.Dispose();
            headerRC3_3.Dispose();

            headerSTART.Dispose();
            headerEND.Dispose();
        }
        /// <summary>
        /// True when any of the nine quick-menu checkboxes is checked.
        /// </summary>
        private bool IsAnyQuickWizardChecked()
        {
            if (cbxA.Checked || cbxG.Checked || cbxM.Checked || cbxOscilloscopio.Checked
                || cbxSignal.Checked || cbxAvviamentoRicarica.Checked || cbxT.Checked || cbxRC3.Checked || cbxTpms.Checked)
                return true;
            return false;
        }
        /// <summary>
        /// Toggles the nine quick-menu checkboxes between shown and hidden. When one is checked,
        /// the erase button is set to the opposite of its current visibility so it hides and
        /// reappears together with the checkboxes; with none checked, the button is left as it is.
        /// </summary>
        private void pbx_attivaquickmenu_Click(object sender, EventArgs e)
        {
            cbxA.Visible = !cbxA.Visible;
            cbxG.Visible = !cbxG.Visible;
            cbxM.Visible = !cbxM.Visible;
            cbxOscilloscopio.Visible = !cbxOscilloscopio.Visible;
            cbxSignal.Visible = !cbxSignal.Visible;
            cbxAvviamentoRicarica.Visible = !cbxAvviamentoRicarica.Visible;
            cbxT.Visible = !cbxT.Visible;
            cbxRC3.Visible = !cbxRC3.Visible;
            cbxTpms.Visible = !cbxTpms.Visible;

            if (IsAnyQuickWizardChecked())
            {
                // Example: menu open with the button visible gives enable false, so closing the
                // menu also hides the button.
                bool enable = !btn_cancellaConfigurazioni.Visible;
                EnableButtonCancellaConfigurazioni(enable);
            }

        }
        /// <summary>
        /// Keeps the erase button's visibility and CANCELLA_CONFIGURAZIONI in step with whether any
        /// quick-menu box is checked.
        /// </summary>
        private void cbxQuickMenu_CheckedChanged(object sender, EventArgs e)
        {
            EnableButtonCancellaConfigurazioni(IsAnyQuickWizardChecked());
        }
        /// <summary>
        /// CANCELLA_CONFIGURAZIONI mirrors the button's visibility and is what
        /// pbx_CancellaConfigurazioni_Click checks before erasing. BringToFront keeps the button
        /// above controls that overlap it.
        /// </summary>
        private void EnableButtonCancellaConfigurazioni(bool enable)
        {
            CANCELLA_CONFIGURAZIONI = enable;
            btn_cancellaConfigurazioni.Visible = CANCELLA_CONFIGURAZIONI;
            btn_cancellaConfigurazioni.BringToFront();
        }
        /// <summary>
        /// For each checked box a new configuration object is created for this form, stored in its
        /// field and asked to erase its configuration, in the fixed order shown. AvvRicaricaConf is
        /// created for both cbxAvviamentoRicarica and cbxT, with eraseConfiguration(true) and
        /// eraseConfiguration(false) respectively.
        /// </summary>
        private void CancellaConfigurazioni()
        {
            if (cbxA.Checked)
            {
                autodiaConf = new AutodiaConf(this);
                autodiaConf.eraseConfiguration();
            }
            if (cbxM.Checked)
            {
                misureConf = new MisureConf(this);
                misureConf.eraseConfiguration();
            }
            if (cbxOscilloscopio.Checked)
            {
                oscilloConf = new OscilloConf(this);
                oscilloConf.eraseConfiguration();
            }
            if (cbxSignal.Checked)
            {
                generatoereSegnaliConf = new GeneratoreSegnaliConf(this);
                generatoereSegnaliConf.eraseConfiguration();
            }
            if (cbxG.Checked)
            {
                gasConf = new GasTestConf(this);
                gasConf.eraseConfiguration();
            }
            if (cbxAvviamentoRicarica.Checked)
            {
                battConf = new AvvRicaricaConf(this);
                battConf.eraseConfiguration(true);
            }
            if (cbxRC3.Checked)
            {
                ctgConf = new ContagiriConf(this);
                ctgConf.eraseConfiguration();
            }
            if (cbxT.Checked)
            {
                tnetConf = new AvvRicaricaConf(this);
                tnetConf.eraseConfiguration(false);
            }
            if (cbxTpms.Checked)
            {
                tpmsConf = new TpmsConf(this);
                tpmsConf.eraseConfiguration();
            }
        }
        /// <summary>
        /// Does nothing unless erasing is enabled; otherwise asks for a Yes/No confirmation and
        /// erases only on Yes.
        /// </summary>
        private void pbx_CancellaConfigurazioni_Click(object sender, EventArgs e)
        {
            if (CANCELLA_CONFIGURAZIONI == false) return;

            if (DialogResult.Yes == MsgBoxExt.ShowMyMessagebox(this, _resourcemgr.GetString("msgBox_Conferma"), _resourcemgr.GetString("msgBox_message14"), MessageBoxButtons.YesNo, MessageBoxIcon.Question))
            {
                CancellaConfigurazioni();
            }
        }
        /// <summary>
        /// While a tool started by launchBTConfig is running, pWndBtConfig is non-zero and
        /// activating the wizard passes the foreground back to the tool.
        /// </summary>
        private void WizardForm_Activated(object sender, EventArgs e)
        {
            //gestione del focus
            if (pWndBtConfig == IntPtr.Zero)
            {
            }
            else
                SetForegroundWindow(pWndBtConfig);
        }
        /// <summary>
        /// Enter and Leave switch a button's text between the two quick-button theme colours,
        /// WF_BTQUIKCLICK_FORE on entering and WF_BTQUIKLICK_FORE on leaving.
        /// </summary>
        private void btn_Enter(object sender, EventArgs e)
        {
            Button s = (Button)sender;
            s.ForeColor = PrineVio.Tools.Theme.Instance().GetColor(PrineVio.Tools.LIST_COLOR.WF_BTQUIKCLICK_FORE);
            sender = s;
        }
        private void btn_Leave(object sender, EventArgs e)
        {
            Button s = (Button)sender;
            s.ForeColor = PrineVio.Tools.Theme.Instance().GetColor(PrineVio.Tools.LIST_COLOR.WF_BTQUIK_FORE);
            sender = s;
        }
        /// <summary>
        /// Label text is the device name localized for the current UI culture, then ": " and the
        /// wpAutodia3_Label_Sottotitolo resource string.
        /// </summary>
        private void setHeaderCOM(string name)
        {
            lb_descrizioneCOM.Text = Brandy.Instance().GetDevLangName(name, Thread.CurrentThread.CurrentUICulture.ToString()) + ": " + _resourcemgr.GetString("wpAutodia3_Label_Sottotitolo");
        }
        /// <summary>
        /// Asks the exit question with TypeButtons.NO passed to the message box and closes the form
        /// only on Yes; WndProc calls it when the hardware-button message arrives.
        /// </summary>
        private void hardwareButtonAxone_close()
        {
            Log.writeLog("hwButtonAxone_Click");

            DialogResult end;

            // messaggio a carico di wizard perchè lui è il controllo principale
            end = MsgBoxExt.ShowMyMessagebox(this, _resourcemgr.GetString("exitMessage"), _resourcemgr.GetString("Titolo"), MessageBoxButtons.YesNo, MessageBoxIcon.Question, TypeButtons.NO);

            if (end == DialogResult.Yes)
            {
                Log.writeLog("Exit Confirmed");
                Log.writeLog("This.FindForm() = " + this.FindForm().ToString());
                this.Close();
            }

        }
        #endregion

        #region Tastiera virtuale
        /// <summary>
        /// Only on Axone4: repositions wizard1 after a display change and stores the new position
        /// in locationWizard. With the keyboard shown, landscape keeps the width, sets the height
        /// to 448 and puts the panel at the top; portrait sets 764x470 at Y 157. With the keyboard
        /// hidden, the panel is centred both ways at its current size. Example: screen width 1024
        /// and panel width 764 give X = 130.
        /// </summary>
        private void displaySettingsChanged(object sender, EventArgs e)
        {
            if (true == isAxone4())
            {
                int SCREEN_HEIGHT = Screen.PrimaryScreen.Bounds.Height;
                int SCREEN_WIDTH = Screen.PrimaryScreen.Bounds.Width;

                if (isVisibleKeyboard)
                {
                    if (isLandscape())
                    {
                        wizard1.Size = new Size(wizard1.Size.Width, 448);
                        int X = (SCREEN_WIDTH - wizard1.Width) / 2;
                        wizard1.Location = locationWizard = new Point(X, 0);
                    }
                    else
                    {
                        wizard1.Size = new Size(764, 470);
                        int X = (SCREEN_WIDTH - wizard1.Width) / 2;
                        wizard1.Location = locationWizard = new Point(X, 157);
                    }
                }
                else
                {
                    int X = (SCREEN_WIDTH - wizard1.Width) / 2;
                    int Y = (SCREEN_HEIGHT - wizard1.Height) / 2;
                    wizard1.Location = locationWizard = new Point(X, Y);
                }

                this.Refresh();

            }
        }
        /// <summary>
        /// A square screen counts as portrait because the comparison is strict.
        /// </summary>
        private bool isLandscape()
        {
            int SCREEN_HEIGHT = Screen.PrimaryScreen.Bounds.Height;
            int SCREEN_WIDTH = Screen.PrimaryScreen.Bounds.Width;

            if (SCREEN_WIDTH > SCREEN_HEIGHT) return true; //paesaggio
            else return false;  //ritratto
        }
        /// <summary>
        /// Lets the base form handle every message first, then checks for the keyboard and
        /// hardware-button messages. Message ids are registered on first use; RegisterWindowMessage
        /// returns the same id for the same string, and a zero result is retried on the next
        /// message. For the keyboard message, WParam 3 means shown and 2 means hidden.
        /// </summary>
        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            base.WndProc(ref m);

            #region Messaggi dalla keyboard di axone.

            if (messageKeyboardAlredex == 0)
                messageKeyboardAlredex = RegisterWindowMessage(MSG_CSHARP_TO_C_ShowHideKeyboard);

            if (messageHwButton == 0)
                messageHwButton = RegisterWindowMessage(MSG_CSHARP_TO_C_HardwareButtonAxone4);

            if (messageRotationAxone4 == 0)
                messageRotationAxone4 = RegisterWindowMessage(MSG_CSHARP_TO_C_EnableDisableRotation);

            if (m.Msg == messageKeyboardAlredex)
            {
                // Keyboard shown: landscape moves the panel to the top and sets its height to 448;
                // portrait moves it down to Y 157 at its current size. X is left unchanged in both
                // cases.
                if (m.WParam == (IntPtr)3) //TastieraVirtualeVisibile
                {
                    #region spostamento wizard landscape o portrait
                    if (isLandscape())
                    {
                        wizard1.Location = locationWizard = new Point(wizard1.Location.X, 0);
                        wizard1.Size = new Size(wizard1.Size.Width, 448);
                    }
                    else //ritratto
                    {
                        wizard1.Location = locationWizard = new Point(wizard1.Location.X, 157);
                    }
                    #endregion
                    #region spostamento finestra popup(add operator) landscape o portrait
                    if (fOperator != null)
                    {
                        centerAddOperatorDialog();
                    }
                    #endregion

                    isVisibleKeyboard = true;
                    this.Refresh();

                    //porta la tastiera in primo piano
                    if (keyboardHandle == IntPtr.Zero)
                    {
                        // The keyboard window handle is looked up by process name only while none
                        // is cached, so later messages reuse the first handle found.
                        Process[] processesKeyboard = Process.GetProcessesByName("JalvefenVirtualKeyboard");
                        if (processesKeyboard.Length > 0)
                            keyboardHandle = processesKeyboard[0].MainWindowHandle;
                    }
                    // HWND_TOPMOST with NOMOVE, NOSIZE and NOACTIVATE keeps the keyboard above
                    // other windows without moving, resizing or activating it, which is why the
                    // position and size arguments are zero.
                    SetWindowPos(
                    keyboardHandle,
                    WizardForm.HWND_TOPMOST,
                    0,
                    0,
                    0,
                    0,
                    (WizardForm.SetWindowPosFlags.SWP_NOACTIVATE | WizardForm.SetWindowPosFlags.SWP_NOMOVE | WizardForm.SetWindowPosFlags.SWP_NOSIZE));
                }
                // Keyboard hidden: in landscape the 764x470 size is restored, then the panel is
                // centred. Example: an 800x600 screen gives X = (800-764)/2 = 18 and Y =
                // (600-470)/2 = 65.
                if (m.WParam == (IntPtr)2) //TastieraVirtualeNonVisibile
                {
                    if (isLandscape())
                    {
                        wizard1.Size = new Size(764, 470);
                    }

                    int SCREEN_HEIGHT = Screen.PrimaryScreen.Bounds.Height;
                    int SCREEN_WIDTH = Screen.PrimaryScreen.Bounds.Width;
                    int X = (SCREEN_WIDTH - wizard1.Width) / 2;
                    int Y = (SCREEN_HEIGHT - wizard1.Height) / 2;
                    wizard1.Location = locationWizard = new Point(X, Y);

                    //spostamento finestra popup(add operator) landscape o portrait
                    if (fOperator != null)
                    {
                        centerAddOperatorDialog();
                    }

                    isVisibleKeyboard = false;
                    this.Refresh();
                }
            }
            // Hardware-button messages are ignored while enableHwButtonMessage is false.
            if (m.Msg == messageHwButton)
            {
                if (true == enableHwButtonMessage)
                {
                    Log.writeLog("Message_HardwareButtonAxone4_Click");
                    hardwareButtonAxone_close();
                }
            }
            #endregion
        }
        /// <summary>
        /// Broadcasts the keyboard message with WParam 1 to request the keyboard, while
        /// PostMessageToC_HideKeyboard sends 0; these are not the values 3 and 2 that WndProc
        /// receives. Returns true only when PostMessage's result equals 1.
        /// </summary>
        public bool PostMessageToC_ShowKeyboard()
        {
            bool ret = false;
            IntPtr ret_SendMessage;

            if (IntPtr.Zero.Equals(messageKeyboardAlredex))
            {
                messageKeyboardAlredex = RegisterWindowMessage(MSG_CSHARP_TO_C_ShowHideKeyboard);
            }

            if (false == IntPtr.Zero.Equals(messageKeyboardAlredex))
            {
                ret_SendMessage = PostMessage((IntPtr)HWND_BROADCAST, (IntPtr)messageKeyboardAlredex, 1, 0);
                if (ret_SendMessage.Equals((IntPtr)1)) ret = true;
            }

            return ret;
        }
        public bool PostMessageToC_HideKeyboard()
        {
            bool ret = false;
            IntPtr ret_SendMessage;

            if (IntPtr.Zero.Equals(messageKeyboardAlredex))
            {
                messageKeyboardAlredex = RegisterWindowMessage(MSG_CSHARP_TO_C_ShowHideKeyboard);
            }

            if (false == IntPtr.Zero.Equals(messageKeyboardAlredex))
            {
                ret_SendMessage = PostMessage((IntPtr)HWND_BROADCAST, (IntPtr)messageKeyboardAlredex, 0, 0);
                if (ret_SendMessage.Equals((IntPtr)1)) ret = true;
            }
            return ret;
        }

        /// <summary>
        /// Centres the add-operator dialog over wizard1 and requires fOperator to be set, which
        /// both callers check. Example: panel at (130,0) sized 764x448 and a 400x300 dialog give X
        /// = 130+382-200 = 312 and Y = 0+224-150 = 74.
        /// </summary>
        private void centerAddOperatorDialog()
        {
            int X = wizard1.Location.X + (wizard1.Width / 2) - fOperator.Width / 2;
            int Y = wizard1.Location.Y + (wizard1.Height / 2) - fOperator.Height / 2;
            fOperator.Location = new Point(X, Y);
        }

        /// <summary>
        /// Asks the ax4syseye process to turn off rotation, using the main window of the first
        /// matching process. Returns false when no such process runs, the message id is zero, or
        /// the reply is not 1.
        /// </summary>
        public bool SendMessage_DisableRotationAxone4()
        {
            bool ret = false;

            if (IntPtr.Zero.Equals(messageRotationAxone4))
            {
                messageRotationAxone4 = RegisterWindowMessage(MSG_CSHARP_TO_C_EnableDisableRotation);
            }
            // Looked up again on every call, so a restarted process is found through its new
            // window handle.
            Process[] processes = Process.GetProcessesByName("ax4syseye");

            if (false == IntPtr.Zero.Equals(messageRotationAxone4) && processes.Length > 0) 
            {
                IntPtr alredexWnd = processes[0].MainWindowHandle;
                Log.writeLog("Processi alredex trovati: " + processes.Length);
                Log.writeLog("Alredex Handle: " + alredexWnd);

                // This send is synchronous and blocks until alredex handles the message; (1,0)
                // disables rotation and (2,1) enables it.
                IntPtr ret_SendMessage = SendMessage(alredexWnd, messageRotationAxone4, 1, 0);
                if (ret_SendMessage.Equals((IntPtr)1)) ret = true;
                Log.writeLog("SendMessage disable rotate return: " + ret_SendMessage);
            }
            return ret;
        }
        /// <summary>
        /// Same lookup and reply check as SendMessage_DisableRotationAxone4, with the enabling
        /// parameters.
        /// </summary>
        public bool SendMessage_EnableRotationAxone4()
        {
            bool ret = false;

            if (IntPtr.Zero.Equals(messageRotationAxone4))
            {
                messageRotationAxone4 = RegisterWindowMessage(MSG_CSHARP_TO_C_EnableDisableRotation);
            }
            Process[] processes = Process.GetProcessesByName("ax4syseye");

            if (false == IntPtr.Zero.Equals(messageRotationAxone4) && processes.Length > 0)
            {
                IntPtr alredexWnd = processes[0].MainWindowHandle;
                Log.writeLog("Processi alredex trovati: " + processes.Length);
                Log.writeLog("Alredex Handle: " + alredexWnd);

                IntPtr ret_SendMessage = SendMessage(alredexWnd, messageRotationAxone4, 2, 1);
                if (ret_SendMessage.Equals((IntPtr)1)) ret = true;
                Log.writeLog("SendMessage enable rotate return: " + ret_SendMessage);
            }
            return ret;
        }

        /// <summary>
        /// On Axone4 any text input shown here requests the virtual keyboard when it receives
        /// focus.
        /// </summary>
        private void textBox_Enter(object sender, EventArgs e)
        {
            #region Handling Virtual keyboard
            if (isAxone4())
            {
                PostMessageToC_ShowKeyboard();
            }
            #endregion
        }
        /// <summary>
        /// Hides the keyboard only when none of the listed text boxes and combo boxes has focus, so
        /// moving between them does not hide it.
        /// </summary>
        private void textBox_Leave(object sender, EventArgs e)
        {
            #region Handling Virtual keyboard
            if (isAxone4())
            {
                if (false == textBox1.Focused
                    && false == textBox2.Focused
                    && false == textBox3.Focused
                    && false == textBox4.Focused
                    && false == textBox5.Focused
                    && false == textBox6.Focused
                    && false == textBox8.Focused
                    && false == textBox9.Focused
                    && false == textBox10.Focused
                    && false == textBox11.Focused
                    && false == cbxStati.Focused
                    && false == cbxOperatore.Focused
                    )
                {

                    PostMessageToC_HideKeyboard();
                }
            }
            #endregion
        }
        
        #endregion

        private void button2_Click_1(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Owner drawing draws the text in black over the system background; the index check skips
        /// text when DrawItem is raised with no valid item, such as index -1.
        /// </summary>
        private void comboBoxCOM_DrawItem(object sender, DrawItemEventArgs e)
        {
            e.DrawBackground();
            Brush myBrush = Brushes.Black;
            
            if (e.Index >= 0 && e.Index < comboBoxCOM.Items.Count)
                e.Graphics.DrawString(comboBoxCOM.Items[e.Index].ToString(), e.Font, myBrush, e.Bounds, StringFormat.GenericDefault);
            e.DrawFocusRectangle();  
        }
        /// <summary>
        /// cbx derivata la faccio io perchè off-line non posso fare una combobox accessibile da tatiera speciale per axone
        /// 02/06/2015
        /// </summary>
        private void cbx_DrawItem(object sender, DrawItemEventArgs e)
        {
            e.DrawBackground();
            Rectangle _nr = e.Bounds;
            // The text rectangle is twice the item height, while the background fill below still
            // uses the original e.Bounds.
            _nr.Height = _nr.Height * 2;
            Brush myBrush = null;
            Color col;

            
            #region prova per disegnare rettangolino sotto elemento selezionato
            // Colours depend on selection and logo: with the JALVEFEN_AXONE logo, a selected item
            // is black on white and the others are white on the theme colour; with other logos, a
            // selected item is black on the theme colour and the others are black on white.
            bool selected = (e.State & DrawItemState.Selected) == DrawItemState.Selected;

            Graphics g = e.Graphics;
            if ((e.Index > -1) && (e.Index < ((ComboBox)sender).Items.Count))
            {
                if (selected)
                {
                    if (currentLogo == (int)Theme.LOGO.JALVEFEN_AXONE)
                    {
                        myBrush = new SolidBrush(Color.Black);
                        col = Color.White;
                    }
                    else
                    {
                        myBrush = Brushes.Black;
                        col = Theme.Instance().GetColor(LIST_COLOR.WF_BTQUIKCLICK_BKG);
                    }
                    // Draw the background of the items.
                    g.FillRectangle(new SolidBrush(col), e.Bounds);
                    // Draw the current item text
                    e.Graphics.DrawString(((ComboBox)sender).Items[e.Index].ToString(), e.Font, myBrush, _nr, StringFormat.GenericDefault);
                }
                else
                {
                    if (currentLogo == (int)Theme.LOGO.JALVEFEN_AXONE)
                    {
                        myBrush = Brushes.White;
                        col = Theme.Instance().GetColor(LIST_COLOR.WF_BTQUIKCLICK_BKG);
                    }
                    else
                    {
                        myBrush = Brushes.Black;
                        col = Color.White;
                    }
                    // Draw the background of the items.
                    g.FillRectangle(new SolidBrush(col), e.Bounds);
                    // Draw the current item text
                    e.Graphics.DrawString(((ComboBox)sender).Items[e.Index].ToString(), e.Font, myBrush, _nr, StringFormat.GenericDefault);
                }
            }
            else
            {
                // Without a valid item index, only the theme background is filled and no text is
                // drawn.
                col = Theme.Instance().GetColor(LIST_COLOR.WF_BTQUIKCLICK_BKG);
                g.FillRectangle(new SolidBrush(col), e.Bounds);
            }
            e.DrawFocusRectangle();  
            #endregion
        }

        /// <summary>
        /// per automatizzare la larghezza della dropdownlist come nel mio vecchi, non funziona benissimo
        /// </summary>
        private void cbx_DropDown(object sender, EventArgs e)
        {
            // Makes the drop-down list at least as wide as the widest item text, adding the
            // scrollbar width when there are more items than MaxDropDownItems, plus 5 pixels.
            // Example: width 120, widest text 150, 12 items with a maximum of 8 and a 17-pixel
            // scrollbar give 150+17+5 = 172.
            ComboBox cbo = (ComboBox)sender;
            int width = cbo.DropDownWidth;
            Graphics g = cbo.CreateGraphics();
            Font font = cbo.Font;
            int vertScrollBarWidth = (cbo.Items.Count > cbo.MaxDropDownItems) ? SystemInformation.VerticalScrollBarWidth : 0;
            foreach (string s in ((ComboBox)sender).Items)
            {
                    int newWidth = (int)g.MeasureString(s, font).Width + vertScrollBarWidth;
                    if (width < newWidth)
                    {
                        width = newWidth;
                    }
            }
            cbo.DropDownWidth = width + 5;
        }

        #region Operatori
        /// <summary>
        /// fOperator is set only while the modal dialog is open, so WndProc can recentre it when
        /// the keyboard appears or disappears.
        /// </summary>
        private void btAddOperatore_Click(object sender, EventArgs e)
        {
            fOperator = new InsertOperatorForm(this);
            fOperator.ShowDialog();
            fOperator = null;
        }
        /// <summary>
        /// Empty text or text not found among the items returns without change; otherwise only the
        /// combo box's own item list loses the entry.
        /// </summary>
        private void btDeleteOperatore_Click(object sender, EventArgs e)
        {
            string operat = cbxOperatore.Text;
            if (operat == "" || !cbxOperatore.Items.Contains(operat.ToString())) return;
            cbxOperatore.Items.Remove(operat);
        }
        #endregion


        #region movimento pannello
        /// <summary>
        /// On the PC platform a left press releases mouse capture and sends WM_NCLBUTTONDOWN with
        /// HT_CAPTION, so the system drags the window as if its title bar had been pressed.
        /// </summary>
        private void bt_move_MouseDown(object sender, MouseEventArgs e)
        {
            if (currentPlatform == PLATFORM.BRAND_PLATFORM_PC)
            {
                if (e.Button == MouseButtons.Left)
                {
                    ReleaseCapture();
                    SendMessage(this.Handle, WM_NCLBUTTONDOWN, HT_CAPTION, 0);
                }
            }
        }
        #endregion

        #endregion


    }
}
