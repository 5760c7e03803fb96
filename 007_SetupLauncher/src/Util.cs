/*
 * Checks through WMI whether the DeviceID of any Plug and Play device contains a fixed VID/PID
 * string, and shows the wait cursor while the query runs.
 */
using System;
using System.Windows.Forms;

namespace SetupLauncher
{
    public class Util
    {
        public static bool ControllaChiaveInseritaTramiteVIDPID()
        {
            Cursor.Current = Cursors.WaitCursor;
            bool blnRet = false;
            
            try
            {
                System.Management.ManagementObjectSearcher searcher = new System.Management.ManagementObjectSearcher(
                    "SELECT DeviceID From Win32_PnPEntity");

                foreach (System.Management.ManagementObject mngntObj in searcher.Get())
                {
                    // Any WMI failure, including a null DeviceID, is swallowed and leaves the
                    // result false, and the finally block restores the default cursor.
                    if (mngntObj["DeviceID"].ToString().IndexOf("VID_0529&PID_0001") != -1)
                    {
                        blnRet = true;
                        break;
                    }
                }
            }
            catch (Exception)
            {}
            finally
            { Cursor.Current = Cursors.Default; }

            return blnRet;
        }
    }
}
