/*
 * Opens a recorded session in TripGraphViewer.exe. The operation's first attachment is taken as a
 * session folder name, and that folder is extracted for the work and operation. The viewer is then
 * started from the install bin folder with -session=<name>. Each failed check logs an error and
 * returns, and errors while starting the process are caught and logged.
 */
using System;
using System.Diagnostics;
using System.IO;
using pelvozo;

namespace cmdatahandler
{
    public class TripGraphViewerProcLauncher
    {
        public static void Start(long matrixOperationID, long matrixWorkID)
        {
            string sessionID = Common.GetAttachments(matrixOperationID)[0];
            if (sessionID.Length == 0)
            {
                TraceLogger.Instance.Error("No session ID retrieved from db.");
                return;
            }
            else if (Path.GetExtension(sessionID) != "")
            {
                TraceLogger.Instance.Error("Session ID retrieved from db is not a folder.");
                return;
            }

            if (!Common.ExtractMatrixSessionFolder(matrixWorkID, matrixOperationID, sessionID))
            {
                TraceLogger.Instance.Error("Extracting matrix session folder error.");
                return;
            }

            try
            {
                string args = string.Format(@"-session={0}", sessionID);

                Process viewer = new Process();
                viewer.StartInfo.FileName = Path.Combine(GlobalBrandyLiteManager.Instance.Variable.
                    BRAND_Current_InstallDir_Paths.Bin, "TripGraphViewer.exe");
                viewer.StartInfo.WorkingDirectory = GlobalBrandyLiteManager.Instance.Variable.
                    BRAND_Current_InstallDir_Paths.Bin;
                viewer.StartInfo.Arguments = args;
                viewer.Start();
                // WaitForInputIdle gives the viewer up to 5000 ms to reach its message loop before
                // this method returns.
                if (viewer != null)
                    viewer.WaitForInputIdle(5000);
            }
            catch (Exception e)
            {
                TraceLogger.Instance.Error("Launching TripGraphViewer process error.{0}{1}",
                    Environment.NewLine, e.ToString());
            }
        }
    }
}
