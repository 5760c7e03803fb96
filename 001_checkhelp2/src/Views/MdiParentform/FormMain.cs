using System;
using System.Collections.Generic;
using System.Threading;
using System.Globalization;
using System.Windows.Forms;
using WindowMessagingHandler;
using Microsoft.Win32;
using System.ComponentModel;
using System.Drawing;
using TGResize3;
using TGResize3.Controls;
using TGResize3.Forms;

using checkhelp2.Common;
using checkhelp2.Properties;
using checkhelp2.Utils;
using checkhelp2.Views.LightMessages;

namespace checkhelp2.Views.MdiParentform
{
    public partial class formMain : TGR3FormBase, ITGR3FormDialog, ITGR3SizedForm
    {
        private const int BikeBrandId = 10;

        BackgroundWorker _backgroundWorkerDownload = null;

        public formMain()
        {
            InitializeComponent();
            SetDefaultAppearance();
            // The startup check is started only now, so it ticks first in the message loop that
            // Program runs: the resize above pumps messages, and an Application.Exit taken there
            // would leave that loop waiting for ever.
            timerStartup.Enabled = true;
        }

        #region Form resize Management
        /// <summary>
        /// Resizes the form.
        /// </summary>
        public void SetFormSize()
        {
            Program.ResizerTgresize3.ResizeAllComponents(this);
        }

        /// <summary>
        /// Resizes the form.
        /// </summary>
        public void ResizeForm()
        {
            Program.ResizerTgresize3.ResizeForm(this);
        }

        #region ITGR3FormDialog Membri di

        /// <summary>
        /// Moves to start position form container dialog.
        /// </summary>
        public void MoveToStartPositionFormContainerDialog()
        {
        }
        #endregion
        #endregion

        protected override void SetVisibleCore(bool value)
        {
            // In silent mode every attempt to show the form is turned into a hide. The window only
            // appears after SilentMode is set to false, which happens once updates are found.
            base.SetVisibleCore((Program.SilentMode == true) ? false : value);
        }

        #region private various methods

        /// <summary>
        /// Sets the default appearance.
        /// </summary>
        private void SetDefaultAppearance()
        {
            SetRTLStyle(Settings.Default.RtlLayot);
            SetFormSize();
            LoadLangResources();
        }

        /// <summary>
        /// Loads the lang resources.
        /// </summary>
        private void LoadLangResources()
        {
            this.Icon = Resources.checkhelp;
        }

        /// <summary>
        /// Viene usata per pulire e/o settare il testo di un
        /// controllo
        /// </summary>
        /// <param name="ctrl"></param>
        /// <param name="text"></param>
        private static void UpdateCtrlText(Control ctrl, string text)
        {
            // A null control is ignored. Refresh repaints right away, because the UI thread stays
            // busy inside the startup tick and would not repaint on its own.
            if (ctrl == null)
                return;
            ctrl.Text = text;
            ctrl.Refresh();
        }

        #endregion

        /// <summary>
        /// Called when [close].
        /// </summary>
        public void OnClose()
        {
            // Closing is deferred to timerClose_Tick, so the caller finishes its current handler
            // before the form closes.
            this.timerClose.Interval = 500;
            this.timerClose.Enabled = true;
        }

        /// <summary>
        /// Called when [load].
        /// </summary>
        private void OnLoad()
        {
            Program.ResizerTgresize3.ReorderButtonConcat(this, false);
        }

        #region Windows and button events handlers
        private void formMain_Load(object sender, EventArgs e)
        {
            OnLoad();
            SystemEvents.DisplaySettingsChanged += new EventHandler(OnDisplaySettingsChanged);
        }

