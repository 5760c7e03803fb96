/*
 * Resolves every file and folder the configurator uses, depending on where it runs. Init decides
 * RunLocation from whether the brandy library sits beside the executable. In BinFolder mode it
 * also creates the BrandyManager and reads the bridge executable name from the XML configuration.
 * The other properties switch on RunLocation. BinFolder paths are built from the five
 * brandy-backed directory properties, while most DVD paths are "" or bare relative names. Init
 * must run first: until then RunLocation holds its default, DVD, and _brandy is null.
 */
using System;
using Jalvefen.Windows.IDC4.SqlExpressConfigurator.Enums;
using System.IO;
using System.Xml;

namespace Jalvefen.Windows.IDC4.SqlExpressConfigurator
{
    static class PathManager
    {
        #region Private Members
        /// <summary>
        /// Filled by Init from the "files/trm-exe-filename" node. It stays "" if the node, the file
        /// or the parse is missing.
        /// </summary>
        private static string _TecRMIBridge_EXE_FILE_ = "";
        /// <summary>
        /// Set only in BinFolder mode. In DVD mode it stays null, and the brandy properties fall
        /// back to "" through their catch blocks.
        /// </summary>
        private static BrandyManager _brandy;
        #endregion

        #region Constants
        private const string _SQL_CONFIGURATION_FILE_NAME_ = "tecrmiCommonConfig.xml";
        private const string _SQL_LOCALDB_X86_SETUP_FILE_NAME_ = "SqlLocaLDB_x86.MSI";
        private const string _SQL_LOCALDB_X64_SETUP_FILE_NAME_ = "SqlLocaLDB_x64.MSI";
        #endregion

        #region Public Members
        /// <summary>
        /// Left at the enum default, DVD, until Init assigns it.
        /// </summary>
        public static RunLocation RunLocation;      
        #endregion

        #region Public Methods
        public static void Init(Log log)
        {
            log.WriteToLog("Calculating brandy dll path...");

            // Calcolo il path di brandy
            string brandyPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "brandyexu-lite-17.0.dll");

            log.WriteToLog("Brandy path: " + brandyPath);

            // Controllo se la dll di brandy esiste
            if (File.Exists(brandyPath))
            {
                log.WriteToLog("Initializing brandy...");
                _brandy = new BrandyManager(log);
                log.WriteToLog("Brandy initialized!");
                // Must be assigned before SqlConfigurationFile is read just below, because that
                // property resolves to the installed configuration path only when RunLocation is
                // BinFolder.
                RunLocation = RunLocation.BinFolder;

                // Controllo se ho già installato la configurazione
                if (File.Exists(SqlConfigurationFile))
                {
                    XmlDocument xdoc = new XmlDocument();
                    try
                    {
                        // Any load or XPath failure is logged and swallowed, leaving the
                        // executable name as "".
                        xdoc.Load(SqlConfigurationFile);
                        XmlNode xTrmExeFilename = xdoc.DocumentElement.SelectSingleNode("./files/trm-exe-filename");
                        XmlNode xTrmConfigFilename = xdoc.DocumentElement.SelectSingleNode("./files/trm-config-filename");

                        if (xTrmExeFilename != null)
                        {
                            _TecRMIBridge_EXE_FILE_ = xTrmExeFilename.InnerText;
                        }
                    }
                    catch (Exception ex)
                    {
                        log.WriteToLog("Error while loading '" + SqlConfigurationFile + "'");
                        log.WriteToLog("Error message: " + ex.Message);
                    }
                    finally
                    {
                        xdoc = null;
                    }
                }
            }
            else
            {
                log.WriteToLog("Brandy does not exist...");
                RunLocation = RunLocation.DVD;
            }
        }        

        #region Brandy properties

        /// <summary>
        /// This and the following four properties wrap a brandy lookup. Any exception, including
        /// the null _brandy in DVD mode, yields "" instead.
        /// </summary>
        public static string InstallDir_Data
        {
            get 
            {
                string ret = "";
                try
                {
                    ret = _brandy.GetInstalldirDataPath();
                }
                catch (Exception)
                {
                    return ret = "";
                }

                return ret;
            }
        }

