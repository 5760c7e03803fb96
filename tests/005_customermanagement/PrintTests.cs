using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using pelvozo;
using Xunit;

namespace Tests.CustomerManagement
{
    public sealed partial class CmApp
    {
        public string PrintText(string ids) => GlobalResHandler.GetPrintString(ids);

        /// <summary>
        /// The wizard's report as 010 leaves it before it asks for the print: its configuration
        /// file with an instrument ticked, and that file with the stylesheets copied to the temp
        /// folder; the workshop in CommonConfig.xml; the logo chosen on its customer page.
        /// </summary>
        public void WriteConfigurationReport(string workshop)
        {
            var paths = GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_DataDir_Paths;
            string conf = Path.Combine(Environment.GetEnvironmentVariable("BRAND_INSTALL_DIR"), "car", "conf");
            Directory.CreateDirectory(paths.Temp);
            File.WriteAllText(paths.CommonConfigXml, File.ReadAllText(Path.Combine(conf, "CommonConfig.xml"))
                .Replace("<ragioneSociale></ragioneSociale>", "<ragioneSociale>" + workshop + "</ragioneSociale>"));
            File.WriteAllText(paths.ConfWizardXml, File.ReadAllText(Path.Combine(conf, "configurationWizard.xml"))
                .Replace("<userproducts />", "<userproducts><product id=\"instrument_003\" /></userproducts>"));
            File.Copy(paths.ConfWizardXml, Path.Combine(paths.Temp, "ConfigurationWizard.xml"), true);
            File.Copy(Path.Combine(conf, "reports.xsl"), Path.Combine(paths.Temp, "reports.xsl"), true);
            Directory.CreateDirectory(Path.Combine(paths.Data, "clientmanager", "orderimages"));
            File.WriteAllText(Path.Combine(paths.Data, "clientmanager", "orderimages", "Bottom.png"), "");
        }

        /// <summary>
        /// Runs Main with these arguments until the print window opens and returns the HTML it is
        /// given, then closes it. With a plate, the vehicle dialog that comes first gets it and OK.
        /// </summary>
        public string PrintHtml(string plate, params string[] args)
        {
            Assembly exe = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CustomerManagement.exe"));
            MethodInfo entry = exe.GetType("customermanagement.Program").GetMethod("Main", Any);
            string error = null;
            var thread = new Thread(() =>
            {
                try { entry.Invoke(null, new object[] { args }); }
                catch (Exception e) { error = e.ToString(); }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            try
            {
                if (plate != null)
                {
                    Form info = WaitForForm("FormVehicleInfo", thread);
                    info.Invoke((MethodInvoker)delegate
                    {
                        ((TextBox)info.GetType().GetField("txtPlate", Any).GetValue(info)).Text = plate;
                        info.GetType().GetMethod("btnOk_Click", Any).Invoke(info, new object[] { null, EventArgs.Empty });
                    });
                }

                return ReadAndClose(WaitForForm("FormPrint", thread));
            }
            finally
            {
                if (!thread.Join(20000))
                    throw new InvalidOperationException("CustomerManagement did not end: " + error);
            }
        }

        /// <summary>
        /// Clicks the print cell of a grid row and returns the HTML of the preview it opens.
        /// </summary>
        public string PrintFromGrid(string form, string grid, string column, int row)
        {
            var g = OnUi(() => (DataGridView)Get(Get(main, form), grid));
            var method = typeof(DataGridView).GetMethod("OnCellClick", Any);
            main.BeginInvoke((MethodInvoker)(() => method.Invoke(g, new object[] { new DataGridViewCellEventArgs(g.Columns[column].Index, row) })));
            return ReadAndClose(WaitForForm("FormPrint", ui));
        }

        /// <summary>
        /// The window is shown before its Load has given the browser the document. It is closed
        /// with its close button, as the user does.
        /// </summary>
        private static string ReadAndClose(Form print)
        {
            string html = null;
            for (var until = DateTime.Now.AddSeconds(30); string.IsNullOrEmpty(html) && DateTime.Now < until; Thread.Sleep(100))
                html = (string)print.Invoke((Func<string>)(() => (string)Get(print, "HtmlFileName")));
            print.BeginInvoke((MethodInvoker)(() => ((Button)print.Controls.Find("btnClose", true).Single()).PerformClick()));
            for (var until = DateTime.Now.AddSeconds(30); Application.OpenForms.Cast<Form>().ToArray().Contains(print) && DateTime.Now < until; Thread.Sleep(100)) { }
            if (Application.OpenForms.Cast<Form>().ToArray().Contains(print))
                throw new InvalidOperationException("the print preview did not close");
            return File.Exists(html) ? File.ReadAllText(html) : "";
        }

        private static Form WaitForForm(string name, Thread thread)
        {
            var until = DateTime.Now.AddSeconds(60);
            while (thread.IsAlive && DateTime.Now < until)
            {
                Form form = Application.OpenForms.Cast<Form>().ToArray().FirstOrDefault(f => f.GetType().Name == name);
                if (form != null && form.IsHandleCreated && (bool)form.Invoke((Func<bool>)(() => form.Visible)))
                    return form;
                Thread.Sleep(100);
            }

            throw new InvalidOperationException(name + " did not open");
        }
    }

    [Collection("005_customermanagement")]
    public class PrintTests
    {
        [Fact]
        public void WizardReportPrintsWithTheWorkshopAndWithDataThePlate()
        {
            using (var host = new CmHost())
            {
                host.App.WriteConfigurationReport("Officina Rossi");

                string html = host.App.PrintHtml(null, "-t:5", "-fs:ConfigurationWizard.xml");
                Assert.Contains(host.App.PrintText("IDS_PRINT_WORKSHOP") + ": Officina Rossi", html);
                Assert.DoesNotContain("PR123XY", html);
                Assert.Contains("clientmanager/orderimages/Bottom.png", html);
                Assert.Contains("<td>autodiagnosis</td>", html);
                Assert.DoesNotContain("<td>userproducts</td>", html);

                host.App.WriteDataXml("PR123XY");
                Assert.Contains("PR123XY", host.App.PrintHtml(null, "-t:5", "-fs:ConfigurationWizard.xml", "-data"));
            }
        }

        [Fact]
        public void VehicleGivenInTheDialogIsPrinted()
        {
            using (var host = new CmHost())
            {
                host.App.WriteConfigurationReport("Officina Rossi");
                File.WriteAllText(Path.Combine(host.App.TempDir, "check.xml"),
                    "<?xml-stylesheet type=\"text/xsl\" href=\"testdefault.xsl\"?><Dataset><dataset><Esito>OK</Esito></dataset></Dataset>");

                string html = host.App.PrintHtml("VI456ZZ", "-t:5", "-fs:check.xml", "-infoVeicolo");

                Assert.Contains("Officina Rossi", html);
                Assert.Contains("VI456ZZ", html);
            }
        }
    }
}
