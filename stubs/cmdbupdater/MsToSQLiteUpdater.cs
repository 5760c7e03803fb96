// Stand-in for cmdbupdater.MsToSQLiteUpdater, the outside updater that moves the old MS Access
// database of CustomerManagement into SQLite. Access needs the Jet engine, which Linux lacks: this
// stand-in looks the Jet provider up, opens the old database through
// commondatahandler.MsAccessHelper where the provider is there, and reports that it cannot be moved
// through MigrationException, so the caller's own failure path runs.
using System;
using cmdatahandler;
using commondatahandler;
using Microsoft.Win32;

namespace cmdbupdater
{
    public class MsToSQLiteUpdater
    {
        private const string JetProvider = "Microsoft.Jet.OLEDB.4.0";

        public event EventHandler<ThreadExceptionEventArgs> MigrationException;

        /// <summary>
        /// Returns false after raising MigrationException: no data is moved.
        /// </summary>
        public bool Migrate()
        {
            Exception error;
            try
            {
                // Mono's OleDbConnection throws from its constructor and again from its finalizer,
                // which ends the process: the provider OLE DB registers is looked up first.
                using (var provider = Registry.ClassesRoot.OpenSubKey(JetProvider))
                {
                    if (provider == null)
                        error = new NotSupportedException("The old database needs the " + JetProvider + " provider, which is not installed.");
                    else
                        using (var mdb = new MsAccessHelper(PathResolver.MSDbPath))
                        {
                            error = mdb.MdbConnection == null
                                ? new InvalidOperationException("The old database cannot be opened: " + PathResolver.MSDbPath)
                                : new NotSupportedException("This stand-in updater moves no tables of the old database.");
                        }
                }
            }
            catch (Exception ex)
            {
                error = ex;
            }

            EventHandler<ThreadExceptionEventArgs> handler = MigrationException;
            if (handler != null)
                handler(this, new ThreadExceptionEventArgs(error.Message, error));
            return false;
        }
    }
}
