// Stand-in for cmdbupdater.MsToSQLiteUpdater, the outside updater that moves the old MS Access
// database of CustomerManagement into SQLite. Access needs the Jet engine, which Linux lacks: this
// stand-in opens the old database through commondatahandler.MsAccessHelper and reports that it
// cannot be moved through MigrationException, so the caller's own failure path runs.
using System;
using cmdatahandler;
using commondatahandler;

namespace cmdbupdater
{
    public class MsToSQLiteUpdater
    {
        public event EventHandler<ThreadExceptionEventArgs> MigrationException;

        /// <summary>
        /// Returns false after raising MigrationException: no data is moved.
        /// </summary>
        public bool Migrate()
        {
            Exception error;
            try
            {
                using (var mdb = new MsAccessHelper(PathResolver.MSDbPath))
                {
                    error = mdb.MdbConnection == null
                        ? new InvalidOperationException("The old database cannot be opened: " + PathResolver.MSDbPath)
                        : new NotSupportedException("The old database cannot be read without the Jet engine.");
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