        /// <summary>
        /// Event handler to be notified in case of display setting changes (i.e.: resize screen, minimize etc)
        /// </summary>
        /// <param name="sender">The object who signaled the event</param>
        /// <param name="e">The Event Arguments</param>
        private void OnDisplaySettingsChanged(object sender, EventArgs e)
        {
            // The size is captured before the orientation swap, so the factors below compare the
            // old size with the corrected one.
            int prevWidth = Program.ResizerTgresize3.Current_Width;
            int prevHeight = Program.ResizerTgresize3.Current_Height;

            // The stored width and height are swapped when they disagree with the screen
            // orientation. For example, 768x1024 on a landscape screen becomes 1024x768.
            if (TGResize3.Monitor.IsScreenLandscape() && Program.ResizerTgresize3.Current_Width < Program.ResizerTgresize3.Current_Height)
            {
                int swap = Program.ResizerTgresize3.Current_Width;
                Program.ResizerTgresize3.Current_Width = Program.ResizerTgresize3.Current_Height;
                Program.ResizerTgresize3.Current_Height = swap;
            }
            else if (TGResize3.Monitor.IsScreenPortrait() && Program.ResizerTgresize3.Current_Height < Program.ResizerTgresize3.Current_Width)
            {
                int swap = Program.ResizerTgresize3.Current_Height;
                Program.ResizerTgresize3.Current_Height = Program.ResizerTgresize3.Current_Width;
                Program.ResizerTgresize3.Current_Width = swap;
            }

            int curWidth = Program.ResizerTgresize3.Current_Width;
            int curHeight = Program.ResizerTgresize3.Current_Height;

            float wFactor = (float)curWidth / prevWidth;
            float hFactor = (float)curHeight / prevHeight;

            // The form is reloaded only if a dimension really changed. For example, going from
            // 1024 to 1280 gives a factor of 1.25 and triggers the reload. A pure swap that
            // matches the old size does not.
            if (Math.Abs(wFactor - 1.0f) < float.Epsilon && Math.Abs(hFactor - 1.0f) < float.Epsilon)
                return;
            
            Program.RicaricaResized(this);
        }

