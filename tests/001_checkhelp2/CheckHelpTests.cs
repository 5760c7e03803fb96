using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

namespace Tests.CheckHelp
{
    /// <summary>
    /// checkhelp2 run as a child process against Debian's pyftpdlib serving a temp folder on
    /// 127.0.0.1; the copy of the program beside a config names that server.
    /// </summary>
    public class CheckHelpTests : IDisposable
    {
        private static readonly string Bin = AppDomain.CurrentDomain.BaseDirectory;
        private readonly string root = Path.Combine(Path.GetTempPath(), "checkhelp-" + Guid.NewGuid().ToString("N"));
        private readonly Process ftpServer;
        private readonly string docDir;
        private readonly string serverDir;

        public CheckHelpTests()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            // BRAND_ID 1 and the car component give the server folder 1/CAR.
            serverDir = Directory.CreateDirectory(Path.Combine(root, "ftp", "1", "CAR", "dvd_unico")).FullName;
            docDir = Directory.CreateDirectory(Path.Combine(root, "data", "car", "lang", "doc")).FullName;
            Directory.CreateDirectory(Path.Combine(root, "install"));
            string app = Directory.CreateDirectory(Path.Combine(root, "app")).FullName;
            File.Copy(Path.Combine(Bin, "checkhelp2.exe"), Path.Combine(app, "checkhelp2.exe"));
            File.Copy(Path.Combine(Bin, "ConnectProcess.exe"), Path.Combine(app, "ConnectProcess.exe"));
            File.WriteAllText(Path.Combine(app, "checkhelp2.exe.config"),
                File.ReadAllText(Path.Combine(Bin, "checkhelp2.exe.config"))
                    .Replace("ftp.updates.example", "127.0.0.1:" + port)
                    .Replace("&lt;ftp-user&gt;", "tester")
                    .Replace("&lt;ftp-password&gt;", "secret"));

            ftpServer = Process.Start(new ProcessStartInfo("/usr/bin/python3",
                $"-m pyftpdlib -i 127.0.0.1 -p {port} -d \"{Path.Combine(root, "ftp")}\" -u tester -P secret")
            { UseShellExecute = false, RedirectStandardError = true, RedirectStandardOutput = true });
            ftpServer.BeginErrorReadLine();
            ftpServer.BeginOutputReadLine();
            for (int i = 0; i < 100; i++)
            {
                try { using (new TcpClient("127.0.0.1", port)) break; }
                catch (SocketException) { Thread.Sleep(100); }
            }
        }

        /// <summary>
        /// Runs the check; with a key, silent (-s), and that key answers its question box
        /// (Return: Yes, Escape: No).
        /// </summary>
        private void RunCheckHelp(string answer = null)
        {
            var info = new ProcessStartInfo("mono",
                $"\"{Path.Combine(root, "app", "checkhelp2.exe")}\" -l en-GB -l2 it-IT -m 1234 -v 12" + (answer == null ? "" : " -s"))
            { UseShellExecute = false };
            info.EnvironmentVariables["MONO_PATH"] = Bin;
            info.EnvironmentVariables["BRAND_INSTALL_DIR"] = Path.Combine(root, "install");
            info.EnvironmentVariables["BRAND_DATA_DIR"] = Path.Combine(root, "data");
            // The single-instance lock lies in the temp folder: one of its own per run.
            info.EnvironmentVariables["TMPDIR"] = root;
            using (var process = Process.Start(info))
            {
                if (answer != null)
                {
                    using (var xdotool = Process.Start("xdotool", $"search --sync --onlyvisible --name ^CheckHelp$ windowfocus --sync key {answer}"))
                    {
                        if (!xdotool.WaitForExit(30000))
                            xdotool.Kill();
                    }
                }
                Assert.True(process.WaitForExit(60000), "checkhelp2 did not end");
            }
        }

        private string[] LocalManuals() => Array.ConvertAll(Directory.GetFiles(docDir), Path.GetFileName);

        [Fact]
        public void NewerManualOnTheServerReplacesTheLocalOne()
        {
            File.WriteAllText(Path.Combine(docDir, "manual_en-GB_x1234x_1200.1.pdf"), "old");
            File.WriteAllText(Path.Combine(serverDir, "manual_en-GB_x1234x_1200.2.pdf"), "new");
            // Newer than the software version: not for this installation.
            File.WriteAllText(Path.Combine(serverDir, "manual_en-GB_x1234x_1300.1.pdf"), "future");

            RunCheckHelp();

            Assert.Equal(new[] { "manual_en-GB_x1234x_1200.2.pdf" }, LocalManuals());
            Assert.Equal("new", File.ReadAllText(Path.Combine(docDir, "manual_en-GB_x1234x_1200.2.pdf")));
        }

        [Fact]
        public void NothingNewerLeavesTheLocalManual()
        {
            File.WriteAllText(Path.Combine(docDir, "manual_en-GB_x1234x_1200.2.pdf"), "local");
            File.WriteAllText(Path.Combine(serverDir, "manual_en-GB_x1234x_1200.2.pdf"), "same");
            File.WriteAllText(Path.Combine(serverDir, "manual_en-GB_x9999x_1200.5.pdf"), "other code");

            RunCheckHelp();

            Assert.Equal(new[] { "manual_en-GB_x1234x_1200.2.pdf" }, LocalManuals());
            Assert.Equal("local", File.ReadAllText(Path.Combine(docDir, "manual_en-GB_x1234x_1200.2.pdf")));
        }

        [Theory]
        [InlineData("Return", "manual_en-GB_x1234x_1200.2.pdf")]
        [InlineData("Escape", "manual_en-GB_x1234x_1200.1.pdf")]
        public void SilentRunDownloadsOnlyWhenTheQuestionIsAnsweredYes(string answer, string manual)
        {
            File.WriteAllText(Path.Combine(docDir, "manual_en-GB_x1234x_1200.1.pdf"), "old");
            File.WriteAllText(Path.Combine(serverDir, "manual_en-GB_x1234x_1200.2.pdf"), "new");

            RunCheckHelp(answer);

            Assert.Equal(new[] { manual }, LocalManuals());
        }

        public void Dispose()
        {
            try { ftpServer.Kill(); } catch (InvalidOperationException) { }
            Directory.Delete(root, true);
        }
    }
}
