using System;
using System.IO;
using PrineVio.Tools;

namespace PrineVio
{
    /// <summary>
    /// Class that handling the creation of the log and the writing
    /// </summary>
    public class Log
    {
        #region Fields

        #region Variables

        private static StreamWriter log;

        #endregion Variables

        #endregion Fields

        #region Methods

        #region Helpers

        /// <summary>
        /// Methodo that creates the log file where to save the log of the configuration wizard
        /// </summary>
        /// <returns></returns>
        private static StreamWriter instance()
        {
            // Opened lazily, so no file is created unless a line is actually written.
            if (log == null)
            {
                //creiamo il log
                string folder = Brandy.Instance().GetBrandPath(AbstractBrandyMgr.CSIDL_BRAND.CSIDL_BRAND_COMMONDATADIR_LOG);
                // false overwrites any existing wizard.log, so each run starts a fresh log.
                log = new StreamWriter(System.IO.Path.Combine(folder, "wizard.log"), false);
                // Each line reaches the disk right after it is written, even if the writer is
                // never closed.
                log.AutoFlush = true;
            }
            return log;
        }

        /// <summary>
        /// Methodo that handled the writing line of the log file with the date before the log string
        /// </summary>
        /// <param name="s"></param>
        public static void writeLog(string s)
        {
            // Nothing is written unless the wizard runs in debug mode.
            if (WizardForm.modedebug)
            {
                DateTime dt = System.DateTime.Now;
                // Fields are not zero-padded: month 3, day 9 at 8:05:03 gives "3.9-8:5:3" after
                // the year.
                string date = "[" + dt.Year.ToString() + "." + dt.Month.ToString() + "." + dt.Day.ToString() +
                    "-" + dt.Hour.ToString() + ":" + dt.Minute.ToString() + ":" + dt.Second.ToString() + "]";
                instance().WriteLine(date + " " + s);
            }
        }

        #endregion Helpers

        #endregion Methods
    }
}
