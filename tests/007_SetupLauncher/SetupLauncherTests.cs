using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using SetupLauncher;
using Xunit;

namespace Tests.SetupLauncherTests
{
    /// <summary>
    /// The launcher's window as Program builds it, over brand folders in a temporary root: a program
    /// list of two setups, "Tool" (no key) and "Keyed" (needs the HASP key), each on "DVD 2" at
    /// root/dvd/&lt;name&gt; with a readme and a setup script that records its arguments.
    /// </summary>
    // Sets the process-wide brand roots: never beside another test class that does.
    [Xunit.Collection("Brand environment")]
    public class SetupLauncherTests : IDisposable
    {
        private static readonly ResourceManager Res = new ResourceManager("SetupLauncher.SetupLauncherRes", typeof(MainForm).Assembly);
        private readonly string root = Path.Combine(Path.GetTempPath(), "setuplauncher-" + Guid.NewGuid().ToString("N"));
        private readonly string installDir = Environment.GetEnvironmentVariable("BRAND_INSTALL_DIR");
        private readonly string dataDir = Environment.GetEnvironmentVariable("BRAND_DATA_DIR");
        private string Started => Path.Combine(root, "started.txt");
        private string Temp => Path.Combine(root, "data", "car", "temp");

        public SetupLauncherTests()
        {
            string conf = Path.Combine(root, "install", "car", "conf", "setuplauncher");
            Directory.CreateDirectory(conf);
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "install", "car", "conf", "setuplauncher", "setuplauncher_layout.xml"),
                Path.Combine(conf, "setuplauncher_layout.xml"));
            foreach (string state in new[] { "Installed", "NotInstalled" })
            {
                string skin = Path.Combine(root, "install", "car", "skin", "images", state);
                Directory.CreateDirectory(skin);
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "install", "car", "skin", "images", state, state + "_32.png"),
                    Path.Combine(skin, state + "_32.png"));
            }
            File.WriteAllText(Path.Combine(conf, "setuplauncherTheme.xml"),
                "<root><programs>" + Entry("Tool", "") + Entry("Keyed", "HASP") + "</programs></root>");
            Environment.SetEnvironmentVariable("BRAND_INSTALL_DIR", Path.Combine(root, "install"));
            Environment.SetEnvironmentVariable("BRAND_DATA_DIR", Path.Combine(root, "data"));
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("BRAND_INSTALL_DIR", installDir);
            Environment.SetEnvironmentVariable("BRAND_DATA_DIR", dataDir);
            Directory.Delete(root, true);
        }

        private string Entry(string name, string required) =>
            $"<program name='{name}' source='{Path.Combine(root, "dvd", name)}' counter='2' path='setup.sh' param='--silent {name}' " +
            $"stato='1' required='{required}' ndvd='2' caption='{name}' splitmode='' commonextraction='false' />";

        private void InsertDvd(string name)
        {
            string dir = Path.Combine(root, "dvd", name);
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "readme.txt"), name);
            File.WriteAllText(Path.Combine(dir, "setup.sh"), $"#!/bin/sh\necho \"$@\" > '{Started}'\n");
            Process.Start("chmod", "+x '" + Path.Combine(dir, "setup.sh") + "'").WaitForExit();
        }

        /// <summary>
        /// The centre colour of the row's state image, or of the skin image named state.
        /// </summary>
        private static Color Centre(Image image) => ((Bitmap)image).GetPixel(image.Width / 2, image.Height / 2);
        private Color Skin(string state)
        {
            using (var image = Image.FromFile(Path.Combine(root, "install", "car", "skin", "images", state, state + "_32.png")))
                return Centre(image);
        }

        private static List<SetupItem> Rows(Control parent) =>
            parent.Controls.Cast<Control>().SelectMany(c => c is SetupItem item ? new List<SetupItem> { item } : Rows(c)).ToList();

        /// <summary>
        /// Presses the row's start button while a timer answers each launcher message box that opens:
        /// its text is recorded and answer(text) is pressed. Returns the texts in order.
        /// </summary>
        private static List<string> Start(SetupItem row, Func<string, DialogResult> answer)
        {
            var texts = new List<string>();
            var answered = new HashSet<Form>();
            using (var timer = new System.Windows.Forms.Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MsgBoxExt" && f.Visible && !answered.Contains(f));
                    if (box == null)
                        return;
                    answered.Add(box);
                    string text = box.Controls.OfType<Label>().First().Text;
                    texts.Add(text);
                    box.DialogResult = answer(text);
                };
                timer.Start();
                row.Controls.OfType<Button>().Single().PerformClick();
            }
            return texts;
        }

        private string WaitForSetup()
        {
            for (int i = 0; i < 100 && !File.Exists(Started); i++)
                Thread.Sleep(100);
            Thread.Sleep(100);
            return File.Exists(Started) ? File.ReadAllText(Started).Trim() : null;
        }

        [Fact]
        public void TheWindowListsOneRowPerProgramOfTheSettings()
        {
            using (MainForm form = Program.CreateMainForm())
            {
                form.Show();
                List<SetupItem> rows = Rows(form);
                Assert.Equal(new[] { "Tool", "Keyed" }, rows.Select(r => r.text));
                Assert.All(rows, r => Assert.False(r.Installed));
                Assert.All(rows, r => Assert.Equal(Skin("NotInstalled"), Centre(r.ctrlImage)));
            }
        }

        [Fact]
        public void StartWithoutKeyCopiesTheFilesStartsTheSetupAndShowsInstalled()
        {
            InsertDvd("Tool");
            using (MainForm form = Program.CreateMainForm())
            {
                form.Show();
                SetupItem tool = Rows(form)[0];
                List<string> messages = Start(tool, text => DialogResult.Cancel);

                Assert.Empty(messages);
                Assert.Equal("Tool", File.ReadAllText(Path.Combine(Temp, "readme.txt")));
                Assert.Equal("--silent Tool", WaitForSetup());
                Assert.True(tool.Installed);
                Assert.Equal(Skin("Installed"), Centre(tool.ctrlImage));
            }
        }

        [Fact]
        public void StartOfAProgramThatNeedsTheHaspKeyStopsAtTheKeyMessage()
        {
            InsertDvd("Keyed");
            using (MainForm form = Program.CreateMainForm())
            {
                form.Show();
                SetupItem keyed = Rows(form)[1];
                List<string> messages = Start(keyed, text => DialogResult.OK);

                Assert.Equal(new[] { Res.GetString("Msgbx_inserireHASP") }, messages);
                Assert.False(File.Exists(Path.Combine(Temp, "readme.txt")));
                Assert.False(File.Exists(Started));
                Assert.False(keyed.Installed);
            }
        }

        [Fact]
        public void StartAsksForTheDvdUntilTheSourceIsThere()
        {
            using (MainForm form = Program.CreateMainForm())
            {
                form.Show();
                SetupItem tool = Rows(form)[0];
                // Retry without the DVD asks again; the second answer inserts it.
                int asked = 0;
                List<string> messages = Start(tool, text =>
                {
                    if (++asked == 2)
                        InsertDvd("Tool");
                    return DialogResult.Retry;
                });

                string dvd = string.Format(Res.GetString("Msgbx_dvd3"), "2");
                Assert.Equal(new[] { dvd, dvd }, messages);
                Assert.Equal("--silent Tool", WaitForSetup());
                Assert.True(tool.Installed);
            }
        }

        /// <summary>
        /// Shows the copy dialog; a timer closes any other window it opens (the error message) and,
        /// after 10 s, the dialog itself, so a dialog that never closes fails instead of hanging.
        /// </summary>
        private static DialogResult Copy(CopiaFileInCorso copy, List<string> others)
        {
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            DateTime end = DateTime.Now.AddSeconds(10);
            timer.Tick += (s, e) =>
            {
                foreach (Form other in Application.OpenForms.Cast<Form>().Where(f => f != copy && f.Visible).ToList())
                {
                    others.Add(other.GetType().Name);
                    other.Close();
                }
                if (DateTime.Now > end)
                    copy.Close();
            };
            using (timer)
            {
                timer.Start();
                return copy.ShowDialog();
            }
        }

        [Fact]
        public void CopyDialogCopiesEveryFileOfTheSourceAndFillsItsBar()
        {
            string source = Path.Combine(root, "dvd", "four"), dest = Path.Combine(root, "dest");
            Directory.CreateDirectory(source);
            for (int i = 1; i <= 4; i++)
                File.WriteAllText(Path.Combine(source, "f" + i + ".txt"), "file " + i);
            using (var copy = new CopiaFileInCorso(4, source, dest, "Copy"))
            {
                var others = new List<string>();
                Assert.Equal(DialogResult.OK, Copy(copy, others));

                Assert.Empty(others);
                var bar = (ProgressBar)typeof(CopiaFileInCorso).GetField("progressBar1", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(copy);
                Assert.Equal(4, bar.Value);
                Assert.Equal(new[] { "f1.txt", "f2.txt", "f3.txt", "f4.txt" }, Directory.GetFiles(dest).Select(Path.GetFileName).OrderBy(n => n));
                Assert.Equal("file 3", File.ReadAllText(Path.Combine(dest, "f3.txt")));
            }
        }

        [Fact]
        public void CopyDialogClosesWithAbortWhenTheSourceIsMissing()
        {
            using (var copy = new CopiaFileInCorso(2, Path.Combine(root, "dvd", "none"), Path.Combine(root, "dest"), "Copy"))
            {
                Assert.Equal(DialogResult.Abort, Copy(copy, new List<string>()));
            }

            // A destination that cannot be made (below a file) is reported, and the dialog aborts.
            string source = Directory.CreateDirectory(Path.Combine(root, "dvd", "one")).FullName;
            File.WriteAllText(Path.Combine(source, "f1.txt"), "file 1");
            File.WriteAllText(Path.Combine(root, "file"), "");
            using (var copy = new CopiaFileInCorso(1, source, Path.Combine(root, "file", "dest"), "Copy"))
            {
                var others = new List<string>();
                Assert.Equal(DialogResult.Abort, Copy(copy, others));
                Assert.NotEmpty(others);
            }
        }
    }
}
