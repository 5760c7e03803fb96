/*
 * Builds and shows a themed modal message box as a replacement for MessageBox, with a caption bar,
 * an icon, wrapped text and up to four buttons (Yes, No, OK, Cancel) whose order mirrors for three
 * right-to-left cultures. The static ShowMyMessagebox entry points construct the form, call Draw
 * to lay out the controls, call ShowMsg to center and show it modally, and then read back the
 * result that a button click stored in ret. Draw must run before ShowMsg, because ShowMsg focuses
 * buttons that Draw creates and uses the default-button choice that Draw records. Centering
 * follows the wizard window's static position and size and runs again when display settings
 * change. WndProc also listens for two registered window messages: one recenters the box on the
 * primary screen and the other closes it.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Resources;
using System.Threading;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using PrineVio;
using PrineVio.Tools;

namespace Gui.Wizard
{
    internal class MsgBoxExt : Form
    {
        /// <summary>
        /// Six themed images loaded by the constructor, in the order Attenzione, Avviso, Chiudi,
        /// Conferma, Help, Info. The fixed indexes used by InitButtons and InitImage depend on this
        /// order.
        /// </summary>
        List<Image> immagini;

        /// <summary>
        /// Result handed back by ShowMyMessagebox. Only the four click handlers assign it, so a box
        /// closed any other way returns the default, DialogResult.None.
        /// </summary>
        DialogResult ret;
        /// <summary>
        /// Yes, No, OK and Cancel buttons, in that order. Draw chooses which are shown, and
        /// setDefaultButton maps TypeButtons values onto them.
        /// </summary>
        public BtnExt btn1;
        public BtnExt btn2;
        public BtnExt btn3;
        public BtnExt btn4;

        /// <summary>
        /// Font family used for button captions in left-to-right cultures.
        /// </summary>
        System.Drawing.FontFamily ff = new System.Drawing.FontFamily("Verdana");
        System.Windows.Forms.IWin32Window _owner=null;
        /// <summary>
        /// Looks up the localized button captions (IDS_BTN_*) in the PrineVio.Wizard resources of
        /// this assembly.
        /// </summary>
        public ResourceManager _resourcemgr = null;
        /// <summary>
        /// Strings registered as system-wide window messages in WndProc. A window that registers
        /// the same string gets the same message id, which lets another component send these
        /// messages to this form.
        /// </summary>
        string MSG_CSHARP_TO_C_ShowHideKeyboard = "1D75CE9C-04C8-454e-BB46-8F54DC06A5C0";
        string MSG_CSHARP_TO_C_HardwareButtonAxone4 = "9EEC10E7-0165-4244-B4B2-11D4B0CE8CCE" + "__" + "CLOSE-EXE";

        /// <summary>
        /// Wraps the Win32 registration call and narrows the returned handle-sized value to the
        /// uint message id compared in WndProc.
        /// </summary>
        private static uint RegisterWindowMessage(string lpString)
        {
            return (uint)WindowMessagingHandler.Win32.RegisterWindowMessage(lpString).ToInt32();
        }

        /// <summary>
        /// Registered message ids. Zero means not yet registered, so WndProc registers them on
        /// demand.
        /// </summary>
        uint messageKeyboardAlredex = 0;
        uint messageHwButton = 0;
        /// <summary>
        /// Button to focus when the box is shown. Draw stores it and ShowMsg applies it. NONE
        /// leaves focus to Windows Forms.
        /// </summary>
        TypeButtons defButton = TypeButtons.NONE;

        /// <summary>
        /// Private, so instances come only from ShowMyMessagebox. Image.FromFile throws if a themed
        /// image path does not exist, so every theme image has to be present before any box can be
        /// built.
        /// </summary>
        private MsgBoxExt(IWin32Window owner)
        {
            _owner = owner;

            _resourcemgr = new ResourceManager("PrineVio.Wizard", System.Reflection.Assembly.GetExecutingAssembly());
            immagini = new List<Image>();
            Image im = Image.FromFile(Theme.Instance().GetPathImage("Attenzione", 64, FLAG_IMAGE.A));
            Image im2 = Image.FromFile(Theme.Instance().GetPathImage("Avviso", 64, FLAG_IMAGE.A));
            Image im3 = Image.FromFile(Theme.Instance().GetPathImage("Chiudi", 32, FLAG_IMAGE.A));
            Image im4 = Image.FromFile(Theme.Instance().GetPathImage("Conferma", 32, FLAG_IMAGE.A));
            Image im5 = Image.FromFile(Theme.Instance().GetPathImage("Help", 64, FLAG_IMAGE.A));
            Image im6 = Image.FromFile(Theme.Instance().GetPathImage("Info", 64, FLAG_IMAGE.A));

            
            // SystemEvents is static and would keep this form alive through the handler.
            // Unsubscribing on FormClosed releases it, and the fresh delegate still matches
            // because delegate equality compares target and method.
            SystemEvents.DisplaySettingsChanged += new EventHandler(displaySettingsChanged);
            this.FormClosed += delegate { SystemEvents.DisplaySettingsChanged -= new EventHandler(displaySettingsChanged); };

            immagini.Add(im);
            immagini.Add(im2);
            immagini.Add(im3);
            immagini.Add(im4);
            immagini.Add(im5);
            immagini.Add(im6);
        }

        private void displaySettingsChanged(object sender, EventArgs e)
        {
            centraMessageBoxExt();
        }

        /// <summary>
        /// Centers the box over the wizard using WizardForm's static fields. Example: wizard at
        /// (100,50) sized 800x600 and a box of 384x182 give x = 100+400-192 = 308 and y = 50+300-91
        /// = 259.
        /// </summary>
        private void centraMessageBoxExt()
        {
            Point pt = WizardForm.locationWizard;
            // When the wizard form size is still zero, it falls back to centering on the screen.
            if (WizardForm.sizeWizardForm.Width > 0 && WizardForm.sizeWizardForm.Height > 0)
            {
                int x, y;
                // A wizard location of exactly (0,0) selects the locationWizardForm/sizeWizardForm
                // pair. Any other value selects the locationWizard/sizeWizard pair.
                if (pt == new Point(0, 0))
                {
                    x = WizardForm.locationWizardForm.X + (WizardForm.sizeWizardForm.Width / 2) - this.Size.Width / 2;
                    y = WizardForm.locationWizardForm.Y + (WizardForm.sizeWizardForm.Height / 2) - this.Size.Height / 2;
                }
                else
                {
                    x = WizardForm.locationWizard.X + (WizardForm.sizeWizard.Width / 2) - this.Size.Width / 2;
                    y = WizardForm.locationWizard.Y + (WizardForm.sizeWizard.Height / 2) - this.Size.Height / 2;
                }
                this.Location = new Point(x, y);
                // Manual start position makes ShowDialog honor the computed Location instead of
                // recentering.
                this.StartPosition = FormStartPosition.Manual;
            }
            else
            {
                this.StartPosition = FormStartPosition.CenterScreen;
            }
        }
        /// <summary>
        /// Lays out all controls but does not show the form. It starts from the fixed 384x182 size
        /// set by InitForm and grows the height when the message text needs more room.
        /// </summary>
        public void Draw(string text, string caption,MessageBoxIcon icon,MessageBoxButtons paraBTN,TypeButtons defButton)
        {
            System.Drawing.Size mString;
            InitForm();
            this.defButton = defButton;
            Panel pnlTop = InitTitle(caption);
            Panel pnlBottom = InitBottom();
            PictureBox pb = InitImage(icon);
            Label lblTesto = new Label();

            lblTesto.ForeColor = Theme.Instance().GetColor(LIST_COLOR.MSGBOXEXT_LBLGENERIC_FORE);
            lblTesto.BackColor = Theme.Instance().GetColor(LIST_COLOR.MSGBOXEXT_LBLGENERIC_BKG);
            lblTesto.Size = new System.Drawing.Size(302, 96);
            // Only these three exact culture names get the mirrored layout. Any other culture
            // name, such as another Arabic region, takes the left-to-right branch.
            if (Thread.CurrentThread.CurrentUICulture.Name == "ar-AE" || Thread.CurrentThread.CurrentUICulture.Name == "fa-IR" || Thread.CurrentThread.CurrentUICulture.Name == "he-IL")
            {
                lblTesto.Location = new System.Drawing.Point(6, 50);
                lblTesto.RightToLeft = RightToLeft.Yes;
                lblTesto.Font = new System.Drawing.Font("Thaoma", 12, FontStyle.Bold);
            }
            else
            {
                lblTesto.Location = new System.Drawing.Point(76, 50);
                lblTesto.RightToLeft = RightToLeft.No;
                lblTesto.Font = new System.Drawing.Font("Verdana", 9, FontStyle.Bold);
            }
            lblTesto.Text = text;
           
            // Measures the text wrapped to the label's 302-pixel width. Example: a measured height
            // of 130 exceeds the 96-pixel default, so the form grows by 130-96+20 = 54 pixels, to
            // 236.
            mString = MeasureString(text, lblTesto.Width, lblTesto.Font);
            if (mString.Height > lblTesto.Height)
            {
                this.Height += (mString.Height - lblTesto.Height) + 20;
                          
            }
            // The label is then resized to the measured height so the wrapped text is not clipped.
            lblTesto.Size = new System.Drawing.Size(302, mString.Height);
            InitButtons(out btn1,out btn2,out btn3,out btn4, (mString.Height - lblTesto.Height),defButton);

            // A control has one parent, so adding the buttons to pnlBottom below moves them out of
            // the form's collection. Their positions are then relative to the bottom panel, which
            // explains the y of -1.
            this.Controls.Add(pnlTop);
            this.Controls.Add(pnlBottom);
            this.Controls.Add(pb);
            this.Controls.Add(btn2);
            this.Controls.Add(btn3);
            this.Controls.Add(btn4);
            this.Controls.Add(lblTesto);
            pnlBottom.Controls.Add(btn1);
            pnlBottom.Controls.Add(btn2);
            pnlBottom.Controls.Add(btn3);
            pnlBottom.Controls.Add(btn4);
            // Lets the form receive key events before the focused button does.
            this.KeyPreview = true;
            // Yes/No placement. Right-to-left cultures put No at the left edge and Yes beside it.
            // Otherwise both are right-aligned: with a width of 384, No sits at 232 and Yes at 80.
            if (Thread.CurrentThread.CurrentUICulture.Name == "ar-AE" || Thread.CurrentThread.CurrentUICulture.Name == "fa-IR" || Thread.CurrentThread.CurrentUICulture.Name == "he-IL")
            {
                btn2.Location = new Point(0, -1);
                btn1.Location = new Point(btn2.Size.Width, -1);
            }
            else
            {
                btn2.Location = new Point(this.Size.Width - btn2.Size.Width, -1);
                btn1.Location = new Point(this.Size.Width - btn2.Size.Width - btn1.Size.Width, -1);
            }

            // Only OK and OKCancel change visibility. For YesNo and other values, all four buttons
            // keep their default visibility, and OK and Cancel keep their InitButtons y of at
            // least 136, which lies below the 40-pixel bottom panel.
            switch (paraBTN)
            {
                case MessageBoxButtons.AbortRetryIgnore:
                    // non presente
                    break;
                case MessageBoxButtons.OK:
                    // A lone OK button takes the same edge slot that No uses above.
                    if (Thread.CurrentThread.CurrentUICulture.Name == "ar-AE" || Thread.CurrentThread.CurrentUICulture.Name == "fa-IR" || Thread.CurrentThread.CurrentUICulture.Name == "he-IL")
                    {
                        btn3.Location = new System.Drawing.Point(0, -1);
                    }
                    else
                    {
                        btn3.Location = new System.Drawing.Point(this.Size.Width - btn3.Size.Width, -1);
                    }
                    btn3.Visible = true;
                    btn4.Visible = btn2.Visible = btn1.Visible = false;
                    break;
                case MessageBoxButtons.OKCancel:
                
                    // Cancel takes the outer slot and OK sits next to it, matching the Yes/No
                    // order.
                    if (Thread.CurrentThread.CurrentUICulture.Name == "ar-AE" || Thread.CurrentThread.CurrentUICulture.Name == "fa-IR" || Thread.CurrentThread.CurrentUICulture.Name == "he-IL")
                    {
                        btn3.Location = new System.Drawing.Point(btn4.Size.Width, -1);
                        btn4.Location = new System.Drawing.Point(0, -1);
                    }
                    else
                    {
                        btn3.Location = new System.Drawing.Point(this.Size.Width - btn4.Size.Width - btn3.Size.Width, -1);
                        btn4.Location = new System.Drawing.Point(this.Size.Width - btn4.Size.Width, -1);

                    }
                    btn2.Visible = btn1.Visible = false;
                    btn3.Visible = btn4.Visible = true;
                    break;
                default:
                    break;
            }

        }

        /// <summary>
        /// Gives initial focus to the button that matches the requested default. Values not listed
        /// leave ActiveControl unchanged.
        /// </summary>
        private void setDefaultButton(TypeButtons defBt)
        {
            if (defBt == TypeButtons.NONE) return;

            switch (defBt)
            {
                case TypeButtons.SI:
                    this.ActiveControl = btn1;
                    break;
                case TypeButtons.NO:
                    this.ActiveControl = btn2;
                    break;
                case TypeButtons.OK:
                    this.ActiveControl = btn3;
                    break;
                case TypeButtons.CANCEL:
                    this.ActiveControl = btn4;
                    break;
            }

        }

        /// <summary>
        /// Bottom-docked strip that hosts the buttons. Docking keeps it at the form's bottom edge
        /// when Draw increases the height.
        /// </summary>
        private Panel InitBottom()
        {
            Panel pnlBottom = new Panel();
            pnlBottom.Dock = DockStyle.Bottom;
            pnlBottom.Size = new Size(380, 40);
            pnlBottom.BackColor = Theme.Instance().GetColor(LIST_COLOR.MSGBOXEXT_PNLBOTTOM_BKG);
            pnlBottom.ForeColor = Theme.Instance().GetColor(LIST_COLOR.MSGBOXEXT_PNLBOTTOM_FORE);
            return pnlBottom;
        }

        /// <summary>
        /// Centering is computed here, after Draw has fixed the final height, so the vertical
        /// offset uses the grown size. ShowDialog blocks until a handler or WndProc closes the
        /// form.
        /// </summary>
        public void ShowMsg()
        {
            this.BringToFront();
            this.TopMost = true;
            centraMessageBoxExt();
            
            this.setDefaultButton(defButton);
            this.ShowDialog();
        }

        /// <summary>
        /// Creates the four buttons with theme colors, localized captions and images. The sz
        /// argument pushes the button row down when it is positive. With sz of 0 or less, the row
        /// stays at y = 136.
        /// </summary>
        private void InitButtons(out BtnExt btn1, out BtnExt btn2, out BtnExt btn3, out BtnExt btn4, int sz,TypeButtons def)
        {
            int posDaSx;
            string s;
            if (sz > 0) posDaSx = 136 + sz;
            else posDaSx = 136;

            btn1 = new BtnExt();
            btn1.BackColor = Theme.Instance().GetColor(LIST_COLOR.BTNEXT_BKG);
            btn1.ForeColor = Theme.Instance().GetColor(LIST_COLOR.BTNEXT_FORE);
            btn1.FlatAppearance.MouseDownBackColor = Theme.Instance().GetColor(LIST_COLOR.BTNEXTCLICK_BKG);
            btn1.FlatAppearance.MouseOverBackColor = Theme.Instance().GetColor(LIST_COLOR.BTNEXTCLICK_BKG);
            btn1.Size = new System.Drawing.Size(152, 42);
            s = _resourcemgr.GetString("IDS_BTN_SI");
            // The leading spaces leave room on the left of the caption for the button image.
            btn1.Text = "             " + s;
            // Yes and OK get the Conferma image, and No and Cancel get the Chiudi image, by index
            // into immagini.
            btn1.Image = immagini[3];

            btn2 = new BtnExt();
            btn2.BackColor = Theme.Instance().GetColor(LIST_COLOR.BTNEXT_BKG);
            btn2.ForeColor = Theme.Instance().GetColor(LIST_COLOR.BTNEXT_FORE);
            btn2.FlatAppearance.MouseDownBackColor = Theme.Instance().GetColor(LIST_COLOR.BTNEXTCLICK_BKG);
            btn2.FlatAppearance.MouseOverBackColor = Theme.Instance().GetColor(LIST_COLOR.BTNEXTCLICK_BKG);
            btn2.Size = new System.Drawing.Size(152, 42);
            s = _resourcemgr.GetString("IDS_BTN_NO");
            btn2.Text =  "             " + s;
            btn2.Image = immagini[2];

            btn3 = new BtnExt();
            btn3.BackColor = Theme.Instance().GetColor(LIST_COLOR.BTNEXT_BKG);
            btn3.ForeColor = Theme.Instance().GetColor(LIST_COLOR.BTNEXT_FORE);
            btn3.FlatAppearance.MouseDownBackColor = Theme.Instance().GetColor(LIST_COLOR.BTNEXTCLICK_BKG);
            btn3.FlatAppearance.MouseOverBackColor = Theme.Instance().GetColor(LIST_COLOR.BTNEXTCLICK_BKG);
            btn3.Size = new System.Drawing.Size(152, 42);
            s = _resourcemgr.GetString("IDS_BTN_OK");
            btn3.Text = "             " + s;
            btn3.Image = immagini[3];

            btn4 = new BtnExt();
            btn4.BackColor = Theme.Instance().GetColor(LIST_COLOR.BTNEXT_BKG);
            btn4.ForeColor = Theme.Instance().GetColor(LIST_COLOR.BTNEXT_FORE);
            btn4.FlatAppearance.MouseDownBackColor = Theme.Instance().GetColor(LIST_COLOR.BTNEXTCLICK_BKG);
            btn4.FlatAppearance.MouseOverBackColor = Theme.Instance().GetColor(LIST_COLOR.BTNEXTCLICK_BKG);
            btn4.Size = new System.Drawing.Size(152, 42);
            s = _resourcemgr.GetString("IDS_BTN_CANCELLA");
            btn4.Text = "             " + s;
            btn4.Image = immagini[2];

            // These locations are only initial values. Draw overrides them for the Yes/No pair
            // and, per button set, for OK and Cancel.
            if (Thread.CurrentThread.CurrentUICulture.Name == "ar-AE" || Thread.CurrentThread.CurrentUICulture.Name == "fa-IR" || Thread.CurrentThread.CurrentUICulture.Name == "he-IL")
            {
                btn1.Location = new System.Drawing.Point(153, posDaSx);
                btn2.Location = new System.Drawing.Point(0, posDaSx);
                btn3.Location = new System.Drawing.Point(0, posDaSx);
                btn4.Location = new System.Drawing.Point(0, posDaSx);
                btn1.Font = new System.Drawing.Font("Thaoma", 12, FontStyle.Bold, GraphicsUnit.Pixel);
                btn2.Font = new System.Drawing.Font("Thaoma", 12, FontStyle.Bold, GraphicsUnit.Pixel);
                btn3.Font = new System.Drawing.Font("Thaoma", 12, FontStyle.Bold, GraphicsUnit.Pixel);
                btn4.Font = new System.Drawing.Font("Thaoma", 12, FontStyle.Bold, GraphicsUnit.Pixel);
            }
            else
            {
                btn1.Location = new System.Drawing.Point(79, posDaSx);
                btn2.Location = new System.Drawing.Point(228, posDaSx);
                btn3.Location = new System.Drawing.Point(228, posDaSx);
                btn4.Location = new System.Drawing.Point(228, posDaSx);
                btn1.Font = new System.Drawing.Font(this.ff, 9, FontStyle.Bold);
                btn2.Font = new System.Drawing.Font(this.ff, 9, FontStyle.Bold);
                btn3.Font = new System.Drawing.Font(this.ff, 9, FontStyle.Bold);
                btn4.Font = new System.Drawing.Font(this.ff, 9, FontStyle.Bold);
            }
            // All four buttons share the hover handlers. Each gets its own click handler, which
            // sets ret and closes the form.
            btn1.MouseEnter += new EventHandler(btn_MouseEnter);
            btn1.MouseLeave += new EventHandler(btn_MouseLeave);
            btn1.MouseClick += new MouseEventHandler(btn1_MouseClick);

            btn2.MouseEnter += new EventHandler(btn_MouseEnter);
            btn2.MouseLeave += new EventHandler(btn_MouseLeave);
            btn2.MouseClick += new MouseEventHandler(btn2_MouseClick);

            btn3.MouseEnter += new EventHandler(btn_MouseEnter);
            btn3.MouseLeave += new EventHandler(btn_MouseLeave);
            btn3.MouseClick += new MouseEventHandler(btn3_MouseClick);

            btn4.MouseEnter += new EventHandler(btn_MouseEnter);
            btn4.MouseLeave += new EventHandler(btn_MouseLeave);
            btn4.MouseClick += new MouseEventHandler(btn4_MouseClick);
        }

        /// <summary>
        /// Cancel click: records the result and closes. ShowDialog then returns, and
        /// ShowMyMessagebox reads ret.
        /// </summary>
        private void btn4_MouseClick(object sender, MouseEventArgs e)
        {
            ret = DialogResult.Cancel;
            this.Close();
        }

        private void btn3_MouseClick(object sender, MouseEventArgs e)
        {
            ret = DialogResult.OK;
            this.Close();
        }

        private void btn2_MouseClick(object sender, MouseEventArgs e)
        {
            ret = DialogResult.No;
            this.Close();
        }

        private void btn1_MouseClick(object sender, MouseEventArgs e)
        {
            ret = DialogResult.Yes;
            this.Close();
        }

        /// <summary>
        /// Picks the 64x64 icon by MessageBoxIcon. Error, Warning and Information share values with
        /// Hand, Exclamation and Asterisk, so they land on the same cases. None and any other value
        /// leave the picture box empty.
        /// </summary>
        private PictureBox InitImage(MessageBoxIcon icon)
        {
            PictureBox pb = new PictureBox();
            if (Thread.CurrentThread.CurrentUICulture.Name == "ar-AE" || Thread.CurrentThread.CurrentUICulture.Name == "fa-IR" || Thread.CurrentThread.CurrentUICulture.Name == "he-IL")
            {
                // Right-to-left cultures put the icon on the right, with the label moved to x = 6
                // in Draw.
                pb.Location = new System.Drawing.Point(314, 40);
            }
            else
            {
                pb.Location = new System.Drawing.Point(6, 40);
            }
            pb.Size = new System.Drawing.Size(64, 64);
            switch(icon)
            {
                case MessageBoxIcon.Asterisk:
                    pb.Image = immagini[5];// info;
                    break;
                case MessageBoxIcon.Hand:
                    pb.Image = immagini[0];// error;
                    break;
                case MessageBoxIcon.Exclamation:
                    pb.Image = immagini[1];// warning;
                    break;
                case MessageBoxIcon.Question:
                    pb.Image = immagini[4];// question;
                    break;
                case MessageBoxIcon.None:
                    break;
            }
            return pb;
        }

        /// <summary>
        /// Caption strip across the top of the form. The caption alignment follows the same
        /// right-to-left culture test as the rest of the layout.
        /// </summary>
        private Panel InitTitle(string caption)
        {
            Panel pnlfirst = new Panel();
            pnlfirst.Location = new System.Drawing.Point(0, 0);
            pnlfirst.Size = new System.Drawing.Size(380, 35);
            pnlfirst.BackColor = Theme.Instance().GetColor(LIST_COLOR.MSGBOXEXT_PNLTOP_BKG);
            pnlfirst.ForeColor = Theme.Instance().GetColor(LIST_COLOR.MSGBOXEXT_PNLTOP_FORE);
            Label lbl = new Label();
            lbl.Location = new System.Drawing.Point(6, 0);
            lbl.Size = new System.Drawing.Size(368, 35);
            lbl.Text = caption;

            if (Thread.CurrentThread.CurrentUICulture.Name == "ar-AE" || Thread.CurrentThread.CurrentUICulture.Name == "fa-IR" || Thread.CurrentThread.CurrentUICulture.Name == "he-IL")
            {
                lbl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
                lbl.Font = new System.Drawing.Font("Thaoma", 12, FontStyle.Bold, GraphicsUnit.Pixel);
            }
            else
            {
                lbl.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
                lbl.Font = new System.Drawing.Font("Verdana", 12, FontStyle.Bold, GraphicsUnit.Pixel);
            }
            pnlfirst.Controls.Add(lbl);
            return pnlfirst;
        }

        /// <summary>
        /// Resets size and style before layout. Without a control box or sizable border, the user
        /// closes the box only through its buttons or the registered close message.
        /// </summary>
        private void InitForm()
        {
            this.Size = new System.Drawing.Size(384,182);
            this.StartPosition = FormStartPosition.CenterScreen;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.ControlBox = false;
            this.BackColor = Theme.Instance().GetColor(LIST_COLOR.MSGBOXEXT_BKG);
        }

        /// <summary>
        /// Measures text wrapped at maxWidth with a temporary Graphics and rounds both dimensions
        /// up, so the result never undercuts the drawn size.
        /// </summary>
        private Size MeasureString(string str, int maxWidth, Font font)
        {
            Graphics _tempGraph = this.CreateGraphics();
            SizeF text = _tempGraph.MeasureString(str, font, maxWidth);
            _tempGraph.Dispose();
            return new Size(
                (int)Math.Ceiling(text.Width),
                (int)Math.Ceiling(text.Height));
        }

        /// <summary>
        /// Restores the idle colors and swaps the bordered paint handler back to the plain one.
        /// </summary>
        private void btn_MouseLeave(Object sender, EventArgs e)
        {
            if (sender.GetType().ToString() == "System.Windows.Forms.Button" || sender.GetType().ToString() == "Gui.Wizard.BtnExt")
            {
                if (sender.GetType().ToString() == "Gui.Wizard.BtnExt" || sender.GetType().ToString() == "System.Windows.Forms.Button")
                {
                    BtnExt btn = ((BtnExt)sender);
                    btn.ForeColor = btn.FontLeave;
                    btn.BackColor = btn.BackLeave;
                    // Removing a handler that is not attached does nothing, so this
                    // remove-then-add pair keeps exactly one paint handler on the button across
                    // repeated hovers.
                    btn.Paint -= new PaintEventHandler(btn.button_Paint_WithBorder);
                    btn.Paint += new PaintEventHandler(btn.button_Paint);
                }
                else ((System.Windows.Forms.Button)sender).ForeColor = System.Drawing.Color.FromArgb(0, 0, 0);
            }
        }

        /// <summary>
        /// Hover highlight for BtnExt: switches to the selected colors and replaces the plain paint
        /// handler with the bordered one, which btn_MouseLeave undoes.
        /// </summary>
        private void btn_MouseEnter(Object sender, EventArgs e)
        {
            if (sender.GetType().ToString() == "System.Windows.Forms.Button" || sender.GetType().ToString() == "Gui.Wizard.BtnExt")
            {
                // A plain Button only gets its text color changed to red.
                if (sender.GetType().ToString() == "Gui.Wizard.BtnExt")
                {
                    BtnExt btn = ((BtnExt)sender);
                    btn.ForeColor = btn.FontSelect;
                    btn.BackColor = btn.BackSelect;
                    btn.Paint -= new PaintEventHandler(btn.button_Paint);
                    btn.Paint += new PaintEventHandler(btn.button_Paint_WithBorder);
                }
                else ((System.Windows.Forms.Button)sender).ForeColor = System.Drawing.Color.FromArgb(255, 0, 0);
            }
        }

        /// <summary>
        /// Convenience overloads: no owner and no default button.
        /// </summary>
        public static DialogResult ShowMyMessagebox(string text, string caption, MessageBoxButtons paraBTN, MessageBoxIcon icon)
        {
            return ShowMyMessagebox(null, text, caption, paraBTN, icon, TypeButtons.NONE);
        }
        public static DialogResult ShowMyMessagebox(IWin32Window owner, string text, string caption, MessageBoxButtons paraBTN, MessageBoxIcon icon)
        {
            return ShowMyMessagebox(owner, text, caption, paraBTN, icon, TypeButtons.NONE);
        }

        /// <summary>
        /// Full entry point. Each call builds a fresh form, lays it out, shows it modally and
        /// returns the button result, or DialogResult.None if the form closed without a click.
        /// </summary>
        public static DialogResult ShowMyMessagebox(IWin32Window owner, string text, string caption, MessageBoxButtons paraBTN, MessageBoxIcon icon, TypeButtons defaultButton)
        {
            MsgBoxExt msgBox = new MsgBoxExt(owner);
            msgBox.Draw(text, caption, icon, paraBTN, defaultButton);
            msgBox.ShowMsg();
            
            return msgBox.ret;
        }

        /// <summary>
        /// The base handler runs first so normal window processing is unaffected. The custom checks
        /// only react to the two registered ids.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);

            // Registration is retried on each message while the id is still zero, which is also
            // the value a failed registration returns.
            if (messageKeyboardAlredex == 0)
                messageKeyboardAlredex = RegisterWindowMessage(MSG_CSHARP_TO_C_ShowHideKeyboard);
            if (messageHwButton == 0)
                messageHwButton = RegisterWindowMessage(MSG_CSHARP_TO_C_HardwareButtonAxone4);

            if (m.Msg == messageKeyboardAlredex)
            {
                // A WParam of 2 recenters the box on the primary screen. Example: 1024x768 and a
                // 384x182 box give (320, 293).
                if (m.WParam == (IntPtr)2)
                {
                    int hfinestra = Screen.PrimaryScreen.Bounds.Height;
                    int lfinestra = Screen.PrimaryScreen.Bounds.Width;
                    int cx = (lfinestra - this.Width) / 2;
                    int cy = (hfinestra - this.Height) / 2;

                    this.Location = new Point(cx, cy);
                    this.Refresh();
                    
                }
            }

            // The close message ends ShowDialog without setting ret, so the caller receives
            // DialogResult.None.
            if(m.Msg == messageHwButton)
            {
                this.Close();
            }

        }

    }
}
