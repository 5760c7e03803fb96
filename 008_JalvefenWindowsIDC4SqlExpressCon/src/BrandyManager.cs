/*
 * Resolves branded installation and common-data folders by calling the native GetBrandPath export
 * with a folder identifier and a 2048-character buffer. A zero return becomes an empty string.
 * Each public getter follows the same steps: allocate the buffer, log the request, call the
 * export, then log and return the path. Logging goes through _writeLog, so passing a null Log to
 * the constructor simply turns logging off.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace Jalvefen.Windows.IDC4.SqlExpressConfigurator
{
    class BrandyManager
    {
        /// <summary>
        /// Identifiers passed as the first argument of GetBrandPath: the install-dir ones are 3 and
        /// 4, and the common data-dir ones are 259, 261 and 262.
        /// </summary>
        public const int CSIDL_BRAND_INSTALLDIR_CONF = 3;
        public const int CSIDL_BRAND_INSTALLDIR_DATA = 4;

        //  Directory DATA_DIR
        public const int CSIDL_BRAND_COMMONDATADIR_LOG  = 261;
        public const int CSIDL_BRAND_COMMONDATADIR_TEMP = 262;
        public const int CSIDL_BRAND_COMMONDATADIR_CONF = 259;

        private const string _BRANDY_LIB_VERSION_ = "17.0";
        /// <summary>
        /// The library name is assembled at compile time, so with version 17.0 the runtime loads
        /// brandyexu-lite-17.0.dll.
        /// </summary>
        public const string _BRANDY_MANAGER_FILE_NAME_ = "brandyexu-lite-" + _BRANDY_LIB_VERSION_ + ".dll";

        Log _log;

        /// <summary>
        /// Unicode marshaling lets the StringBuilder receive UTF-16 text; the byte result is only
        /// tested as zero versus non-zero.
        /// </summary>
        [DllImport(_BRANDY_MANAGER_FILE_NAME_, CharSet = CharSet.Unicode, SetLastError = false)]
        public static extern byte GetBrandPath(int csidlBrand, StringBuilder str, int len);

        public BrandyManager(Log log)
        {
            _log = log; 
        }

        public string GetInstalldirConfPath()
        {
            StringBuilder text_installDirConfPath = new StringBuilder(2048);           

            _writeLog("Getting install dir conf path...");
            // Capacity (2048) is passed as the buffer length. On a zero return the buffer is
            // ignored and an empty string is returned, so callers must treat an empty result as
            // not found.
            string installDirConfPath = GetBrandPath(CSIDL_BRAND_INSTALLDIR_CONF, text_installDirConfPath, text_installDirConfPath.Capacity) ==  0 ? "" : text_installDirConfPath.ToString();
            _writeLog("Install dir conf path:'" + installDirConfPath + "'");
            return installDirConfPath;
        }

        public string GetInstalldirDataPath()
        {
            StringBuilder text_installDirDataPath = new StringBuilder(2048);

            _writeLog("Getting installdir dir data path...");
            string installDirDataPath = GetBrandPath(CSIDL_BRAND_INSTALLDIR_DATA, text_installDirDataPath, text_installDirDataPath.Capacity) == 0 ? "" : text_installDirDataPath.ToString();
            _writeLog("Install dir data path:'" + installDirDataPath + "'");
            return installDirDataPath;
        }

        public string GetDataDirTempPath()
        {
            StringBuilder text_dataDirTempPath = new StringBuilder(2048);

            _writeLog("Getting data dir temp path...");
            string dataDirTempPath = GetBrandPath(CSIDL_BRAND_COMMONDATADIR_TEMP, text_dataDirTempPath, text_dataDirTempPath.Capacity) == 0 ? "" : text_dataDirTempPath.ToString();
            _writeLog("Data dir temp path:'" + dataDirTempPath + "'");
            return dataDirTempPath;
        }


        public string GetDataDirLogPath()
        {
            StringBuilder text_dataDirLogPath = new StringBuilder(2048);

            _writeLog("Getting data dir log path...");
            string dataDirLogPath = GetBrandPath(CSIDL_BRAND_COMMONDATADIR_LOG, text_dataDirLogPath, text_dataDirLogPath.Capacity) == 0 ? "" : text_dataDirLogPath.ToString();
            _writeLog("Data dir log path:'" + dataDirLogPath + "'");
            return dataDirLogPath;
        }

        public string GetDataDirConfPath()
        {
            StringBuilder text_dataDirConfPath = new StringBuilder(2048);

            _writeLog("Getting data dir conf path...");
            string dataDirConfPath = GetBrandPath(CSIDL_BRAND_COMMONDATADIR_CONF, text_dataDirConfPath, text_dataDirConfPath.Capacity) == 0 ? "" : text_dataDirConfPath.ToString();
            _writeLog("Data dir conf path:'" + dataDirConfPath + "'");
            return dataDirConfPath;
        }

        private void _writeLog(string msg)
        {
            // This null check lets the class work without any logging.
            if(_log == null)
                return;
            
            _log.WriteToLog(msg);
        }
    }
}
