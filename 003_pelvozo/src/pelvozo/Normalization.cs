using System.IO;

namespace pelvozo
{
    /// <summary>
    /// Uniform forms of paths and of texts stored in the database.
    /// </summary>
    public static class Normalization
    {
        /// <summary>
        /// The full path, without a trailing separator; an empty path stays empty.
        /// </summary>
        public static string PathNormalized(string path)
        {
            if (string.IsNullOrEmpty(path)) return string.Empty;
            var full = Path.GetFullPath(path);
            var root = Path.GetPathRoot(full);
            return full.Length > root.Length ? full.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) : full;
        }

        /// <summary>
        /// The text as a column value: never null, without surrounding blanks.
        /// </summary>
        public static string SQLiteNormalized(this string value)
        {
            return value == null ? string.Empty : value.Trim();
        }
    }
}
