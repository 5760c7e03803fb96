using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using cmdatahandler;
using customermanagement;
using mivarex;
using pelvozo;
using Xunit;

namespace Tests.CustomerManagement
{
    /// <summary>
    /// The brand roots are process-wide variables read when a program starts, so these tests run
    /// alone, one program at a time.
    /// </summary>
    [CollectionDefinition("005_customermanagement", DisableParallelization = true)]
    public class CmCollection { }

    /// <summary>
    /// Runs CustomerManagement.exe's Main in an application domain of its own (fresh statics, as
    /// in a process of its own) with the brand data root in a temporary folder, and reaches its
    /// windows from the test thread.
    /// </summary>
    public sealed class CmHost : IDisposable
    {
        private readonly AppDomain domain;
        private readonly string oldData, oldInstall, oldPath;

        public CmHost()
        {
            string bin = Path.GetDirectoryName(new Uri(typeof(CmHost).Assembly.CodeBase).LocalPath);
            DataRoot = Path.Combine(Path.GetTempPath(), "cm005_" + Guid.NewGuid().ToString("N"));
            oldData = Environment.GetEnvironmentVariable("BRAND_DATA_DIR");
            oldInstall = Environment.GetEnvironmentVariable("BRAND_INSTALL_DIR");
            Environment.SetEnvironmentVariable("BRAND_DATA_DIR", DataRoot);
            Environment.SetEnvironmentVariable("BRAND_INSTALL_DIR", Path.GetFullPath(Path.Combine(bin, "..", "install")));
            // The stand-ins of the Windows tools the program starts are found first, as README says.
            oldPath = Environment.GetEnvironmentVariable("PATH");
            Environment.SetEnvironmentVariable("PATH", Path.GetFullPath(Path.Combine(bin, "..", "stubs", "tools")) + ":" + oldPath);

            domain = AppDomain.CreateDomain(Path.GetFileName(DataRoot), null, new AppDomainSetup { ApplicationBase = bin });
            App = (CmApp)domain.CreateInstanceFromAndUnwrap(typeof(CmApp).Assembly.Location, typeof(CmApp).FullName);
        }

        public CmApp App { get; private set; }

        public string DataRoot { get; private set; }

        public void Dispose()
        {
            try
            {
                App.Stop();
                AppDomain.Unload(domain);
            }
            finally
            {
                Environment.SetEnvironmentVariable("BRAND_DATA_DIR", oldData);
                Environment.SetEnvironmentVariable("BRAND_INSTALL_DIR", oldInstall);
                Environment.SetEnvironmentVariable("PATH", oldPath);
                try { Directory.Delete(DataRoot, true); } catch (IOException) { }
            }
        }
    }

    /// <summary>
    /// The program's side, inside its application domain.
    /// </summary>
    public sealed partial class CmApp : MarshalByRefObject
    {
        private const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
        private Thread ui;
        private Form main;
        private string failure;

        public override object InitializeLifetimeService() => null;

        /// <summary>
        /// A data.xml as the calling tool writes it: the vehicle it identified, and the ids of a
        /// pair when it names one.
        /// </summary>
        public void WriteDataXml(string plate, long customerID = 0, long vehicleID = 0)
        {
            string path = GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_DataDir_Paths.DataXml;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, "<data><vehicles><id>1001</id><category>Car</category><silhouette>Hatchback</silhouette><period>1999-2003</period>" +
                "<pathid>7,2/ID10/ID20/ID30/ID40/ID50/ID60</pathid><brand>FIAT</brand><model>PUNTO</model><motor>1.2 8V</motor>" +
                "<targa>" + plate + "</targa>" + (customerID > 0 ? "<idcliente>" + customerID + "</idcliente><idveicolo>" + vehicleID + "</idveicolo>" : "") +
                "</vehicles><system /></data>");
        }

        /// <summary>
        /// Stores a customer and a vehicle through 002's grid managers, as another run of the
        /// program would have; returns their ids.
        /// </summary>
        public long[] AddPair(string surname, string plate)
        {
            Startup.UpdateDb();
            Startup.ForceInitialize();
            long customerID, vehicleID;
            var customer = new CustomerDataGrid { SurnameValue = surname, NameValue = "Mario", StreetValue = "Via Roma 1", TownValue = "Torino", DistrictValue = "TO", CountryValue = "Italy" };
            new CustomerDataGridManager(customer, 50).Add(out customerID);
            WriteDataXml(plate);
            data dataXml;
            dataxmlInfo.Retrieve(out dataXml, "");
            var vehicle = new VehicleDataGrid { BrandValue = "FIAT", ModelValue = "PUNTO" };
            new VehicleDataGridManager(vehicle, plate, 17, 10).Add(customerID, dataXml, out vehicleID);
            return new[] { customerID, vehicleID };
        }

