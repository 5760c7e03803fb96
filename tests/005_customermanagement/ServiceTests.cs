using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using cmdatahandler;
using customermanagement;
using pelvozo;
using Xunit;

namespace Tests.CustomerManagement
{
    /// <summary>
    /// The services other tools start: Main runs to its end, with no window, and answers in the
    /// status file and the database.
    /// </summary>
    public sealed partial class CmApp
    {
        /// <summary>
        /// Runs Main with these arguments on a thread of its own until it returns.
        /// </summary>
        public void Run(params string[] args) => Run(0, args);

        /// <summary>
        /// As Run; when the plate picker opens, the user picks the vehicle with this id.
        /// </summary>
        public void Run(long pickVehicle, params string[] args)
        {
            Assembly exe = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CustomerManagement.exe"));
            MethodInfo main = exe.GetType("customermanagement.Program").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
            var thread = new Thread(() => main.Invoke(null, new object[] { args }));
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            var until = DateTime.Now.AddSeconds(60);
            while (!thread.Join(100) && DateTime.Now < until)
            {
                var picker = Application.OpenForms.OfType<FormSelectPlate>().FirstOrDefault(f => f.Visible);
                if (picker != null && pickVehicle > 0)
                    picker.Invoke((MethodInvoker)delegate
                    {
                        var list = (ListBox)typeof(FormSelectPlate).GetField("lstVehicles", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(picker);
                        var vehicles = (List<vehicles>)typeof(FormSelectPlate).GetField("vehicleList", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(picker);
                        list.SelectedIndex = vehicles.FindIndex(v => v.idveicolo == pickVehicle.ToString());
                        ((Button)typeof(FormSelectPlate).GetField("btnOk", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(picker)).PerformClick();
                    });
            }
            if (thread.IsAlive)
                throw new TimeoutException("CustomerManagement did not end");
        }

        /// <summary>
        /// A test result in the form 002's TestDataFile reads (test 1 on 15 March 2011), in the
        /// brand temp folder; returns its name there.
        /// </summary>
        public string WriteTestResult()
        {
            string temp = GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_DataDir_Paths.Temp;
            Directory.CreateDirectory(temp);
            File.WriteAllText(Path.Combine(temp, "result.xml"),
                "<Dataset><tblProve><TP>1</TP><D>20110315</D><S>1</S><tblDati><T>5</T><V>12.5</V><U>3</U></tblDati>" +
                "<TI>08:30</TI><TF>09:15</TF></tblProve></Dataset>");
            return "result.xml";
        }

        /// <summary>
        /// A work for the pair, stored as a session import stores it; data.xml then names it.
        /// </summary>
        public long AddWork(long customerID, long vehicleID)
        {
            long workID;
            Assert.True(new RECTxxSessionInfo("", "").AddWork(vehicleID, out workID, customerID));
            EditDataXml("</vehicles>", "<idintervento>" + workID + "</idintervento></vehicles>");
            return workID;
        }

        /// <summary>
        /// A diagnostic session folder as the diagnosis leaves it: an ECU session holding the
        /// user's iSupport request (UTF-16 JSON); returns its path.
        /// </summary>
        public string WriteDiaSession()
        {
            string folder = Path.Combine(TempDir, "D_20240102_103000");
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "session.json"), "{\"type\":\"ecu\",\"content\":[{\"id\":\"isupport\",\"file\":\"ISupp.json\"}]}");
            File.WriteAllText(Path.Combine(folder, "ISupp.json"), "{\"problem\":\"no start\"}", System.Text.Encoding.Unicode);
            return folder;
        }

        public void EditDataXml(string from, string to)
        {
            string path = GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_DataDir_Paths.DataXml;
            File.WriteAllText(path, File.ReadAllText(path).Replace(from, to));
        }

        /// <summary>
        /// The mode the main window saves in (Program.Globals.CurrentMode).
        /// </summary>
        public string SaveMode => OnUi(() => Get(main.GetType().Assembly.GetType("customermanagement.Program").GetField("Globals", Any).GetValue(null), "CurrentMode").ToString());

        public string DataXmlValue(string field) => Xml(GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_DataDir_Paths.DataXml, "/data/vehicles/" + field);

        /// <summary>
        /// The code of the status file, or null when nothing wrote one.
        /// </summary>
        public string Status => File.Exists(PathResolver.FileStatusPath) ? Xml(PathResolver.FileStatusPath, "/fileStatus/id_err") : null;

        private static string Xml(string path, string xpath)
        {
            var doc = new XmlDocument();
            doc.Load(path);
            return doc.SelectSingleNode(xpath)?.InnerText;
        }
    }

    [Collection("005_customermanagement")]
    public class ServiceTests
    {
        [Fact]
        public void TestResultForAWorkNamedInDataXmlBecomesAnOperationOfThatWork()
        {
            using (var host = new CmHost())
            {
                long[] pair = host.App.AddPair("Verdi", "CD456EF");
                long work = host.App.AddWork(pair[0], pair[1]);
                string file = host.App.WriteTestResult();

                host.App.Run("-t:1", "-f:" + file);

                Assert.Equal("1", host.App.Scalar("SELECT COUNT(*) FROM tbl_operation WHERE id_work = @p0", work));
                Assert.Equal("2011-03-15 09:15:00", host.App.Scalar("SELECT strftime('%Y-%m-%d %H:%M:%S', datetime_end) FROM tbl_operation"));
            }
        }

