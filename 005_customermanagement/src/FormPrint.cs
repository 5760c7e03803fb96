using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using mivarex;
using pelvozo;

namespace customermanagement
{
    /// <summary>
    /// Print preview of a document PrintService builds, shown in a web browser: the XML the print
    /// classes write, through the XSLT its xml-stylesheet processing instruction names. F5 raises
    /// RefreshDocRequired, so the caller builds the document again, and shows it again.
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
            var btnClose = new TgrButton
            {
                Name = "btnClose", Text = GlobalResHandler.GetString("IDS_CLOSE"), Dock = DockStyle.Right, Width = 150,
                FlatStyle = FlatStyle.Flat, Font = new Font("Verdana", 9F, FontStyle.Bold), Cursor = Cursors.Hand,
                BackColor = Color.FromArgb(51, 51, 51), BackColorDefault = Color.FromArgb(51, 51, 51),
                BackColorSelected = Color.FromArgb(250, 198, 28), ForeColor = Color.White,
                ForeColorDefault = Color.White, ForeColorSelected = Color.FromArgb(51, 51, 51),
                BorderStyle = BorderType.Left, BorderColor = Color.White,
            };
            btnClose.Click += (sender, e) => this.DoClose(DialogResult.Cancel);
            var pnlFooter = new TgrPanel { Name = "pnlFooter", Dock = DockStyle.Bottom, Height = 40, BackColor = Color.FromArgb(51, 51, 51) };
            pnlFooter.Controls.Add(btnClose);
            this.Controls.Add(this.webBrowser);
            this.Controls.Add(pnlFooter);

            // Character 27 is Escape; it closes the preview like the close button.
            this.KeyPress += (sender, e) =>
            {
                if (e.KeyChar == (char)27)
                    this.DoClose(DialogResult.Cancel);
            };
        }

        public event RefreshDocEventHandler RefreshDocRequired;

        public string FileName { get; private set; }

        /// <summary>
        /// The HTML the browser is given; empty when the document or its stylesheet is missing.
        /// </summary>
        public string HtmlFileName { get; private set; }

        public bool IsConfigurationWizardDoc { get; private set; }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            this.ShowDocument();
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData != Keys.F5)
                return base.ProcessCmdKey(ref msg, keyData);

            RefreshDocEventHandler handler = this.RefreshDocRequired;
            if (handler != null)
                handler(this.FileName);

            this.ShowDocument();
            return true;
        }

        /// <summary>
        /// The print stylesheets stand under the application's install data folder; the wizard
        /// copies its own next to the document in the temp folder before it asks for the print.
        /// </summary>
        private void ShowDocument()
        {
            string stylesheetRoot = this.IsConfigurationWizardDoc
                ? GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_DataDir_Paths.Temp
                : GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_InstallDir_Data_Application_Path;
            string xslFileName = XmlUtilities.GetProcessingInstruction(stylesheetRoot, this.FileName, "xml-stylesheet",
                this.IsConfigurationWizardDoc);

            this.HtmlFileName = PrintService.GetStyledPrintDoc(this.FileName, xslFileName);
            if (File.Exists(this.HtmlFileName))
                this.webBrowser.Navigate(this.HtmlFileName);
        }
    }
}
