using System;
using System.IO;
using System.Windows.Forms;
using mivarex;
using pelvozo;

namespace customermanagement
{
    /// <summary>
    /// Print preview of a document PrintService builds, shown in a web browser.
    /// RefreshDocRequired asks the caller to build the document again.
    /// </summary>
    public class FormPrint : TgrFormDialogTemplate
    {
        private readonly WebBrowser webBrowser;

        public FormPrint(string fileName, bool isConfigurationWizardDoc, string title)
            : base(GlobalTgresize4.Instance.Resizer)
        {
            this.FileName = fileName;
            this.IsConfigurationWizardDoc = isConfigurationWizardDoc;
            this.Text = title;
            this.Icon = global::customermanagement.Properties.Resources.cm_print;
            this.ClientSize = new System.Drawing.Size(800, 600);

            this.webBrowser = new WebBrowser { Dock = DockStyle.Fill, Name = "webBrowser" };
            this.Controls.Add(this.webBrowser);
        }

        public event RefreshDocEventHandler RefreshDocRequired;

        public string FileName { get; private set; }

        public bool IsConfigurationWizardDoc { get; private set; }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            RefreshDocEventHandler handler = this.RefreshDocRequired;
            if (handler != null)
                handler(this.FileName);

            if (File.Exists(this.FileName))
                this.webBrowser.Navigate(Path.GetFullPath(this.FileName));
        }
    }
}
