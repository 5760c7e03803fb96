using System;
using System.IO;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The brand roots of the test process. The brand data and the settings paths of 003 are read
    /// once per process, so every test that runs 003 in-process shares one pair of temporary
    /// roots: a copy of the repository's install/ and an empty data root.
    /// </summary>
    public static class BrandRoots
    {
        public const string Collection = "Brand data";

        private static readonly object sync = new object();
        private static string root;

        /// <summary>
        /// The bin folder the tests were built into (the test host may run a shadow copy).
        /// </summary>
        public static string BinDir
        {
            get { return Path.GetDirectoryName(new Uri(typeof(BrandRoots).Assembly.CodeBase).LocalPath); }
        }

        public static string InstallDir { get { return Path.Combine(Ensure(), "install"); } }
        public static string DataDir { get { return Path.Combine(Ensure(), "data"); } }

        /// <summary>
        /// Makes the roots once, and points BRAND_INSTALL_DIR and BRAND_DATA_DIR at them.
        /// </summary>
        public static string Ensure()
        {
            lock (sync)
            {
                if (root == null)
                {
                    var repo = Path.GetDirectoryName(BinDir);
                    var dir = Path.Combine(Path.GetTempPath(), "brand-" + Guid.NewGuid().ToString("N"));
                    Copy(Path.Combine(repo, "install"), Path.Combine(dir, "install"));
                    Directory.CreateDirectory(Path.Combine(dir, "data"));
                    root = dir;
                }
                // Set again on every call: other test classes point the variables at their own roots.
                Environment.SetEnvironmentVariable("BRAND_INSTALL_DIR", Path.Combine(root, "install"));
                Environment.SetEnvironmentVariable("BRAND_DATA_DIR", Path.Combine(root, "data"));
                return root;
            }
        }

        /// <summary>
        /// A new empty folder under the temporary folder.
        /// </summary>
        public static string NewTempDir()
        {
            var dir = Path.Combine(Path.GetTempPath(), "t-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        private static void Copy(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (var file in Directory.GetFiles(from))
                File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
            foreach (var sub in Directory.GetDirectories(from))
                Copy(sub, Path.Combine(to, Path.GetFileName(sub)));
        }
    }

    /// <summary>
    /// Tests that write the shared settings and data files run alone, after the others.
    /// </summary>
    [CollectionDefinition(BrandRoots.Collection, DisableParallelization = true)]
    public class BrandDataCollection
    {
    }
}
