using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using cmdatahandler;
using commondatahandler;
using mivarex;
using pelvozo;
using Xunit;

namespace Tests.CmDataHandler
{
    /// <summary>
    /// On the shared brand roots, makes the data folders and the customer database once, as 005
    /// does before any job.
    /// </summary>
    [Collection(BrandRoots.Collection)]
    public class CmDataHandlerTests
    {
        private static readonly Lazy<bool> initialized = new Lazy<bool>(() =>
        {
            BrandRoots.Ensure();
            var paths = GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_DataDir_Paths;
            Directory.CreateDirectory(paths.Temp);
            Directory.CreateDirectory(Path.GetDirectoryName(paths.DataXml));
            return Startup.ForceInitialize();
        });

        public CmDataHandlerTests()
        {
            Assert.True(initialized.Value);
        }

        private static string NewPlate() => "T" + Guid.NewGuid().ToString("N").Substring(0, 7).ToUpperInvariant();

        /// <summary>
        /// Adds a customer and a vehicle through the grid managers, as 005's add forms do.
        /// </summary>
        private static void AddCustomerAndVehicle(string plate, long period, out long customerID, out long vehicleID)
        {
            var customerGrid = new CustomerDataGrid { SurnameValue = "Rossi", NameValue = "Mario", CountryValue = "Italy", TownValue = "Torino" };
            Assert.Equal(1, new CustomerDataGridManager(customerGrid, 50).Add(out customerID));

            var vehicleGrid = new VehicleDataGrid();
            var manager = new VehicleDataGridManager(vehicleGrid, plate, 17, 10);
            vehicleGrid.VinValue = "ZFA19900000123456";
            vehicleGrid.BrandValue = "FIAT";
            vehicleGrid.ModelValue = "PUNTO";
            vehicleGrid.EngineValue = "1.2 8V";
            vehicleGrid.EngineCodeValue = "188A4000";
            vehicleGrid.RegistrationCountryValue = "Italy";
            vehicleGrid.RegistrationDateValue = new DateTime(2011, 3, 15);
            var dataxml = new data
            {
                vehicles = new vehicles { category = "Car", silhouette = "Hatchback", period = "1999-2003", pathid = "7,2/ID10/ID20/ID30/ID40/ID50/ID" + period },
                system = new system()
            };
            Assert.True(manager.Add(customerID, dataxml, out vehicleID));
        }

        private static string WriteTestResult(string dir)
        {
            var file = Path.Combine(dir, "test_" + Guid.NewGuid().ToString("N") + ".xml");
            File.WriteAllText(file,
                "<Dataset><tblProve><TP>1</TP><D>20110315</D><S>1</S>" +
                "<tblDati><T>5</T><V>12.5</V><U>3</U></tblDati>" +
                "<TI>08:30</TI><TF>09:15</TF></tblProve></Dataset>");
            return file;
        }

        private static long NewWork(long vehicleID, long customerID, Form form)
        {
            var grid = new TgrDataGridView();
            form.Controls.Add(grid);
            var ignored = grid.Handle;
            var workDetails = new AddWorkDetails1(grid);
            Assert.True(workDetails.Init());
            Assert.True(workDetails.Load());
            long workID;
            Assert.True(workDetails.Add(vehicleID, customerID, out workID));
            return workID;
        }

        [Fact]
        public void ForceInitializeCreatesTheEncryptedDatabaseWithItsSevenTables()
        {
            Assert.True(Startup.ForceInitialize());

            var header = new byte[16];
            using (var f = File.OpenRead(PathResolver.SQLiteDbPath))
                f.Read(header, 0, 16);
            Assert.NotEqual("SQLite format 3\0", System.Text.Encoding.ASCII.GetString(header));

            using (var helper = new CmSQLiteHelper(false))
            using (var reader = helper.ExecuteReader("SELECT name FROM sqlite_master WHERE type = 'table' ORDER BY name;"))
            {
                var tables = new System.Collections.Generic.List<string>();
                while (reader.Read()) tables.Add(reader.GetString(0));
                Assert.Equal(new[] { "tbl_customer", "tbl_operation", "tbl_vehicle", "tbl_vehicle_variant", "tbl_vv_linked", "tbl_work", "v_c_w" }, tables);
            }
        }

        [Fact]
        public void CustomerAndVehicleAddedOnTheirGridsAreFoundByTheExactPlate()
        {
            var plate = NewPlate();
            AddCustomerAndVehicle(plate, 9001, out var customerID, out var vehicleID);

            var search = new SearchPlateInfo(false);
            Assert.True(search.SearchByPlateExact(plate.ToLowerInvariant()));
            var found = Assert.Single(search.Vehicles);
            Assert.Equal(vehicleID.ToString(), found.idveicolo);
            Assert.Equal(customerID.ToString(), found.idcliente);
            Assert.Equal(plate, found.targa);
            Assert.Equal("FIAT", found.brand);
            Assert.Equal("7,2/ID10/ID20/ID30/ID40/ID50/ID9001", found.pathid);
            Assert.Equal("Italy", found.nazione);

            Assert.True(search.SearchByPlateExact(plate.Substring(0, 6)));
            Assert.Empty(search.Vehicles);

            // An update without exchange data writes the grid's values.
            var grid = new VehicleDataGrid { BrandValue = "LANCIA", ModelValue = "YPSILON" };
            Assert.True(new VehicleDataGridManager(grid, plate, 17, 10).Update(vehicleID));
            Assert.True(search.SearchByPlateExact(plate));
            Assert.Equal("LANCIA", Assert.Single(search.Vehicles).brand);
        }

