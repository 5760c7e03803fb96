using System;
using System.IO;
using System.IO.Pipes;
using System.Text;
using System.Threading;
using System.Linq;
using System.Xml.Linq;
using pelvozo;
using Xunit;

namespace Tests.Pelvozo
{
    [Collection(BrandRoots.Collection)]
    public class SettingsTests : IDisposable
    {
        public SettingsTests()
        {
            BrandRoots.Ensure();
            // No data-dir settings file: every value comes from the install defaults.
            Assert.True(GlobalSettingsHandler.Clean(false));
        }

        public void Dispose()
        {
            GlobalSettingsHandler.Clean(false);
        }

        [Fact]
        public void AValueSetIsReadBackAndAKeyNeverWrittenGivesTheInstallDefault()
        {
            Assert.Equal("works", GlobalStringSettingsHandler.GetValue("WORKS_STORAGE_DIR"));

            Assert.True(GlobalSettingsHandler.SetValue("ZIP_FILENAME_FORMAT", "archive_{0}.zip"));
            Assert.True(GlobalSettingsHandler.SetValue("RTL_LAYOUT", true));

            Assert.Equal("archive_{0}.zip", GlobalStringSettingsHandler.GetValue("ZIP_FILENAME_FORMAT"));
            Assert.True(GlobalBooleanSettingsHandler.GetValue("RTL_LAYOUT"));
            Assert.Equal("works", GlobalStringSettingsHandler.GetValue("WORKS_STORAGE_DIR"));
            Assert.True(File.Exists(GlobalSettingsHandler.SettingsFilePath_DataDir));
            Assert.StartsWith(BrandRoots.DataDir, GlobalSettingsHandler.SettingsFilePath_DataDir);
        }

        [Fact]
        public void AnUnknownKeyOrAnotherTypeIsRefused()
        {
            Assert.Throws<ArgumentException>(() => GlobalStringSettingsHandler.GetValue("NO_SUCH_SETTING"));
            Assert.Throws<ArgumentException>(() => GlobalInt32SettingsHandler.GetValue("LANGUAGE"));

            Assert.True(GlobalSettingsHandler.SetValue("PLATE_VALUE_MAX_LENGTH", 12));
            // A value keeps the type it was first written with.
            Assert.False(GlobalSettingsHandler.SetValue("PLATE_VALUE_MAX_LENGTH", "twelve"));
            Assert.Equal(12, GlobalInt32SettingsHandler.GetValue("PLATE_VALUE_MAX_LENGTH"));
        }

        [Fact]
        public void StringsComeInEnglishAndAnUnknownKeyGivesAnEmptyString()
        {
            Assert.Equal("Save", GlobalResHandler.GetString("IDS_SAVE"));
            Assert.Equal("", GlobalResHandler.GetString("IDS_NO_SUCH_STRING"));
            Assert.Equal("No model selected.", GlobalResHandler.GetSearchPlateString("IDS_NO_MODEL_SELECTED"));
        }

        [Fact]
        public void PrintStringsAreExportedAsXmlWithTheirTextEscaped()
        {
            var doc = XDocument.Parse(GlobalResHandler.GetPrintStringsAsXml());

            var makeModel = doc.Root.Elements("data").Single(d => (string)d.Attribute("name") == "IDS_PRINT_MAKE_MODEL");
            Assert.Equal("Make & model", makeModel.Element("value").Value);
        }

        [Fact]
        public void TheTraceLogIsWrittenInTheLogFolder()
        {
            var cwd = Environment.CurrentDirectory;
            try
            {
                // The log4net configuration is looked up in the working directory, as the
                // program is started from its bin folder.
                Environment.CurrentDirectory = BrandRoots.BinDir;
                Assert.True(TraceLogger.Instance.Init());
            }
            finally
            {
                Environment.CurrentDirectory = cwd;
            }

            var marker = Guid.NewGuid().ToString("N");
            TraceLogger.Instance.Info("marker {0}", marker);

            var log = Path.Combine(GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_DataDir_Paths.Log, "customermanagement.log");
            using (var reader = new StreamReader(new FileStream(log, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            {
                Assert.Contains(marker, reader.ReadToEnd());
            }
        }
    }

    public class Report
    {
        public string Title { get; set; }
    }

    public class XmlFileTests
    {
        [Fact]
        public void ASavedFileIsReadBackAndNamesItsStylesheetInTheTemplateFolder()
        {
            var dir = BrandRoots.NewTempDir();
            var file = Path.Combine(dir, "report.xml");
            Directory.CreateDirectory(Path.Combine(dir, "Template"));
            File.WriteAllText(Path.Combine(dir, "Template", "report.xslt"), "<xsl/>");

            Assert.True(new Report { Title = "Brake test" }.Serialize(file, @"..\report.xsl"));

            Report back;
            Assert.True(new FileInfo(file).Deserialize(out back));
            Assert.Equal("Brake test", back.Title);
            var stylesheet = XmlUtilities.GetProcessingInstruction(dir, file, "xml-stylesheet");
            Assert.Equal(Path.Combine(dir, "Template", "report.xslt"), stylesheet.Replace('\\', '/'));
        }

        [Fact]
        public void AFileThatIsNotWellFormedIsNotRead()
        {
            var file = Path.Combine(BrandRoots.NewTempDir(), "report.xml");
            File.WriteAllText(file, "<Report><Title>Brake test</Report>");

            Report back;
            Assert.False(new FileInfo(file).Deserialize(out back));
            Assert.Null(back.Title);
        }
    }

    public class PipeServerTests
    {
        [Fact]
        public void ARequestOnThePipeIsHandedOnAndAnswered()
        {
            var name = "cmpipe-test-" + Guid.NewGuid().ToString("N");
            var server = new PipeServerAsync(name);
            var received = new System.Collections.Concurrent.ConcurrentQueue<string>();
            server.PipeMessageReceived += (pipe, message) =>
            {
                received.Enqueue(message);
                server.SendResponse("done " + message);
            };
            server.Start();
            try
            {
                Assert.Equal("done -t:1 -f:a.xml", Ask(name, "-t:1 -f:a.xml"));
                Assert.Equal(new[] { "-t:1 -f:a.xml" }, received.ToArray());
            }
            finally
            {
                server.Release();
            }

            // Released, there is no client to answer.
            server.SendResponse("late");
            Assert.False(server.IsConnected);
        }

        private static string Ask(string pipeName, string request)
        {
            using (var client = new NamedPipeClientStream(".", pipeName, PipeDirection.InOut))
            {
                client.Connect(5000);
                var bytes = Encoding.Unicode.GetBytes(request + "\0");
                client.Write(bytes, 0, bytes.Length);
                var buffer = new byte[4096];
                var read = client.Read(buffer, 0, buffer.Length);
                return Encoding.Unicode.GetString(buffer, 0, read);
            }
        }
    }
}
