/*
 * Starts the application. It reads the command line, makes sure only one instance runs, loads the
 * branding paths, starts the log tracer, sets the UI language and builds the resizer before it
 * runs the main form. The order matters: the tracer's files come from the branding data, and the
 * resizer takes the language and right-to-left settings that LoadLangSettings writes. The shared
 * static fields, above all BrandyLiteVariable, LogTracer and ResourceMgr, are filled in that
 * sequence and read elsewhere, for example by CheckHelpLib. The GetString helpers look up resource
 * text in the current culture with an en-GB fallback. The remaining helpers resize or place forms
 * and send the loading-screen messages.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using BrandyManagerLite;
using CheckEmbedded;
using LogTracerPack;
using SingletonJalvefenApplication;
using TGResize3.Forms;
using WindowMessagingHandler;

namespace checkhelp2
{
    class Program
    {
        #region - Public Fields -
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static CheckEmbedded.CheckEmbedded CheckEmbedded = new CheckEmbedded.CheckEmbedded();

        /// <summary>
        /// LoadBrandyLiteVariable assigns a new instance at start-up, so anything read before that
        /// comes from this default-constructed object.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static BrandyLiteVariable BrandyLiteVariable = new BrandyLiteVariable();

        /// <summary>
        /// Stays null until InitLogTracer runs after the branding has loaded, so nothing may log
        /// before that point.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static LogTracer LogTracer = null;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static bool AppMode_Demo = false;

        /// <summary>
        /// Built in Main with a base resolution that depends on the device type CheckEmbedded
        /// reports.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static TGResize3.Resizer ResizerTgresize3;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static checkhelp2.Common.ActualSWVersion ActualSwVersion = new checkhelp2.Common.ActualSWVersion();
        #endregion - Public Fields -

        #region - Application Arguments
        /// <summary>
        /// These fields are filled from the command line in Main. The options -l, -l2, -m and -v
        /// are all required; -blu and -s are optional switches.
        /// </summary>
        public static string Lang = "";
        public static string DefaultLang = "";
        /// <summary>
        /// Holds the integer parsed after -m, and -1 until then.
        /// </summary>
        public static int Idc4CodeStr = -1;
        /// <summary>
        /// Holds the -v value. The text is padded with '0' on the right to four characters before
        /// conversion, so "12" becomes 1200 and "1234" stays 1234.
        /// </summary>
        public static uint Version = 0;
        public static uint Revision = 0;
        public static bool SilentMode = false;
        public static bool MssMode = false;
        #endregion - Application Arguments

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static ResourceManager ResourceMgr;

        #region - Main Method -
        [STAThread]
        static void Main(string[] args)
        {
            bool Lang_Arg = false;
            bool Language_Arg = false;
            bool Idc4Code_Arg = false;
            bool Version_Arg = false;
            // Options are matched case-insensitively. Each value option consumes the following
            // argument by advancing i, and unknown arguments are skipped.
            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i].ToLowerInvariant())
                {
                    case "-l":
                        Lang = args[++i];
                        Lang_Arg = true;
                        break;
                    case "-l2":
                        DefaultLang = args[++i];
                        Language_Arg = true;
                        break;
                    case "-m":
                        Idc4CodeStr = Convert.ToInt32(args[++i]);
                        Idc4Code_Arg = true;
                        break;
                    case "-v":
                        // Only shorter text is padded; longer text is kept, so "12345" stays
                        // 12345.
                        Version = Convert.ToUInt32(args[++i].PadRight(4, '0'));
                        Version_Arg = true;
                        break;
                    case "-blu":
                        MssMode = true;
                        break;
                    case "-s":
                        SilentMode = true;
                        break;
                }
            }
            // All four value options must be present. If one is missing, an error box is shown and
            // Main ends before the singleton check or any branding work.
            if (!Lang_Arg || !Language_Arg || !Idc4Code_Arg || !Version_Arg)
            {
                MessageBox.Show("Application arguments failure", "checkhelp2 Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            var assembly = typeof(Program).Assembly;
            // The assembly's Guid attribute value is passed as the key to the single-instance
            // check, so a second launch of the same assembly is detected.
            var attribute = (GuidAttribute)assembly.GetCustomAttributes(typeof(GuidAttribute), true)[0];
            IntPtr handle;
            // A false result means another instance is taken to be running, so the loading screens
            // are closed and this instance exits. The handle returned here is released with
            // Win32.FreeLibrary on the later return paths.
            if (!SingletonJalvefenApplication.SingletonJalvefenApplication.CheckSingletonApplication(attribute.Value, out handle,
                                                     SingletonJalvefenApplication.SingletonJalvefenApplication.SendWinTopMsgTypeEnum.TypeOne))
            {
                WaitScreen_IDC4_Stop();
                return;
            }

            // Configure the application.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            bool brandyCheckOk = LoadBrandyLiteVariable();
            if (!brandyCheckOk)
            {
                // Without branding there are no log or settings paths: close the loading
                // screens, release the singleton handle and end.
                WaitScreen_IDC4_Stop();
                Win32.FreeLibrary(handle);
                return;
            }

            // InitLogTracer builds its paths from BrandyLiteVariable, so it has to follow a
            // successful LoadBrandyLiteVariable. LogTracer is used without a null check from here
            // on.
            InitLogTracer();

            // When the language cannot be set (the strings fall back to en-GB), no window is shown.
            brandyCheckOk = brandyCheckOk && LoadLangSettings();
            // The loading screens are closed whether or not the language loaded, before any form
            // appears.
            WaitScreen_IDC4_Stop();

            LogTracer.Trace_Start("Application start");

            // The base resolution given to the resizer is 800x600 for Axone3, PegasoMobile and
            // Multipegaso, 1024x768 for Axone4, and the GetCurrentSize result otherwise. The
            // resizer is built even when the language failed, and it reads the Language and
            // RtlLayot settings that LoadLangSettings has just written.
            if (CheckEmbedded.IsAxone3 || CheckEmbedded.IsPegasoMobile || CheckEmbedded.IsMultipegaso)
            {
                ResizerTgresize3 = new TGResize3.Resizer(
                    BrandyLiteVariable.BRAND_Layout_XML,
                    800,
                    600,
                    BrandyLiteVariable.BRAND_Layout_LandPort_XML_Landscape_LTR,
                    BrandyLiteVariable.BRAND_Layout_LandPort_XML_Landscape_RTL,
                    BrandyLiteVariable.BRAND_Layout_LandPort_XML_Portrait_LTR,
                    BrandyLiteVariable.BRAND_Layout_LandPort_XML_Portrait_RTL,
                    BrandyLiteVariable.BRAND_Current_InstallDir_Images_Path,
                    LogTracer,
                    Properties.Settings.Default.RtlLayot,
                    Properties.Settings.Default.Language);
            }
            else
            {
                if (CheckEmbedded.IsAxone4)
                {
                    ResizerTgresize3 = new TGResize3.Resizer(
                        BrandyLiteVariable.BRAND_Layout_XML,
                        1024,
                        768,
                        BrandyLiteVariable.BRAND_Layout_LandPort_XML_Landscape_LTR,
                        BrandyLiteVariable.BRAND_Layout_LandPort_XML_Landscape_RTL,
                        BrandyLiteVariable.BRAND_Layout_LandPort_XML_Portrait_LTR,
                        BrandyLiteVariable.BRAND_Layout_LandPort_XML_Portrait_RTL,
                        BrandyLiteVariable.BRAND_Current_InstallDir_Images_Path,
                        LogTracer,
                        Properties.Settings.Default.RtlLayot,
                        Properties.Settings.Default.Language);
                }
                else
                {
                    var size = GetCurrentSize();
                    ResizerTgresize3 = new TGResize3.Resizer(
                        BrandyLiteVariable.BRAND_Layout_XML,
                        size.Width,
                        size.Height,
                        BrandyLiteVariable.BRAND_Layout_LandPort_XML_Landscape_LTR,
                        BrandyLiteVariable.BRAND_Layout_LandPort_XML_Landscape_RTL,
                        BrandyLiteVariable.BRAND_Layout_LandPort_XML_Portrait_LTR,
                        BrandyLiteVariable.BRAND_Layout_LandPort_XML_Portrait_RTL,
                        BrandyLiteVariable.BRAND_Current_InstallDir_Images_Path,
                        LogTracer,
                        Properties.Settings.Default.RtlLayot,
                        Properties.Settings.Default.Language);
                }
            }

            // At this point brandyCheckOk is true only when both branding and language loaded;
            // after a language failure Main goes straight to cleanup.
            if (brandyCheckOk)
            {
                var form = new Views.MdiParentform.formMain();
                // Mono's timers do not tick for a main form that stays hidden: a silent run pumps
                // messages without a main form until the form is disposed.
                if (SilentMode)
                {
                    // Application.Run() with no form returns only after ExitThread, which this
                    // handler calls.
                    form.Disposed += (sender, e) => Application.ExitThread();
                    Application.Run();
                }
                else
                {
                    Application.Run(form);
                }
            }

            // The finally block stops the tracer even if releasing the handle throws.
            try
            {
                Win32.FreeLibrary(handle);
            }
            finally
            {
                LogTracer.Trace_Stop("Application stop");
                LogTracer.StopLog();
            }
        }
        #endregion - Main Method -

        #region - Public Common Functions -
        /// <summary>
        /// Returns the configured application size when it fits inside the monitor in both
        /// dimensions, and the monitor size otherwise; GetApplicationSize is given 800 and 600 and
        /// the common config path. For a 1024x768 monitor, a 1280x720 configuration gives a width
        /// difference of -256, so 1024x768 is returned. An 800x600 configuration fits and is kept.
        /// </summary>
        public static Size GetCurrentSize()
        {
            Size monitorSize = TGResize3.Monitor.GetMonitorSize();
            Size commonCfgSize = CommonConfigHandler.CommonConfigHandler.GetApplicationSize(800, 600, BrandyLiteVariable.BRAND_Current_DataDir_Paths.CommonConfigXml);
            var reducedSizeDs = Size.Subtract(monitorSize, commonCfgSize);

            return ((reducedSizeDs.Width >= 0) && (reducedSizeDs.Height >= 0)) ? commonCfgSize : monitorSize;
        }
        #endregion - Public Common Functions -

        #region - Private Common Functions -
        /// <summary>
        /// Tracing is on only when the trace flag file exists in the data Conf application folder.
        /// Debug tracing is on only when the debug flag file exists as well, so the debug flag
        /// alone enables nothing. The log file itself goes to the data directory's Log path.
        /// </summary>
        private static void InitLogTracer()
        {
            //tracer
            var logTraceFlagFileName = Path.Combine(BrandyLiteVariable.BRAND_Current_DataDir_Conf_Application_Path, Properties.Settings.Default.LOG_TRACE_FLAG_FILE);
            var logTracedebugFlagFileName = Path.Combine(BrandyLiteVariable.BRAND_Current_DataDir_Conf_Application_Path, Properties.Settings.Default.LOG_TRACEDEBUG_FLAG_FILE);
            var logTracerFileName = Path.Combine(BrandyLiteVariable.BRAND_Current_DataDir_Paths.Log, Properties.Settings.Default.LOG_TRACE_FILE);

            bool bTrace;
            bool bDebug;

            if (File.Exists(logTraceFlagFileName))
            {
                bTrace = true;
                bDebug = (File.Exists(logTracedebugFlagFileName) ? true : false);
            }
            else
            {
                bTrace = false;
                bDebug = false;
            }
            LogTracer = new LogTracer(logTracerFileName,
                                            bTrace,
                                            bDebug,
                                            Properties.Settings.Default.CKEY,
                                            false,  //Unique File
                                            1,
                                            15);
        }

        /// <summary>
        /// Does nothing for null or for forms that do not implement ITGR3SizedForm; other forms are
        /// asked to move to their start position.
        /// </summary>
        public static void MoveToStartPositionFormContainerDialogPropagation(Form theForm)
        {
            if (theForm == null)
                return;

            var sizedForm = theForm as ITGR3SizedForm;
            if (sizedForm != null)
                sizedForm.MoveToStartPositionFormContainerDialog();
        }

        /// <summary>
        /// Maps "sr-Latn", in any letter case, to "sr"; every other branding language is passed
        /// through unchanged.
        /// </summary>
        private static string GetCurrentLang()
        {
            string lang = (BrandyLiteVariable.BRAND_Lang.ToLowerInvariant() == "sr-latn") ? "sr" : BrandyLiteVariable.BRAND_Lang;
            return lang;
        }

        /// <summary>
        /// Writes the branding language into the Language setting before trying it, so that value
        /// stays even when it is not a valid culture name. On success the LCID, the thread's UI
        /// culture, the resource manager and the right-to-left flag are set from it, and true is
        /// returned. If any step throws, the UI culture becomes en-GB and the resource manager and
        /// right-to-left flag are set for it. LanguageLCID keeps its old value, and false tells
        /// Main to show no window.
        /// </summary>
        private static bool LoadLangSettings()
        {
            Properties.Settings.Default.Language = GetCurrentLang();

            try
            {
                var myCulture = new CultureInfo(Properties.Settings.Default.Language);
                Properties.Settings.Default.LanguageLCID = myCulture.LCID;
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(Properties.Settings.Default.Language);
                ResourceMgr = new ResourceManager(Properties.Settings.Default.ResourceName, Assembly.GetExecutingAssembly());
                Properties.Settings.Default.RtlLayot = Thread.CurrentThread.CurrentUICulture.TextInfo.IsRightToLeft;
                return true;
            }
            catch
            {
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-GB");
                ResourceMgr = new ResourceManager(Properties.Settings.Default.ResourceName, Assembly.GetExecutingAssembly());
                Properties.Settings.Default.RtlLayot = Thread.CurrentThread.CurrentUICulture.TextInfo.IsRightToLeft;
                return false;
            }
        }

        /// <summary>
        /// Looks the id up in the current UI culture and turns each backslash followed by n or r in
        /// the resource text into a real line break character. A missing id, an empty text or any
        /// exception, including one from a ResourceMgr that is still null, leads to an explicit
        /// en-GB lookup. If that also gives nothing, "" is returned.
        /// </summary>
        public static string GetString(string ids)
        {
            string res = "";
            try
            {
                var text = ResourceMgr.GetString(ids);
                if (text != null)
                    res = text.Replace("\\n", "\n").Replace("\\r", "\r");
            }
            catch (Exception)
            {
                res = "";
            }

            if (res != string.Empty)
                return res;

            //fallback english
            try
            {
                var myCulture = new CultureInfo("en-GB");
                var text = ResourceMgr.GetString(ids, myCulture);
                if (text != null)
                    res = text.Replace("\\n", "\n").Replace("\\r", "\r");
            }
            catch (Exception)
            {
                res = "";
            }

            return res;
        }

        /// <summary>
        /// Uses the same lookup and fallback as GetString(ids), then uses the text as a
        /// String.Format pattern for args, so "{0} of {1}" with 3 and 5 gives "3 of 5". A
        /// FormatException from a placeholder beyond the supplied args, or a null args list, is
        /// caught and leads to the en-GB attempt, then to "".
        /// </summary>
        public static string GetString(string ids, List<object> args)
        {
            string res = "";
            try
            {
                var text = ResourceMgr.GetString(ids);
                if (text != null)
                    res = String.Format(text.Replace("\\n", "\n").Replace("\\r", "\r"), args.ToArray());
            }
            catch (Exception)
            {
                res = "";
            }

            if (res != string.Empty)
                return res;

            //fallback english
            try
            {
                var myCulture = new CultureInfo("en-GB");
                var text = ResourceMgr.GetString(ids, myCulture);
                if (text != null)
                    res = String.Format(text.Replace("\\n", "\n").Replace("\\r", "\r"), args.ToArray());
            }
            catch (Exception)
            {
                res = "";
            }

            return res;
        }

        /// <summary>
        /// Looks the id up for the given culture only, without the explicit en-GB retry. An unknown
        /// culture name throws inside the try and yields "".
        /// </summary>
        public static string GetString(string ids, string lang)
        {
            string res = "";
            try
            {
                var myCulture = new CultureInfo(lang);
                var text = ResourceMgr.GetString(ids, myCulture);
                if (text != null)
                    res = text.Replace("\\n", "\n").Replace("\\r", "\r");
            }
            catch (Exception)
            {
                res = "";
            }

            return res;
        }

        /// <summary>
        /// Reads the en-GB text whatever the current UI culture is, and returns "" on any failure.
        /// </summary>
        public static string GetStringEn(string ids)
        {
            string res = "";
            try
            {
                var myCulture = new CultureInfo("en-GB");
                var text = ResourceMgr.GetString(ids, myCulture);
                if (text != null)
                    res = text.Replace("\\n", "\n").Replace("\\r", "\r");
            }
            catch (Exception)
            {
                res = "";
            }

            return res;
        }

        /// <summary>
        /// Formats the en-GB text with args; any lookup or format failure gives "".
        /// </summary>
        public static string GetStringEn(string ids, List<object> args)
        {
            string res = "";
            try
            {
                var myCulture = new CultureInfo("en-GB");
                var text = ResourceMgr.GetString(ids, myCulture);
                if (text != null)
                    res = String.Format(text.Replace("\\n", "\n").Replace("\\r", "\r"), args.ToArray());
            }
            catch (Exception)
            {
                res = "";
            }

            return res;
        }

        /// <summary>
        /// Sends the start-loading message, and the MStart one as well only in MssMode.
        /// </summary>
        public static void WaitScreen_IDC4_Start()
        {
            Win32.Send_IDC4_Start_Loading_Start();
            if (MssMode)
                Win32.Send_IDC4_MStart_Loading_Start();
        }

        /// <summary>
        /// Unlike Start, this sends both stop messages regardless of MssMode.
        /// </summary>
        public static void WaitScreen_IDC4_Stop()
        {
            Win32.Send_IDC4_Start_Loading_Stop();
            Win32.Send_IDC4_MStart_Loading_Stop();
        }

        /// <summary>
        /// Resizes only forms that implement ITGR3SizedForm. Those that are also ITGR3FormDialog
        /// are then centred on the monitor using integer division: a 600x400 dialog on 1024x768
        /// goes to (212, 184), and a dialog wider than the monitor gets a negative X.
        /// </summary>
        public static void RicaricaResized(Form theForm)
        {
            if (theForm == null)
                return;

            var sizedForm = theForm as ITGR3SizedForm;
            if (sizedForm == null)
                return;
            
            ((ITGR3SizedForm)theForm).ResizeForm();

            if (!(theForm is TGResize3.Forms.ITGR3FormDialog))
                return;

            Size monitorSize = TGResize3.Monitor.GetMonitorSize();
            theForm.Location = new Point(((monitorSize.Width - theForm.Width) / 2),
                                         ((monitorSize.Height - theForm.Height) / 2));
        }

        /// <summary>
        /// Fills a new BrandyLiteVariable from BrandyMSSMgr when -blu was given and from
        /// BrandyLiteIDC4Mgr otherwise, and returns false if any read throws. The manager's
        /// resources are freed in the finally block on both outcomes. Because the new object is
        /// assigned first, a failure leaves the fields set before the exception in place, and Main
        /// then stops.
        /// </summary>
        private static bool LoadBrandyLiteVariable()
        {
            string fileName;
            IBrandyLiteMgr bMgr;
            if (MssMode)
                bMgr = new BrandyMSSMgr();
            else
                bMgr = new BrandyLiteIDC4Mgr();

            bool ok;
            try
            {
                BrandyLiteVariable = new BrandyLiteVariable();

                BrandyLiteVariable.BRAND_ID = bMgr.Get_ID();
                BrandyLiteVariable.BRAND_Component = bMgr.Get_Component();
                BrandyLiteVariable.BRAND_Platform = bMgr.Get_Platform();
                // The logo id is the branding id's integer value written with invariant digits, so
                // a value of 7 gives "7". It also goes into the layout file name below.
                BrandyLiteVariable.BRAND_Logo_ID = ((int)bMgr.Get_ID()).ToString(CultureInfo.InvariantCulture);

                BrandyLiteVariable.BRAND_Application = bMgr.Get_Application();
                BrandyLiteVariable.BRAND_BackColor = bMgr.Get_BackColor();
                BrandyLiteVariable.BRAND_Component_Name = bMgr.Get_Component_Name();
                BrandyLiteVariable.BRAND_ForeColor = bMgr.Get_ForeColor();
                BrandyLiteVariable.BRAND_Is_Embedded_Platform = bMgr.Is_Embedded_Platform();
                BrandyLiteVariable.BRAND_Is_MpGas_Compliant = bMgr.Is_MpGas_Compliant();
                BrandyLiteVariable.BRAND_Is_MpGas2_Compliant = bMgr.Is_MpGas2_Compliant();
                BrandyLiteVariable.BRAND_Lang = bMgr.Get_Lang();
                BrandyLiteVariable.BRAND_Logo = bMgr.Get_Logo();
                BrandyLiteVariable.BRAND_Logo_Path = bMgr.Get_Logo_Path();

                //InstallDir Paths
                BrandyLiteVariable.BRAND_Current_InstallDir_Paths = bMgr.Get_Current_InstallDir_Paths();
                // The application folders are the Data and Conf paths joined with
                // APPLICATION_NAME, and images sit in the install Data path's images folder.
                BrandyLiteVariable.BRAND_Current_InstallDir_Data_Application_Path = Path.Combine(bMgr.Get_Current_InstallDir_Paths().Data, Properties.Settings.Default.APPLICATION_NAME);
                BrandyLiteVariable.BRAND_Current_InstallDir_Conf_Application_Path = Path.Combine(bMgr.Get_Current_InstallDir_Paths().Conf, Properties.Settings.Default.APPLICATION_NAME);
                BrandyLiteVariable.BRAND_Current_InstallDir_Images_Path = Path.Combine(bMgr.Get_Current_InstallDir_Paths().Data, "images");
                BrandyLiteVariable.BRAND_Common_InstallDir_Paths = bMgr.Get_Common_InstallDir_Paths();
                BrandyLiteVariable.BRAND_Car_InstallDir_Paths = bMgr.Get_Car_InstallDir_Paths();
                BrandyLiteVariable.BRAND_Truck_InstallDir_Paths = bMgr.Get_Truck_InstallDir_Paths();
                BrandyLiteVariable.BRAND_Bike_InstallDir_Paths = bMgr.Get_Bike_InstallDir_Paths();
                BrandyLiteVariable.BRAND_Agri_InstallDir_Paths = bMgr.Get_Agri_InstallDir_Paths();
                BrandyLiteVariable.BRAND_Marine_InstallDir_Paths = bMgr.Get_Marine_InstallDir_Paths();

                //DataDir Paths
                BrandyLiteVariable.BRAND_Current_DataDir_Paths = bMgr.Get_Current_DataDir_Paths();
                BrandyLiteVariable.BRAND_Current_DataDir_Data_Application_Path = Path.Combine(bMgr.Get_Current_DataDir_Paths().Data, Properties.Settings.Default.APPLICATION_NAME);
                BrandyLiteVariable.BRAND_Current_DataDir_Conf_Application_Path = Path.Combine(bMgr.Get_Current_DataDir_Paths().Conf, Properties.Settings.Default.APPLICATION_NAME);
                BrandyLiteVariable.BRAND_Common_DataDir_Paths = bMgr.Get_Common_DataDir_Paths();
                BrandyLiteVariable.BRAND_Car_DataDir_Paths = bMgr.Get_Car_DataDir_Paths();
                BrandyLiteVariable.BRAND_Truck_DataDir_Paths = bMgr.Get_Truck_DataDir_Paths();
                BrandyLiteVariable.BRAND_Bike_DataDir_Paths = bMgr.Get_Bike_DataDir_Paths();
                BrandyLiteVariable.BRAND_Agri_DataDir_Paths = bMgr.Get_Agri_DataDir_Paths();
                BrandyLiteVariable.BRAND_Marine_DataDir_Paths = bMgr.Get_Marine_DataDir_Paths();

                //Create layout frame names.
                fileName = (string.Format(Properties.Settings.Default.LAYOUT_XML_BRAND_FILENAME, BrandyLiteVariable.BRAND_Logo_ID));
                BrandyLiteVariable.BRAND_Layout_XML = Path.Combine(Path.Combine(bMgr.Get_Current_InstallDir_Paths().Conf, Properties.Settings.Default.APPLICATION_NAME), fileName);
                BrandyLiteVariable.BRAND_Layout_LandPort_XML_Landscape_LTR = Path.Combine(Path.Combine(bMgr.Get_Current_InstallDir_Paths().Conf, Properties.Settings.Default.APPLICATION_NAME), Properties.Settings.Default.LAYOUT_LANDPORT_XML_LANDSCAPE_LTR_FILENAME);
                BrandyLiteVariable.BRAND_Layout_LandPort_XML_Portrait_LTR = Path.Combine(Path.Combine(bMgr.Get_Current_InstallDir_Paths().Conf, Properties.Settings.Default.APPLICATION_NAME), Properties.Settings.Default.LAYOUT_LANDPORT_XML_PORTRAIT_LTR_FILENAME);
                BrandyLiteVariable.BRAND_Layout_LandPort_XML_Landscape_RTL = Path.Combine(Path.Combine(bMgr.Get_Current_InstallDir_Paths().Conf, Properties.Settings.Default.APPLICATION_NAME), Properties.Settings.Default.LAYOUT_LANDPORT_XML_LANDSCAPE_RTL_FILENAME);
                BrandyLiteVariable.BRAND_Layout_LandPort_XML_Portrait_RTL = Path.Combine(Path.Combine(bMgr.Get_Current_InstallDir_Paths().Conf, Properties.Settings.Default.APPLICATION_NAME), Properties.Settings.Default.LAYOUT_LANDPORT_XML_PORTRAIT_RTL_FILENAME);

                // Only the branded layout has a fallback: when it is missing, the default layout
                // file in the same folder is used. The landscape and portrait files are not
                // checked.
                if (!File.Exists(BrandyLiteVariable.BRAND_Layout_XML))
                {
                    BrandyLiteVariable.BRAND_Layout_XML = Path.Combine(BrandyLiteVariable.BRAND_Current_InstallDir_Conf_Application_Path, Properties.Settings.Default.LAYOUT_XML_DEFAULT_FILENAME);
                }

                ok = true;
            }
            catch (Exception)
            {
                ok = false;
            }
            finally
            {
                bMgr.Free_Resources();
            }

            return ok;
        }
        #endregion - Private Common Functions -
    }
}
