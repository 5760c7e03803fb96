/*
 * Stores named, typed settings in an XML file under the data directory and falls back to a
 * read-only copy in the install directory. The other types build on these settings: a lazily
 * created singleton picks a layout size and builds the shared Resizer from the RTL_LAYOUT and
 * LANGUAGE settings, and a named-pipe server answers one request per connection and then recreates
 * itself. Viewer request types are serialized to an XML file. Settings are written through the
 * base handler's SetValue and read through the typed subclasses, because GetValue<T> itself is
 * protected. Memory flushing forces a garbage collection and, on Windows NT, trims the process
 * working set.
 */
using CheckEmbedded;
using CommonConfigHandler;
using log4net;
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.IO.Pipes;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using mivarex;


namespace pelvozo
{
    // GlobalSettingsHandler

    public class GlobalSettingsHandler
    {
        /// <summary>
        /// Both paths are resolved once, during type initialization. The data-dir file holds the
        /// values written by SetValue, and the install-dir file supplies the defaults.
        /// </summary>
        public static readonly string SettingsFilePath_DataDir = Path.GetFullPath(Path.Combine(GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_DataDir_Paths.Conf, "customermanagement\\settings.xml"));
        public static readonly string SettingsFilePath_InstallDir = Path.GetFullPath(Path.Combine(GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_InstallDir_Paths.Conf, "customermanagement\\settings.xml"));
        /// <summary>
        /// These FileInfo objects are cached, so their Exists and Length are snapshots; that is why
        /// every method calls Refresh before reading them.
        /// </summary>
        protected static readonly FileInfo dataDirSettings = new FileInfo(SettingsFilePath_DataDir);
        protected static readonly FileInfo installDirSettings = new FileInfo(SettingsFilePath_InstallDir);

