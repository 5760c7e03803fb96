using System;
using System.Linq;
using System.Text;
using System.IO;

namespace Jalvefen.Windows.IDC4.SqlExpressConfigurator
{
    /// <summary>
    /// Each write opens, appends and closes the file, so no handle stays open between writes.
    /// </summary>
    public class Log
    {
        #region Private Members

        #region File paths
        /// <summary>
        /// Il percorso e nome di file di log
        /// </summary>
        string _logFile;
        #endregion
        #endregion

        #region Constructors
        /// <summary>
        /// Costruttore della classe
        /// </summary>
        /// <param name="logPath">Il path nella quale mettere il file di log</param>
        public Log(string logPath)
        {
            _logFile = logPath;

            // Creo il file di log
            _createLogFile();
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Cambia il path del log file
        /// </summary>
        /// <param name="newLogPath">Il nuovo path per il file</param>
        public void ChangeLogPath(string newLogPath)
        {
            _logFile = newLogPath;

            // Creo il file di log
            _createLogFile();
        }

        /// <summary>
        /// Scrive una stringa all'interno del file di log.
        /// </summary>
        /// <param name="text">Il testo da scrivere nel file</param>
        public void WriteToLog(string text)
        {
            if (!String.IsNullOrEmpty(text))
            {
                text = DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss") + " --> " + text;            
            }
            else
            {
                // Empty text becomes a bare newline, and a second newline is added when writing,
                // giving a blank line.
                text = Environment.NewLine;
            }

            try
            {
                int retriesCount = 0;
                FileStream logFile = null;
                // Up to 10 open attempts 5 seconds apart, so a locked file can stall a caller for
                // about 50 seconds before the line is dropped.
                while (retriesCount < 10 && logFile == null)
                {
                    try
                    {
                        logFile = File.Open(_logFile, FileMode.Append, FileAccess.Write);
                    }
                    catch
                    {
                        System.Threading.Thread.Sleep(5000);
                        retriesCount++;
                        // Stream not initialized
                        logFile = null;
                    }   
                }

                if (logFile == null && retriesCount == 10)
                {
                    return;
                }

                // Scrivo il file di log
                byte[] bytes = Encoding.ASCII.GetBytes(text + Environment.NewLine);
                logFile.Write(bytes, 0, bytes.Length);

                logFile.Flush();
                logFile.Dispose();
                logFile.Close();
            }
            catch
            {
            }
        }
        #endregion

        /// <summary>
        /// Crea, dove necessario, il file di log
        /// </summary>
        private void _createLogFile()
        {
            if (!File.Exists(_logFile))
            {
                FileStream fs = File.Create(_logFile);

                fs.Flush();
                fs.Dispose();
                fs.Close();
            }
        }
    }
}
