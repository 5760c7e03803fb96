using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using CSharpMessaging;

namespace SetupLauncher
{
    /// <summary>
    /// The launcher's window: the header and the brand logo on top, one SetupItem per program of the
    /// settings file (Theme.GetSetting) and the Exit button, in the Theme's colours. A row's start
    /// button runs avviaApplicazione.
    /// </summary>
    public class MainForm : Form
    {
        private readonly Log log = new Log();
        private readonly Panel pnlControls;

        public MainForm()
        {
            Theme theme = Theme.Instance();
            Text = SetupLauncherRes.Header;
            ClientSize = new Size(591, 400);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            BackColor = theme.GetColor(Theme.LIST_COLOR.MAIN_FORM_BKG);

            Panel pnlTop = new Panel { Dock = DockStyle.Top, Height = 64, BackColor = theme.GetColor(Theme.LIST_COLOR.PNLTOP_BKG) };
            pnlTop.Controls.Add(new Label { Dock = DockStyle.Fill, Padding = new Padding(12, 0, 0, 0), Text = SetupLauncherRes.Header, TextAlign = ContentAlignment.MiddleLeft,
                Font = new Font("Verdana", 14F, FontStyle.Bold), BackColor = theme.GetColor(Theme.LIST_COLOR.PNLTOP_LBLTITLE_BKG),
                ForeColor = theme.GetColor(Theme.LIST_COLOR.PNLTOP_LBLTITLE_FORE) });
            PictureBox pnlLogo = new PictureBox { Dock = DockStyle.Right, Width = 160, SizeMode = PictureBoxSizeMode.Zoom,
                BackColor = theme.GetColor(Theme.LIST_COLOR.PNLTOP_PNLLOGO_BKG) };
            string logo = BrandyMgr.Instance().GetLogoPath();
            if (!string.IsNullOrEmpty(logo))
                pnlLogo.Image = Image.FromFile(logo);
            pnlTop.Controls.Add(pnlLogo);

            pnlControls = new Panel { Dock = DockStyle.Fill, AutoScroll = true, BackColor = theme.GetColor(Theme.LIST_COLOR.PNLCONTROLS_BKG) };
            Panel pnlBorder = new Panel { Dock = DockStyle.Top, Height = 1, BackColor = theme.GetColor(Theme.LIST_COLOR.BORDER_BKG) };
            Panel pnlBottom = new Panel { Dock = DockStyle.Bottom, Height = 48, BackColor = theme.GetColor(Theme.LIST_COLOR.PNLBOTTOM_BKG) };
            Button btnExit = new Button { Dock = DockStyle.Right, Width = 152, Text = SetupLauncherRes.Btn_Exit, FlatStyle = FlatStyle.Flat,
                BackColor = theme.GetColor(Theme.LIST_COLOR.PNLBOTTOM_BTN_BKG), ForeColor = theme.GetColor(Theme.LIST_COLOR.PNLBOTTOM_BTN_FORE) };
            btnExit.FlatAppearance.MouseDownBackColor = theme.GetColor(Theme.LIST_COLOR.PNLBOTTOM_BTNCLICK_BKG);
            btnExit.Click += (s, e) => Close();
            pnlBottom.Controls.Add(btnExit);
            Controls.Add(pnlControls);
            Controls.Add(pnlBorder);
            Controls.Add(pnlTop);
            Controls.Add(pnlBottom);

            // The row's installed and not-installed images from the skin, where it has them.
            string enable = theme.GetPathImage("Installed"), disable = theme.GetPathImage("NotInstalled");
            int y = 0;
            foreach (XmlElement program in theme.GetSetting().SelectNodes("/root/programs/program"))
            {
                SetupItem item = new SetupItem(theme.Style == ThemeStyle.IDC3 ? SetupLauncherRes.Btn_StartIDC3 : SetupLauncherRes.Btn_Start);
                item.setText(program.GetAttribute("name"));
                item.setPrgPath(program.GetAttribute("path"));
                item.setPrgSource(program.GetAttribute("source"));
                item.setPrgParam(program.GetAttribute("param"));
                item.setPrgStato(program.GetAttribute("stato"));
                item.setPrgCounter(program.GetAttribute("counter"));
                item.setPrgRequired(program.GetAttribute("required"));
                item.setPrgNdvd(program.GetAttribute("ndvd"));
                item.setPrgCaption(program.GetAttribute("caption"));
                item.setSplitMode(program.GetAttribute("splitmode"));
                item.IsCommonExtraction = program.GetAttribute("commonextraction") == "true";
                if (enable != "")
                    item.EnableState = Image.FromFile(enable);
                if (disable != "")
                    item.DisableState = Image.FromFile(disable);
                item.Installed = false;
                item.setBtnVisible(true);
                item.Tag = program;
                // The name label grows with the row: room for the fallback font where Verdana is missing.
                item.Height = 36;
                item.Location = new Point(3, y);
                y += item.Height;
                item.avviaApplicazione += avviaApplicazione;
                pnlControls.Controls.Add(item);
            }
        }

