// Stand-in for the maker's SingletonJalvefenApplication library (single-instance check). The
// first process to ask for a guid holds a lock on a file named after it in the temp folder until
// it ends; while it does, the check answers false in every other process. Bringing the first
// instance to the top is a window message to another program: it does nothing here.
using System;
using System.Collections.Generic;
using System.IO;

namespace SingletonJalvefenApplication
{
    public static class SingletonJalvefenApplication
    {
        public enum SendWinTopMsgTypeEnum
        {
            TypeOne
        }

        private static readonly Dictionary<string, FileStream> held = new Dictionary<string, FileStream>();

        /// <summary>
        /// True when this process is the only one holding guid; handle is the held lock.
        /// </summary>
        public static bool CheckSingletonApplication(string guid, out IntPtr handle, SendWinTopMsgTypeEnum sendWinTopMsgType)
        {
            handle = IntPtr.Zero;
            lock (held)
            {
                FileStream stream;
                if (!held.TryGetValue(guid, out stream))
                {
                    string path = Path.Combine(Path.GetTempPath(), "SingletonJalvefenApplication-" + guid + ".lock");
                    stream = new FileStream(path, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite | FileShare.Delete);
                    try
                    {
                        stream.Lock(0, 1);
                    }
                    catch (IOException)
                    {
                        stream.Dispose();
                        return false;
                    }
                    held.Add(guid, stream);
                }
                handle = stream.SafeFileHandle.DangerousGetHandle();
                return true;
            }
        }
    }
}
