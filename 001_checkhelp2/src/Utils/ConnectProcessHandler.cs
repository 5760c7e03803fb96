using System;
using System.Diagnostics;
using System.IO;
using checkhelp2.Properties;

namespace checkhelp2.Utils
{
    /// <summary>
    /// Runs the product's connection tool (setting CONNECT_PROCESS, beside this program):
    /// mode 0 opens the connection, mode 1 closes it. 0 is success.
    /// </summary>
    public static class ConnectProcessHandler
    {
        public static int Run(int connMode)
        {
            try
            {
                var info = new ProcessStartInfo(
                    Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Settings.Default.CONNECT_PROCESS),
                    connMode.ToString())
                {
                    UseShellExecute = false,
                    CreateNoWindow = true
                };
                using (var process = Process.Start(info))
                {
                    process.WaitForExit();
                    return process.ExitCode;
                }
            }
            catch (Exception ex)
            {
                Program.LogTracer.Trace_Error("Connect process failed: " + ex.Message);
                return -1;
            }
        }
    }
}
