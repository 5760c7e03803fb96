using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Text.RegularExpressions;
using System.Xml;
using Jalvefen.Windows.IDC4.SqlExpressConfigurator.Enums;

namespace Jalvefen.Windows.IDC4.SqlExpressConfigurator
{
    /// <summary>
    /// Installs SQL Server LocalDB from the DVD and, from the installed bin folder, extracts the
    /// diagnostic databases of the DVD and attaches or detaches them on a LocalDB instance through
    /// SqlLocalDb.exe and the SqlCmd.exe beside it.
    /// </summary>
    class SqlExpressInstaller
    {
        #region Constants
        private const string _SQL_CMD_FILE_NAME_ = "SqlCmd.exe";
        private const string _DBS_ARCHIVE_EXTENSION_ = ".trm";
        private const string _ATTACH_QUERY_ = "CREATE DATABASE [$(DbName)] ON (FILENAME = N'$(MdfFile)'), (FILENAME = N'$(LdfFile)') FOR ATTACH";
        private const string _FORCE_SINGLE_USER_QUERY_ = "ALTER DATABASE [$(DbName)] SET SINGLE_USER WITH ROLLBACK IMMEDIATE; ";
        private const string _DETACH_QUERY_ = "EXEC sp_detach_db @dbname = N'$(DbName)'";
        #endregion

        #region Private Members
        // The local database files are named "<version>.<database name>.mdf|ldf".
        private static readonly Regex _dbFileRegex = new Regex(@"^(?<version>\d+)\.(?<name>.+)$");
        Log _log;
        #endregion

        public SqlExpressInstaller(Log log)
        {
            _log = log;
        }

        #region Public Methods

        /// <summary>
        /// Runs the LocalDB setup of the DVD with msiexec and returns an InstallerReturnValues value.
        /// </summary>
        public int InstallLocalDB()
        {
            string msiFile = PathManager.SqlLocalDbInstaller;
            _writeLog("Sql LocalDB installer: '" + msiFile + "'");

            if (!File.Exists(msiFile))
            {
                _writeLog("Sql LocalDB installer not found!");
                return (int) InstallerReturnValues.SQL_LOCALDB_INSTALLER_NOT_FOUND;
            }

            // LocalDB does not start for a user named as the machine.
            if (String.Equals(Environment.MachineName, Environment.UserName, StringComparison.OrdinalIgnoreCase))
            {
                _writeLog("Machine name '" + Environment.MachineName + "' equals the user name!");
                return (int) InstallerReturnValues.MACHINENAME_EQUALSTO_USERNAME;
            }

            Program.UserFeedback("Installing sql LocalDB...", 0);
            int exitCode = _run("msiexec", "/i \"" + Path.GetFullPath(msiFile) + "\" /qn IACCEPTSQLLOCALDBLICENSETERMS=YES");

            // 3010: installed, a restart is required.
            if (exitCode != 0 && exitCode != 3010)
            {
                return (int) InstallerReturnValues.INSTALLATION_ERROR;
            }

            Program.UserFeedback("Sql LocalDB installed!", 0);
            return (int) InstallerReturnValues.EVERYTHING_OK;
        }

        /// <summary>
        /// Extracts the archives "&lt;Prefix&gt;&lt;version&gt;.trm" of the greatest version on the DVD, one
        /// for each DbType configured in the SqlConfigurationFile (PRIMARY must be there): their
        /// database files go into LogDbsFilesFolder as "&lt;version&gt;.&lt;name&gt;", their ImageFolderName and
        /// ResFolderName folders into ImageFolder and ResourceFolder.
        /// </summary>
        public bool ExtractTecrmiDBs(string dvdDbsFolder)
        {
            List<ZipArchive> archives = new List<ZipArchive>();
            try
            {
                Dictionary<DbType, Dictionary<ConfigurationNodes, string>> dbsConfiguration = _readDbsConfiguration();
                if (!dbsConfiguration.ContainsKey(DbType.PRIMARY))
                {
                    _writeLog("No " + DbType.PRIMARY + " db in '" + PathManager.SqlConfigurationFile + "'");
                    return false;
                }

                int version = _greatestDvdVersion(dvdDbsFolder, dbsConfiguration[DbType.PRIMARY][ConfigurationNodes.Prefix]);
                if (version < 0)
                {
                    _writeLog("No dbs archive in '" + dvdDbsFolder + "'");
                    return false;
                }
                _writeLog("Extracting dbs version '" + version + "' from '" + dvdDbsFolder + "'...");

                // Each file to extract with the path it goes to.
                List<KeyValuePair<ZipArchiveEntry, string>> files = new List<KeyValuePair<ZipArchiveEntry, string>>();
                foreach (KeyValuePair<DbType, Dictionary<ConfigurationNodes, string>> db in dbsConfiguration)
                {
                    string archiveFile = Path.Combine(dvdDbsFolder, db.Value[ConfigurationNodes.Prefix] + version + _DBS_ARCHIVE_EXTENSION_);
                    if (!File.Exists(archiveFile))
                    {
                        _writeLog("No " + db.Key + " db on the dvd ('" + archiveFile + "')");
                        continue;
                    }

                    ZipArchive archive = ZipFile.OpenRead(archiveFile);
                    archives.Add(archive);
                    foreach (ZipArchiveEntry entry in archive.Entries)
                    {
                        string target = _extractionTarget(entry.FullName, version, db.Value);
                        if (target != null)
                        {
                            files.Add(new KeyValuePair<ZipArchiveEntry, string>(entry, target));
                        }
                    }
                }

                if (!files.Exists(f => Path.GetExtension(f.Value).ToLower() == ".mdf"))
                {
                    _writeLog("No db file in the dvd archives");
                    return false;
                }

                // The caller has detached the databases of the folder: the files of other versions go,
                // so that the folder holds one version only.
                Directory.CreateDirectory(PathManager.LogDbsFilesFolder);
                foreach (string oldDbFile in Directory.GetFiles(PathManager.LogDbsFilesFolder, "*.?df"))
                {
                    File.Delete(oldDbFile);
                }

                Program.UserFeedback("Extracting dbs...", 0);
                for (int i = 0; i < files.Count; i++)
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(files[i].Value));
                    files[i].Key.ExtractToFile(files[i].Value, true);
                    Program.drawTextProgressBar(i + 1, files.Count);
                }

