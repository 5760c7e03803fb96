using Microsoft.Win32;
using System;
using System.Linq;
using System.IO;

namespace SetupLauncher
{
    /// <summary>
    /// Holds the split settings of the SD data drive. The parameterless constructor reads them
    /// once; later registry changes are not picked up.
    /// </summary>
    public class SplitMode
    {
        private bool _splittedKey;
        public bool SplittedKey
        {
            get { return _splittedKey; }
            set { _splittedKey = value; }
        }

        private bool _bypassSplitted;

        public bool BypassSplitted
        {
            get { return _bypassSplitted; }
            set { _bypassSplitted = value; }
        }

        private string _sdDir;

        public string SdDir
        {
            get { return _sdDir; }
            set { _sdDir = value; }
        }

        /// <summary>
        /// Costruttore
        /// </summary>
        public SplitMode()
        {
            SplittedKey = BrandyMgr.Instance().IsSplitted();
            BypassSplitted = ExistBypassSplitted();
            SdDir = GetSdPath(BrandyMgr.CSIDL_BRAND.CSIDL_BRAND_SDDIR);
        }

		/// <summary>
		/// Takes the three values as given, with no registry or BrandyMgr access.
		/// </summary>
		public SplitMode(bool _splkey, bool _bypspl, string _path)
		{
			SplittedKey = _splkey;
			BypassSplitted = _bypspl;
			SdDir = _path;
		}

        /// <summary>
        /// Recupera il percorso sostituendo l'eventuale stringa di default con il percorso passatovi come argomento
        /// </summary>
        /// <param name="path">Percorso della SD</param>
        /// <returns>Percorso in cui installare</returns>
        public string GetSdPath(BrandyMgr.CSIDL_BRAND path)
        {
            // Any failure or null path becomes an empty string, so callers never get null here.
            try
            {
                string ret = BrandyMgr.Instance().GetBrandPath(path);
                return (ret != null ? ret : String.Empty);
            }
            catch
            {
                return String.Empty;
            }
        }


        /// <summary>
        /// Controlla se la chiave di bypass splitted è stata inseirta nella chiave di registro BrandyFinal
        /// </summary>
        /// <returns>true se è presente false se non lo è</returns>
        private bool ExistBypassSplitted()
        {
            // Only the presence of a value name counts, not its data. The match is on a substring,
            // so any name containing "BypassSplitted" qualifies. A missing subkey gives null and
            // then an exception, which, like the explicit throws, ends up as false.
            try
            {
                RegistryKey local_machine = Registry.LocalMachine;
                RegistryKey software = local_machine.OpenSubKey("software");
                RegistryKey final_brand = software.OpenSubKey(BrandyMgr.Instance().GetRegistryKey());
                if (final_brand != null)
                {
                    bool add = false;
                    var str = final_brand.OpenSubKey(BrandyMgr.Instance().GetComponent()).GetValueNames();

                    foreach (string key in str)
                        if (key.Contains("BypassSplitted"))
                        {
                            add = true;
                            break;
                        }

                    if (add)
                        return true;
                    else
                        throw new Exception();
                }
                else
                    throw new Exception();
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Controlla lo stato di splittata della SD, a partire dalla chiave se inseria nella chiave BrandyFinal
        /// </summary>
        public bool Splitted()
        {
            // The bypass value wins over the split key.
            return (SplittedKey && !BypassSplitted);
        }

        public bool SDPresent()
        {
            // Checks the SD root rather than SdDir. Unlike GetSdPath, exceptions from BrandyMgr
            // are not caught here.
            string sdRoot = BrandyMgr.Instance().GetBrandPath(BrandyMgr.CSIDL_BRAND.CSIDL_BRAND_SDDIR_ROOT);
            if (sdRoot != null)
                return Directory.Exists(sdRoot);
            return false;
        }

        public override string ToString()
        {
            return "Splitted=" + SplittedKey.ToString() + "; BypassSplitted=" + BypassSplitted.ToString() + "; SdDir=" + SdDir + ";";
        }

    }


}
