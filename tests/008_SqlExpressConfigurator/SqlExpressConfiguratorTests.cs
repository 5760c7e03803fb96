using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml;
using Xunit;

namespace Tests.SqlExpressConfigurator
{
    /// <summary>
    /// Runs the configurator as the installed product does, from bin/ beside the brand library,
    /// with the brand roots, the DVD, the LocalDB stand-ins' state and the current folder (where
    /// the program looks for Microsoft SQL Server/110/Tools/Binn under Mono) in a temporary folder.
    /// </summary>
    public class SqlExpressConfiguratorTests : IDisposable
    {
        const string Exe = "Jalvefen.Windows.IDC4.SqlExpressConfigurator.exe";
        static readonly string Root = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(new Uri(typeof(SqlExpressConfiguratorTests).Assembly.CodeBase).LocalPath), ".."));
        readonly string _dir = Path.Combine(Path.GetTempPath(), "sqlexpress-" + Guid.NewGuid().ToString("N"));
        string _output;

        string Dvd => Path.Combine(_dir, "dvd");
        string Run => Path.Combine(_dir, "run");
        string DbsFolder => Path.Combine(_dir, "data", "car", "log", "tcrmi");
        string Instances => Path.Combine(_dir, "localappdata", "localdb");
        string InstanceNameFile => Path.Combine(_dir, "data", "car", "conf", "oldSqlInstanceName");

        public SqlExpressConfiguratorTests()
        {
            Directory.CreateDirectory(Dvd);
            string binn = Path.Combine(Run, "Microsoft SQL Server", "110", "Tools", "Binn");
            Directory.CreateDirectory(binn);
            foreach (string tool in new[] { "SqlLocalDb.exe", "SqlCmd.exe" })
            {
                File.Copy(Path.Combine(Root, "stubs", "tools", tool), Path.Combine(binn, tool));
            }
            // The shipped settings, whose init program is TecRMIBridge.exe in the current folder.
            File.Copy(Path.Combine(Root, "stubs", "tools", "TecRMIBridge.exe"), Path.Combine(Run, "TecRMIBridge.exe"));
            Directory.CreateDirectory(Path.Combine(_dir, "install", "car", "conf"));
            File.Copy(Path.Combine(Root, "install", "car", "conf", "tecrmiCommonConfig.xml"), Path.Combine(_dir, "install", "car", "conf", "tecrmiCommonConfig.xml"));
        }

        public void Dispose()
        {
            try { Directory.Delete(_dir, true); } catch (IOException) { }
        }

        void WriteConfiguration(string initProgram)
        {
            var xdoc = new XmlDocument();
            xdoc.Load(Path.Combine(Root, "install", "car", "conf", "tecrmiCommonConfig.xml"));
            xdoc.DocumentElement.SelectSingleNode("./files/trm-exe-filename").InnerText = initProgram;
            xdoc.Save(Path.Combine(_dir, "install", "car", "conf", "tecrmiCommonConfig.xml"));
        }

        void DvdArchive(string name, params string[] entries)
        {
            using (var zip = new ZipArchive(File.Create(Path.Combine(Dvd, name)), ZipArchiveMode.Create))
            {
                foreach (string entry in entries)
                {
                    using (var writer = new StreamWriter(zip.CreateEntry(entry).Open()))
                    {
                        writer.Write(name + ":" + entry);
                    }
                }
            }
        }

        void DvdVersion(int version)
        {
            DvdArchive("Truck_tcrmi_" + version + ".trm", "tcrmi.mdf", "tcrmi.ldf", "res/strings.txt", "images/parts/a.png");
            DvdArchive("Truck_tcrmi_graphic_" + version + ".trm", "db/graphic.mdf", "db/graphic.ldf", "images/g.png");
        }

        int RunExe(string exe, params string[] args)
        {
            var psi = new ProcessStartInfo("mono", "\"" + exe + "\" " + string.Join(" ", args.Select(a => "\"" + a + "\"")))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                RedirectStandardInput = true,
                WorkingDirectory = Run,
            };
            psi.EnvironmentVariables["BRAND_INSTALL_DIR"] = Path.Combine(_dir, "install");
            psi.EnvironmentVariables["BRAND_DATA_DIR"] = Path.Combine(_dir, "data");
            psi.EnvironmentVariables["LOCALAPPDATA"] = Path.Combine(_dir, "localappdata");
            using (var p = Process.Start(psi))
            {
                // Nothing is typed: a question is answered with the end of input.
                p.StandardInput.Close();
                var error = p.StandardError.ReadToEndAsync();
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                _output = output + error.Result;
                return p.ExitCode;
            }
        }

        int Configurator(params string[] args) => RunExe(Path.Combine(Root, "bin", Exe), args);

        int Setup() => Configurator("-ExtractDbs", Dvd, "-AttachDbs", "-InitSql");

        string[] Names(string folder) => Directory.Exists(folder)
            ? Directory.GetFileSystemEntries(folder).Select(Path.GetFileName).OrderBy(n => n).ToArray()
            : new string[0];

        string[] Attached(string instance) => Names(Path.Combine(Instances, instance, "databases"));

        [Fact]
        public void SetupInstallsTheNewestDvdVersionAndUpdatesToANewerOneOnlyOnce()
        {
            DvdVersion(6);
            Assert.True(Setup() == 0, _output);
            Assert.Equal(new[] { "6.graphic.ldf", "6.graphic.mdf", "6.installed", "6.tcrmi.ldf", "6.tcrmi.mdf" }, Names(DbsFolder));
            Assert.Equal(new[] { "graphic", "tcrmi" }, Attached("6"));

            DvdVersion(7);
            Assert.True(Setup() == 0, _output);

            Assert.Equal(new[] { "7.graphic.ldf", "7.graphic.mdf", "7.installed", "7.tcrmi.ldf", "7.tcrmi.mdf" }, Names(DbsFolder));
            Assert.Equal("Truck_tcrmi_7.trm:tcrmi.mdf", File.ReadAllText(Path.Combine(DbsFolder, "7.tcrmi.mdf")));
            Assert.Equal(new[] { "7" }, Names(Instances));
            Assert.Equal(new[] { "graphic", "tcrmi" }, Attached("7"));
            Assert.Equal("7", File.ReadAllText(InstanceNameFile));
            Assert.True(File.Exists(Path.Combine(_dir, "data", "car", "temp", "tcrmiImages", "parts", "a.png")));
            Assert.True(File.Exists(Path.Combine(_dir, "data", "car", "temp", "tcrmiImages", "g.png")));
            Assert.Contains("Truck_tcrmi_7.trm", File.ReadAllText(Directory.GetFiles(Path.Combine(_dir, "install", "car", "data"), "strings.txt", SearchOption.AllDirectories).Single()));
            Assert.Contains("Initialised database tcrmi", File.ReadAllText(Path.Combine(_dir, "data", "car", "log", "TecRMIBridge.log")));

            // The same version again: nothing is extracted over the installed files.
            File.WriteAllText(Path.Combine(DbsFolder, "7.tcrmi.mdf"), "in use");
            Assert.True(Setup() == 0, _output);
            Assert.Equal("in use", File.ReadAllText(Path.Combine(DbsFolder, "7.tcrmi.mdf")));
            Assert.Equal(new[] { "graphic", "tcrmi" }, Attached("7"));
        }

        [Fact]
        public void ForceDetachRemovesTheFlagTheLogFilesAndTheInstance()
        {
            DvdVersion(7);
            Assert.True(Setup() == 0, _output);

            // With -Confirm only a "yes" goes on: FORCE_DETACH_ABORTED (-13), nothing removed.
            Assert.Equal(-13 & 0xFF, Configurator("-ForceDetach", "-Confirm"));
            Assert.Contains("7.installed", Names(DbsFolder));

            Assert.Equal(0, Configurator("-ForceDetach"));

            Assert.Equal(new[] { "7.graphic.mdf", "7.tcrmi.mdf" }, Names(DbsFolder));
            Assert.Empty(Names(Instances));
            Assert.False(File.Exists(InstanceNameFile));
        }

        [Fact]
        public void InstallFromTheDvdRefusesThisOperatingSystem()
        {
            // Without the brand library beside it the program runs as from the DVD.
            string dvdExe = Path.Combine(Dvd, Exe);
            File.Copy(Path.Combine(Root, "bin", Exe), dvdExe);

            // OS_NOT_SUPPORTED (-3), as the low byte Linux keeps of an exit code.
            Assert.Equal(-3 & 0xFF, RunExe(dvdExe, "-Install"));
        }

        [Fact]
        public void SetupStopsAtTheFirstFailingStepWithItsCode()
        {
            // No database archive on the DVD: ERROR_EXTRACTING_DBS (-11).
            Assert.Equal(-11 & 0xFF, Setup());

            // No LocalDB on the machine: ERROR_ATTACHING_DBS (-5).
            DvdVersion(7);
            Directory.Delete(Path.Combine(Run, "Microsoft SQL Server"), true);
            Assert.Equal(-5 & 0xFF, Setup());
            Assert.DoesNotContain("7.installed", Names(DbsFolder));
        }

        [Fact]
        public void SetupFailsWhenTheInitProgramFails()
        {
            DvdVersion(7);
            WriteConfiguration("/bin/false");

            // INSTALLATION_ERROR (-2), and the installation is not marked done.
            Assert.Equal(-2 & 0xFF, Setup());
            Assert.Equal(new[] { "graphic", "tcrmi" }, Attached("7"));
            Assert.DoesNotContain("7.installed", Names(DbsFolder));
        }
    }
}
