/*
 * Finds manual files in the doc folders under the install and data language directories, and picks
 * the newest one that a given software version may use. Both list methods build the same file-name
 * pattern from the language and the code, and wrap each matching file in a Manual.
 * GetLatestManualFromList then sorts such a list, filters it and chooses one entry.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace checkhelp2
{
    class CheckHelpLib
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        const string ManualsSearchPattern = "manual_{0}_*{1}*_*.*.*";

        public List<Manual> GetInstallDirManualList(string lang, string idc4Code)
        {
            var manualList = new List<Manual>();

            var docPatch = Path.Combine(Program.BrandyLiteVariable.BRAND_Current_InstallDir_Paths.Lang, "doc");

            // A missing doc folder is created here so that Directory.GetFiles below returns an
            // empty array instead of throwing DirectoryNotFoundException.
            if (!Directory.Exists(docPatch))
            {
                Directory.CreateDirectory(docPatch);
                Thread.Sleep(100);
            }

            string pattern = String.Format(ManualsSearchPattern, lang, idc4Code);

            var foundFilesArray = Directory.GetFiles(docPatch, pattern);

            foreach (string foundFilePath in foundFilesArray)
            {
                manualList.Add(new Manual(foundFilePath));
            }

            return manualList;
        }

        public List<Manual> GetDataDirManualList(string lang, string idc4Code)
        {
            var manualList = new List<Manual>();

            var docPatch = Path.Combine(Program.BrandyLiteVariable.BRAND_Current_DataDir_Paths.Lang, "doc");

            if (!Directory.Exists(docPatch))
            {
                Directory.CreateDirectory(docPatch);
                Thread.Sleep(100);
            }

            string pattern = String.Format(ManualsSearchPattern, lang, idc4Code);

            var foundFilesArray = Directory.GetFiles(docPatch, pattern);

            foreach (string foundFilePath in foundFilesArray)
            {
                manualList.Add(new Manual(foundFilePath));
            }

            return manualList;
        }

        /// <summary>
        /// Sorts the caller's list in place, ascending by Version and then by Revision. It then
        /// removes every entry whose Version is above swVersion and returns the last entry left.
        /// For example, entries 2.1, 3.0 and 5.2 with swVersion "4" give 3.0. If nothing is left, a
        /// new Manual() is returned.
        /// </summary>
        public Manual GetLatestManualFromList(List<Manual> manualList, string swVersion)
        {
            //order list
            manualList.Sort((m1, m2) =>
                                { 
                                    int ret = m1.Version.CompareTo(m2.Version);
                                    return ret == 0 ? m1.Revision.CompareTo(m2.Revision) : ret; 
                                });

            //remove invalid manual
            manualList.RemoveAll(m => m.Version.CompareTo(Convert.ToUInt32(swVersion)) > 0);

            return manualList.Count > 0 ? manualList[manualList.Count - 1] : new Manual();
        }
    }
}