        [Fact]
        public void DataXmlSaveAndRetrieveRoundTripAVehicle()
        {
            var plate = NewPlate();
            AddCustomerAndVehicle(plate, 9002, out var customerID, out var vehicleID);

            Assert.True(dataxmlInfo.Save(vehicleID));
            Assert.True(dataxmlInfo.Retrieve(out data dataxml));
            Assert.Equal(plate, dataxml.vehicles.targa);
            Assert.Equal("ZFA19900000123456", dataxml.vehicles.vin);
            Assert.Equal("PUNTO", dataxml.vehicles.model);
            Assert.Equal("9002", dataxml.vehicles.id);
            Assert.Equal(vehicleID.ToString(), dataxml.vehicles.idveicolo);
            Assert.Equal(customerID.ToString(), dataxml.vehicles.idcliente);

            // The selected vehicle goes back onto a grid with its country and registration date.
            var grid = new VehicleDataGrid();
            Assert.True(grid.SetVehicleFromDataXml(dataxml));
            Assert.Equal(plate, grid.PlateValue);
            Assert.Equal("Italy", grid.RegistrationCountryValue);
            Assert.Equal(new DateTime(2011, 3, 15), grid.RegistrationDateValue.Date);
        }

        [Fact]
        public void TestResultFiledIntoANewWorkGivesAnOperationAndItsFileInTheWorkArchive()
        {
            var plate = NewPlate();
            AddCustomerAndVehicle(plate, 9003, out var customerID, out var vehicleID);
            Assert.True(dataxmlInfo.Save(vehicleID));
            var src = WriteTestResult(GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_DataDir_Paths.Temp);

            using (var form = new Form())
            {
                long workID = NewWork(vehicleID, customerID, form);
                var testInfo = new TestInfo(src);
                Assert.False(testInfo.IsWorkAssigned);
                Assert.True(testInfo.AddOperation(workID));

                using (var helper = new CmSQLiteHelper(false))
                using (var reader = helper.ExecuteReader("SELECT id, operation_type, datetime_start, datetime_end FROM tbl_operation WHERE id_work = @w;",
                    SQLiteHelper.GetParameter("@w", System.Data.DbType.Int64, workID)))
                {
                    Assert.True(reader.Read());
                    Assert.Equal((long)OperationType.Idc4Test, Convert.ToInt64(reader["operation_type"]));
                    Assert.Equal(new DateTime(2011, 3, 15, 8, 30, 0), Convert.ToDateTime(reader["datetime_start"]));
                    Assert.Equal(new DateTime(2011, 3, 15, 9, 15, 0), Convert.ToDateTime(reader["datetime_end"]));
                    var operationID = Convert.ToInt64(reader["id"]);
                    Assert.False(reader.Read());

                    var zip = Path.Combine(PathResolver.WorksStorageDir, string.Format(GlobalStringSettingsHandler.GetValue("ZIP_FILENAME_FORMAT"), workID));
                    var entry = Assert.Single(ZipHelper.FindItems(zip, ""));
                    Assert.Contains("_" + operationID + "_", entry);
                }

                // The work and its customer are written back into data.xml for the next result.
                Assert.True(dataxmlInfo.Retrieve(out data dataxml));
                Assert.Equal(workID.ToString(), dataxml.vehicles.idintervento);
                Assert.True(new TestInfo(src).IsWorkAssigned);
            }
        }

