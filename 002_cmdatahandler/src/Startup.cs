/*
 * Prepares a SQLite database for use: both ForceInitialize overloads make sure the
 * PathResolver.SQLiteDbDir folder exists, then open a CmSQLiteHelper and call InitializeDatabase,
 * either on its default file or on a given path.
 */
using System.IO;
using pelvozo;

namespace cmdatahandler
{
    public static class Startup
    {
        public static bool ForceInitialize()
        {
            try
            {
                var dbFileInfo = new DirectoryInfo(PathResolver.SQLiteDbDir);
                if(!dbFileInfo.Exists)
                    dbFileInfo.Create();
                using(var conn = new CmSQLiteHelper(false))
                    conn.InitializeDatabase();
                return(true);
            }
            catch
            {
                // Exceptions pass unchanged to the caller; SettingsHelper's callers log them.
                throw;
            }
        }

        public static bool ForceInitialize(string dataSourceFilePath)
        {
            try
            {
                // This folder is created even when dataSourceFilePath lies elsewhere.
                var dbFileInfo = new DirectoryInfo(PathResolver.SQLiteDbDir);
                if(!dbFileInfo.Exists)
                    dbFileInfo.Create();
                // Unlike the parameterless overload, InitializeDatabase's own result is returned
                // instead of always true.
                using(var conn = new CmSQLiteHelper(dataSourceFilePath, false))
                    return(conn.InitializeDatabase());
            }
            catch
            {
                throw;
            }
        }

        public static void UpdateDb()
        {
            var dbUpdate = GlobalBooleanSettingsHandler.GetValue("DB_UPDATE_REQUIRED");
        }
    }
}