        private void timerStartup_Tick(object sender, EventArgs e)
        {
            Program.LogTracer.Trace_Information("Into timerStartup_Tick");
            // Disabled first so the startup work runs only once, even when the DoEvents calls
            // further down pump messages and the timer could tick again.
            timerStartup.Enabled = false;

            UpdateCtrlText(labelMessage, Program.GetString("ID_VERIFICA"));

            //Read current local manuals
            CheckHelpLib helpLib = new CheckHelpLib();
            List<Manual> latestLocalManualsDataDir_LANG = helpLib.GetDataDirManualList(
                Program.Lang, 
                Program.Idc4CodeStr.ToString(CultureInfo.InvariantCulture)
                );
            // If the data directory has no manuals for this language, the install directory list
            // is used instead.
            if (latestLocalManualsDataDir_LANG.Count == 0)
            {
                latestLocalManualsDataDir_LANG = helpLib.GetInstallDirManualList(
                    Program.Lang, 
                    Program.Idc4CodeStr.ToString(CultureInfo.InvariantCulture)
                    );
            }

            List<Manual> latestLocalManualsDataDir_LANG2 = helpLib.GetDataDirManualList(
                Program.DefaultLang,
                Program.Idc4CodeStr.ToString(CultureInfo.InvariantCulture)
                );
            if (latestLocalManualsDataDir_LANG2.Count == 0)
            {
                latestLocalManualsDataDir_LANG2 = helpLib.GetInstallDirManualList(
                    Program.DefaultLang, 
                    Program.Idc4CodeStr.ToString(CultureInfo.InvariantCulture)
                    );
            }

            // The version is padded with '0' to at least four characters. For example, "21"
            // becomes "2100" and "3" becomes "3000". Longer values are left as they are.
            Manual latestLocalManual_LANG = helpLib.GetLatestManualFromList(
                latestLocalManualsDataDir_LANG, 
                Program.Version.ToString(CultureInfo.InvariantCulture).PadRight(4, '0')
                );

            Manual latestLocalManual_LANG2 = helpLib.GetLatestManualFromList(
                latestLocalManualsDataDir_LANG2, 
                Program.Version.ToString(CultureInfo.InvariantCulture).PadRight(4, '0')
                );


            if (ConnectProcessHandler.Run(connMode: 0) != 0)
            {
                UpdateCtrlText(labelMessage, Program.GetString("ID_CONN_ERROR"));
                Thread.Sleep(millisecondsTimeout: 2500);
                OnClose();
                return;
            }

            try
            {
                FtpLib ftpLibrary = new FtpLib();

                string brandIdText = Program.BrandyLiteVariable.BRAND_ID.ToString();
                // "BRAND_ID" is eight characters, so Substring(9) also drops the separator that
                // follows it. For example, "BRAND_ID_ABC" gives "ABC". Any other text is used
                // unchanged.
                string brandName = brandIdText.StartsWith("BRAND_ID", StringComparison.OrdinalIgnoreCase)
                    ? brandIdText.Substring(9)
                    : brandIdText;
                // For brand id 10 the folder is always "BIKE", whatever the component name is.
                string componentName = ((int)Program.BrandyLiteVariable.BRAND_ID == BikeBrandId)
                    ? "BIKE"
                    : Program.BrandyLiteVariable.BRAND_Component_Name.ToUpperInvariant();
                string requestUri = Program.MssMode
                    ? string.Format("ftp://{0}/{1}/{2}", Settings.Default.UpdateFtpHost, brandName.ToUpperInvariant(), "MSS")
                    : string.Format("ftp://{0}/{1}/{2}", Settings.Default.UpdateFtpHost, brandName.ToUpperInvariant(), componentName);
                Program.LogTracer.Trace_Information(string.Format("Request Uri: {0}", requestUri));

                string configureResult = ftpLibrary.ConfigureDownload(
                    requestUri,
                    "dvd_unico",
                    Settings.Default.UpdateFtpUser,
                    Settings.Default.UpdateFtpPassword
                    );

                this.PerformLayout();

                // An empty string from ConfigureDownload means the server was reached. Any other
                // text leads to the ID_EX_CONN message.
                if (configureResult == string.Empty)
                {
                    Program.LogTracer.Trace_Information(string.Format("\tLatest manual available (LANG): {0}", latestLocalManual_LANG.ManualName));
                    Program.LogTracer.Trace_Information(string.Format("\tLatest manual available (LANG2): {0}", latestLocalManual_LANG2.ManualName));
                    Program.LogTracer.Trace_Information(string.Format("\tActivation code: {0}", Program.Idc4CodeStr.ToString(CultureInfo.InvariantCulture)));
                    Program.LogTracer.Trace_Information(string.Format("\tSw version: {0}", Program.Version));
                    Program.LogTracer.Trace_Information(string.Format("\tLocal manual version: {0}", latestLocalManual_LANG.Version));
                    Program.LogTracer.Trace_Information(string.Format("\tLang: {0}", Program.Lang));
                    Program.LogTracer.Trace_Information(string.Format("\tDefault lang: {0}", Program.DefaultLang));

                    // Each language is checked against its own newest local version and revision,
                    // so the two lists are independent.
                    List<Manual> toDownload_LANG = ftpLibrary.GetFilesToDownload(
                        uri: requestUri,
                        typ: "dvd_unico",
                        lang: Program.Lang,
                        activationCode: Program.Idc4CodeStr.ToString(CultureInfo.InvariantCulture),
                        softwareversion1: Program.Version,
                        manualversion_local1: latestLocalManual_LANG.Version,
                        manualrevision_local1: latestLocalManual_LANG.Revision
                        );
                    List<Manual> toDownload_LANG2 = ftpLibrary.GetFilesToDownload(
                        uri: requestUri,
                        typ: "dvd_unico",
                        lang: Program.DefaultLang,
                        activationCode: Program.Idc4CodeStr.ToString(CultureInfo.InvariantCulture),
                        softwareversion1: Program.Version,
                        manualversion_local1: latestLocalManual_LANG2.Version,
                        manualrevision_local1: latestLocalManual_LANG2.Revision
                        );

                    Program.LogTracer.Trace_Information(string.Format("Manual to download count: {0}", toDownload_LANG.Count));
                    // The window is shown and the download starts if either language has something
                    // new. The log line above counts only the user's language.
                    if (toDownload_LANG.Count > 0 || toDownload_LANG2.Count > 0)
                    {
                        if (Program.SilentMode == true)
                        {
                            Form_MessageYesNo formMsgYesNo = new Form_MessageYesNo(
                                "CheckHelp", 
                                Program.GetString("ID_SILENT_QUESTION"),
                                Form_MessageYesNo.TipoMessaggio.Domanda
                                );
                            if (formMsgYesNo.ShowDialog() == DialogResult.Cancel)
                            {
                                ConnectProcessHandler.Run(connMode: 1);
                                OnClose();
                                return;
                            }    
                        }
                        this.Visible = true;
                        // SilentMode must be cleared before base.Show(), because the
                        // SetVisibleCore override forces the form hidden for as long as it is
                        // true.
                        Program.SilentMode = false;
                        base.Show();
                        Application.DoEvents();


                        UpdateCtrlText(labelMessage, Program.GetString("ID_DOWNLOAD"));
                        _backgroundWorkerDownload =
                            new BackgroundWorker
                            {
                                WorkerReportsProgress = true,
                                WorkerSupportsCancellation = true
                            };
                        ftpLibrary.Download(
                            path: System.IO.Path.Combine(
                                Program.BrandyLiteVariable.BRAND_Current_DataDir_Paths.Lang,
                                "doc"
                                ),
                            toDwnld_LANG: toDownload_LANG,
                            toDwnld_LANG2: toDownload_LANG2,
                            bw: _backgroundWorkerDownload,
                            progressBarCenter: progressBarCenter,
                            labelPercent: labelPercent
                            );

                        // Messages are pumped while the worker runs so the progress bar and
                        // percent label can repaint. The loop also ends when a cancellation is
                        // requested, without waiting for the worker to finish.
                        while (_backgroundWorkerDownload.IsBusy)
                        {
                            if (_backgroundWorkerDownload.CancellationPending)
                                break;

                            Application.DoEvents();
                        }

                        if (ftpLibrary.HasDownloadedLang && latestLocalManual_LANG.IsDataDirManual(Program.BrandyLiteVariable.BRAND_Current_DataDir_Paths.Lang))
                        {
                            System.IO.File.Delete(latestLocalManual_LANG.ManualName);
                        }

                        if (ftpLibrary.HasDownloadedLang2 && latestLocalManual_LANG2.IsDataDirManual(Program.BrandyLiteVariable.BRAND_Current_DataDir_Paths.Lang))
                        {
                            System.IO.File.Delete(latestLocalManual_LANG2.ManualName);
                        }

                        this.PerformLayout();

                        UpdateCtrlText(labelMessage, Program.GetString("ID_FINISHUPDATE"));
                    }
                    else
                    {
                        if (Program.SilentMode == true)
                        {
                            // In silent mode with nothing to update, the application exits without
                            // the window ever being shown.
                            Application.Exit();
                        }  
                        this.PerformLayout();
                        UpdateCtrlText(labelMessage, Program.GetString("ID_NOUPDATE"));
                    }
                }
                else
                {
                    this.PerformLayout();
                    UpdateCtrlText(labelMessage, Program.GetString("ID_EX_CONN"));
                }
            }
            catch (Exception xcp)
            {
                Program.LogTracer.Trace_Error(
                string.Format("Exception at {0}\tMessage:{1}",
                xcp.TargetSite, xcp.Message)
                );
            }

            // This runs on every path, including after a caught exception, so the connection
            // started with mode 0 is always closed with mode 1.
            ConnectProcessHandler.Run(connMode: 1);
            this.Refresh();
            // The final message stays visible for five seconds before the application exits.
            Thread.Sleep(5000);
            Application.Exit();
        }