        public static string InstallDir_Conf
        {
            get 
            {
                string ret = "";
                try
                {
                    ret = _brandy.GetInstalldirConfPath();
                }
                catch (Exception)
                {
                    return ret = "";
                }

                return ret;
            }
        }

        public static string DataDir_Log
        {
            get 
            {
                string ret = "";
                try
                {
                    ret = _brandy.GetDataDirLogPath();
                }
                catch (Exception)
                {
                    return ret = "";
                }

                return ret;
            }
        }

        public static string DataDir_Conf
        {
            get 
            {
                string ret = "";
                try
                {
                    ret = _brandy.GetDataDirConfPath();
                }
                catch (Exception)
                {
                    return ret = "";
                }

                return ret;
            }
        }

        public static string DataDir_Temp
        {
            get 
            {
                string ret = "";
                try
                {
                    ret = _brandy.GetDataDirTempPath();
                }
                catch (Exception)
                {
                    return ret = "";
                }

                return ret;
            }
        }
        #endregion

        /// <summary>
        /// Ritorna il path del file contenente il nome della vecchia istanza sql
        /// </summary>
        public static string OldSqlInstanceName
        {
            get
            {
                switch (RunLocation)
                {
                    case RunLocation.BinFolder:
                        // BinFolder only. The DVD case falls through to default and returns "".
                        return Path.Combine(DataDir_Conf, "oldSqlInstanceName");

                    case RunLocation.DVD:

                    default:
                        return "";
                }
            }
        }

        /// <summary>
        /// Ritorna il path del file di configurazione utilizzato dall'installer di sql express
        /// </summary>
        public static string SqlConfigurationFile
        {
            get
            {
                switch (RunLocation)
                {
                    case RunLocation.DVD:
                        {
                            // On DVD the bare file name is resolved against the current working
                            // directory.
                            return _SQL_CONFIGURATION_FILE_NAME_;
                        }

                    case RunLocation.BinFolder:
                        {
                            // If InstallDir_Conf is "", Path.Combine returns just the file name.
                            return Path.Combine(InstallDir_Conf, _SQL_CONFIGURATION_FILE_NAME_);
                        }

                    default:
                        return "";
                }
            }
        }

        /// <summary>
        /// Ritorna la cartella idc
        /// </summary>
        public static string IdcFolder
        {
            get
            {
                switch (RunLocation)
                {
                    case RunLocation.BinFolder:
                        // Path.Combine with an empty first part returns just "idc", so a failed
                        // brandy lookup produces a relative path rather than an error.
                        return Path.Combine(InstallDir_Data, "idc");

                    case RunLocation.DVD:

                    default:
                        return "";
                }
            }
        }

        /// <summary>
        /// Il template del nome del file che rappresenta se l'installazione dei database è stata fatta correttamente
        /// </summary>
        public static string InstallationOkTemplateFlagFile
        {
            get
            {
                // Composite format string filled with an instance name through String.Format. For
                // example, instance "X" gives "<DataDir_Log>\tcrmi\X.installed". Program creates
                // this flag after a full setup and checks it before a forced detach.
                return Path.Combine(LogDbsFilesFolder, "{0}.installed");
            }
        }

        /// <summary>
        /// La cartella contenente i db files (del tipo 1.4.0.8 default version)
        /// </summary>
        [Obsolete("This is the old path ({truck_installdir}\\data\\idc\\tcrmi) where the TecRMI dbs were positioned")]
        public static string DbFilesFolder
        {
            get
            {
                switch (RunLocation)
                {
                    case RunLocation.BinFolder:
                        {
                            // Still used by Program._cleanUp when it detaches databases from the
                            // older location.
                            return Path.Combine(IdcFolder, "tcrmi");
                        }

                    case RunLocation.DVD:

                    default:
                        return "";
                }
            }
        }