        /// <summary>
        /// Deletes the data-dir settings file when it is empty, or unconditionally when
        /// checkForZeroSize is false. It returns false only if the file system throws, and a file
        /// that does not exist counts as success. Example: with the default argument a 0-byte file
        /// is deleted and a 250-byte file is kept.
        /// </summary>
        public static bool Clean(bool checkForZeroSize = true)
        {
            try
            {
                dataDirSettings.Refresh();
                if (!dataDirSettings.Exists) return true; // it is equivalent to success.

                var size = dataDirSettings.Length;
                // With the check on, only a zero-length file gets past this line to the delete.
                if (checkForZeroSize && size > 0) return true;

                dataDirSettings.Delete();
                // The Refresh makes later Exists checks in SetValue see the file as gone, so
                // SetValue recreates it.
                dataDirSettings.Refresh();

                return true;
            }
            catch (Exception ex)
            {
                TraceLogger.Instance.Error("GlobalSettingsHandler cleaning failure.", ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Writes value under the name ids into the data-dir file. The serializeAs attribute
        /// records the value's runtime type name (Boolean for true, Int32 for 5) and the text is
        /// its ToString result. Every failure is logged and returned as false rather than thrown,
        /// including a later write of a different type for an existing name.
        /// </summary>
        public static bool SetValue(string ids, object value)
        {
            try
            {
                dataDirSettings.Refresh();
                // An empty file would fail to load as XML ("root element is missing"). Clean
                // deletes such a file, so the branch below writes a fresh root instead.
                Clean();

                // If the file directory do not exists, make it.
                var dir = dataDirSettings.Directory;
                if (!dir.Exists) dir.Create();

                // Exists reflects the Refresh done inside Clean, so a file deleted there is
                // recreated here.
                if (!dataDirSettings.Exists)
                {
                    var settings = new XmlWriterSettings
                    {
                        Encoding = Encoding.UTF8,
                        Indent = true,
                        OmitXmlDeclaration = false
                    };

                    // Creates a new file and write the content to the file. 
                    using (var writer = XmlWriter.Create(SettingsFilePath_DataDir, settings))
                    {
                        writer.WriteStartDocument();
                        writer.WriteStartElement("settings");
                        // WriteEndDocument also closes the still-open settings element, so the new
                        // file holds only the declaration and an empty root.
                        writer.WriteEndDocument();
                        writer.Close();
                        dataDirSettings.Refresh();
                    }
                }

                // Load into a new document. 
                var xmlDoc = new XmlDocument();
                xmlDoc.Load(SettingsFilePath_DataDir);
                // The name is placed inside single quotes as it is. GetValue builds the same
                // expression, so both methods find the same node.
                var xmlPath = string.Format("//value[@name='{0}']", ids);

                // Get Node
                var node = xmlDoc.SelectSingleNode(xmlPath);
                // On the first write of a name the node is appended under the root, and its type
                // is fixed from then on.
                if (node == null)
                {
                    var newNode = xmlDoc.CreateElement("value");
                    newNode.SetAttribute("name", ids);
                    newNode.SetAttribute("serializeAs", value.GetType().Name);
                    newNode.InnerText = value.ToString();
                    xmlDoc.DocumentElement.AppendChild(newNode);
                    xmlDoc.Save(SettingsFilePath_DataDir);
                    return true;
                }
                else
                {
                    // The type comparison ignores case. A value node without a serializeAs
                    // attribute makes this line throw, and the catch turns that into false.
                    var serializeAsAttr = node.Attributes["serializeAs"].Value;
                    if (!serializeAsAttr.Equals(value.GetType().Name, StringComparison.InvariantCultureIgnoreCase))
                    {
                        TraceLogger.Instance.Error("Type \"{0}\" not compatible with value \"{1}\".", value.GetType().Name, ids);
                        throw new ArgumentException(string.Format("Type \"{0}\" not compatible with value \"{1}\".", value.GetType().Name, ids));
                    }

                    // Only the text is replaced; name and serializeAs stay as they were first
                    // written.
                    node.InnerText = value.ToString();
                    xmlDoc.Save(SettingsFilePath_DataDir);
                    return true;
                }
            }
            catch (Exception ex)
            {
                TraceLogger.Instance.Error("GlobalSettingsHandler SetValue failure.", ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// The data-dir file wins over the install-dir file. Once a name is found in the data-dir
        /// file, the install-dir file is never consulted, even if the data-dir entry is empty. A
        /// missing data-dir file leaves the install-dir defaults; a file that does not parse
        /// throws to the caller. Unlike SetValue, nothing here is caught.
        /// </summary>
        protected static T GetValue<T>(string ids)
        {
            dataDirSettings.Refresh();
            installDirSettings.Refresh();

            // This is the same XPath form that SetValue uses.
            var xmlPath = string.Format("//value[@name='{0}']", ids);

            // Get the value from Data directory, when a value was ever written there.
            XmlNode node = null;
            if (dataDirSettings.Exists)
            {
                var xmlDoc = new XmlDocument();
                xmlDoc.Load(SettingsFilePath_DataDir);
                node = xmlDoc.SelectSingleNode(xmlPath);
            }
            // node is still null when the data-dir file is missing or lacks the name, which sends
            // control to the install-dir lookup below.
            if (node != null)
            {
                var serializeAsAttr = node.Attributes["serializeAs"].Value;
                // The name of T must match the stored type name, ignoring case: GetValue<bool>
                // needs Boolean and GetValue<int> needs Int32.
                if (!serializeAsAttr.Equals(typeof(T).Name, StringComparison.InvariantCultureIgnoreCase))
                {
                    TraceLogger.Instance.Error("Type \"{0}\" not compatible with value \"{1}\".", typeof(T).Name, ids);
                    throw new ArgumentException(string.Format("Type \"{0}\" not compatible with value \"{1}\".", typeof(T).Name, ids));
                }

                if (!String.IsNullOrEmpty(node.InnerText))
                {
                    // Converts the stored text to T; for example, text 42 with T int gives 42.
                    // Text that does not convert throws to the caller.
                    return (T)Convert.ChangeType(node.InnerText, typeof(T));
                }
                else // otherwise return default value for type T
                {
                    // An empty entry gives default(T), which is false for bool, 0 for int and null
                    // for string.
                    var tmp = default(T);
                    return tmp;
                }
            }

            // If data doesn't contain this value, search in Installed directory settings file
            var installDoc = new XmlDocument();
            // Load throws if the install-dir file is absent, so that file must exist for any name
            // the data-dir file does not hold.
            installDoc.Load(SettingsFilePath_InstallDir);
            node = installDoc.SelectSingleNode(xmlPath);
            if (node != null)
            {
                var serializeAsAttr = node.Attributes["serializeAs"].Value;
                if (!serializeAsAttr.Equals(typeof(T).Name, StringComparison.InvariantCultureIgnoreCase))
                {
                    TraceLogger.Instance.Error("Type \"{0}\" not compatible with value \"{1}\".", typeof(T).Name, ids);
                    throw new ArgumentException(string.Format("Type \"{0}\" not compatible with value \"{1}\".", typeof(T).Name, ids));
                }

                if (!String.IsNullOrEmpty(node.InnerText))
                {
                    return (T)Convert.ChangeType(node.InnerText, typeof(T));
                }
                else // otherwise return default value for type T
                {
                    var tmp = default(T);
                    return tmp;
                }
            }

            // Neither file contains the name.
            TraceLogger.Instance.Error("Setting \"{0}\" not found.", ids);
            throw new ArgumentException(string.Format("Setting \"{0}\" not found.", ids));
        }
    }

    /// <summary>
    /// Each typed subclass fixes T, so the serializeAs check expects Boolean, Int32 or String.
    /// </summary>
    public class GlobalBooleanSettingsHandler : GlobalSettingsHandler
    {
        public static bool GetValue(string ids)
        {
            return GetValue<bool>(ids);
        }
    }

    public class GlobalInt32SettingsHandler : GlobalSettingsHandler
    {
        public static int GetValue(string ids)
        {
            return GetValue<Int32>(ids);
        }
    }

    public class GlobalStringSettingsHandler : GlobalSettingsHandler
    {
        public static string GetValue(string ids)
        {
            // An empty string entry comes back as an empty string instead of the null that
            // default(string) gives.
            return GetValue<string>(ids) ?? string.Empty;
        }
    }


    // GlobalTgresize4

    public class GlobalTgresize4
    {
        /// <summary>
        /// Load reads IsAxone4 from this shared object to decide whether to use the fixed 1024x768
        /// layout.
        /// </summary>
        public static CheckEmbedded.CheckEmbedded CheckEmbedded = new CheckEmbedded.CheckEmbedded();

        #region const, variables and props

        private static readonly object syncRoot = new object();
        /// <summary>
        /// Being volatile, together with the double check in Instance, lets readers skip the lock
        /// once the instance is published.
        /// </summary>
        private static volatile GlobalTgresize4 instance;

        /// <summary>
        /// These hold the sizes passed to Load; zero or a negative number means no size was given.
        /// </summary>
        private int argsHeight;
        private int argsWidth;

        /// <summary>
        /// The constructor is private, so the only way to get an object is Instance.
        /// </summary>
        private GlobalTgresize4()
        {
          IsLoaded = false;
          argsWidth = 0;
          argsHeight = 0;
        }
        
        // Props
        public Resizer Resizer { get; set; }
        public bool IsLoaded { get; private set; }

        /// <summary>
        /// Creates the single instance on first access. The second null check inside the lock stops
        /// two threads from each constructing one.
        /// </summary>
        public static GlobalTgresize4 Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (syncRoot)
                    {
                        if (instance == null) 
                            instance = new GlobalTgresize4();
                    }
                }

                return instance;
            }
        }
        #endregion

        // Methods
        public Size GetCurrentSize()
        {
            // When both arguments are positive they give the size. Otherwise the size comes from
            // the common config, with 800x600 as its default.
            var monitorSize = Monitor.GetMonitorSize();
            var currentSize = argsWidth <= 0 || argsHeight <= 0
                              ? CommonConfigHandler.CommonConfigHandler.GetApplicationSize(800, 600, GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_DataDir_Paths.CommonConfigXml)
                              : new Size(argsWidth, argsHeight);

            // The result is the monitor size only when the chosen size is larger in both width and
            // height. A monitor of 1280x720 with 1920x1080 gives 1280x720, but 1920x600 is
            // returned unchanged because only its width is larger.
            var subSize = Size.Subtract(monitorSize, currentSize);

            return (subSize.Width < 0 && Size.Subtract(monitorSize, currentSize).Height < 0) ? monitorSize : currentSize;
        }

        /// <summary>
        /// Builds the Resizer once; after a success, later calls return true and ignore their
        /// arguments. A missing or mistyped RTL_LAYOUT or LANGUAGE setting throws into the catch
        /// and leaves IsLoaded false, so a later call tries again.
        /// </summary>
        public bool Load(int argsWidth = 0, int argsHeight = 0)
        {
            if (IsLoaded) return true;

            try
            {
                // These are stored before GetCurrentSize runs, because it reads them.
                this.argsWidth = argsWidth;
                this.argsHeight = argsHeight;


                // When this check is true the layout is fixed at 1024x768, and both the arguments
                // and the configured size are ignored.
                if (CheckEmbedded.IsAxone4)
                {
                    Resizer = new Resizer(
                        GlobalBrandyLiteManager.Instance.Variable.BRAND_Layout_XML,
                        1024,
                        768,
                        GlobalBrandyLiteManager.Instance.Variable.BRAND_Layout_LandPort_XML_Landscape_LTR,
                        GlobalBrandyLiteManager.Instance.Variable.BRAND_Layout_LandPort_XML_Landscape_RTL,
                        GlobalBrandyLiteManager.Instance.Variable.BRAND_Layout_LandPort_XML_Portrait_LTR,
                        GlobalBrandyLiteManager.Instance.Variable.BRAND_Layout_LandPort_XML_Portrait_RTL,
                        GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_InstallDir_Images_Path,
                        GlobalBooleanSettingsHandler.GetValue("RTL_LAYOUT"),
                        GlobalStringSettingsHandler.GetValue("LANGUAGE"));
                }
                else
                {
                    var currentSize = GetCurrentSize();
                    Resizer = new Resizer(
                        GlobalBrandyLiteManager.Instance.Variable.BRAND_Layout_XML,
                        currentSize.Width,
                        currentSize.Height,
                        GlobalBrandyLiteManager.Instance.Variable.BRAND_Layout_LandPort_XML_Landscape_LTR,
                        GlobalBrandyLiteManager.Instance.Variable.BRAND_Layout_LandPort_XML_Landscape_RTL,
                        GlobalBrandyLiteManager.Instance.Variable.BRAND_Layout_LandPort_XML_Portrait_LTR,
                        GlobalBrandyLiteManager.Instance.Variable.BRAND_Layout_LandPort_XML_Portrait_RTL,
                        GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_InstallDir_Images_Path,
                        GlobalBooleanSettingsHandler.GetValue("RTL_LAYOUT"),
                        GlobalStringSettingsHandler.GetValue("LANGUAGE"));
                }

                // This is reached only after the Resizer has been built, so IsLoaded never reports
                // a missing Resizer.
                IsLoaded = true;
                return true;
            }
            catch (Exception ex)
            {
                TraceLogger.Instance.Fatal(ex);
                return false;
            }
        }

        /// <summary>
        /// Does nothing for a null form or for a form that does not implement ITgrSizedForm.
        /// </summary>
        public static void MoveToStartPositionFormContainerDialogPropagation(Form form)
        {
            if (form == null) return;
            if (form is ITgrSizedForm)
            {
                (form as ITgrSizedForm).MoveToStartPositionFormContainerDialog();
            }
        }

    }


    // MemoryManagement

    public class MemoryManagement
    {
        /// <summary>
        /// Runs a full collection and waits for finalizers before trimming, so memory released by
        /// finalizers is already free when the working set shrinks.
        /// </summary>
        public static void Flush()
        {
            GC.Collect();
            GC.WaitForPendingFinalizers();

            try
            {
                if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                {
                    // Passing -1 for both sizes asks Windows to remove as many pages as possible
                    // from the process's working set.
                    SetProcessWorkingSetSize(Process.GetCurrentProcess().Handle, -1, -1);
                }
            }
            catch (Exception ex)
            {
                TraceLogger.Instance.Error("Flushing memory error.", ex);
            }
        }

        [DllImport("kernel32.dll")]
        private static extern bool SetProcessWorkingSetSize(IntPtr hProcess, int dwMinimumWorkingSetSize, int dwMaximumWorkingSetSize);
    }



    // PipeServerAsync

    public class PipeEventArgs : EventArgs
    {
        public PipeEventArgs(string pipeName) { PipeName = pipeName; }
        public string PipeName { get; set; }
    }

    public class PipeMessageEventArgs : PipeEventArgs
    {
        public PipeMessageEventArgs(string pipeName, string message) : base(pipeName) { Message = message; }
        public string Message { get; set; }
    }

    /// <summary>
    /// Holds the state of one request across asynchronous reads: a buffer reused for each read and
    /// a builder that collects the decoded chunks until the message ends.
    /// </summary>
    public class PipeMessageInfo
    {
        /// <summary>
        /// This is the read size in bytes. In byte mode a read that fills exactly this many bytes
        /// is taken to mean more data follows.
        /// </summary>
        public const int BufferSize = 4096;

        private byte[] buffer;
        private StringBuilder stringBuilder;

        public PipeMessageInfo()
        {
            Buffer = new byte[BufferSize];
            StringBuilder = new StringBuilder();
        }

        public byte[] Buffer { get { return buffer; } set { buffer = value; } }
        public StringBuilder StringBuilder { get { return stringBuilder; } set { stringBuilder = value; } }
    }

    /// <summary>
    /// Serves one client at a time on a named pipe. Start waits for a connection, the connection
    /// callback starts chunked reads, and a complete request raises PipeMessageReceived. An answer
    /// sent through SendResponse replaces the stream and calls Start again.
    /// </summary>
    public class PipeServerAsync
    {
        public readonly string pipeName;

        private NamedPipeServerStream pipeStream;
        /// <summary>
        /// WaitForConnectionCB holds this lock while it ends the wait and starts the first read.
        /// </summary>
        private readonly object syncRoot = new object();

        /// <summary>
        /// Message mode exists on Windows only; elsewhere the pipe carries bytes.
        /// </summary>
        private static readonly PipeTransmissionMode TransmissionMode =
            Environment.OSVersion.Platform == PlatformID.Win32NT ? PipeTransmissionMode.Message : PipeTransmissionMode.Byte;

        public PipeServerAsync(string pipeName)
        {
            this.pipeName = pipeName;

            try
            {
                // A maximum instance count of -1 allows as many instances of this name as the
                // system permits, which SendResponse needs to open the next instance before
                // closing the current one. If creation fails, pipeStream stays null and
                // IsConnected reports false.
                pipeStream = new NamedPipeServerStream(pipeName, PipeDirection.InOut, -1, TransmissionMode, PipeOptions.Asynchronous);
            }
            catch (Exception ex)
            {
                TraceLogger.Instance.Fatal("Creating pipe server failure.", ex);
            }
        }

        /// <summary>
        /// Release sets this so that a connection callback fired by closing the stream returns
        /// without using it; Start clears it again.
        /// </summary>
        public bool IsClosing { get; private set; }
        public bool IsConnected { get { return pipeStream != null && pipeStream.IsConnected; } }
        /// <summary>
        /// Holds the last complete message, with trailing NUL characters removed.
        /// </summary>
        public string Message { get; private set; }

        /// <summary>
        /// Disconnects a connected client, then closes and disposes the stream even if the
        /// disconnect threw. Because pipeStream is then null, a second call does nothing.
        /// </summary>
        public void Release()
        {
            if (pipeStream == null) return;

            try
            {
                IsClosing = true;

                if (pipeStream.IsConnected)
                {
                    pipeStream.Disconnect();
                    TraceLogger.Instance.Info("Pipe \"{0}\" disconnected.", pipeName);
                }
            }
            catch (Exception ex)
            {
                TraceLogger.Instance.Error(ex);
            }
            finally
            {
                pipeStream.Close();
                TraceLogger.Instance.Info("Pipe \"{0}\" closed.", pipeName);
                pipeStream.Dispose();
                TraceLogger.Instance.Info("Pipe \"{0}\" disposed.", pipeName);
                pipeStream = null;
            }
        }

        public void SendResponse(string message)
        {
            // With no client connected, the stream is neither written to nor replaced.
            if (!IsConnected) return;

            try
            {
                var pipeMessageInfo = new PipeMessageInfo();
                // The message is encoded as UTF-16, the same encoding ReadCompletedCB decodes
                // with. This buffer replaces the 4096-byte one.
                pipeMessageInfo.Buffer = Encoding.Unicode.GetBytes(message);

                // Write message to pipe server.
                pipeStream.Write(pipeMessageInfo.Buffer, 0, pipeMessageInfo.Buffer.Length);
                // Blocks until the client has read the whole response (Windows only; a byte-mode
                // pipe keeps the written bytes for the client after it is closed).
                if (TransmissionMode == PipeTransmissionMode.Message)
                    pipeStream.WaitForPipeDrain();
            }
            catch (Exception ex)
            {
                TraceLogger.Instance.Error("Sending response to client failure.", ex);
            }

            // Each connection serves one request and one response: the pipe is closed and a fresh
            // instance is started for the next client. The fresh one is made first, so a client
            // that connects meanwhile waits for it instead of being dropped with the old one.
            var next = new NamedPipeServerStream(pipeName, PipeDirection.InOut, -1, TransmissionMode, PipeOptions.Asynchronous);
            Release();

            // Preparing pipe server for next message.
            pipeStream = next;

            // Release has just set IsClosing; Start clears it and begins waiting on the new
            // stream.
            Start();
        }

        /// <summary>
        /// Must be called once after construction to accept the first client; later restarts come
        /// from SendResponse.
        /// </summary>
        public void Start()
        {
            try
            {
                IsClosing = false;

                // Opens the pipe for message
                pipeStream.BeginWaitForConnection(WaitForConnectionCB, null);
            }
            catch (Exception ex)
            {
                TraceLogger.Instance.Error("BeginWaitForConnection failure.", ex);
            }
        }

        // Reading Callback.
        private void ReadCompletedCB(IAsyncResult ar)
        {
            // A read of zero bytes means the client closed its end. Nothing is raised then, and no
            // further read is started.
            var readBytes = pipeStream.EndRead(ar);
            if (readBytes > 0)
            {
                var pipeMessageInfo = ar.AsyncState as PipeMessageInfo;
                if (pipeMessageInfo == null) return;

                // Chunks build up across reads. For example, in byte mode a 3000-character request
                // is 6000 bytes: the first read fills 4096 and reads again, and the second returns
                // 1904, below the buffer size, which completes the message.
                pipeMessageInfo.StringBuilder.Append(Encoding.Unicode.GetString(pipeMessageInfo.Buffer, 0, readBytes));

                // A byte-mode pipe has no message boundary: a read shorter than the buffer ends
                // the message.
                if (TransmissionMode == PipeTransmissionMode.Message ? pipeStream.IsMessageComplete : readBytes < PipeMessageInfo.BufferSize)
                {
                    var sb = pipeMessageInfo.StringBuilder.ToString();
                    Message = sb.TrimEnd(new char[] { '\0' });

                    // Subscribers run inside this callback, before any further read is started.
                    RaisePipeMessageReceived(Message);
                }
                else // The message is not complete, we have to do another read.
                {
                    pipeStream.BeginRead(pipeMessageInfo.Buffer, 0, PipeMessageInfo.BufferSize, ReadCompletedCB, pipeMessageInfo);
                }
            }
        }

        // WaitForConnection Callback.
        private void WaitForConnectionCB(IAsyncResult ar)
        {
            // Closing the stream completes the pending wait. This early return and the recheck
            // under the lock keep a released stream from being used.
            if (IsClosing) return;
            if (pipeStream == null) return;

            lock (syncRoot)
            {
                if (IsClosing) return;

                try
                {
                    // This throws ObjectDisposedException when the stream was disposed after the
                    // wait began; the handler below catches it.
                    pipeStream.EndWaitForConnection(ar);

                    var pipeMessageInfo = new PipeMessageInfo();
                    // The first read gets fresh state, and ReadCompletedCB passes the same state
                    // on to every further read.
                    pipeStream.BeginRead(pipeMessageInfo.Buffer, 0, PipeMessageInfo.BufferSize, ReadCompletedCB, pipeMessageInfo);
                }
                // When the pipeserver stream is closed and disposed because of the application exiting.
                catch (ObjectDisposedException)
                {
                    TraceLogger.Instance.Warning("WaitForConnectionCB ObjectDisposedException.");
                    return;
                }
                catch (Exception ex)
                {
                    TraceLogger.Instance.Error("WaitForConnection callback failure.", ex);
                }
            }
        }

        #region Events

        /// <summary>
        /// Handlers receive the pipe name along with the message text.
        /// </summary>
        public delegate void PipeMessageReceivedDelegate(string pipeName, string message);
        public event PipeMessageReceivedDelegate PipeMessageReceived;

        private void RaisePipeMessageReceived(string message)
        {
            if (PipeMessageReceived != null)
                PipeMessageReceived(pipeName, message);
        }

        #endregion
    }

    // ReportViewer

    [XmlRootAttribute("viewer-request")]
    public class ViewerRequest
    {
        /// <summary>
        /// XmlSerializer needs this parameterless constructor. Aspect and ReportPath start as null,
        /// and null elements are left out when serializing.
        /// </summary>
        public ViewerRequest()
        {
            this.Aspect = null;
            this.ReportPath = null;
            Hash = "";
        }

        public ViewerRequest(Aspect aspect, ReportPath reportPath, string hash)
        {
            this.Aspect = aspect;
            this.ReportPath = reportPath;
            Hash = hash;
        }

        [XmlElement("aspect")]
        public Aspect Aspect { get; set; }

        [XmlElement("report-path")]
        public ReportPath ReportPath { get; set; }

        [XmlElement("hash")]
        public string Hash { get; set; }
    }

    /// <summary>
    /// The flags are stored as the strings yes or no, and those words are written to the XML
    /// attributes.
    /// </summary>
    public class Aspect
    {
        /// <summary>
        /// By default the buttons and the header are hidden, the window is brought to the
        /// foreground and the rectangle is all zeros.
        /// </summary>
        public Aspect()
        {
            HideHeader = "yes";
            HideFontzoomButton = "yes";
            HideExitButton = "yes";
            HideBackButton = "yes";

            X = 0;
            Y = 0;
            Width = 0;
            Height = 0;

            Title = "";
            SetForeground = "yes";
        }

        /// <summary>
        /// Each bool becomes yes when true and no when false.
        /// </summary>
        public Aspect(int x, int y, int width, int height, string title, bool setForegorund, bool hideBackButton, bool hideExitButton, bool hideFontzoomBtn, bool hideHeader)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;

            Title = title;
            SetForeground = setForegorund ? "yes" : "no";

            HideBackButton = hideBackButton ? "yes" : "no";
            HideExitButton = hideExitButton ? "yes" : "no";
            HideFontzoomButton = hideFontzoomBtn ? "yes" : "no";
            HideHeader = hideHeader ? "yes" : "no";
        }

        [XmlAttribute("set-foreground")]
        public string SetForeground { get; set; }

        [XmlAttribute("hide-back-btn")]
        public string HideBackButton { get; set; }

        [XmlAttribute("hide-exit-btn")]
        public string HideExitButton { get; set; }

        [XmlAttribute("hide-fontzoom-btn")]
        public string HideFontzoomButton { get; set; }

        [XmlAttribute("hide-header")]
        public string HideHeader { get; set; }

        [XmlAttribute("x")]
        public int X { get; set; }

        [XmlAttribute("y")]
        public int Y { get; set; }

        [XmlAttribute("width")]
        public int Width { get; set; }

        [XmlAttribute("height")]
        public int Height { get; set; }

        [XmlAttribute("title")]
        public string Title { get; set; }
    }

    /// <summary>
    /// Value becomes the element's text, and each of the two attributes is written only when it is
    /// not the empty string.
    /// </summary>
    public class ReportPath
    {
        public ReportPath()
        {
            this.BinSubFolder = "";
            this.Params = "";
            this.Value = "";
        }

        public ReportPath(string binSubFolder, string parameters, string value)
        {
            this.BinSubFolder = binSubFolder;
            this.Params = parameters;
            this.Value = value;
        }

        [XmlText()]
        public string Value { get; set; }

        [XmlAttribute("bin-sub-folder")]
        public string BinSubFolder { get; set; }

        [XmlAttribute("params")]
        public string Params { get; set; }

        // Conditional Serialization
        public bool ShouldSerializeBinSubFolder() { return BinSubFolder != ""; }
        /// <summary>
        /// XmlSerializer finds ShouldSerialize methods by the property name; returning false leaves
        /// that attribute out.
        /// </summary>
        public bool ShouldSerializeParams() { return Params != ""; }
    }
        
    public class PdfViewerManager
    {
        public readonly string PdfFilePath = "";

        public PdfViewerManager(string pdfFilePath)
        {
            PdfFilePath = pdfFilePath;
        }

        /// <summary>
        /// Serializes the request to viewerrequest.xml in the data-dir temp folder, replacing any
        /// earlier file. If the write fails it logs the error and returns false.
        /// </summary>
        public bool SetRequestInfo(ViewerRequest viewerRequest)
        {
            var file = Path.Combine(GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_DataDir_Paths.Temp, "viewerrequest.xml");

            TraceLogger.Instance.Info(String.Format("Writing file \"{0}\"", file));
            try
            {
                var ns = new XmlSerializerNamespaces();
                // Mapping the empty prefix to the empty namespace stops the serializer from adding
                // its default xsi and xsd declarations to the root.
                ns.Add("", "");

                // Encoding.Default depends on the runtime and the system, so unlike the settings
                // file this one is not fixed to UTF-8.
                var xmlSettings = new XmlWriterSettings()
                {
                    Encoding = Encoding.Default,
                    Indent = true
                };

                // The using block disposes the writer; the Flush and Close inside it have already
                // finished by then.
                using (var textWriter = XmlWriter.Create(file, xmlSettings))
                {
                    var xmlSerializer = new XmlSerializer(typeof(ViewerRequest));
                    xmlSerializer.Serialize(textWriter, viewerRequest, ns);
                    textWriter.Flush();
                    textWriter.Close();
                }
                return true;
            }
            catch (Exception ex)
            {
                TraceLogger.Instance.Error(String.Format("Cannot create start4 request info file \"{0}\".{1}{2}", file, Environment.NewLine, ex.ToString()));
                return false;
            }
        }
    }

}