        /// <summary>
        /// Starts the row's setup: the HASP key for the programs that require it, the DVD holding the
        /// source, the SD on a split installation, then the product's programs are asked to close, the
        /// source is copied and the setup started from the copy; the row then shows installed.
        /// </summary>
        private void avviaApplicazione(object sender, string prgName, string prgParam, string stato, SetupItem currentBtn,
            string prgCaption, bool isCommonExtraction, string prgSplitMode)
        {
            XmlElement program = (XmlElement)currentBtn.Tag;
            foreach (SetupItem item in pnlControls.Controls)
                item.setLabelNameColor(Theme.Instance().GetColor(item == currentBtn ? Theme.LIST_COLOR.ITEM_LABEL_FORE_SELECTED : Theme.LIST_COLOR.ITEM_LBL_FORE));
            log.WriteLine("Start " + prgCaption + ": " + prgName + " " + prgParam);

            // A licence check: without the key the setup does not start.
            if (program.GetAttribute("required") == "HASP" && !Util.ControllaChiaveInseritaTramiteVIDPID())
            {
                MsgBoxExt.Show(this, SetupLauncherRes.Msgbx_inserireHASP, MessageBoxButtons.OK);
                return;
            }
            string source = Path.Combine(Application.StartupPath, program.GetAttribute("source"));
            while (!Directory.Exists(source))
            {
                if (MsgBoxExt.Show(this, string.Format(SetupLauncherRes.Msgbx_dvd3, currentBtn.getPrgNdvd()), MessageBoxButtons.RetryCancel) != DialogResult.Retry)
                    return;
            }
            string dest = BrandyMgr.Instance().GetBrandPath(isCommonExtraction ?
                BrandyMgr.CSIDL_BRAND.CSIDL_BRAND_COMMONDATADIR_COMMON_TEMP : BrandyMgr.CSIDL_BRAND.CSIDL_BRAND_COMMONDATADIR_TEMP);
            SplitMode split = new SplitMode();
            if (split.Splitted() && prgSplitMode == "SD")
            {
                if (!split.SDPresent())
                {
                    MsgBoxExt.Show(this, SetupLauncherRes.Msgbx_msg1, MessageBoxButtons.OK);
                    return;
                }
                dest = split.SdDir;
            }

            try
            {
                using (clsWindowMessaging messaging = new clsWindowMessaging())
                {
                    if (!messaging.SendMessageToC_Shutdown())
                        log.WriteLine("Shutdown message not posted");
                }
            }
            catch (Exception ex)
            {
                log.WriteLine("Shutdown message not posted: " + ex.Message);
            }

            using (CopiaFileInCorso copy = new CopiaFileInCorso(int.Parse(program.GetAttribute("counter")), source, dest, prgCaption))
            {
                if (copy.ShowDialog(this) != DialogResult.OK)
                    return;
            }
            try
            {
                Process.Start(Path.Combine(dest, prgName), prgParam)?.Dispose();
            }
            catch (Win32Exception ex)
            {
                MsgBoxExt.Show(this, SetupLauncherRes.Msgbx_msg2 + "\n" + ex.Message, MessageBoxButtons.OK);
                return;
            }
            currentBtn.Installed = true;
        }
    }
}
