// Stand-in for NReco.PdfGenerator (not served): HtmlToPdfConverter runs wkhtmltopdf, the named
// executable where it exists, otherwise Debian's wkhtmltopdf from the PATH.
using System;
using System.Diagnostics;
using System.IO;

namespace NReco.PdfGenerator
{
    public class HtmlToPdfConverter
    {
        public string WkHtmlToPdfExeName { get; set; }

        /// <summary>
        /// Writes outputPdfFilePath from htmlFilePath; throws when no PDF comes out. A cover page
        /// (null from every caller) is not supported.
        /// </summary>
        public void GeneratePdfFromFile(string htmlFilePath, string coverHtml, string outputPdfFilePath)
        {
            if (!string.IsNullOrEmpty(coverHtml))
                throw new NotSupportedException("cover page");
            string exe = !string.IsNullOrEmpty(WkHtmlToPdfExeName) && File.Exists(WkHtmlToPdfExeName) ? WkHtmlToPdfExeName : "wkhtmltopdf";
            var info = new ProcessStartInfo(exe, "-q --enable-local-file-access " + Quote(htmlFilePath) + " " + Quote(outputPdfFilePath))
            {
                UseShellExecute = false,
                CreateNoWindow = true,
                RedirectStandardError = true
            };
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DISPLAY")))
                info.EnvironmentVariables["QT_QPA_PLATFORM"] = "offscreen";
            File.Delete(outputPdfFilePath);
            using (var process = Process.Start(info))
            {
                // A page resource that fails to load gives a non-zero code with the PDF written.
                string error = process.StandardError.ReadToEnd();
                process.WaitForExit();
                if (!File.Exists(outputPdfFilePath))
                    throw new Exception("wkhtmltopdf exited with code " + process.ExitCode + ": " + error.Trim());
            }
        }

        private static string Quote(string value)
        {
            return "\"" + value.Replace("\"", "\\\"") + "\"";
        }
    }
}
