using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using log4net;
using log4net.Config;

namespace pelvozo
{
    /// <summary>
    /// Process-wide singleton wrapping one log4net logger; IsInit tells whether Init has completed.
    /// </summary>
    public sealed class TraceLogger
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static volatile TraceLogger instance;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly object syncRoot = new Object();

        private TraceLogger()
        {
            this.IsInit = false;
        }

        public static TraceLogger Instance
        {
            get
            {
                // Double-checked locking: the volatile field and the second null test under the
                // lock ensure racing threads create only one instance.
                if (instance == null)
                {
                    lock (syncRoot)
                    {
                        if (instance == null)
                        {
                            instance = new TraceLogger();
                        }
                    }
                }

                return instance;
            }
        }

        public bool IsInit
        {
            get; private set;
        }

        /// <summary>
        /// Writes only a closing marker; nothing is released here.
        /// </summary>
        public void Dispose()
        {
            Log.Info("<<< Closing log <<<");
        }

        public void Error(string message)
        {
            Log.Error(message);
        }

        public void Error(string format, params object[] args)
        {
            Log.ErrorFormat(format, args);
        }

        public void Error(Exception e)
        {
            Log.Error("Exception!", e);
        }

        public void Error(string message, Exception e)
        {
            Log.Error(message, e);
        }

        public void Fatal(string message)
        {
            Log.Fatal(message);
        }

        public void Fatal(string format, params object[] args)
        {
            Log.FatalFormat(format, args);
        }

        public void Fatal(Exception e)
        {
            Log.Fatal("Exception!", e);
        }

        public void Fatal(string message, Exception e)
        {
            Log.Fatal(message, e);
        }

        public void Info(string message)
        {
            Log.Info(message);
        }

        public void Info(string format, params object[] args)
        {
            Log.InfoFormat(format, args);
        }

        /// <summary>
        /// The GlobalContext properties are set before configuration runs, so the log4net config
        /// can reference logFileName and pid.
        /// </summary>
        public bool Init()
        {
            try
            {
                string traceFilePath = Path.GetFullPath(Path.Combine(GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_DataDir_Paths.Log, GlobalStringSettingsHandler.GetValue("LOG_TRACE_FILE")));                
                GlobalContext.Properties["logFileName"] = traceFilePath;
                // for multi-instance log
                GlobalContext.Properties["pid"] = System.Diagnostics.Process.GetCurrentProcess().Id;

                // The config name is the assembly file name plus ".config", e.g. "Foo.dll" gives
                // "Foo.dll.config". It is resolved against the current working directory, not the
                // assembly folder.
                string configFile = string.Format("{0}.config", Path.GetFileName(Assembly.GetExecutingAssembly().Location));
                var ConfigFileInfo = new FileInfo(configFile);
                // ConfigureAndWatch reloads the configuration whenever that file changes.
                XmlConfigurator.ConfigureAndWatch(ConfigFileInfo);
                this.IsInit = true;
                Log.Info(">>> Starting log >>>");
                return true;
            }
            catch (Exception)
            {
                // Any failure leaves IsInit false and returns false; nothing is logged.
                this.IsInit = false;
                return false;
            }
        }

        public void Warning(string message)
        {
            Log.Warn(message);
        }

        public void Warning(string format, params object[] args)
        {
            Log.WarnFormat(format, args);
        }

    }
}