        [Fact]
        public void TestResultWithNoWorkIsSavedIntoTheWorkTheUserAdds()
        {
            using (var host = new CmHost())
            {
                long[] pair = host.App.AddPair("Verdi", "CD456EF");
                host.App.WriteDataXml("CD456EF", pair[0], pair[1]);
                string file = host.App.WriteTestResult();

                host.App.Start("-t:1", "-f:" + file);

                Assert.Equal("SaveTest", host.App.SaveMode);
                Assert.Equal("WorksInfo", host.App.TabView);
                Assert.Null(host.App.Click("frmTabs", "btnAddWork_Click"));
                host.App.EditCell("frmTabs", "dgvAddWorkDetails2", "ReasonColumn", "Check");
                host.App.Click("frmTabs", "btnSaveWork_Click");

                string work = host.App.Scalar("SELECT id FROM tbl_work");
                Assert.NotEmpty(work);
                Assert.Equal("2011-03-15 09:15:00", host.App.Scalar("SELECT strftime('%Y-%m-%d %H:%M:%S', datetime_end) FROM tbl_operation WHERE id_work = @p0", work));
            }
        }

        [Fact]
        public void DiagnosticSessionForAWorkNamedInDataXmlIsFiledUnderItsType()
        {
            using (var host = new CmHost())
            {
                long[] pair = host.App.AddPair("Verdi", "CD456EF");
                long work = host.App.AddWork(pair[0], pair[1]);

                host.App.Run("-diasession", "-f:" + host.App.WriteDiaSession());

                Assert.Equal("ECU diagnosis", host.App.Scalar("SELECT operation_reason FROM tbl_operation WHERE id_work = @p0", work));
            }
        }

        [Fact]
        public void RECTxxSessionForANewPlateAddsTheVehicleAWorkAndTheOperation()
        {
            using (var host = new CmHost())
            {
                host.App.WriteDataXml("GH789IJ");
                string file = host.App.WriteTestResult();

                host.App.Run("-rectxt", "-f:" + file);

                Assert.Equal(((sbyte)DBError.OperationSuccess).ToString(), host.App.Status);
                string vehicle = host.App.Scalar("SELECT id FROM tbl_vehicle WHERE plate = 'GH789IJ'");
                Assert.NotEmpty(vehicle);
                string work = host.App.Scalar("SELECT id_work FROM v_c_w WHERE id_vehicle = @p0 AND id_work > 0", vehicle);
                Assert.Equal("1", host.App.Scalar("SELECT COUNT(*) FROM tbl_operation WHERE id_work = @p0", work));
            }
        }

        [Fact]
        public void SessionForAPlateOfSeveralVehiclesGoesToThePickedVehicleAndItsCustomer()
        {
            using (var host = new CmHost())
            {
                host.App.AddPair("Rossi", "ST678UV");
                long[] picked = host.App.AddPair("Bruni", "ST678UV");
                string file = host.App.WriteTestResult();

                host.App.Run(picked[1], "-rectxt", "-f:" + file);

                Assert.Equal(((sbyte)DBError.OperationSuccess).ToString(), host.App.Status);
                Assert.Equal(picked[0] + "|" + picked[1], host.App.Scalar("SELECT id_customer || '|' || id_vehicle FROM v_c_w WHERE id_work > 0"));
            }
        }

        [Fact]
        public void MatrixSessionWithoutAPlateOpensTheMainWindowInItsSaveMode()
        {
            using (var host = new CmHost())
            {
                host.App.WriteDataXml("");
                string file = host.App.WriteTestResult();

                host.App.Start("-t:999", "-f:" + file);

                Assert.True(host.App.MainVisible);
                Assert.Equal("SaveMatrixSession", host.App.SaveMode);
                Assert.Equal("Search", host.App.MainView);
            }
        }

        [Fact]
        public void KnownPlateIsWrittenIntoDataXml()
        {
            using (var host = new CmHost())
            {
                long[] pair = host.App.AddPair("Neri", "KL012MN");
                host.App.WriteDataXml("OTHER");

                host.App.Run("-tr:KL012MN");

                Assert.Equal(((sbyte)SearchPlateStatus.OperationSuccess).ToString(), host.App.Status);
                Assert.Equal("KL012MN", host.App.DataXmlValue("targa"));
                Assert.Equal(pair[1].ToString(), host.App.DataXmlValue("idveicolo"));
                Assert.Equal(pair[0].ToString(), host.App.DataXmlValue("idcliente"));
            }
        }

        [Fact]
        public void PartOfAPlateIsCompletedWithThePickedVehicle()
        {
            using (var host = new CmHost())
            {
                host.App.AddPair("Rossi", "WX901YZ");
                long[] picked = host.App.AddPair("Bruni", "WX902YZ");
                host.App.WriteDataXml("WX90");
                host.App.EditDataXml("<id>1001</id>", "");

                host.App.Run(picked[1], "-t:4");

                Assert.Equal(((sbyte)SearchPlateStatus.OperationSuccess).ToString(), host.App.Status);
                Assert.Equal("WX902YZ", host.App.DataXmlValue("targa"));
                Assert.Equal(picked[1].ToString(), host.App.DataXmlValue("idveicolo"));
            }
        }

        [Fact]
        public void UnknownPlateOnTheCommandLineOpensAddCustomer()
        {
            using (var host = new CmHost())
            {
                host.App.Start("-tr:ZZ000ZZ");

                Assert.Equal("AddCustomer", host.App.MainView);
            }
        }

        [Fact]
        public void UnknownPlateWithNoModelSaysNoRows()
        {
            using (var host = new CmHost())
            {
                host.App.AddPair("Gialli", "OP345QR");
                host.App.WriteDataXml("ZZ000ZZ");
                host.App.EditDataXml("<id>1001</id>", "");

                host.App.Run("-t:4");

                Assert.Equal(((sbyte)SearchPlateStatus.NoRows).ToString(), host.App.Status);
            }
        }
    }
}
