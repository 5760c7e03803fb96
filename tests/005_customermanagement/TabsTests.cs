using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using cmdatahandler;
using commondatahandler;
using pelvozo;
using Xunit;

namespace Tests.CustomerManagement
{
    public sealed partial class CmApp
    {
        public string TempDir => GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_DataDir_Paths.Temp;

        public string WorkArchive(long workID) =>
            Path.Combine(PathResolver.WorksStorageDir, string.Format(GlobalStringSettingsHandler.GetValue("ZIP_FILENAME_FORMAT"), workID));

        public string[] ArchiveEntries(long workID) => ZipHelper.FindItems(WorkArchive(workID), "").ToArray();

        /// <summary>
        /// Files a test result into a work, as the -t:1 job does; returns the operation id.
        /// </summary>
        public long AddTestOperation(long workID)
        {
            string file = Path.Combine(TempDir, "test_" + Guid.NewGuid().ToString("N") + ".xml");
            File.WriteAllText(file, "<Dataset><tblProve><TP>1</TP><D>20110315</D><S>1</S>" +
                "<tblDati><T>5</T><V>12.5</V><U>3</U></tblDati><TI>08:30</TI><TF>09:15</TF></tblProve></Dataset>");
            if (!OnUi(() => new TestInfo(file).AddOperation(workID)))
                throw new InvalidOperationException("test not filed");
            return long.Parse(Scalar("SELECT MAX(id) FROM tbl_operation"));
        }

        /// <summary>
        /// A file the user picks in the attach dialog goes into the attachments of the operation
        /// view, as btnAddAttachment_Click does with it.
        /// </summary>
        public void PickAttachment(string file) => OnUi(() =>
            ((OperationAttachments)Get(Get(main, "frmTabs"), "operationAttachments"))
                .AddRow(new AttachmentRow { FileName = file, OperationID = -1L, WorkID = -1L }));

        /// <summary>
        /// The message the iSupport browser posts to the main window when the user's request is
        /// ready, which FormMain hands on to the tabs; returns the text of the dialog it shows
        /// (closed with Cancel).
        /// </summary>
        public string TBrowserInfoRequest() => WithDialogs("iSupport", DialogResult.Cancel, () =>
        {
            WindowMessagingHandler.Win32.PostMessage(main.Handle, GlobalMessages.Notify_TBrowser_Info_Request, 0, 0);
            Application.DoEvents();
        });

        /// <summary>
        /// Where the iSupport request is posted (the SendAutodiaInfo.xml of the browser).
        /// </summary>
        public void WriteISupportAddress(string url) => File.WriteAllText(PathResolver.SendAutodiaInfoFilePath,
            "<root><query>" + System.Security.SecurityElement.Escape(url) + "</query></root>");

        /// <summary>
        /// The export cell of an operation row, with the file the grid extracts for it.
        /// </summary>
        public string Export(long workID, long operationID, long operationType)
        {
            object tabs = OnUi(() => Get(main, "frmTabs"));
            MethodInfo handler = tabs.GetType().GetMethod("operations_ExportOperationCellClick", BindingFlags.NonPublic | BindingFlags.Instance);
            var args = new PrintOperationEventArgs(operationID, Common.ExtractOperationFile(workID, operationID), operationType);
            return WithDialogs("export", DialogResult.Cancel, () => handler.Invoke(tabs, new object[] { null, args }));
        }
    }

    [Collection("005_customermanagement")]
    public class TabsTests
    {
        /// <summary>
        /// Opens the tabs of a new pair through data.xml and adds a work to its vehicle with the
        /// add work view; returns the work id.
        /// </summary>
        private static long StartWithWork(CmHost host, string reason)
        {
            long[] pair = host.App.AddPair("Verdi", "WK111AA");
            host.App.WriteDataXml("WK111AA", pair[0], pair[1]);
            host.App.Start("-t:2");

            Assert.Null(host.App.Click("frmTabs", "btnAddWork_Click"));
            Assert.Equal("AddWork", host.App.TabView);
            host.App.EditCell("frmTabs", "dgvAddWorkDetails2", "ReasonColumn", reason);
            Assert.Equal(host.App.Text("IDS_ADD_WORK_SUCCESS"), host.App.Click("frmTabs", "btnSaveWork_Click"));
            return long.Parse(host.App.Scalar("SELECT id FROM tbl_work"));
        }

