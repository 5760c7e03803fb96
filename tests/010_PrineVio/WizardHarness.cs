using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using PrineVio;

namespace Tests.PrineVio
{
    /// <summary>
    /// Runs the wizard as Main builds it, with the brand roots in a temporary folder: the install
    /// files copied there and the data root holding the installer's CommonConfig.xml (car and common)
    /// and stylesheets, as README sets it up.
    /// </summary>
    internal sealed class WizardHarness : IDisposable
    {
        public readonly string Temp;
        public readonly string Data;
        public WizardForm Form;
        /// <summary>Texts of the message boxes the wizard showed.</summary>
        public readonly List<string> Messages = new List<string>();

        public WizardHarness(Action<string> prepareData = null)
        {
            string root = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(new Uri(typeof(WizardForm).Assembly.CodeBase).LocalPath), ".."));
            Temp = Path.Combine(Path.GetTempPath(), "prinevio-" + Guid.NewGuid().ToString("N"));
            Data = Path.Combine(Temp, "data", "car");
            Copy(Path.Combine(root, "install"), Path.Combine(Temp, "install"));
            Directory.CreateDirectory(Path.Combine(Data, "conf"));
            File.Copy(Path.Combine(root, "install", "car", "conf", "CommonConfig.xml"), Path.Combine(Data, "CommonConfig.xml"));
            Directory.CreateDirectory(Path.Combine(Temp, "data", "common"));
            File.Copy(Path.Combine(root, "install", "car", "conf", "CommonConfig.xml"), Path.Combine(Temp, "data", "common", "CommonConfig.xml"));
            foreach (string xsl in Directory.GetFiles(Path.Combine(root, "install", "car", "conf"), "*.xsl"))
                File.Copy(xsl, Path.Combine(Data, "conf", Path.GetFileName(xsl)));
            Environment.SetEnvironmentVariable("BRAND_INSTALL_DIR", Path.Combine(Temp, "install"));
            Environment.SetEnvironmentVariable("BRAND_DATA_DIR", Path.Combine(Temp, "data"));
            prepareData?.Invoke(Data);
            Open();
        }

        /// <summary>
        /// Starts the wizard (again), on its welcome page.
        /// </summary>
        public void Open()
        {
            Form = new WizardForm();
            Form.Show();
            Pump();
        }

        private static void Copy(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (string f in Directory.GetFiles(from))
                File.Copy(f, Path.Combine(to, Path.GetFileName(f)));
            foreach (string d in Directory.GetDirectories(from))
                Copy(d, Path.Combine(to, Path.GetFileName(d)));
        }

        public static void Pump()
        {
            for (int i = 0; i < 10; i++)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
        }

        public string Page => Form.wizard1.Page.Name;

        public void Next() => Click(Form.wizard1.btnNext);

        /// <summary>
        /// Clicks the button; every message box it opens is recorded and answered with the next of
        /// answer (buttons of the box, comma-separated: "btn1" yes, "btn2" no, "btn3" ok, "btn4"
        /// cancel; the last one answers the rest), every other
        /// dialog is handed to dialog.
        /// </summary>
        public void Click(Button button, string answer = "btn3", Action<Form> dialog = null)
        {
            var timer = new Timer { Interval = 50 };
            var handled = new HashSet<Form>();
            int count = 0;
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (f == Form || !f.Visible || !handled.Add(f)) continue;
                    if (f.GetType().Name == "MsgBoxExt")
                    {
                        Messages.Add(string.Join("|", f.Controls.OfType<Label>().Select(l => l.Text)));
                        string[] answers = answer.Split(',');
                        var btn = (Control)f.GetType().GetField(answers[Math.Min(count++, answers.Length - 1)]).GetValue(f);
                        typeof(Control).GetMethod("OnMouseClick", BindingFlags.NonPublic | BindingFlags.Instance)
                            .Invoke(btn, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0) });
                    }
                    else if (dialog != null)
                        dialog(f);
                }
            };
            timer.Start();
            try
            {
                button.PerformClick();
            }
            finally
            {
                timer.Stop();
                timer.Dispose();
            }
            Pump();
        }

        public static Control Find(Control parent, string name) =>
            parent.Controls.Find(name, true).FirstOrDefault();

        public XmlDocument Xml(string file)
        {
            var doc = new XmlDocument();
            doc.Load(Path.Combine(Data, file));
            return doc;
        }

        public string Resource(string key) => Form._resourcemgr.GetString(key);

        public void Dispose()
        {
            if (!Form.IsDisposed)
                Form.Close();
            Form.Dispose();
            Pump();
            try { Directory.Delete(Temp, true); } catch (IOException) { }
        }
    }
}
