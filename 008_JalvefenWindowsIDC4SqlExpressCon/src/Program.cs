/*
 * Console entry point that installs and prepares the local database in phases, chosen by
 * RunLocation and the parsed switches. Startup parses arguments, sets the output mode, opens the
 * log and initialises PathManager, the platform checker and the installer, which all later steps
 * share as static fields. The phases then run in a fixed order: platform check and LocalDB install
 * (DVD), forced detach (which ends the run), extraction, attach, initialisation through the
 * external bridge executable, and finally the success flag file. Each failure returns an
 * InstallerReturnValues code, and -Wait pauses between phases.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Security.Principal;
using System.IO;
using Jalvefen.Windows.IDC4.SqlExpressConfigurator.Checker;
using Jalvefen.Windows.IDC4.SqlExpressConfigurator.Enums;
using System.Diagnostics;

namespace Jalvefen.Windows.IDC4.SqlExpressConfigurator
{
    class Program
    {
        /// <summary>
        /// Stays UserFeedback unless -Debug is passed. Each message helper prints in only one of
        /// the two modes.
        /// </summary>
        static MessageOutputMode _msgMode = MessageOutputMode.UserFeedback;
        static PlatformChecker _pChecker;
        static Log _log;
        static SqlExpressInstaller _installer;
        static Arguments _args;
        
        #region Public Properties
        
        public static MessageOutputMode MsgMode
        {
            get
            {
                return _msgMode;
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Prints only in Debug mode and optionally sleeps afterwards. The waitForRead argument
        /// does not affect the output.
        /// </summary>
        public static void WriteDebug(string text, bool waitForRead, int sleepABit)
        {
            if (MsgMode == MessageOutputMode.UserFeedback)
            {
                return;
            }

            Console.WriteLine(DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss") + " | " + text);

            if (sleepABit > 0)
            {
                Thread.Sleep(sleepABit);
            }
        }

        /// <summary>
        /// The counterpart of WriteDebug: it prints only when the mode is not Debug.
        /// </summary>
        public static void UserFeedback(string text, int sleepTime)
        {
            if (MsgMode == MessageOutputMode.Debug)
            {
                return;
            }

            Console.WriteLine(DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss") + " | " + text);
            
            if (sleepTime > 0)
            {   
                Thread.Sleep(sleepTime);
            }
        }
        #endregion

        #region Entry Point
        static int Main(string[] args)
        {
            #region Startup

            // The run's log lives in the shared public documents folder and is appended to across
            // runs.
            string vsConfiguratorLogFile = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments),
                "Tpre.log");

            string binFolderLogFile = Assembly.GetExecutingAssembly().GetName().Name + ".log";

            // Parse command line args
            _args = new Arguments(args);

            // Check if debug mode
            _msgMode = _args.HasCmd(CommandLine.Debug) ? MessageOutputMode.Debug : MessageOutputMode.UserFeedback;

            // Attach the unhandled exception handler to the entire application
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);

            // Creo il log file
            _log = new Log(vsConfiguratorLogFile);

            // Empty text makes Log write a bare newline, so these two calls separate runs in the
            // shared log.
            _log.WriteToLog("");
            _log.WriteToLog("");
            _log.WriteToLog("***************************************************************.");
            _log.WriteToLog("SW: " + Assembly.GetExecutingAssembly().GetName().Name + " - Version: " + Assembly.GetExecutingAssembly().GetName().Version.ToString());
            _log.WriteToLog("Args: " + String.Join(" ", args));
            _log.WriteToLog("***************************************************************.");

            // Init path manager
            PathManager.Init(_log);
            WriteDebug("Brandy loaded...", false, 500);

            // Create platform checker instance
            _pChecker = new PlatformChecker(_log);
            WriteDebug("Platform checker initialized...", false, 500);
            UserFeedback("Platform checker initialized...", 1000);
            _log.WriteToLog("Platform checker initialized...");

            // Creo l'installer per sql express
            _installer = new SqlExpressInstaller(_log);
            WriteDebug("Sql express installer initialized...", false, 500);
            _log.WriteToLog("Sql express installer initialized...");

            // Arguments are parsed before the mode and before PathManager.Init, because
            // RunLocation, set by Init, gates every phase below.
            _checkWait();

            #endregion

            #region Platform Check
            // Se vado in install
            if (PathManager.RunLocation == RunLocation.DVD &&
                _args.HasCmd(CommandLine.Install))
            {
                WriteDebug("Checking platform...", false, 500);
                _log.WriteToLog("Checking platform...");
                // Controllo che la piattaforma non sia una vecchia Axone3 o Pegaso
                if (_pChecker.IsAxone3 || _pChecker.IsPegasoMobile || _pChecker.IsPegasoXP || _pChecker.IsMultipegaso)
                {
                    _log.WriteToLog("Old platform found!");
                    return (int) InstallerReturnValues.OLD_PLATFORM;
                }

                //Controllo che sia una Axone4
                if (!_pChecker.IsAxone4 && !_pChecker.IsMultiPegaso2_Diagnosi && !_pChecker.IsMultiPegaso2_Gas)
                {
                    _log.WriteToLog("Is not a newer platform. Is a PC!!!");

                    // Controllo che il sistema operativo non sia tra i supportati
                    if (!_pChecker.IsSupportedOs)
                    {
                        _log.WriteToLog("Not supported OS!");
                        return (int) InstallerReturnValues.OS_NOT_SUPPORTED;
                    }
                }
                _log.WriteToLog("Platform OK!");
                WriteDebug("Platform OK!", false, 500);
                UserFeedback("Platform OK!", 1000);

                // Installo sql se necessario
                int returnValue = _installer.InstallLocalDB();
                
                // The installer's own code becomes the exit code unchanged.
                if (returnValue != (int) InstallerReturnValues.EVERYTHING_OK)
                {
                    WriteDebug("Could not install sql express", false, 1000);
                    _log.WriteToLog("Could not install sql express");
                    return returnValue;
                }
            }

            _checkWait();
            #endregion

            #region Detach
            // Se vado in detach
            if (PathManager.RunLocation == RunLocation.BinFolder &&
                _args.HasCmd(CommandLine.ForceDetach))
            {
                // With -Confirm, only "yes" continues; any other answer, or end of input,
                // cancels.
                if(_args.HasCmd(CommandLine.Confirm))
                {
                    Console.WriteLine("This operation is dangerous and may cause data loss.\nAre you sure you want to continue? Digit 'yes' to confirm or 'no' to cancel");
                    string res = Console.ReadLine();
                    if (res == null || res.Trim().ToLower() != "yes")
                    {
                        return (int)InstallerReturnValues.FORCE_DETACH_ABORTED;
                    }
                }

                // Receives the instance name from DbsFilesAreOk, which is needed to build the flag
                // file name.
                string expectedInstanceName = "";

                // Se già esiste l'instanza e le cartelle sono integre
                if (_pChecker.DbsFilesAreOk(PathManager.LogDbsFilesFolder, out expectedInstanceName) && File.Exists(String.Format(PathManager.InstallationOkTemplateFlagFile, expectedInstanceName)))
                {
                    _cleanUp(false);
                }
                else
                {
                    _cleanUp(true);
                }

                // Forced detach always ends the run with 0. Detach errors inside _cleanUp are
                // logged, not returned.
                return 0;
            }
            #endregion

            _checkWait();
            bool freshEstractionRequired = false;

            #region Estract dbs
            // Se bisogna estrarre i dbs
            if (PathManager.RunLocation == RunLocation.BinFolder &&
                _args.HasCmd(CommandLine.ExtractDbs))
            {
                // Se il db è della vecchia versione o l'istanza non è la stessa oppure si devono estrarre nuovamente
                // i db dal dvd
                if (_pChecker.Is1408DbVersion ||
                    !_pChecker.DvdDbVersionEqualToDbFolder((string)_args[CommandLine.ExtractDbs]) ||
                    !_pChecker.DbsFilesAreOk(PathManager.LogDbsFilesFolder))
                {
                    _cleanUp(true);

                    // Estraggo i db dalla cartella
                    if (!_installer.ExtractTecrmiDBs((string) _args[CommandLine.ExtractDbs]))
                    {
                        WriteDebug("Could not extract db files!", false, 1000);
                        _log.WriteToLog("Could not extract db files!");
                        return (int) InstallerReturnValues.ERROR_EXTRACTING_DBS;
                    }

                    // The attach phase runs only when this is true. For example, "-ExtractDbs
                    // D:\dbs -AttachDbs" with intact, matching files neither extracts nor
                    // attaches.
                    freshEstractionRequired = true;
                }
            }

            _checkWait();
            #endregion

            #region Attach or Setup?
            // Se devo fare attach e già esiste l'istanza e quindi non ho scompattato      
            if (PathManager.RunLocation == RunLocation.BinFolder &&
                _args.HasCmd(CommandLine.AttachDbs))
            {
                if (freshEstractionRequired)
                {
                    // Attacco i DBS
                    if (!_installer.AttachDBs())
                    {
                        WriteDebug("Could not attach db files", false, 1000);
                        _log.WriteToLog("Could not attach db files");
                        return (int) InstallerReturnValues.ERROR_ATTACHING_DBS;
                    }
                }
            }

            _checkWait();
            #endregion

            #region Fase di setup (inseguimento limit_id)
            // Se il programma viene lanciato in 'cd mode' e si deve inizializzare il database, si tenta l'inseguimento del limit_id
            if (PathManager.RunLocation == RunLocation.BinFolder &&
                _args.HasCmd(CommandLine.InitSql))
            {
                // A missing bridge executable, including the "" path, skips this block silently.
                // Exceptions are logged and execution continues to the flag step.
                try
                {
                    // Controllo se esiste il file 'tecrmi
                    if (File.Exists(PathManager.TecrmiExeFile))
                    {
                        UserFeedback("Configuring system...", 1000);
                        _log.WriteToLog("Il file '" + (PathManager.TecrmiExeFile) + "' esiste!");
                        WriteDebug("Il file '" + (PathManager.TecrmiExeFile) + "' esiste!", false, 1000);

                        _log.WriteToLog("Avvio '" + PathManager.TecrmiExeFile + "'...");
                        WriteDebug("Avvio '" + PathManager.TecrmiExeFile + "'...", false, 1000);
                        // Avvio il programma con i parametri di inizializzazione database
                        string tecrmiBridgeExeLaunchParams =
                            "-log Trace" +
                            " -lf " + PathManager.DataDir_Log +
                            " -isql" +
                            " -ddtf \"" + PathManager.DataDir_Temp + "\"" +
                            " -idcf \"" + PathManager.InstallDir_Conf + "\"" +
                            " -iddf \"" + PathManager.InstallDir_Data + "\"" +
                            " -pn inizializzazione_pipe";

                        // Build launch domain for tecrmi nirvana
                        ProcessStartInfo psi = new ProcessStartInfo(PathManager.TecrmiExeFile, tecrmiBridgeExeLaunchParams);

                        _log.WriteToLog(PathManager.TecrmiExeFile + " è stato lanciato con i parametri '" + tecrmiBridgeExeLaunchParams + "'");
                        WriteDebug(PathManager.TecrmiExeFile + " è stato lanciato con i parametri '" + tecrmiBridgeExeLaunchParams + "'", false, 1000);

                        Process tecRMIExeProcess = Process.Start(psi);
                        // Blocks until the bridge exits. A non-zero exit code becomes
                        // INSTALLATION_ERROR.
                        tecRMIExeProcess.WaitForExit();

                        _log.WriteToLog(PathManager.TecrmiExeFile + " è terminato con il codice di ritorno: " + tecRMIExeProcess.ExitCode);
                        WriteDebug(PathManager.TecrmiExeFile + " è terminato con il codice di ritorno: " + tecRMIExeProcess.ExitCode, false, 1000);
                        UserFeedback("System configured!", 1000);
                        // Se l'exit code non è quello previsto, esco
                        if (tecRMIExeProcess.ExitCode != 0)
                        {
                            return (int) InstallerReturnValues.INSTALLATION_ERROR;
                        }
                    }
                }
                catch(Exception )
                {
                    _log.WriteToLog("Errore durante il tentativo di inizializzazione di '" + PathManager.TecrmiExeFile + "'");
                    WriteDebug("Errore durante il tentativo di inizializzazione di '" + PathManager.TecrmiExeFile + "'", false, 1000);
                }
            }

            // Se è stato eseguito tutto il ciclo, aggiungo il flag di true  
            if (_args.HasCmd(CommandLine.ExtractDbs) &&
                _args.HasCmd(CommandLine.AttachDbs) &&
                _args.HasCmd(CommandLine.InitSql))
            {
                try
                {
                    string expectedInstanceName = "";

                    _pChecker.DbsFilesAreOk(PathManager.LogDbsFilesFolder, out expectedInstanceName);
                                        
                    string okFlagFile = String.Format(PathManager.InstallationOkTemplateFlagFile, expectedInstanceName);
                    
                    // An existing flag is left as it is, so rerunning leaves the flag in place.
                    if (!File.Exists(okFlagFile))
                    {
                        FileStream fs = File.Create(okFlagFile);
                        fs.Flush();
                        fs.Dispose();
                        fs.Close();
                    }
                }
                catch (Exception ex)
                {
                    _log.WriteToLog("Errore durante il controllo di correttezza dell'installazione.\r\nDettagli:\r\n" + ex.Message);
                    WriteDebug("Errore durante il controllo di correttezza dell'installazione.", true, 0);
                }
            }
            #endregion

            return 0;
        }

        #endregion   

        #region Private Methods

        /// <summary>
        /// Pauses for Enter only when -Wait was passed. It also prompts while _args is unset, but
        /// Main assigns _args before the first call.
        /// </summary>
        static void _checkWait()
        {
            if (_args != null && !_args.HasCmd(CommandLine.Wait))
            {
                return;
            }

            Console.WriteLine("Press enter to continue...");
            Console.ReadLine();
        }
        /// <summary>
        /// Removes the current installation state. It deletes the success flags first, so no stale
        /// flag survives a partial cleanup. It then detaches the databases, deletes leftover .ldf
        /// files and removes the SQL instance. With alsoForVs1408, it also detaches from the older
        /// DbFilesFolder.
        /// </summary>
        static void _cleanUp(bool alsoForVs1408)
        {
            try
            {
                // Cancello tutti i file di installazione
                if (Directory.Exists(PathManager.LogDbsFilesFolder))
                foreach (string f in Directory.GetFiles(PathManager.LogDbsFilesFolder, "*.installed"))
                {
                    if (File.Exists(f))
                    {
                        File.Delete(f);
                    }
                }

                // Sconnetto i database esistenti nella cartella
                _log.WriteToLog("Trying to detach old dbs");
                UserFeedback("Trying to detach old dbs", 1000);
                WriteDebug("Trying to detach old dbs", false, 1000);

                // Errors from the flag deletion or from either detach jump to the catch below,
                // which skips the remaining detach steps but not the .ldf deletion or instance
                // removal.
                _installer.DetachDBs(PathManager.LogDbsFilesFolder, true);

                // Sconnetto quelli della versione precedente
                if (alsoForVs1408)
                {
                    _installer.DetachDBs(PathManager.DbFilesFolder, true);
                }

                _log.WriteToLog("Old dbs detached!!");
                UserFeedback("Old dbs detached!!", 1000);
                WriteDebug("Old dbs detached!!", false, 1000);
            }
            catch (Exception ex)
            {
                _log.WriteToLog("Error while detaching dbs. " + ex.Message);
            }

            // Cancello i file di log nella cartella dei dati
            if (Directory.Exists(PathManager.LogDbsFilesFolder))
            {
                _log.WriteToLog("Checking for remaining log files into " + PathManager.LogDbsFilesFolder + "...");
                UserFeedback("Cleaning old data...", 1000);
                WriteDebug("Checking for remaining log files into " + PathManager.LogDbsFilesFolder + "...", false, 1000);

                // Prendo i file di log
                string[] ldfFiles = Directory.GetFiles(PathManager.LogDbsFilesFolder, "*.ldf");

                _log.WriteToLog("Found '" + ldfFiles.Length + "' remaining log files...");

                // Each file gets up to 11 delete attempts, with no delay between them. The
                // do-while test j++ < 10 lets attempts run for j = 0 through 10 while the file
                // still exists.
                for (int i = 0; i < ldfFiles.Length; i++)
                {
                    int j = 0;
                    do
                    {
                        try
                        {
                            if (File.Exists(ldfFiles[i]))
                            {
                                _log.WriteToLog("Trying to delete log file '" + ldfFiles[i] + "'[" + (j + 1) + "]");
                                File.Delete(ldfFiles[i]);
                                _log.WriteToLog("File deleted!!!");
                            }
                        }
                        catch (Exception ex)
                        {
                            _log.WriteToLog("Error while deleting log file '" + ldfFiles[i] + "'. " + ex.Message);
                        }
                    }
                    while (j++ < 10 && File.Exists(ldfFiles[i]));
                }
            }

            // Runs outside the try above, so an exception here is not caught by this method.
            _installer.RemoveSqlInstance();
        }

        #region Fedeltà nel creare errori
        /// <summary>
        /// Logs the message and one level of inner exception. It then exits with
        /// UNHANDLED_EXCEPTION even when the runtime reports IsTerminating as false.
        /// </summary>
        static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Exception ex = (Exception)e.ExceptionObject;

            // Controllo se l'applicazione sarà terminata
            _log.WriteToLog("Eccezione non gestita a livello globale.");
            if (e.IsTerminating)
            {
                _log.WriteToLog("L'applicazione sarà terminata preventivamente.");
            }

            _log.WriteToLog("Dettagli errore:");
            _log.WriteToLog(ex.Message);

            if (ex.InnerException != null)
            {
                _log.WriteToLog(ex.InnerException.Message);
            }

            // All'uscita esco con errore
            Environment.Exit((int)InstallerReturnValues.UNHANDLED_EXCEPTION);
        }
        #endregion

        #region Debug
        /// <summary>
        /// Draws a bar with brackets at columns 0 and 32. It fills the first ceil(30 / total ×
        /// progress) cells and blanks the rest up to column 31. For example, progress 3 of 10 gives
        /// a chunk of 3.0, 9 gray cells at columns 1–9 and black from 10 to 31. The background is
        /// left black afterwards.
        /// </summary>
        internal static void drawTextProgressBar(int progress, int total)
        {
            //draw empty progress bar
            Console.CursorLeft = 0;
            Console.Write("["); //start
            Console.CursorLeft = 32;
            Console.Write("]"); //end
            Console.CursorLeft = 1;
            float onechunk = 30.0f / total;

            //draw filled part
            int position = 1;
            for (int i = 0; i < onechunk * progress; i++)
            {
                Console.BackgroundColor = ConsoleColor.Gray;
                Console.CursorLeft = position++;
                Console.Write(" ");
            }

            //draw unfilled part
            for (int i = position; i <= 31; i++)
            {
                Console.BackgroundColor = ConsoleColor.Black;
                Console.CursorLeft = position++;
                Console.Write(" ");
            }

            Console.CursorLeft = 35;
            Console.BackgroundColor = ConsoleColor.Black;
            // The trailing spaces overwrite any leftover digits from a longer previous label.
            Console.Write(progress.ToString() + " of " + total.ToString() + "    ");

            if (progress == total)
            {
                Console.WriteLine();
            }
        }
        #endregion
        #endregion
    }
}