        [Fact]
        public void WorkAndAnOperationAddedByHandAreListedAndStored()
        {
            using (var host = new CmHost())
            {
                long workID = StartWithWork(host, "Brake check");

                Assert.Equal("WorksInfo", host.App.TabView);
                Assert.Equal(new[] { "Brake check" }, host.App.Rows("frmTabs", "dgvWorks", "Reason"));
                Assert.Equal("Brake check", host.App.Scalar("SELECT work_reason FROM tbl_work WHERE id = @p0", workID));

                host.App.CellClick("frmTabs", "dgvWorks", "ReasonColumn", 0, doubleClick: true);
                Assert.Equal("WorkDetails", host.App.TabView);
                Assert.Null(host.App.Click("frmTabs", "btnAddOperation_Click"));
                Assert.Equal("AddOperation", host.App.TabView);
                host.App.EditCell("frmTabs", "dgvNewOperation", "ReasonColumn", "Pads replaced");
                Assert.Equal(host.App.Text("IDS_ADD_OPERATION_SUCCESS"), host.App.Click("frmTabs", "btnSaveOperation_Click"));

                Assert.Equal("WorkDetails", host.App.TabView);
                Assert.Equal(new[] { "Pads replaced" }, host.App.Rows("frmTabs", "dgvOperations", "Operation"));
                Assert.Equal(workID.ToString(), host.App.Scalar("SELECT id_work FROM tbl_operation WHERE operation_reason = 'Pads replaced'"));
            }
        }

        [Fact]
        public void AttachmentAddedToAnOperationGoesIntoTheWorkArchiveAndIsListed()
        {
            using (var host = new CmHost())
            {
                long workID = StartWithWork(host, "Service");
                host.App.AddTestOperation(workID);
                host.App.CellClick("frmTabs", "dgvWorks", "ReasonColumn", 0, doubleClick: true);
                host.App.CellClick("frmTabs", "dgvOperations", "OperationColumn", 0, doubleClick: true);
                Assert.Equal("OperationDetails", host.App.TabView);

                string file = Path.Combine(host.App.TempDir, "invoice.pdf");
                File.WriteAllText(file, "%PDF-1.4");
                host.App.PickAttachment(file);
                Assert.Equal(host.App.Text("IDS_UPDATE_OPERATION_SUCCESS"), host.App.Click("frmTabs", "btnSaveOperation_Click"));

                Assert.Contains("invoice.pdf", host.App.Rows("frmTabs", "dgvOperationAttachments", "FileName"));
                Assert.Contains(host.App.ArchiveEntries(workID), e => e.EndsWith("invoice.pdf"));

                // The show cell opens the file extracted from the archive with the opener the
                // shell names for it (xdg-open; here one that notes what it was given).
                string opener = Path.Combine(host.DataRoot, "opener"), opened = Path.Combine(host.DataRoot, "opened");
                Directory.CreateDirectory(opener);
                File.WriteAllText(Path.Combine(opener, "xdg-open"), "#!/bin/sh\necho \"$1\" > " + opened + "\n");
                System.Diagnostics.Process.Start("chmod", "+x " + Path.Combine(opener, "xdg-open")).WaitForExit();
                string path = Environment.GetEnvironmentVariable("PATH");
                Environment.SetEnvironmentVariable("PATH", opener + ":" + path);
                try
                {
                    File.Delete(file);
                    host.App.CellClick("frmTabs", "dgvOperationAttachments", "OpenFileImageColumn", 0);
                    for (var until = DateTime.Now.AddSeconds(20); !File.Exists(opened) && DateTime.Now < until; System.Threading.Thread.Sleep(100)) { }
                    Assert.Equal("%PDF-1.4", File.ReadAllText(File.ReadAllText(opened).Trim()));
                }
                finally
                {
                    Environment.SetEnvironmentVariable("PATH", path);
                }
            }
        }