                _writeLog("Extracted " + files.Count + " files");
                return true;
            }
            catch (Exception ex)
            {
                _writeLog("Error while extracting dbs. " + ex.Message);
                return false;
            }
            finally
            {
                foreach (ZipArchive archive in archives)
                {
                    archive.Dispose();
                }
            }
        }

        /// <summary>
        /// Creates and starts an instance named as the version of the files in LogDbsFilesFolder,
        /// keeps its name in OldSqlInstanceName and attaches each .mdf file with its .ldf file.
        /// </summary>
        public bool AttachDBs()
        {
            try
            {
                string[] mdfFiles = Directory.GetFiles(PathManager.LogDbsFilesFolder, "*.mdf");
                if (mdfFiles.Length == 0)
                {
                    _writeLog("No db file to attach in '" + PathManager.LogDbsFilesFolder + "'");
                    return false;
                }

                string instanceName = _dbFileRegex.Match(Path.GetFileNameWithoutExtension(mdfFiles[0])).Groups["version"].Value;
                Program.UserFeedback("Attaching dbs...", 0);
                if (_run(PathManager.SqlLocalDbUtility, "create \"" + instanceName + "\" -s") != 0)
                {
                    return false;
                }

                Directory.CreateDirectory(Path.GetDirectoryName(PathManager.OldSqlInstanceName));
                File.WriteAllText(PathManager.OldSqlInstanceName, instanceName);

                foreach (string mdfFile in mdfFiles)
                {
                    if (_sqlCmd(instanceName, _ATTACH_QUERY_, _dbName(mdfFile), mdfFile, Path.ChangeExtension(mdfFile, ".ldf")) != 0)
                    {
                        return false;
                    }
                }

                _writeLog("Dbs attached to the instance '" + instanceName + "'");
                return true;
            }
            catch (Exception ex)
            {
                _writeLog("Error while attaching dbs. " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Detaches the databases of the .mdf files in dbsFolder from the instance named in
        /// OldSqlInstanceName; force closes their connections first. Errors are logged and give false.
        /// </summary>
        public bool DetachDBs(string dbsFolder, bool force)
        {
            try
            {
                if (!File.Exists(PathManager.OldSqlInstanceName))
                {
                    _writeLog("No sql instance to detach dbs from");
                    return true;
                }

                string instanceName = File.ReadAllText(PathManager.OldSqlInstanceName).Trim();
                bool detached = true;
                foreach (string mdfFile in Directory.GetFiles(dbsFolder, "*.mdf"))
                {
                    string query = (force ? _FORCE_SINGLE_USER_QUERY_ : "") + _DETACH_QUERY_;
                    detached &= _sqlCmd(instanceName, query, _dbName(mdfFile), "", "") == 0;
                }

                return detached;
            }
            catch (Exception ex)
            {
                _writeLog("Error while detaching dbs from '" + dbsFolder + "'. " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Stops and deletes the instance named in OldSqlInstanceName, then forgets its name.
        /// </summary>
        public void RemoveSqlInstance()
        {
            if (!File.Exists(PathManager.OldSqlInstanceName))
            {
                return;
            }

            string instanceName = File.ReadAllText(PathManager.OldSqlInstanceName).Trim();
            _run(PathManager.SqlLocalDbUtility, "stop \"" + instanceName + "\" -k");
            if (_run(PathManager.SqlLocalDbUtility, "delete \"" + instanceName + "\"") == 0)
            {
                File.Delete(PathManager.OldSqlInstanceName);
                _writeLog("Sql instance '" + instanceName + "' removed");
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Reads "/*/dbs/&lt;DbType&gt;/&lt;ConfigurationNodes&gt;" of the SqlConfigurationFile; a DbType
        /// without its node is left out, a missing ConfigurationNodes value is empty.
        /// </summary>
        private Dictionary<DbType, Dictionary<ConfigurationNodes, string>> _readDbsConfiguration()
        {
            Dictionary<DbType, Dictionary<ConfigurationNodes, string>> dbsConfiguration = new Dictionary<DbType, Dictionary<ConfigurationNodes, string>>();
            XmlDocument xdoc = new XmlDocument();
            xdoc.Load(PathManager.SqlConfigurationFile);

            foreach (DbType dbType in Enum.GetValues(typeof(DbType)))
            {
                XmlNode xDb = xdoc.DocumentElement.SelectSingleNode("./dbs/" + dbType);
                if (xDb == null)
                {
                    continue;
                }

                Dictionary<ConfigurationNodes, string> nodes = new Dictionary<ConfigurationNodes, string>();
                foreach (ConfigurationNodes node in Enum.GetValues(typeof(ConfigurationNodes)))
                {
                    XmlNode xNode = xDb.SelectSingleNode("./" + node);
                    nodes[node] = xNode == null ? "" : xNode.InnerText.Trim();
                }
                dbsConfiguration[dbType] = nodes;
            }

            return dbsConfiguration;
        }

        /// <summary>
        /// The greatest n of the "&lt;prefix&gt;n.trm" files in the folder, -1 when there is none.
        /// </summary>
        private int _greatestDvdVersion(string dvdDbsFolder, string prefix)
        {
            int greatestVersion = -1;
            if (!Directory.Exists(dvdDbsFolder))
            {
                return greatestVersion;
            }

            foreach (string file in Directory.GetFiles(dvdDbsFolder, prefix + "*" + _DBS_ARCHIVE_EXTENSION_))
            {
                int version;
                if (int.TryParse(Path.GetFileNameWithoutExtension(file).Substring(prefix.Length), out version) && version > greatestVersion)
                {
                    greatestVersion = version;
                }
            }

            return greatestVersion;
        }

        /// <summary>
        /// Where an archive entry goes: database files into LogDbsFilesFolder, the images and
        /// resource folders into ImageFolder and ResourceFolder; null for anything else.
        /// </summary>
        private string _extractionTarget(string entryName, int version, Dictionary<ConfigurationNodes, string> db)
        {
            string[] parts = entryName.Split(new char[] { '/', '\\' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0 || entryName.EndsWith("/") || entryName.EndsWith("\\"))
            {
                return null;
            }

            string fileName = parts[parts.Length - 1];
            string extension = Path.GetExtension(fileName).ToLower();
            if (extension == ".mdf" || extension == ".ldf")
            {
                return Path.Combine(PathManager.LogDbsFilesFolder, version + "." + fileName);
            }

            if (parts.Length > 1)
            {
                string relativePath = Path.Combine(new List<string>(parts).GetRange(1, parts.Length - 1).ToArray());
                if (parts[0] == db[ConfigurationNodes.ImageFolderName])
                {
                    return Path.Combine(PathManager.ImageFolder, relativePath);
                }
                if (parts[0] == db[ConfigurationNodes.ResFolderName])
                {
                    return Path.Combine(PathManager.ResourceFolder, relativePath);
                }
            }

            return null;
        }

        private static string _dbName(string dbFile)
        {
            string fileName = Path.GetFileNameWithoutExtension(dbFile);
            Match match = _dbFileRegex.Match(fileName);
            return match.Success ? match.Groups["name"].Value : fileName;
        }

        /// <summary>
        /// Runs a query on the instance with SqlCmd.exe; the values go in as its scripting variables.
        /// </summary>
        private int _sqlCmd(string instanceName, string query, string dbName, string mdfFile, string ldfFile)
        {
            string sqlCmd = Path.Combine(Path.GetDirectoryName(PathManager.SqlLocalDbUtility), _SQL_CMD_FILE_NAME_);
            return _run(sqlCmd, "-S \"(localdb)\\" + instanceName + "\" -E -b -Q \"" + query + "\"" +
                " -v DbName=\"" + dbName + "\" MdfFile=\"" + mdfFile + "\" LdfFile=\"" + ldfFile + "\"");
        }

        /// <summary>
        /// Runs a tool and waits for it; its output goes to the log. -1 when it cannot be started.
        /// </summary>
        private int _run(string fileName, string arguments)
        {
            _writeLog("Running '" + fileName + "' " + arguments);
            try
            {
                ProcessStartInfo psi = new ProcessStartInfo(fileName, arguments);
                psi.UseShellExecute = false;
                psi.CreateNoWindow = true;
                psi.RedirectStandardOutput = true;
                psi.RedirectStandardError = true;

                using (Process process = Process.Start(psi))
                {
                    var error = process.StandardError.ReadToEndAsync();
                    string output = process.StandardOutput.ReadToEnd();
                    process.WaitForExit();
                    _writeLog(Path.GetFileName(fileName) + " exit code: " + process.ExitCode + ". " + (output + error.Result).Trim());
                    return process.ExitCode;
                }
            }
            catch (Exception ex)
            {
                _writeLog("Could not run '" + fileName + "'. " + ex.Message);
                return -1;
            }
        }

        private void _writeLog(string text)
        {
            _log.WriteToLog(text);
            Program.WriteDebug(text, false, 0);
        }
        #endregion
    }
}
