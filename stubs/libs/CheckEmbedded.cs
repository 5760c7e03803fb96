// Stand-in for the maker's CheckEmbedded library (embedded-device detection). It runs the registry
// test of 008 Checker/PlatformChecker.cs; on a PC, and under Mono, none of the keys exist and every
// flag is false.
using System;
using Microsoft.Win32;

namespace CheckEmbedded
{
    public class CheckEmbedded
    {
        public bool IsAxone3 { get; private set; }
        public bool IsPegasoMobile { get; private set; }
        public bool IsMultipegaso { get; private set; }
        public bool IsAxone4 { get; private set; }

        public CheckEmbedded()
        {
            RegistryKey idc3Key = FindKey("SOFTWARE\\TEXAIDC3");
            if (idc3Key != null)
            {
                IsAxone3 = idc3Key.OpenSubKey("Axone3") != null;
                IsPegasoMobile = idc3Key.OpenSubKey("PegasoMobile") != null;
                IsMultipegaso = idc3Key.OpenSubKey("Multipegaso") != null;
            }
            IsAxone4 = FindKey("SOFTWARE\\Axone4") != null;
        }

        public bool isEmbedded()
        {
            return IsAxone4 || isEmbeddedNotAxone4();
        }

        public bool isEmbeddedNotAxone4()
        {
            return IsAxone3 || IsPegasoMobile || IsMultipegaso;
        }

        private static RegistryKey FindKey(string keyPath)
        {
            RegistryKey key = Registry.LocalMachine;
            try
            {
                foreach (string part in keyPath.Split(new[] { '\\' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    if (key == null)
                        break;
                    key = key.OpenSubKey(part);
                }
            }
            catch (Exception)
            {
                key = null;
            }
            return key;
        }
    }
}
