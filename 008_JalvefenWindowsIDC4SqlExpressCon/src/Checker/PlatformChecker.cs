/*
 * Detects, in the constructor, which diagnostic products are registered under HKLM, whether the
 * running Windows version is accepted, and whether the log-dbs folder holds 1408 database files,
 * exposing each result as a property. The public methods then check database files on disk.
 * DbsFilesAreOk reads the numeric prefix of ldf, mdf and installed files.
 * DvdDbVersionEqualToDbFolder compares the highest Truck_tcrmi_ number on the DVD with that local
 * version and checks for an installation flag file. Registry lookups go through _findKey, which
 * walks a path one segment at a time.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace Jalvefen.Windows.IDC4.SqlExpressConfigurator.Checker
{
    public class PlatformChecker
    {
        #region private attributes
        Log _log;

        #endregion

        #region public attributes

        public bool IsAxone3 { get; private set; }
        public bool IsPegasoMobile { get; private set; }
        public bool IsPegasoXP { get; private set; }
        public bool IsMultipegaso { get; private set; }
        public bool IsAxone4 { get; private set; }
        public bool IsMultiPegaso2_Diagnosi { get; private set; }
        public bool IsMultiPegaso2_Gas { get; private set; }
        public bool IsSupportedOs { get; private set; }
        /// <summary>
        /// This is the only property with a public setter; the constructor sets it from the files
        /// in PathManager.LogDbsFilesFolder.
        /// </summary>
        public bool Is1408DbVersion { get; set;  }
        #endregion

        #region constructors


        /// <summary>
        /// All detection runs here, once; the Log must not be null, because the OS line is always
        /// written.
        /// </summary>
        public PlatformChecker(Log log)
        {
            _log = log;
            Is1408DbVersion = false;

            RegistryKey idc3Key = _findKey("SOFTWARE\\TEXAIDC3", RegistryHive.LocalMachine);

            if (idc3Key == null)
            {
                // E' possibile che Axone sia installato con la 64 bit E miopc32 e quindi
                // mi ritornerà NULL (in quanto in HKLM\SOFTWARE\TEXAIDC3 non ci andrebbe
                // a scrivere...)
                IsAxone3 = IsPegasoMobile = IsPegasoXP = IsMultipegaso = false;
            }
            else
            {
                // Each product counts as present when its subkey under TEXAIDC3 can be opened; no
                // values inside it are read.
                IsAxone3 = (idc3Key.OpenSubKey("Axone3") != null);
                IsPegasoMobile = (idc3Key.OpenSubKey("PegasoMobile") != null);
                IsPegasoXP = (idc3Key.OpenSubKey("PegasoXP") != null);
                IsMultipegaso = (idc3Key.OpenSubKey("Multipegaso") != null);
                if (IsAxone3)
                    _log.WriteToLog("Mi trovo su Axone3...");
                if (IsPegasoMobile)
                    _log.WriteToLog("Mi trovo su PegasoMobile...");
                if (IsPegasoXP)
                    _log.WriteToLog("Mi trovo su PegasoXP...");
                if (IsMultipegaso)
                    _log.WriteToLog("Mi trovo su Multipegaso...");
            }

            // The forward slash works because _findKey splits on both '/' and '\\'.
            IsAxone4 = (_findKey("SOFTWARE/Axone4", RegistryHive.LocalMachine) != null);
            IsMultiPegaso2_Diagnosi = (_findKey("SOFTWARE\\MultiPegaso2_Diagnosi", RegistryHive.LocalMachine) != null);
            IsMultiPegaso2_Gas = (_findKey("SOFTWARE\\MultiPegaso2_Gas", RegistryHive.LocalMachine) != null);

            if (IsAxone4)
                _log.WriteToLog("Mi trovo su Axone4...");
            if (IsMultiPegaso2_Diagnosi)
                _log.WriteToLog("Mi trovo su MultiPegaso2_Diagnosi...");
            if (IsMultiPegaso2_Gas)
                _log.WriteToLog("Mi trovo su MultiPegaso2_Gas...");


            Version osVersion = Environment.OSVersion.Version;
            string osServicePack = Environment.OSVersion.ServicePack;
            // Only major and minor are compared, as a string, so 6.1.7601 becomes "6.1".
            string winVersion = osVersion.Major + "." + osVersion.Minor;
            _log.WriteToLog("OS: " + Environment.OSVersion.VersionString + " - " + Environment.OSVersion.ServicePack + ". Version comparison: " + winVersion);

            switch (winVersion)
            {
                // http://en.wikipedia.org/wiki/Windows_NT Version table
                case "6.0": //vista. Must be sure that the service pack is over.
                    // Vista is accepted with any non-empty service pack string.
                    if (String.IsNullOrEmpty(osServicePack))
                    {
                        IsSupportedOs = false;
                        break;
                    }
                    IsSupportedOs = true;
                    break;
                case "6.1": //7
                case "6.2": //8
                case "6.3": //8.1
                    IsSupportedOs = true;
                    break;
                case "5.1": //XP
                    // XP needs the exact text "Service Pack 3"; any other string is rejected.
                    if (osServicePack == "Service Pack 3")
                    {
                        IsSupportedOs = true;
                        break;
                    }
                    IsSupportedOs = false;
                    break;
                // Any version not listed, such as "5.2" or "10.0", is reported as unsupported.
                default:
                    IsSupportedOs = false;
                    break;
            }

            // A missing folder counts as 1408. Otherwise the flag is true only when at least one
            // file named 1408.*.ldf or 1408.*.mdf exists.
            if (Directory.Exists(PathManager.LogDbsFilesFolder))
            {
                string[] ldfFiles = Directory.GetFiles(PathManager.LogDbsFilesFolder, "1408.*.ldf");
                string[] mdfFiles = Directory.GetFiles(PathManager.LogDbsFilesFolder, "1408.*.mdf");

              
                Is1408DbVersion = mdfFiles.Length > 0 || ldfFiles.Length > 0;
            }
            else
                Is1408DbVersion = true;
         
        }

        #endregion

        #region public methods

        /// <summary>
        /// Control that in diagnosis folder all the files have the same version and wich is the vesion
        /// </summary>
        public bool DbsFilesAreOk(string dbsFolder)
        {
            // Discards the version and returns only the consistency result.
            string localDbVersion = "";
            return DbsFilesAreOk(dbsFolder, out localDbVersion);
        }

        public bool DbsFilesAreOk(string dbsFolder, out string localDbVersion)
        {
            _log.WriteToLog("Reading installed dbs version...");
            localDbVersion = "";

            // A missing folder returns false with the version left empty.
            if (!Directory.Exists(dbsFolder))
                return false;

            List<string[]> folderFiles = new List<string[]>();
            folderFiles.Add(Directory.GetFiles(dbsFolder, "*.ldf"));
            folderFiles.Add(Directory.GetFiles(dbsFolder, "*.mdf"));
            folderFiles.Add(Directory.GetFiles(dbsFolder, "*.installed"));

            // Captures the leading digits of the file name, e.g. "1408.Diag" gives "1408"; a name
            // that doesn't start with a digit yields an empty string.
            Regex regex = new Regex(@"^(?<versionNumber>\d+)..*$");

            for (int i = 0; i < folderFiles.Count; i++)
            {
                var files = folderFiles[i];
                for (int j = 0; j < files.Length; j++)
                {
                    // Each file is compared only with the next file of the same extension, so a
                    // group with a single file is never compared, and the three groups are not
                    // compared with one another. localDbVersion takes the first version seen in a
                    // compared pair, so a folder with one file per extension returns true with an
                    // empty version.
                    if (files.Length > j + 1)
                    {
                        string version = regex.Match(Path.GetFileNameWithoutExtension(files[j])).Groups["versionNumber"].Value;
                        string nextVersion = regex.Match(Path.GetFileNameWithoutExtension(files[j + 1])).Groups["versionNumber"].Value;
                        if (version != nextVersion)
                            return false;

                        if (String.IsNullOrEmpty(localDbVersion))
                            localDbVersion = version;
                    }
                }
            }

            _log.WriteToLog("Installed dbs version is '" + localDbVersion + "'");
            return true;
        }

        /// <summary>
        /// Controla che gli stati del DB sul DVD e quelli delle directory siano uguali
        /// </summary>
        public bool DvdDbVersionEqualToDbFolder(string dvdDbsFolder)
        {
            _log.WriteToLog("Dbs version comparison...");

            _log.WriteToLog("Reading dvd dbs version...");
            if (!Directory.Exists(dvdDbsFolder))
            {
                _log.WriteToLog("Dvd dbs folder doesn't exist. Folder: " + dvdDbsFolder);
                return false;
            }

            // The DVD version is the number after this prefix, e.g. Truck_tcrmi_1408.trm gives
            // 1408; Replace removes the prefix wherever it occurs in the name.
            string versionFileNamePrefix = "Truck_tcrmi_";
            string[] files = Directory.GetFiles(dvdDbsFolder,
                versionFileNamePrefix + "*.trm",
                SearchOption.TopDirectoryOnly);

            if (files.Length == 0)
            {
                _log.WriteToLog("Dvd dbs folder doesn't contain files with name '" + versionFileNamePrefix + "*.trm'");
                return false;
            }

            int greatestVer = -1;
            // With several files the highest parseable number wins, and names whose remainder
            // isn't an integer are skipped. If none parses, greatestVer stays -1.
            if (files.Length == 1)
            {
                if (!int.TryParse(Path.GetFileNameWithoutExtension(files[0]).Replace(versionFileNamePrefix, ""), out greatestVer))
                    greatestVer = -1;
            }
            else
            {
                for (int i = 0; i < files.Length; i++)
                {
                    int ver = -1;
                    if (int.TryParse(Path.GetFileNameWithoutExtension(files[i]).Replace(versionFileNamePrefix, ""), out ver) && ver > greatestVer)
                        greatestVer = ver;
                }
            }

            if (greatestVer == -1)
            {
                _log.WriteToLog("Could not obtain the version of the trm file");
                return false;
            }
            _log.WriteToLog("Dvd dbs version is '" + greatestVer + "'");


            string localDbVersion = "";
            // The local side is always read from PathManager.LogDbsFilesFolder, not from the DVD
            // folder argument.
            if (!DbsFilesAreOk(PathManager.LogDbsFilesFolder, out localDbVersion))
                return false;

            // InstallationOkTemplateFlagFile is a format string filled with the local version;
            // without that flag file the versions are never compared.
            if (!File.Exists(String.Format(PathManager.InstallationOkTemplateFlagFile, localDbVersion)))
                return false;

            // This is a string comparison: local "1408" matches DVD 1408, but a local "01408"
            // would not.
            return localDbVersion == greatestVer.ToString();
        }
        #endregion
        #region private methods
        /// <summary>
        /// Returns the opened key, or null as soon as one segment is missing. An unknown hive falls
        /// back to LocalMachine, and a path with no segments returns the hive root itself.
        /// OpenSubKey with one argument opens each key read-only.
        /// </summary>
        private RegistryKey _findKey(string keyPath, RegistryHive hive)
        {
            RegistryKey key = null;
            switch (hive)
            {
                case RegistryHive.ClassesRoot:
                    key = Registry.ClassesRoot;
                    break;
                case RegistryHive.CurrentConfig:
                    key = Registry.CurrentConfig;
                    break;
                case RegistryHive.CurrentUser:
                    key = Registry.CurrentUser;
                    break;
                case RegistryHive.DynData:
                    key = Registry.DynData;
                    break;
                case RegistryHive.LocalMachine:
                    key = Registry.LocalMachine;
                    break;
                case RegistryHive.PerformanceData:
                    key = Registry.PerformanceData;
                    break;
                case RegistryHive.Users:
                    key = Registry.Users;
                    break;
                default:
                    key = Registry.LocalMachine;
                    break;
            }

            string[] splittedPath = keyPath.Split(new char[] { '/', '\\' }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < splittedPath.Length; i++)
            {
                if (key == null)
                    break;
                key = key.OpenSubKey(splittedPath[i]);
            }

            return key;
        }
        #endregion
    }
}