        /// <summary>
        /// La cartella contenente i db files all'interno della cartella dei log
        /// </summary>
        public static string LogDbsFilesFolder
        {
            get
            {
                switch (RunLocation)
                {
                    case RunLocation.BinFolder:
                        {
                            // Holds the current database files and the *.installed flag files. In
                            // DVD mode it is "", so the flag template becomes the relative
                            // "{0}.installed".
                            return Path.Combine(DataDir_Log, "tcrmi");
                        }

                    case RunLocation.DVD:

                    default:
                        return "";
                }
            }
        }

        /// <summary>
        /// Ritorna il path dell'utility di installazione per il localDB
        /// </summary>
        public static string SqlLocalDbUtility
        {
            get
            {
                switch (RunLocation)
                {
                    case RunLocation.BinFolder:

                        // Treated as 64-bit when the WOW64 variable PROCESSOR_ARCHITEW6432 is set
                        // to a non-empty value.
                        bool is64OS = !String.IsNullOrEmpty(Environment.GetEnvironmentVariable("PROCESSOR_ARCHITEW6432"));
                        if (is64OS)
                        {
                            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles),
                                "Microsoft SQL Server", "110", "Tools", "Binn", "SqlLocalDb.exe");
                        }
                        else
                        {
                            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86),
                                "Microsoft SQL Server", "110", "Tools", "Binn", "SqlLocalDb.exe");
                        }

                    case RunLocation.DVD:

                    default:
                        return "";
                }
            }
        }

        /// <summary>
        /// Il nome del file msi per l'installazione di sql locale db
        /// </summary>
        public static string SqlLocalDbInstaller
        {
            get
            {
                // Controllo se il sistema operativo è a 64 bit
                switch (RunLocation)
                {
                    // Only the DVD case yields an installer name, chosen by the same
                    // environment-variable test as SqlLocalDbUtility. The name is relative, so it
                    // must be found from the working directory.
                    case RunLocation.DVD:

                        // Controllo se il sistema operativo è a 64 bit
                        bool is64OS = !String.IsNullOrEmpty(Environment.GetEnvironmentVariable("PROCESSOR_ARCHITEW6432"));
                        if (is64OS)
                        {
                            return _SQL_LOCALDB_X64_SETUP_FILE_NAME_;
                        }
                        else
                        {
                            return _SQL_LOCALDB_X86_SETUP_FILE_NAME_;
                        }

                    case RunLocation.BinFolder:

                    default:
                        return "";
                }
            }
        }

        /// <summary>
        /// Il path assoluto del file tecrmi
        /// </summary>
        public static string TecrmiExeFile
        {
            get
            {
                switch (RunLocation)
                {
                    case RunLocation.DVD:
                        return "";

                    case RunLocation.BinFolder:
                        // Only the name read from the configuration XML during Init. It is "" when
                        // that read failed, and File.Exists("") is false, so Program then skips
                        // initialisation.
                        return _TecRMIBridge_EXE_FILE_;
                }

                return "";
            }
        }

        /// <summary>
        /// Ritorna il path dell'id file
        /// </summary>
        public static string IdFile
        {
            get
            {
                switch (RunLocation)
                {
                    case RunLocation.DVD:

                        // Relative to the current working directory, not to the executable's
                        // folder.
                        return @"..\..\data\id_file";

                    case RunLocation.BinFolder:

                        return Path.Combine(InstallDir_Data, "id_file");

                    default:
                        return "";
                }                
            }
        }

        /// <summary>
        /// Ritorna la cartella delle risorse
        /// </summary>
        public static string ResourceFolder
        {
            get
            {
                switch (RunLocation)
                {
                    case RunLocation.BinFolder:

                        // Combined as a single segment that contains a backslash, giving
                        // "<InstallDir_Data>\tcrmiResources\res".
                        return Path.Combine(InstallDir_Data, "tcrmiResources\\res");

                    case RunLocation.DVD:

                    default:
                        return "";
                }
            }
        }

        /// <summary>
        /// Ritorna la cartella delle immagini
        /// </summary>
        public static string ImageFolder
        {
            get
            {
                switch (RunLocation)
                {
                    case RunLocation.BinFolder:

                        return Path.Combine(DataDir_Temp, "tcrmiImages");

                    case RunLocation.DVD:

                    default:
                        return "";
                }
            }
        } 
        #endregion
    }
}