        [Fact]
        public void FilesAttachedToATestGoIntoTheArchiveAndOnlySupportedOnesCanBeDeleted()
        {
            var plate = NewPlate();
            AddCustomerAndVehicle(plate, 9005, out var customerID, out var vehicleID);
            var temp = GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_DataDir_Paths.Temp;

            using (var form = new Form())
            {
                long workID = NewWork(vehicleID, customerID, form);
                Assert.True(new TestInfo(WriteTestResult(temp)).AddOperation(workID));
                long operationID;
                using (var helper = new CmSQLiteHelper(false))
                    operationID = Convert.ToInt64(helper.ExecuteScalar("SELECT id FROM tbl_operation WHERE id_work = @w;",
                        SQLiteHelper.GetParameter("@w", System.Data.DbType.Int64, workID)));

                var grid = new TgrDataGridView();
                form.Controls.Add(grid);
                var ignored = grid.Handle;
                var attachments = new OperationAttachments(grid);
                Assert.True(attachments.Init(OperationType.Idc4Test));
                Assert.True(attachments.Load(operationID, workID));
                foreach (var name in new[] { "scan.bin", "log.bin", "photo.pdf" })
                {
                    var file = Path.Combine(temp, name);
                    File.WriteAllText(file, name);
                    Assert.True(attachments.AddRow(new AttachmentRow { FileName = file }));
                }
                Assert.True(attachments.Update());

                var zip = Path.Combine(PathResolver.WorksStorageDir, string.Format(GlobalStringSettingsHandler.GetValue("ZIP_FILENAME_FORMAT"), workID));
                Assert.Equal(3, ZipHelper.FindItems(zip, "", ".bin", ".pdf").Count);

                Assert.True(attachments.Load(operationID, workID));
                var rows = (SortableBindingList<AttachmentRow>)grid.DataSource;
                Assert.Equal(new[] { "scan.bin", "log.bin", "photo.pdf" }, rows.Select(r => r.FileName));
                Assert.Equal(new[] { false, false, true }, rows.Select(r => r.SupportsDeleteOperation));

                // Deleting a file keeps another whose name contains it, in the list and in the archive.
                var other = Path.Combine(temp, "oldphoto.pdf");
                File.WriteAllText(other, "old");
                Assert.True(attachments.AddRow(new AttachmentRow { FileName = other }));
                Assert.True(attachments.Update());
                Assert.True(Common.DeleteOperationAttachments(operationID, "photo.pdf"));
                Assert.True(attachments.Load(operationID, workID));
                Assert.Equal(new[] { "scan.bin", "log.bin", "oldphoto.pdf" }, ((SortableBindingList<AttachmentRow>)grid.DataSource).Select(r => r.FileName));
                Assert.Equal(new[] { "oldphoto.pdf" }, ZipHelper.FindItems(zip, "photo"));
            }
        }

        [Fact]
        public void UnknownWorkFilesNoOperation()
        {
            var src = WriteTestResult(GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_DataDir_Paths.Temp);
            var testInfo = new TestInfo(src);
            Assert.False(testInfo.AddOperation(long.MaxValue - 1));
            Assert.Equal(-1, testInfo.WorkID);
            using (var helper = new CmSQLiteHelper(false))
                Assert.Equal(0L, Convert.ToInt64(helper.ExecuteScalar("SELECT COUNT(*) FROM tbl_operation WHERE id_work = @w;",
                    SQLiteHelper.GetParameter("@w", System.Data.DbType.Int64, long.MaxValue - 1))));
        }

        [Fact]
        public void SavedTestPrintBuildsTheDocumentWithTestDateVehicleVariantAndOperator()
        {
            var plate = NewPlate();
            AddCustomerAndVehicle(plate, 9004, out var customerID, out var vehicleID);
            var src = WriteTestResult(GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_DataDir_Paths.Temp);

            var print = new SavedTestPrint(src, new WorkshopInfo { BusinessName = "Officina & Figli" }, new OperatorInfo { Name = "Luca" },
                new LangInfo { Rtl = "" }, "", VehicleInfo.Retrieve(vehicleID), 77001, vehicleID);
            Assert.True(print.Process());

            var doc = new XmlDocument();
            doc.Load(print.DestFileName);
            Assert.Equal(new DateTime(2011, 3, 15).ToString("d"), doc.SelectSingleNode("//TipoProva/DataProva").InnerText);
            Assert.Equal("9004", doc.SelectSingleNode("//Veicolo/VarianteVeicolo").InnerText);
            Assert.Equal(plate, doc.SelectSingleNode("//Veicolo/Targa").InnerText);
            Assert.Equal("Officina & Figli", doc.SelectSingleNode("//Officina/RagioneSociale").InnerText);
            Assert.Equal("Luca", doc.SelectSingleNode("//Operatore/Nome").InnerText);
        }

        [Fact]
        public void SessionTimesKeepTheirDayAndMonthUnderAMonthFirstCulture()
        {
            var src = WriteTestResult(GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_DataDir_Paths.Temp);
            var culture = Thread.CurrentThread.CurrentCulture;
            try
            {
                Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                var session = new RECTxxSessionInfo(src, GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_DataDir_Paths.DataXml);
                Assert.Equal(new DateTime(2011, 3, 15, 8, 30, 0), session.RECTxxSessionData.datetime_start);
                Assert.Equal(new DateTime(2011, 3, 15, 9, 15, 0), session.RECTxxSessionData.datetime_end);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void StatusFileHoldsTheLastStatus()
        {
            Assert.True(FileStatusHelper.Save(3, "first"));
            Assert.True(FileStatusHelper.Save((sbyte)FileStatusHelper.FileActivationStatus.Undefined, "reset"));
            var doc = new XmlDocument();
            doc.Load(PathResolver.FileStatusPath);
            Assert.Equal("-1", doc.SelectSingleNode("/fileStatus/id_err").InnerText);
            Assert.Equal("reset", doc.SelectSingleNode("/fileStatus/Descrizione").InnerText);
        }
    }
}
