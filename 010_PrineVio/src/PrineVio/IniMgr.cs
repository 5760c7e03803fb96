/*
 * Reads and writes INI key values through the Windows profile-string functions. The public path
 * field is read on every call, so changing it redirects later reads and writes.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace PrineVio
{
    public class IniMgr
    {
        public string path;

        [DllImport("kernel32")]
        private static extern long WritePrivateProfileString(string section, string key, string val, string filePath);

        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);

        public IniMgr(string INIPath)
        {
            path = INIPath;
        }

        public void IniWriteValue(string Section, string Key, string Value)
        {
            WritePrivateProfileString(Section, Key, Value, this.path);
        }

        public string IniReadValue(string Section, string Key)
        {
            var temp = new StringBuilder(255);
            // Values longer than the 255-character buffer come back cut short, and a missing key
            // yields the empty default.
            var i = GetPrivateProfileString(Section, Key, "", temp, 255, this.path);
            return temp.ToString();
        }
    }
}
