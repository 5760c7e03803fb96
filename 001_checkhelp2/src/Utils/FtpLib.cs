using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net;
using TGResize3.Controls;

namespace checkhelp2.Utils
{
    /// <summary>
    /// Lists and downloads help manuals from the update server: the manuals of a kind of
    /// installation ("typ") lie in the folder &lt;uri&gt;/&lt;typ&gt;.
    /// </summary>
    public class FtpLib
    {
        private const string ManualsPattern = "manual_{0}_*{1}*_*.*.*";

        private NetworkCredential _credential;
        private List<string> _serverFiles = new List<string>();

        /// <summary>True once a manual of the user's language has been downloaded.</summary>
        public bool HasDownloadedLang { get; private set; }

        /// <summary>True once a manual of the default language has been downloaded.</summary>
        public bool HasDownloadedLang2 { get; private set; }

        /// <summary>
        /// Connects to the server and reads the list of its manuals. Returns "" when the server
        /// answered, else the error text.
        /// </summary>
        public string ConfigureDownload(string uri, string typ, string user, string pw)
        {
            _credential = new NetworkCredential(user, pw);
            try
            {
                var request = CreateRequest(uri + "/" + typ + "/", WebRequestMethods.Ftp.ListDirectory);
                using (var response = request.GetResponse())
                using (var reader = new StreamReader(response.GetResponseStream()))
                {
                    _serverFiles.Clear();
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        if (line.Trim().Length > 0)
                            _serverFiles.Add(Path.GetFileName(line.Trim()));
                    }
                }
                return string.Empty;
            }
            catch (Exception ex)
            {
                Program.LogTracer.Trace_Error("FTP connection failed: " + ex.Message);
                return ex.Message;
            }
        }

        /// <summary>
        /// The newest manual on the server for the language and activation code that the software
        /// version allows and that is newer than the local one (empty list when there is none).
        /// </summary>
        public List<Manual> GetFilesToDownload(string uri, string typ, string lang, string activationCode,
            uint softwareversion1, uint manualversion_local1, uint manualrevision_local1)
        {
            Manual newest = null;
            string pattern = string.Format(ManualsPattern, lang, activationCode);
            foreach (string file in _serverFiles)
            {
                if (!MatchesPattern(file, pattern))
                    continue;
                Manual manual;
                try
                {
                    manual = new Manual(uri + "/" + typ + "/" + file);
                }
                catch (Exception)
                {
                    continue;
                }
                bool newerThanLocal = manual.Version > manualversion_local1
                    || (manual.Version == manualversion_local1 && manual.Revision > manualrevision_local1);
                bool newerThanFound = newest == null || manual.Version > newest.Version
                    || (manual.Version == newest.Version && manual.Revision > newest.Revision);
                if (manual.Version <= softwareversion1 && newerThanLocal && newerThanFound)
                    newest = manual;
            }
            return newest == null ? new List<Manual>() : new List<Manual> { newest };
        }

        /// <summary>
        /// Starts the worker that downloads the manuals into path, showing the progress on the bar
        /// and the label.
        /// </summary>
        public void Download(string path, List<Manual> toDwnld_LANG, List<Manual> toDwnld_LANG2, BackgroundWorker bw,
            TGR3ProgressBar progressBarCenter, TGR3LabelIDC4 labelPercent)
        {
            int total = toDwnld_LANG.Count + toDwnld_LANG2.Count;
            bw.ProgressChanged += (s, e) =>
            {
                progressBarCenter.ProgressValue = e.ProgressPercentage;
                labelPercent.Text = e.ProgressPercentage + "%";
                progressBarCenter.Refresh();
                labelPercent.Refresh();
            };
            bw.DoWork += (s, e) =>
            {
                int done = 0;
                foreach (Manual manual in toDwnld_LANG)
                {
                    if (DownloadFile(manual, path, bw, done, total))
                        HasDownloadedLang = true;
                    done++;
                }
                foreach (Manual manual in toDwnld_LANG2)
                {
                    if (DownloadFile(manual, path, bw, done, total))
                        HasDownloadedLang2 = true;
                    done++;
                }
                bw.ReportProgress(100);
            };
            bw.RunWorkerAsync();
        }

        private bool DownloadFile(Manual manual, string path, BackgroundWorker bw, int done, int total)
        {
            string target = Path.Combine(path, Path.GetFileName(manual.ManualName));
            string partial = target + ".part";
            try
            {
                long size = 0;
                try
                {
                    using (var response = (FtpWebResponse)CreateRequest(manual.ManualName, WebRequestMethods.Ftp.GetFileSize).GetResponse())
                        size = response.ContentLength;
                }
                catch (WebException)
                {
                    size = 0;
                }

                using (var response = CreateRequest(manual.ManualName, WebRequestMethods.Ftp.DownloadFile).GetResponse())
                using (var input = response.GetResponseStream())
                using (var output = File.Create(partial))
                {
                    var buffer = new byte[64 * 1024];
                    long read = 0;
                    int n;
                    while ((n = input.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        output.Write(buffer, 0, n);
                        read += n;
                        double fileShare = size > 0 ? (double)read / size : 0;
                        bw.ReportProgress((int)((done + fileShare) * 100 / total));
                    }
                }
                if (File.Exists(target))
                    File.Delete(target);
                File.Move(partial, target);
                return true;
            }
            catch (Exception ex)
            {
                Program.LogTracer.Trace_Error("Download of " + manual.ManualName + " failed: " + ex.Message);
                if (File.Exists(partial))
                    File.Delete(partial);
                return false;
            }
        }

        private FtpWebRequest CreateRequest(string uri, string method)
        {
            var request = (FtpWebRequest)WebRequest.Create(uri);
            request.Method = method;
            request.Credentials = _credential;
            request.UsePassive = true;
            request.KeepAlive = false;
            return request;
        }

        private static bool MatchesPattern(string name, string pattern)
        {
            string regex = "^" + System.Text.RegularExpressions.Regex.Escape(pattern).Replace("\\*", ".*") + "$";
            return System.Text.RegularExpressions.Regex.IsMatch(name, regex);
        }
    }
}
