using System;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using System.Net;
using System.Diagnostics;
using System.Windows.Forms;
using pelvozo;
using WindowMessagingHandler;

namespace cmdatahandler
{
    public class ISupportRequestManager
    {
        private static readonly IntPtr WM_ISUPPORT_REQUEST = Win32.RegisterWindowMessage(
            "F32B09FF-266A-46C4-B94E-9E28933F881A");

        public static bool Send (string jsonFileName)
        {
            try
            {
                if (String.IsNullOrEmpty(jsonFileName))
                    throw new Exception("Json file not defined. ISupport HTTP POST request won't be sent.");

                if (!File.Exists(jsonFileName))
                    throw new Exception("Json file not exists. ISupport HTTP POST request won't be sent.");

                var bodyContent = File.ReadAllText(
                    jsonFileName, Encoding.Unicode);

                var f = PathResolver.SendAutodiaInfoFilePath;
                if (!File.Exists(f))
                    throw new Exception("SendAutodiaInfo.xml file not exists. ISupport HTTP POST request won't be sent.");

                SendAutodiaInfo sendAutodiaInfo;
                if (!new FileInfo(f).Deserialize(out sendAutodiaInfo))
                    throw new Exception("SendAutodiaInfo.xml file invalid format. ISupport HTTP POST request won't be sent.");

                var strUri = sendAutodiaInfo.query.Replace("T_reqorigin=3", "T_reqorigin=4");

                // Do HTTP POST
                var webClient = new WebClient();
                webClient.Headers.Add(
                    HttpRequestHeader.ContentType,
                    @"application/json");

                TraceLogger.Instance.Info(@"Uploading content of file ""{0}"" via HTTP POST.", jsonFileName);

                var res = webClient.UploadString(
                    new Uri(strUri),
                    "POST",
                    bodyContent);

                TraceLogger.Instance.Info(@"HTTP POST response: ""{0}""",
                    res);

                return (res == String.Empty) ? false : res.Contains(@"""ST"":1");
            }
            catch (Exception e)
            {
                throw new Exception("Sending ISupport HTTP POST request generic error.",
                    e);
            }
        }

        public static void StartBrowser(IntPtr hWnd, int millisecondsTimeout = 5000)
        {
            var tconnect = new Process();
            tconnect.StartInfo.FileName = PathResolver.TConnectFilePath;
            tconnect.StartInfo.WorkingDirectory = GlobalBrandyLiteManager.Instance.Variable.
                BRAND_Current_InstallDir_Paths.Bin;
            tconnect.StartInfo.Arguments = "-connect -silent";
            tconnect.Start();
            tconnect.WaitForExit(20000);

            if (!tconnect.HasExited)
                throw new ExceptionExtension.iSupportRequestTimeoutException();

            if (tconnect.ExitCode != 0)
                throw new ExceptionExtension.iSupportConnectivityException();

            try
            {
                var iSupportReqFilePath = PathResolver.ISupportReqFilePath;
                if (File.Exists(iSupportReqFilePath))
                {
                    try
                    {
                        File.Delete(iSupportReqFilePath);
                    }
                    catch (Exception e)
                    {
                        throw new Exception(String.Format(@"Cannot delete file '{0}', ISupport request won't be sent.",
                            iSupportReqFilePath), e);
                    }
                }

                // Send request and wait for result
                SendRequestToBroadcastHandle(hWnd);
                var stopWatch = new Stopwatch();
                stopWatch.Start();
                while (stopWatch.ElapsedMilliseconds <= millisecondsTimeout)
                {
                    Application.DoEvents();
                }
                stopWatch.Stop();

                // Check result file
                if (!File.Exists(iSupportReqFilePath))
                {
                    throw new Exception(String.Format(@"File '{0}' not created, ISupport request won't be sent.",
                        iSupportReqFilePath));
                }

                var requestURL = File.ReadAllText(iSupportReqFilePath);
                requestURL = requestURL.Replace("T_reqorigin=0", "T_reqorigin=4");
                requestURL = requestURL.Replace("T_reqorigin=1", "T_reqorigin=4");

                // Launch TBrowser
                var tBrowserFilePath = PathResolver.TBrowserFilePath;
                if (!File.Exists(tBrowserFilePath))
                {
                    throw new Exception(String.Format(@"File '{0}' not found, ISupport request won't be sent.",
                        tBrowserFilePath));
                }

                var tbrowser = Process.Start(
                    new ProcessStartInfo(tBrowserFilePath,
                        String.Format(@"-no-check-internet-connection -canminimize:0 -url:""{0}""", requestURL))
                    {
                        UseShellExecute = false
                    });

                if (tbrowser != null)
                {
                    tbrowser.WaitForInputIdle(5000);
                }
            }
            catch (Exception e)
            {
                throw new Exception("Sending ISupport request generic error.",
                    e);
            }
        }

        private static void SendRequestToBroadcastHandle(IntPtr hWnd)
        {
            const int HWND_BROADCAST = 0xffff;

            // LowPart
            var component = Convert.ToByte(GlobalBrandyLiteManager.Instance.Variable.BRAND_Component);
            // HiHalf
            var id = Convert.ToByte(GlobalBrandyLiteManager.Instance.Variable.BRAND_ID);

            var wParam = ((id << 8) & 0xff00) + (component & 0x0ff);

            // Get the br specified window handle
            var lParam = hWnd.ToInt32();

            // Send message to all windows.
            Win32.PostMessage(
                new IntPtr(HWND_BROADCAST),
                WM_ISUPPORT_REQUEST,
                wParam,
                lParam);
        }
    }
}

[Serializable()]
[System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false, ElementName = "root")]
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
public class SendAutodiaInfo : object, System.ComponentModel.INotifyPropertyChanged
{
    private string queryField;

    public string query
    {
        get
        {
            return this.queryField;
        }
        set
        {
            this.queryField = value;
            this.RaisePropertyChanged("query");
        }
    }

    public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
    protected void RaisePropertyChanged(string propertyName)
    {
        System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
        if ((propertyChanged != null))
        {
            propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