        private void formMain_Layout(object sender, LayoutEventArgs e)
        {
            // Only layouts with no affected control cause a full repaint. These are the ones
            // raised by the argument-less PerformLayout() calls in the startup tick. Layouts
            // triggered by child controls are ignored.
            if (e.AffectedControl != null)
                return;

            this.Refresh();
            this.panelAppImage.Refresh();
            this.progressBarCenter.Refresh();
            this.labelMessage.Refresh();
            this.labelPercent.Refresh();
            this.Invalidate(true);
        }

        private void timerClose_Tick(object sender, EventArgs e)
        {
            // The timer is disabled before Close so the close happens only once.
            this.timerClose.Enabled = false;
            this.Close();
        }
        
        protected override void WndProc(ref Message m)
        {
            // The close message is honored only when IsAxone4 is set.
            if (m.Msg == Win32.AX4_CloseHW && Program.CheckEmbedded.IsAxone4)
            {
                OnClose();
            }
            if ((IntPtr)m.Msg == Win32.AX4_KeyboardHandle &&
                    m.WParam == (IntPtr)2)
            {
                Program.MoveToStartPositionFormContainerDialogPropagation(this);
            }
            // The default handling always runs, including for the two messages handled above.
            base.WndProc(ref m);
        }
#endregion
             
    }
}
