// Stand-in for the maker's LogTracerPack library (the trace log of 001). It appends timestamped
// lines to the file it is given, only while trace is on; the key, the unique-file choice and the
// two numbers the caller passes are not needed for a plain text log.
using System;
using System.Globalization;
using System.IO;

namespace LogTracerPack
{
    public class LogTracer
    {
        private readonly object sync = new object();
        private readonly string fileName;
        private bool trace;

        public LogTracer(string fileName, bool trace, bool debug, string cKey, bool uniqueFile, int value1, int value2)
        {
            this.fileName = fileName;
            this.trace = trace;
        }

        public void Trace_Start(string message) { Write("START", message); }
        public void Trace_Stop(string message) { Write("STOP", message); }
        public void Trace_Information(string message) { Write("INFO", message); }
        public void Trace_Error(string message) { Write("ERROR", message); }

        /// <summary>
        /// Nothing is written after the log is stopped.
        /// </summary>
        public void StopLog()
        {
            lock (sync)
                trace = false;
        }

        private void Write(string kind, string message)
        {
            lock (sync)
            {
                if (!trace || string.IsNullOrEmpty(fileName))
                    return;
                try
                {
                    string folder = Path.GetDirectoryName(Path.GetFullPath(fileName));
                    if (!string.IsNullOrEmpty(folder))
                        Directory.CreateDirectory(folder);
                    File.AppendAllText(fileName, string.Format(CultureInfo.InvariantCulture, "{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] {2}{3}",
                        DateTime.Now, kind, message, Environment.NewLine));
                }
                catch (IOException)
                {
                }
                catch (UnauthorizedAccessException)
                {
                }
            }
        }
    }
}
