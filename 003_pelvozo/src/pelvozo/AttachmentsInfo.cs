using System.Collections.Generic;

namespace pelvozo
{
    /// <summary>
    /// The files an operation puts into its work's archive: its data files and the files or
    /// folders that go with them. Each path is listed once.
    /// </summary>
    public class AttachmentsInfo
    {
        public AttachmentsInfo()
        {
            DataFiles = new List<string>();
            RelatedFilesOrFolders = new List<string>();
        }

        public List<string> DataFiles { get; private set; }
        public List<string> RelatedFilesOrFolders { get; private set; }

        public void AddDataFile(string filePath)
        {
            if (!string.IsNullOrEmpty(filePath) && !DataFiles.Contains(filePath)) DataFiles.Add(filePath);
        }

        public void AddRelatedFileOrFolder(string path)
        {
            if (!string.IsNullOrEmpty(path) && !RelatedFilesOrFolders.Contains(path)) RelatedFilesOrFolders.Add(path);
        }
    }
}
