using System;
using System.IO;
using System.Text;

namespace SetupLauncher
{
    /// <summary>
    /// The launcher's log, setuplauncher.log in the brand's log folder (the temporary folder when the
    /// brand library names none). It asks the native library itself: BrandyMgr's constructor creates
    /// a Log, so a Log must not call BrandyMgr.Instance().
    /// </summary>
    public class Log
    {
        private static readonly object sync = new object();
        private readonly string path;

        public Log()
        {
            StringBuilder dir = new StringBuilder(4096);
            if (BrandyMgr.GetBrandPath((int)BrandyMgr.CSIDL_BRAND.CSIDL_BRAND_COMMONDATADIR_LOG, dir, dir.Capacity) == 0)
                dir = new StringBuilder(Path.GetTempPath());
            path = Path.Combine(dir.ToString(), "setuplauncher.log");
        }

        public void WriteLine(string text)
        {
            lock (sync)
            {
                try
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(path));
                    File.AppendAllText(path, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss ") + text + Environment.NewLine);
                }
                catch (IOException) { }
                catch (UnauthorizedAccessException) { }
            }
        }
    }
}