        [Fact]
        public void ISupportRequestOfASessionIsSentAndItsRowThenDisabled()
        {
            using (var host = new CmHost())
            using (var server = new HttpListener())
            {
                long[] pair = host.App.AddPair("Verdi", "IS100AA");
                long workID = host.App.AddWork(pair[0], pair[1]);
                host.App.Run("-diasession", "-f:" + host.App.WriteDiaSession());
                host.App.WriteDataXml("IS100AA", pair[0], pair[1]);
                host.App.Start("-t:2");
                host.App.CellClick("frmTabs", "dgvWorks", "ReasonColumn", 0, doubleClick: true);
                host.App.CellClick("frmTabs", "dgvOperations", "OperationColumn", 0, doubleClick: true);
                // The request's cell starts the connection tool and asks for the browser, which
                // is not here: the program goes on waiting for its message.
                Assert.Null(host.App.CellClick("frmTabs", "dgvOperationAttachments", "CustomActionImageColumn", 0));

                var listener = new TcpListener(IPAddress.Loopback, 0);
                listener.Start();
                int port = ((IPEndPoint)listener.LocalEndpoint).Port;
                listener.Stop();
                server.Prefixes.Add("http://127.0.0.1:" + port + "/");
                server.Start();
                host.App.WriteISupportAddress("http://127.0.0.1:" + port + "/isupport?T_reqorigin=3&id=7");
                var posted = new List<string>();
                string answer = "{\"ST\":0}";
                ThreadPool.QueueUserWorkItem(_ =>
                {
                    while (server.IsListening)
                    {
                        HttpListenerContext context;
                        try { context = server.GetContext(); } catch (HttpListenerException) { return; } catch (ObjectDisposedException) { return; }
                        using (var reader = new StreamReader(context.Request.InputStream))
                            lock (posted) posted.Add(context.Request.Url.Query + " " + reader.ReadToEnd());
                        byte[] body = Encoding.UTF8.GetBytes(answer);
                        context.Response.OutputStream.Write(body, 0, body.Length);
                        context.Response.Close();
                    }
                });

                // Refused: the result dialog opens and the request stays to send.
                Assert.Equal("iSupport", host.App.TBrowserInfoRequest());
                Assert.Contains(host.App.ArchiveEntries(workID), e => e.EndsWith("/ISupp.json"));

                answer = "{\"ST\":1}";
                Assert.Null(host.App.TBrowserInfoRequest());
                lock (posted)
                    Assert.Equal(new[] { "?T_reqorigin=4&id=7 {\"problem\":\"no start\"}" }, posted.Distinct());
                Assert.Contains(host.App.ArchiveEntries(workID), e => e.EndsWith("/ISupp_sent.json"));
                Assert.DoesNotContain(host.App.ArchiveEntries(workID), e => e.EndsWith("/ISupp.json"));
            }
        }

        [Fact]
        public void DeletingAWorkAsksFirstThenRemovesItsRowsAndArchive()
        {
            using (var host = new CmHost())
            {
                long workID = StartWithWork(host, "Tyres");
                host.App.AddTestOperation(workID);
                Assert.True(File.Exists(host.App.WorkArchive(workID)));

                host.App.CellClick("frmTabs", "dgvWorks", "DeleteImageColumn", 0, answer: DialogResult.Cancel);
                Assert.Equal("1", host.App.Scalar("SELECT COUNT(*) FROM tbl_work"));

                Assert.Equal(host.App.Text("IDS_DELETE_WORK_SUCCESS"),
                    host.App.CellClick("frmTabs", "dgvWorks", "DeleteImageColumn", 0, answer: DialogResult.OK));
                Assert.Empty(host.App.Rows("frmTabs", "dgvWorks", "Reason"));
                Assert.Equal("0", host.App.Scalar("SELECT COUNT(*) FROM tbl_work"));
                Assert.Equal("0", host.App.Scalar("SELECT COUNT(*) FROM tbl_operation"));
                Assert.False(File.Exists(host.App.WorkArchive(workID)));
            }
        }

        [Fact]
        public void PrintingASavedTestShowsItWithTheVehicle()
        {
            using (var host = new CmHost())
            {
                long workID = StartWithWork(host, "Emissions");
                host.App.AddTestOperation(workID);
                host.App.CellClick("frmTabs", "dgvWorks", "ReasonColumn", 0, doubleClick: true);

                string html = host.App.PrintFromGrid("frmTabs", "dgvOperations", "PrintImageColumn", 0);

                Assert.Contains(host.App.PrintText("IDS_PRINT_PLATE") + ": WK111AA", html);
            }
        }

        [Fact]
        public void ExportingASavedTestWritesItsPdf()
        {
            using (var host = new CmHost())
            {
                long workID = StartWithWork(host, "Emissions");
                long operationID = host.App.AddTestOperation(workID);

                Assert.Null(host.App.Export(workID, operationID, (long)OperationType.Idc4Test));

                string pdf = Directory.GetFiles(host.App.TempDir, "*.pdf").Single();
                Assert.StartsWith("%PDF", File.ReadAllText(pdf));
            }
        }
    }
}
