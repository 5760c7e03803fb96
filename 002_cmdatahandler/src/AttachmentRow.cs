/*
 * Represents one attachment row in a grid: a file name, the IDs of its work and operation, and two
 * flags that decide whether the delete and open-file icons appear. Both icons are loaded from the
 * images directory on first use and cached in static fields, so every row shares the same Image
 * objects. GetValueByName looks up the file name and IDs by property name.
 */
using System.Drawing;
using System.IO;

namespace cmdatahandler
{
    public class AttachmentRow
    {
        /// <summary>
        /// This static cache is shared by all rows and is filled on the first request.
        /// </summary>
        private static Image deleteImage;

        private static Image openFileImage;

        /// <summary>
        /// Copies the decoded file into a new Bitmap so the original can be disposed, which
        /// releases the file handle Image.FromFile keeps open.
        /// </summary>
        private static Image LoadImage(string relativePath)
        {
            using (Image img = Image.FromFile(Path.GetFullPath(Path.Combine(PathResolver.ImagesDirPath, relativePath))))
            {
                return new Bitmap(img);
            }
        }

        /// <summary>
        /// An ID of -1 marks it as not yet assigned.
        /// </summary>
        public AttachmentRow()
        {
            FileName = "";
            WorkID = -1;
            OperationID = -1;
        }

        /// <summary>
        /// Returns null when deleting is not allowed, so the cell shows no icon. Otherwise the icon
        /// is loaded from disk once and shared by all rows.
        /// </summary>
        public Image DeleteImage
        {
            get
            {
                if (!SupportsDeleteOperation)
                {
                    return null;
                }
                else
                {
                    if (deleteImage == null)
                    {
                        deleteImage = LoadImage("Cestino\\Cestino_64_A.png");
                    }
                    return deleteImage;
                }
            }
        }

        public string FileName { get; set; }

        /// <summary>
        /// Works like DeleteImage, but depends on SupportsOpenFileOperation and caches the image in
        /// its own field.
        /// </summary>
        public Image OpenFileImage
        {
            get
            {
                if (!SupportsOpenFileOperation)
                {
                    return null;
                }
                else
                {
                    if (openFileImage == null)
                    {
                        openFileImage = LoadImage("Visualizza\\Visualizza_64_A.png");
                    }
                    return openFileImage;
                }
            }
        }

        public long OperationID { get; set; }

        public long WorkID { get; set; }

        public bool SupportsDeleteOperation { get; set; }

        public bool SupportsOpenFileOperation { get; set; }

        /// <summary>
        /// The IDs come back boxed as long. Any other name, including null, returns an empty string
        /// instead of throwing.
        /// </summary>
        public object GetValueByName(string valueName)
        {
            switch (valueName)
            {
                case "FileName":
                    return FileName;
                case "WorkID":
                    return WorkID;
                case "OperationID":
                    return OperationID;
                default:
                    return "";
            }
        }
    }
}