        /// <summary>
        /// Runs Main with these arguments on a thread of its own and waits until the main window
        /// has built its views.
        /// </summary>
        public void Start(params string[] args)
        {
            Assembly exe = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CustomerManagement.exe"));
            Type program = exe.GetType("customermanagement.Program");
            ui = new Thread(() =>
            {
                try { program.GetMethod("Main", Any).Invoke(null, new object[] { args }); }
                catch (Exception e) { failure = e.ToString(); }
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.IsBackground = true;
            ui.Start();

            var until = DateTime.Now.AddSeconds(60);
            while (!(bool)program.GetProperty("InitCompleted", Any).GetValue(null) && ui.IsAlive && DateTime.Now < until)
                Thread.Sleep(100);
            main = (Form)exe.GetType("customermanagement.FormMain").GetField("instance", Any).GetValue(null);
            if (!ui.IsAlive || main == null)
                throw new InvalidOperationException("CustomerManagement did not start: " + failure);

            // The views are built and the start view is set inside FormMain.Init, whose
            // Application.DoEvents calls run other invokes early: wait until Init has returned.
            while (OnUi(() => new System.Diagnostics.StackTrace().GetFrames().Any(f => f.GetMethod().Name == "Init" && f.GetMethod().DeclaringType == main.GetType())))
                Thread.Sleep(100);
        }

        public void Stop()
        {
            if (main != null && ui.IsAlive)
                main.BeginInvoke((MethodInvoker)main.Close);
            if (ui != null)
                ui.Join(20000);
        }

        public string Text(string ids) => GlobalResHandler.GetString(ids);

        public bool MainVisible => OnUi(() => main.Visible);

        public string MainView => OnUi(() => Get(main, "CurrentView").ToString());

        public string TabView => OnUi(() => Get(Get(main, "frmTabs"), "CurrentView").ToString());

        /// <summary>
        /// The pairs the search view lists, as "plate|customer".
        /// </summary>
        public string[] SearchList => OnUi(() =>
            ((IEnumerable)((DataGridView)Get(Get(main, "frmSearch"), "dgvSearch")).DataSource ?? new object[0]).Cast<object>()
                .Select(r => Get(r, "PlateOrVIN") + "|" + Get(r, "CustomerName")).ToArray());

        /// <summary>
        /// A value of a control of an embedded form, e.g. ("frmTabs", "cdgMain", "SurnameValue").
        /// </summary>
        public string Value(string form, string control, string property) => OnUi(() => (string)Get(Get(Get(main, form), control), property));

        public void SetValue(string form, string control, string property, string value) =>
            OnUi(() => { Get(Get(main, form), control).GetType().GetProperty(property).SetValue(Get(Get(main, form), control), value); return 0; });

        /// <summary>
        /// Types a value into a field of a control of an embedded form, as the user does.
        /// </summary>
        public void Type(string form, string control, string field, string value) =>
            OnUi(() => ((Control)Get(Get(Get(main, form), control), field)).Text = value);

        /// <summary>
        /// Activates an embedded form again, as Windows does when a message over it closes.
        /// </summary>
        public void Reactivate(string form) =>
            OnUi(() => typeof(Form).GetMethod("OnActivated", Any).Invoke(Get(main, form), new object[] { EventArgs.Empty }));

        /// <summary>
        /// The window size the layout is scaled to.
        /// </summary>
        public System.Drawing.Size LayoutSize => GlobalTgresize4.Instance.Resizer.CurrentSize;

        /// <summary>
        /// The first value of a query on the database in use; the values bind to @p0, @p1, ….
        /// </summary>
        public string Scalar(string sql, params object[] values)
        {
            var parameters = new System.Data.SQLite.SQLiteParameter[values.Length];
            for (int i = 0; i < values.Length; i++)
                parameters[i] = new System.Data.SQLite.SQLiteParameter("@p" + i, values[i]);
            using (var db = new CmSQLiteHelper(false))
                return Convert.ToString(db.ExecuteScalar(sql, parameters));
        }

        /// <summary>
        /// Clicks a button of an embedded form through its handler. A message (or the iSupport
        /// result dialog) the click shows is closed with the answer given and the last one returned.
        /// </summary>
        public string Click(string form, string handler, DialogResult answer = DialogResult.Cancel)
        {
            object target = OnUi(() => Get(main, form));
            MethodInfo method = target.GetType().GetMethod(handler, Any);
            return WithDialogs(handler, answer, () => method.Invoke(target, new object[] { null, EventArgs.Empty }));
        }

        /// <summary>
        /// Clicks, or double-clicks, a cell of a grid of an embedded form, as the user does.
        /// </summary>
        public string CellClick(string form, string grid, string column, int row, bool doubleClick = false, DialogResult answer = DialogResult.Cancel)
        {
            var g = OnUi(() => (DataGridView)Get(Get(main, form), grid));
            var method = typeof(DataGridView).GetMethod(doubleClick ? "OnCellDoubleClick" : "OnCellClick", Any);
            return WithDialogs(grid, answer, () => method.Invoke(g, new object[] { new DataGridViewCellEventArgs(g.Columns[column].Index, row) }));
        }

        /// <summary>
        /// Types a value into a cell of a grid of an embedded form.
        /// </summary>
        public void EditCell(string form, string grid, string column, string value) => OnUi(() =>
        {
            var g = (DataGridView)Get(Get(main, form), grid);
            g.CurrentCell = g[column, 0];
            g.BeginEdit(true);
            g.EditingControl.Text = value;
            g.EndEdit();
            return 0;
        });

        /// <summary>
        /// A property of each row a grid of an embedded form lists.
        /// </summary>
        public string[] Rows(string form, string grid, string property) => OnUi(() =>
            ((IEnumerable)((DataGridView)Get(Get(main, form), grid)).DataSource ?? new object[0]).Cast<object>()
                .Select(r => Convert.ToString(Get(r, property))).ToArray());

        private string WithDialogs(string what, DialogResult answer, Action action)
        {
            var done = new ManualResetEvent(false);
            Exception error = null;
            main.BeginInvoke((MethodInvoker)delegate
            {
                try { action(); }
                catch (Exception e) { error = e; }
                finally { done.Set(); }
            });

            string message = null;
            var until = DateTime.Now.AddSeconds(30);
            while (!done.WaitOne(100) && DateTime.Now < until)
            {
                var dialog = Application.OpenForms.Cast<Form>().ToArray().FirstOrDefault(f => (f is FormMessageTemplate || f is ISupportRequestRes) && f.Visible);
                if (dialog == null)
                    continue;
                message = (string)dialog.Invoke((Func<string>)(() => (dialog as FormMessageTemplate)?.Message ?? dialog.Text));
                dialog.BeginInvoke((MethodInvoker)delegate { dialog.DialogResult = answer; });
            }

            if (!done.WaitOne(0) || error != null)
                throw new InvalidOperationException(what + " failed: " + error);
            return message;
        }

        /// <summary>
        /// Runs f on the UI thread. While a background-mode request makes the main window again
        /// (ShowInTaskbar) the window has no handle for a moment: the call waits for the new one.
        /// </summary>
        private T OnUi<T>(Func<T> f)
        {
            for (var until = DateTime.Now.AddSeconds(30); ; Thread.Sleep(50))
            {
                try { return (T)main.Invoke(f); }
                catch (InvalidOperationException e) when (e.Message.Contains("window handle") && DateTime.Now < until) { }
            }
        }

        private static object Get(object o, string name)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo field = t.GetField(name, Any | BindingFlags.DeclaredOnly);
                if (field != null)
                    return field.GetValue(o);
                PropertyInfo property = t.GetProperty(name, Any | BindingFlags.DeclaredOnly);
                if (property != null)
                    return property.GetValue(o);
            }

            throw new MissingMemberException(o.GetType().Name, name);
        }
    }

    [Collection("005_customermanagement")]
    public class CustomerManagementTests
    {
        [Fact]
        public void DefaultModeOnAnEmptyDatabaseOpensTheSearchView()
        {
            using (var host = new CmHost())
            {
                host.App.Start("-t:2", "-width:600", "-height:400");

                Assert.True(host.App.MainVisible);
                Assert.Equal(new System.Drawing.Size(600, 400), host.App.LayoutSize);
                Assert.Equal("Search", host.App.MainView);
                Assert.Empty(host.App.SearchList);
                Assert.Equal("0", host.App.Scalar("SELECT COUNT(*) FROM tbl_customer"));
            }
        }

        [Fact]
        public void CustomerAndVehicleAddedThroughTheFormsAreListedAndStored()
        {
            using (var host = new CmHost())
            {
                host.App.WriteDataXml("AB123CD");
                host.App.Start("-t:2");

                // Two customers, each with the vehicle of data.xml, in one run.
                foreach (var customer in new[] { "Rossi:AB123CD", "Bianchi:XY987ZW" })
                {
                    string surname = customer.Split(':')[0], plate = customer.Split(':')[1];
                    Assert.Null(host.App.Press("frmSearch", "btnAddNewItem"));
                    Assert.Equal("AddCustomer", host.App.MainView);
                    foreach (var field in new[] { "Surname:" + surname, "Name:Mario", "Street:Via Roma 1", "Town:Torino", "District:TO", "Country:Italy" })
                        host.App.SetValue("frmAddCustomer", "customerDataGrid1", field.Split(':')[0] + "Value", field.Split(':')[1]);
                    Assert.Null(host.App.Press("frmAddCustomer", "btnSave"));
                    Assert.Equal("AddVehicle", host.App.MainView);

                    // Once the user is in the add vehicle view, its grid holds the model of data.xml.
                    Assert.Equal("PUNTO", host.App.Value("frmAddVehicle", "vehicleDataGrid1", "ModelValue"));
                    host.App.SetValue("frmAddVehicle", "vehicleDataGrid1", "PlateValue", plate);
                    // What the user types stays when the view is activated again.
                    host.App.Type("frmAddVehicle", "vehicleDataGrid1", "model", "PUNTO EVO");
                    host.App.Reactivate("frmAddVehicle");
                    Assert.Null(host.App.Press("frmAddVehicle", "btnSave"));
                    Assert.Equal("Search", host.App.MainView);
                    Assert.Equal("FIAT|PUNTO EVO|1.2 8V", host.App.Scalar("SELECT brand || '|' || model || '|' || engine FROM tbl_vehicle WHERE plate = @p0", plate));
                }

                Assert.Equal(new[] { "AB123CD|Rossi Mario", "XY987ZW|Bianchi Mario" }, host.App.SearchList.OrderBy(row => row).ToArray());
            }
        }

        [Fact]
        public void CustomerWithARequiredFieldEmptyIsRefused()
        {
            using (var host = new CmHost())
            {
                host.App.Start("-t:2");
                host.App.Click("frmSearch", "btnAddNewItem_Click");
                foreach (var field in new[] { "Surname:Rossi", "Name:Mario", "Street:Via Roma 1", "District:TO", "Country:Italy" })
                    host.App.SetValue("frmAddCustomer", "customerDataGrid1", field.Split(':')[0] + "Value", field.Split(':')[1]);

                string message = host.App.Click("frmAddCustomer", "btnSave_Click");

                Assert.Equal(host.App.Text("IDS_FORWARD_ERROR") + " " + host.App.Text("IDS_REQUIRED_FIELDS").ToLowerInvariant(), message);
                Assert.Equal("AddCustomer", host.App.MainView);
                Assert.Equal("0", host.App.Scalar("SELECT COUNT(*) FROM tbl_customer"));
            }
        }

        [Fact]
        public void DataXmlNamingAPairOpensItsTabs()
        {
            using (var host = new CmHost())
            {
                long[] pair = host.App.AddPair("Bianchi", "ZZ999ZZ");
                host.App.WriteDataXml("ZZ999ZZ", pair[0], pair[1]);

                host.App.Start("-t:2");

                Assert.Equal("Tabs", host.App.MainView);
                Assert.Equal("WorksInfo", host.App.TabView);
                Assert.Equal("Bianchi", host.App.Value("frmTabs", "cdgMain", "SurnameValue"));
                Assert.Equal("ZZ999ZZ", host.App.Value("frmTabs", "vdgMain", "PlateValue"));
            }
        }

        [Fact]
        public void CommandLineValuesKeepTheirColonsAndQuotedSpaces()
        {
            var parser = new CommandLineParser(CommandLineParser.SplitArgs("-t:5 -fs:\"C:\\My Data\\report.xml\" -data"));

            Assert.Equal("5", parser["t"]);
            Assert.Equal("C:\\My Data\\report.xml", parser["fs"]);
            Assert.True(parser.ContainsKey("data"));
            Assert.Null(parser["dataxml"]);
        }
    }
}
