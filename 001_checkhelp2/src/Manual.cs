using System;
using System.Globalization;
using System.IO;

namespace checkhelp2
{
    /// <summary>
    /// A help manual file named manual_&lt;lang&gt;_&lt;codes&gt;_&lt;version&gt;.&lt;revision&gt;.&lt;ext&gt;.
    /// An empty Manual (no file) has version and revision 0.
    /// </summary>
    public class Manual
    {
        public Manual()
        {
            ManualName = string.Empty;
        }

        public Manual(string path)
        {
            ManualName = path;
            string name = Path.GetFileName(path);
            string[] parts = name.Substring(name.LastIndexOf('_') + 1).Split('.');
            Version = Convert.ToUInt32(parts[0], CultureInfo.InvariantCulture);
            Revision = Convert.ToUInt32(parts[1], CultureInfo.InvariantCulture);
        }

        /// <summary>The full path of the file (on the server, its name).</summary>
        public string ManualName { get; private set; }

        public uint Version { get; private set; }

        public uint Revision { get; private set; }

        public bool IsDataDirManual(string dataDirLangPath)
        {
            return ManualName != string.Empty
                && Path.GetDirectoryName(ManualName) == Path.Combine(dataDirLangPath, "doc");
        }
    }
}
