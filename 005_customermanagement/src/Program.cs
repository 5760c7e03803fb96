/*
 * Entry point that loads language, branding and screen-size settings, then either runs the
 * matching services once for the given command line or, with -load, stays resident in background
 * mode. In background mode two named pipe servers, a main one and a print one, deliver command
 * lines. Both feed pipeServer_PipeMessageReceived, which queues messages until FormMain finishes
 * initializing and afterwards posts them to the UI thread. Each command line is handled by
 * refilling the service list with PushServices and letting RunServices pop every service and run
 * those whose CheckArgs matches. When nothing runs, the runner is told to close over the pipe the
 * command came on.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using cmdatahandler;
using pelvozo;
using mivarex;
using Application = System.Windows.Forms.Application;

namespace customermanagement
{
    /// <summary>
    /// Customer Management GUI Module.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// Commands that arrive on either pipe before FormMain reports initialization complete wait
        /// here; they are drained in arrival order by FormMain_InitializationCompleted. The pipe
        /// threads and the UI thread use it under its own lock.
        /// </summary>
        public static Queue<string> ArgsQueue = new Queue<string>();

        /// <summary>
        /// Filled from the DEFAULT_LANGUAGE setting by LoadLangSettings.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static string DefaultLang = string.Empty;

        internal static Globals Globals = new Globals();

        /// <summary>
        /// True when the joined command line contains -load in any letter case; set once in Main.
        /// </summary>
        public static bool BackgroundModeActivated { get; private set; }

        /// <summary>
        /// Read under the ArgsQueue lock by the pipe handler to choose between queueing and
        /// dispatching.
        /// </summary>
        public static bool InitCompleted { get; set; }

        /// <summary>
        /// Null unless background mode started; the shutdown helpers check for that.
        /// </summary>
        public static PipeServerAsync PipeServerAsync { get; private set; }

        public static PipeServerAsync PipeServerAsync_Print { get; private set; }

        /// <summary>
        /// Чистим все ресурсы используемые приложением.
        /// </summary>
        public static void ReleaseResources()
        {
            // The finally block disposes the trace logger even when the release throws, and the
            // exception still reaches the caller.
            try
            {
                GlobalBrandyLiteManager.Instance.Release();
                TraceLogger.Instance.Info("Release brandylite: ok");
            }
            finally
            {
                TraceLogger.Instance.Dispose();
            }
        } 

        internal static void PipeServerShutdown()
        {
            if (PipeServerAsync != null)
                PipeServerAsync.Release();

            if (PipeServerAsync_Print != null)
                PipeServerAsync_Print.Release();
        }

        internal static void RunnerShutdown()
        {
            // Does nothing outside background mode, where no pipe exists.
            if (PipeServerAsync == null)
                return;

            // The message carries the same component and id as the pipe name; with component 3 and
            // id 7 it reads cmrunnerclose-3-7.
            var msg = $"cmrunnerclose-{(int)GlobalBrandyLiteManager.Instance.Variable.BRAND_Component}-{(int)GlobalBrandyLiteManager.Instance.Variable.BRAND_ID}";
            PipeServerAsync.SendResponse(msg);
        }

        internal static void RunnerShutdown_Print()
        {
            if (PipeServerAsync_Print == null)
                return;

            // Same message as RunnerShutdown, sent on the print pipe instead.
            var msg = $"cmrunnerclose-{(int)GlobalBrandyLiteManager.Instance.Variable.BRAND_Component}-{(int)GlobalBrandyLiteManager.Instance.Variable.BRAND_ID}";
            PipeServerAsync_Print.SendResponse(msg);
        }  

        internal static void SafeRun(Delegate method, params object[] args)
        {
            // Called from another thread, the delegate is marshalled and the caller waits for the
            // UI thread; on the UI thread it runs directly.
            if (FormMain.Instance.InvokeRequired)
            {
                FormMain.Instance.Invoke(method, args);
            }
            else
            {
                method.DynamicInvoke(args);
            }
        }

        static void FormMain_InitializationCompleted(object sender, EventArgs e)
        {
            TraceLogger.Instance.Info("[Preload] InitializationCompleted - Queue count: {0}", ArgsQueue.Count);
            // The lock covers only the dequeue, so services run without holding it and pipe
            // threads can keep enqueueing meanwhile.
            while (true)
            {
                string msg;
                lock (ArgsQueue)
                {
                    if (ArgsQueue.Count == 0)
                        break;
                    msg = ArgsQueue.Dequeue();
                }

                TraceLogger.Instance.Info("[Preload] InitializationCompleted - Dequeued command: {0}", msg);

                // The list is refilled each time because RunServices empties it.
                PushServices();
                RunServices(msg);
            }

            // Reached once the queue is empty, including when nothing was queued.
            GlobalMessages.CloseRunner();
        }

        /// <summary>
        /// Точка входа приложения.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            try
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);

                // An unusable language code ends the program here; the finally block below still
                // runs.
                bool result = LoadLangSettings();

                if (!result)
                {
                    return;
                }

                GlobalBrandyLiteManager.Instance.Load();

                TraceLogger.Instance.Init();
                TraceLogger.Instance.Info("Load brandylite: ok");

                TraceLogger.Instance.Info("Parsing command-line...");
                TraceLogger.Instance.Info("Command-line: {0}", Environment.CommandLine);

                // The arguments are joined with single spaces so RunServices splits one string, as
                // it does for a pipe message.
                var cmdLine = new StringBuilder();
                foreach (var arg in args)
                {
                    cmdLine.AppendFormat("{0} ", arg);
                }
                        
                string lpCmdLine = cmdLine.ToString().TrimEnd();

                var width = 0;
                var height = 0;
                var parser = new CommandLineParser(args);
                // Both sizes must be given. If either fails to parse, both fall back to 0:
                // width=800 with height=abc gives 0 and 0.
                if (parser["width"] != null && parser["height"] != null)
                {
                    try
                    {
                        width = int.Parse(parser["width"]);
                        height = int.Parse(parser["height"]);
                    }
                    catch (Exception)
                    {
                        width = 0;
                        height = 0;
                    }
                }

                GlobalTgresize4.Instance.Load(width, height);
                TraceLogger.Instance.Info("Load TGResize4: ok");

                GlobalMessages.StopStartHourglass();

                // A substring test, so any argument containing -load, in any case, turns on
                // background mode.
                BackgroundModeActivated = lpCmdLine.ToLowerInvariant().Contains("-load");
                if (BackgroundModeActivated)
                {
                    InitCompleted = false;
                    // Pipe names carry the brand component and id: with 3 and 7, cmpipe-3-7 here
                    // and cmpipe-3-7-print for the print pipe.
                    PipeServerAsync = new PipeServerAsync($"cmpipe-{(int)GlobalBrandyLiteManager.Instance.Variable.BRAND_Component}-{(int)GlobalBrandyLiteManager.Instance.Variable.BRAND_ID}");
                    PipeServerAsync.PipeMessageReceived += pipeServer_PipeMessageReceived;
                    PipeServerAsync.Start();

                    PipeServerAsync_Print = new PipeServerAsync($"cmpipe-{(int)GlobalBrandyLiteManager.Instance.Variable.BRAND_Component}-{(int)GlobalBrandyLiteManager.Instance.Variable.BRAND_ID}-print");
                    PipeServerAsync_Print.PipeMessageReceived += pipeServer_PipeMessageReceived;
                    PipeServerAsync_Print.Start();

                    // StartBackgroundMode blocks in the message loop, so resources are released
                    // only after the form closes.
                    PushServices();
                    StartBackgroundMode();
                    ReleaseResources();
                    return;
                }

                
                PushServices();
                RunServices(lpCmdLine);
                ReleaseResources();
            }
            catch (Exception ex)
            {
                // Logged, not rethrown, so the process ends normally after the finally block.
                TraceLogger.Instance.Error("CustomerManagement not handled exception. {0}{1}{0}Inner:{2}", 
                    Environment.NewLine, ex.ToString(), ex.InnerException != null ? ex.InnerException.ToString() : "-");
            }
            finally
            {
				// Runs on every exit path, including the early return after a language failure.
				GlobalMessages.VehicleSelectionPostMessage(new IntPtr(-1));

                GlobalMessages.AX4_EnableRotation();
                
                GlobalMessages.CloseAx4Keyboard();
                GlobalMessages.StopHourglass(IntPtr.Zero);
            }
        }

        static void pipeServer_PipeMessageReceived(string pipeName, string message)
        {
            TraceLogger.Instance.Info("Message received on pipe [{0}]: \"{1}\"", pipeName, message);
            // Messages that arrive before initialization are queued, not dispatched, because
            // FormMain cannot accept BeginInvoke calls yet. Later messages go to the UI thread
            // without blocking the pipe thread.
            // InitCompleted is set before the queue is drained, so a message is either queued
            // before the drain takes the lock or finds InitCompleted set.
            lock (ArgsQueue)
            {
                if (BackgroundModeActivated && !InitCompleted)
                {
                    ArgsQueue.Enqueue(message);
                    return;
                }
            }

            FormMain.Instance.BeginInvoke(new Action(() =>
                                                    {
                                                        PushServices();
                                                        // The pipe name decides whether a shutdown notice
                                                        // goes back on the print pipe or the main pipe.
                                                        RunServices(message, PipeServerAsync_Print != null && pipeName == PipeServerAsync_Print.pipeName);
                                                    }));
        }

        static void PushServices()
        {
            TraceLogger.Instance.Info("Adding services...");
            // Cleared first so entries left from an earlier command line don't remain; Add skips
            // any item Contains already finds.
            ServiceBase.Clear();
            ServiceBase.Add(new DefaultMode());
            ServiceBase.Add(new PrintService());
            ServiceBase.Add(new SaveTestService());
            ServiceBase.Add(new SearchPlateService());
            ServiceBase.Add(new SettingsMode());
            ServiceBase.Add(new SaveDiaSessionService());
            ServiceBase.Add(new SaveMaintenanceService());
            ServiceBase.Add(new ExitBackgroundMode());

            // GetNext takes from the end, so services are tried in reverse of this order:
            // SaveRECTxbeSessionService first, DefaultMode last.
            ServiceBase.Add(new DefaultMode_Matrix());
            ServiceBase.Add(new SaveMatrixSessionService());
            ServiceBase.Add(new SaveRECTxxSessionService());
            ServiceBase.Add(new SaveRECTxbeSessionService());
        }

        static void RunServices(string lpCmdLine, bool printPipe = false)
        {
            string[] args = CommandLineParser.SplitArgs(lpCmdLine);
            CommandLineParser cmdLine = new CommandLineParser(args);

            TraceLogger.Instance.Info("Launching services...");
            int count = 0;
            // Each GetNext removes the service it returns, so the loop ends with the list empty.
            for (ServiceBase service = ServiceBase.GetNext(); service != null; service = ServiceBase.GetNext())
            {
                // Every matching service runs, not just the first; one that throws is logged and
                // not counted.
                if (service.CheckArgs(cmdLine))
                {
                    try
                    {
                        service.Run();
                        count++;
                    }
                    catch (Exception ex)
                    {
                        TraceLogger.Instance.Error("Running service \"" + service.Name + "\" failure.", ex);
                    }
                }
            }           

            // When nothing matched or every match threw, the runner is told to close, on the pipe
            // the request came on.
            if (count == 0)
            {
                if (printPipe)
                    RunnerShutdown_Print();
                else
                    RunnerShutdown();
            }
        }

        /// <summary>
        /// Запускает приложение в "фоновом" режиме.
        /// После запуска, вывод на экран будет отключён.
        /// Все запросы отображения форм должны быть переадресованны непосредственно FormMain.
        /// </summary>
        static void StartBackgroundMode()
        {
            GlobalMessages.AX4_EnableRotation();

            TraceLogger.Instance.Info("Launching background mode...");
            // The form is placed far off-screen and kept out of the taskbar, so it runs unseen
            // until a service shows it.
            FormMain.Instance.IsBackgroundMode = true;
            FormMain.Instance.StartPosition = FormStartPosition.Manual;
            FormMain.Instance.Location = new Point(-10000, -10000);
            FormMain.Instance.ShowInTaskbar = false;
            // Unsubscribing first keeps a single subscription.
            FormMain.Instance.InitializationCompleted -= FormMain_InitializationCompleted;
            FormMain.Instance.InitializationCompleted += FormMain_InitializationCompleted;
            Application.Run(FormMain.Instance);
        }

        static string GetCurrentLang()
        {
            // Under a debugger the language is fixed to it-IT, whatever the branding says.
            if (Debugger.IsAttached)
                return "it-IT";

            var brandyLang = GlobalBrandyLiteManager.Instance.Variable.BRAND_Lang;

            // Only sr-Latn, in any case, is changed to sr; any other value passes through
            // unchanged.
            return brandyLang.ToLowerInvariant() == "sr-latn" ? "sr" : brandyLang;
        }

        static bool LoadLangSettings()
        {
            // The code is written to the settings and read back, so the later steps use whatever
            // the store returns.
            GlobalSettingsHandler.SetValue("LANGUAGE", GetCurrentLang());

            DefaultLang = GlobalStringSettingsHandler.GetValue("DEFAULT_LANGUAGE");
            
            try
            {
                // An unknown culture name throws here, and the catch turns that into false.
                var culture = new CultureInfo(GlobalStringSettingsHandler.GetValue("LANGUAGE"));
                GlobalSettingsHandler.SetValue("LANGUAGE_LCID", culture.LCID);

                Thread.CurrentThread.CurrentUICulture = new CultureInfo(GlobalStringSettingsHandler.GetValue("LANGUAGE"));
                // The right-to-left flag comes from the UI culture just set.
                GlobalSettingsHandler.SetValue("RTL_LAYOUT", Thread.CurrentThread.CurrentUICulture.TextInfo.IsRightToLeft);
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
