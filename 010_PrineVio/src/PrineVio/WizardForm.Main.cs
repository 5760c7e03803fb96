using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Resources;
using System.Windows.Forms;
using System.Xml;
using Gui.Wizard;
using PrineVio.Controls;
using PrineVio.Tools;
using WindowMessagingHandler;

namespace PrineVio
{
    public partial class WizardForm
    {
        /// <summary>
        /// Switches: -blu (the blu brand library, passed on to the programs the wizard starts),
        /// -modedebug (wizard.log in the brand log folder) and -quickAutodiagnosi, -quickGas,
        /// -quickMisure, -quickOscillo, -quickSignal, -quickRicarica, -quickTnet, -quickRc3,
        /// -quickTpms (tick that module in the quick menu and start its configuration).
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            foreach (string arg in args)
            {
                switch (arg.ToLowerInvariant())
                {
                    case "-blu": blu = true; break;
                    case "-modedebug": modedebug = true; break;
                    case "-quickautodiagnosi": quickAutodiagnosi = true; break;
                    case "-quickgas": quickGas = true; break;
                    case "-quickmisure": quickMisure = true; break;
                    case "-quickoscillo": quickOscillo = true; break;
                    case "-quicksignal": quickSignal = true; break;
                    case "-quickricarica": quickRicarica = true; break;
                    case "-quicktnet": quickTnet = true; break;
                    case "-quickrc3": quickRc3 = true; break;
                    case "-quicktpms": quickTpms = true; break;
                }
            }
            Application.EnableVisualStyles();
            Application.Run(new WizardForm());
            Brandy.Instance().freeResources();
        }

        public const int IMG_DIM = 64;
        private const int HWND_BROADCAST = 0xffff;

        public ResourceManager _resourcemgr;
        public XmlDocument commonConfigXML, commonConfigXML_common, configurationWizardXML, releaseXML, iniXML, wizardLayout;
        public releaseXMLmanager releaseManager;
        public string instrumentPlatform;
        public ArrayList userProducts;
        /// <summary>
        /// The first page of every module to configure, in order; configCorrente is the one under way.
        /// </summary>
        public ArrayList sequenza = new ArrayList();
        public WizardPage PageBackFromWpFine;
        private Image logoHeader, imgWizard, imgChiudi, imgLogo;
        private ExplorerForm explorerForm;
        private BackgroundWorker bwWaiting;
        private AutodiaConf autodiaConf;
        private MisureConf misureConf;
        private OscilloConf oscilloConf;
        private GeneratoreSegnaliConf generatoereSegnaliConf;
        private GasTestConf gasConf;
        private AvvRicaricaConf battConf, tnetConf;
        private ContagiriConf ctgConf;
        private TpmsConf tpmsConf;

        /// <summary>
        /// Where the wizard and its form stand, for the dialogs that centre on them.
        /// </summary>
        public static Point locationWizard, locationWizardForm;
        public static Size sizeWizard, sizeWizardForm;

        #region Win32 (window messages to the product's other programs)
        private static uint RegisterWindowMessage(string lpString)
        {
            return (uint)Win32.RegisterWindowMessage(lpString).ToInt32();
        }

        private static IntPtr PostMessage(IntPtr hWnd, IntPtr msg, int wParam, int lParam)
        {
            return Win32.PostMessage(hWnd, msg, wParam, lParam) ? new IntPtr(1) : IntPtr.Zero;
        }

        private static IntPtr SendMessage(IntPtr hWnd, uint msg, int wParam, int lParam)
        {
            return Win32.SendMessage(hWnd, (int)msg, wParam, lParam);
        }

        private static IntPtr SendMessage(IntPtr hWnd, int msg, int wParam, int lParam)
        {
            return Win32.SendMessage(hWnd, msg, wParam, lParam);
        }

        private static bool SetForegroundWindow(IntPtr hWnd)
        {
            return Win32.SetForegroundWindow(hWnd);
        }

        /// <summary>
        /// Only places the on-screen keyboard of the Axone units, which is never open here.
        /// </summary>
        private static bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int x, int y, int cx, int cy, SetWindowPosFlags flags)
        {
            return hWnd != IntPtr.Zero;
        }

        private static bool ReleaseCapture()
        {
            return Win32.ReleaseCapture();
        }
        #endregion

        #region wpFine
        /// <summary>
        /// The page wpFine goes back to.
        /// </summary>
        public void setWpFine(WizardPage page)
        {
            PageBackFromWpFine = page;
        }

        /// <summary>
        /// Finish: with the report box ticked the configuration report is shown first.
        /// </summary>
        private void wpFine_CloseFromNext(object sender, PageEventArgs e)
        {
            if (checkBox4.Checked)
            {
                try
                {
                    btn_configura_Click(sender, EventArgs.Empty);
                }
                catch (Exception ex)
                {
                    this.Enabled = true;
                    MsgBoxExt.ShowMyMessagebox(this, ex.Message, _resourcemgr.GetString("msgBox_message10"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            e.Page = null;
        }

        private void wpFine_CloseFromBack(object sender, PageEventArgs e)
        {
            e.Page = PageBackFromWpFine != null ? PageBackFromWpFine : wpUSERPROD;
        }
        #endregion
    }

    namespace Tools
    {
        /// <summary>
        /// Brand ids (Brandy GetID) of products with a look of their own.
        /// </summary>
        public enum PRODUCTS
        {
            BRAND_PRODUCT_ID_AXONE3_PLUS_CERTIFICATE = 15
        }
    }
}
