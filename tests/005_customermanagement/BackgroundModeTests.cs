using System;
using System.IO.Pipes;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using customermanagement;
using pelvozo;
using Xunit;

namespace Tests.CustomerManagement
{
    public sealed partial class CmApp
    {
        public int Component => (int)GlobalBrandyLiteManager.Instance.Variable.BRAND_Component;

        /// <summary>
        /// Waits until a request over the pipe has brought the main window on screen.
        /// </summary>
        public void WaitShown()
        {
            for (var until = DateTime.Now.AddSeconds(60); OnUi(() => main.Left) == -10000 && DateTime.Now < until; )
                Thread.Sleep(100);
        }

        /// <summary>
        /// The embedded views whose windows are on screen. Under Mono a view's native window
        /// (its Hwnd) can stay mapped over the others while the view reports itself hidden.
        /// </summary>
        public string[] ShownViews => OnUi(() =>
        {
            MethodInfo hwnd = typeof(Form).Assembly.GetType("System.Windows.Forms.Hwnd").GetMethod("ObjectFromHandle");
            return new[] { "frmLayer", "frmSearch", "frmTabs", "frmAddCustomer", "frmAddVehicle" }.Where(name =>
            {
                var view = (Form)Get(main, name);
                return view.IsHandleCreated && (bool)Get(hwnd.Invoke(null, new object[] { view.Handle }), "Mapped");
            }).ToArray();
        });

        /// <summary>
        /// Clicks a button of an embedded form as the user does: it takes the focus and raises
        /// its Click event.
        /// </summary>
        public string Press(string form, string button) => WithDialogs(button, DialogResult.Cancel, () =>
        {
            var target = (Control)Get(Get(main, form), button);
            target.Focus();
            typeof(Control).GetMethod("OnClick", Any).Invoke(target, new object[] { EventArgs.Empty });
        });

        /// <summary>
        /// Whether Main has returned (within 30 seconds).
        /// </summary>
        public bool Ended => ui.Join(30000);
    }

    /// <summary>
    /// CustomerManagement started with -load, asked over its pipe as the runner asks it.
    /// </summary>
    [Collection("005_customermanagement")]
    public class BackgroundModeTests
    {
        [Fact]
        public void RequestsOnThePipeAreAnsweredAndUnloadEndsTheProgram()
        {
            // The pipe is named by the brand; a brand id of its own keeps it apart from other runs.
            int brand = new Random().Next(100, 230);
            Environment.SetEnvironmentVariable("BRAND_ID", brand.ToString());
            try
            {
                using (var host = new CmHost())
                {
                    long[] pair = host.App.AddPair("Neri", "KL012MN");
                    host.App.WriteDataXml("OTHER");
                    string file = host.App.WriteTestResult();
                    host.App.Start("-load");
                    string pipe = "cmpipe-" + host.App.Component + "-" + brand;
                    string close = pipe.Replace("cmpipe-", "cmrunnerclose-");

                    Assert.Equal(close, Ask(pipe, "-tr:KL012MN"));
                    Assert.Equal(((sbyte)SearchPlateStatus.OperationSuccess).ToString(), host.App.Status);
                    Assert.Equal(pair[1].ToString(), host.App.DataXmlValue("idveicolo"));

                    // A request on the print pipe that no service takes is answered on that pipe.
                    Task<string> print = Task.Run(() => Ask(pipe + "-print", "-t:0"));
                    Assert.True(print.Wait(30000));
                    Assert.Equal(close, print.Result);

                    // A test result with no work opens the works of the pair data.xml names, as
                    // when started directly; the answer comes when the window closes, and the
                    // caller's next request, sent as soon as it has the answer, is answered too.
                    Task<string> answer = Task.Run(() => Ask(pipe, "-t:1 -f:" + file) + " " + Ask(pipe, "-tr:KL012MN"));
                    host.App.WaitShown();
                    Assert.Equal("Tabs", host.App.MainView);
                    Assert.Equal("WorksInfo", host.App.TabView);
                    Assert.Equal(new[] { "frmTabs" }, host.App.ShownViews);
                    // The main window's own Close button (FormMain.Instance), leaving the result unsaved.
                    host.App.Click("Instance", "btnClose_Click", DialogResult.OK);
                    Assert.True(answer.Wait(60000));
                    Assert.Equal(close + " " + close, answer.Result);
                    Assert.Equal(((sbyte)SearchPlateStatus.OperationSuccess).ToString(), host.App.Status);

                    // Each plate the database lacks opens the add customer view, empty; one SAVE
                    // stores the pair once and ends on the search list. A test result between
                    // them shows its works alone, and Home the search list.
                    foreach (string plate in new[] { "NEW1", "NEW2" })
                    {
                        host.App.WriteDataXml(plate);
                        answer = Task.Run(() => Ask(pipe, "-tr:" + plate));
                        host.App.WaitShown();
                        Assert.Equal(new[] { "frmAddCustomer" }, host.App.ShownViews);
                        Assert.Equal("", host.App.Value("frmAddCustomer", "customerDataGrid1", "SurnameValue"));
                        foreach (var field in new[] { "Surname:Rossi", "Name:Mario", "Street:Via Roma 1", "Town:Torino", "District:TO", "Country:Italy" })
                            host.App.SetValue("frmAddCustomer", "customerDataGrid1", field.Split(':')[0] + "Value", field.Split(':')[1]);
                        Assert.Null(host.App.Press("frmAddCustomer", "btnSave"));
                        Assert.Null(host.App.Press("frmAddVehicle", "btnSave"));
                        Assert.Equal(new[] { "frmSearch" }, host.App.ShownViews);
                        Assert.Equal("1", host.App.Scalar("SELECT COUNT(*) FROM tbl_vehicle WHERE plate = @p0", plate));
                        host.App.Click("Instance", "btnClose_Click", DialogResult.OK);
                        Assert.Equal(close, answer.Result);

                        host.App.WriteDataXml("KL012MN", pair[0], pair[1]);
                        answer = Task.Run(() => Ask(pipe, "-t:1 -f:" + file));
                        host.App.WaitShown();
                        Assert.Equal(new[] { "frmTabs" }, host.App.ShownViews);
                        host.App.Click("Instance", "FormMain_HomeButtonClick");
                        Assert.Equal(new[] { "frmSearch" }, host.App.ShownViews);
                        host.App.Click("Instance", "btnClose_Click", DialogResult.OK);
                        Assert.Equal(close, answer.Result);
                    }

                    Assert.Equal(close, Ask(pipe, "-unload"));
                    Assert.True(host.App.Ended);
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("BRAND_ID", null);
            }
        }

        private static string Ask(string pipeName, string request)
        {
            using (var client = new NamedPipeClientStream(".", pipeName, PipeDirection.InOut))
            {
                client.Connect(60000);
                byte[] bytes = Encoding.Unicode.GetBytes(request);
                client.Write(bytes, 0, bytes.Length);
                var buffer = new byte[4096];
                int read = client.Read(buffer, 0, buffer.Length);
                return Encoding.Unicode.GetString(buffer, 0, read);
            }
        }
    }
}
