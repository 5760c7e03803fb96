/*
 * Holds an image name and its full path, set at construction and exposed read-only; the
 * parameterless constructor leaves both as empty strings.
 */
namespace mivarex
{
    public class PersonalStyleImage
    {
        public const string PersonalStyleImageTag = "styleimage_";
        private readonly string image_full_path = "";
        private readonly string image_name = "";

        public PersonalStyleImage()
        {
            image_name = "";
            image_full_path = "";
        }

        /// <summary>
        /// Both arguments are stored as given, without null or path checks.
        /// </summary>
        public PersonalStyleImage(string imageName, string imageFullPath)
        {
            image_name = imageName;
            image_full_path = imageFullPath;
        }

        public string ImageName
        {
            get { return image_name; }
        }

        public string ImageFullPath
        {
            get { return image_full_path; }
        }
    }
}
