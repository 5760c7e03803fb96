/*
 * Collects a new operator name in a small themed dialog and appends it to the owning wizard's
 * operator combo box. The constructor reads the localized texts, theme colors and images and wires
 * the hover handlers. Focus handlers swap button colors, while mouse handlers change only the text
 * color. When the parent reports isAxone4, the text box shows the parent's keyboard on entry, and
 * OK or cancel hides it again before closing. A subscription to the system display-settings event
 * re-centers the dialog over the wizard's saved bounds, and the designer's Dispose override
 * detaches it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Resources;
using System.Reflection;
using PrineVio.Tools;

namespace PrineVio
{
    /// <summary>
    /// InsertOperatorForm is a small themed dialog where the user types the name of a new operator,
    /// which is then added to the operator list of the wizard
    /// </summary>
    public partial class InsertOperatorForm : Form
    {
        #region Fields

        #region Constants

        private const int HWND_BROADCAST = 0xffff;

        #endregion Constants

        #region Variables

        /// <summary>
        /// Filled by loadImage in a fixed order that setImages relies on: 0 Attenzione, 1 Avviso, 2
        /// Chiudi, 3 Conferma, 4 Help, 5 Info.
        /// </summary>
        private List<Image> immagini = new List<Image>();

        /// <summary>
        /// Wizard that owns the operator combo box and the keyboard show and hide calls used by the
        /// handlers below.
        /// </summary>
        private WizardForm _parent;
        private ResourceManager _resourcemgr;

        /// <summary>
        /// Text colors for hovered and normal buttons, captured from the theme by
        /// setGraphicMessageBox and read by btn_MouseEnter and btn_MouseLeave.
        /// </summary>
        private Color colorFontButtonEnter;
        private Color colorFontButtonLeave;

        #endregion Variables

        #endregion Fields

        #region Methods

        #region Constructors

        /// <summary>
        /// The dialog writes its result straight into parent.cbxOperatore, so parent must be
        /// non-null before any click or focus handler runs.
        /// </summary>
        public InsertOperatorForm(WizardForm parent)
        {
            // Must run first, because every later step reads or assigns designer-created controls.
            InitializeComponent();
            _parent = parent;
            _resourcemgr = new ResourceManager("PrineVio.Wizard", Assembly.GetExecutingAssembly());
            // This is a static system event, so the subscription keeps the form reachable until
            // the Dispose override removes it.
            Microsoft.Win32.SystemEvents.DisplaySettingsChanged += new EventHandler(this.displaySettingsChanged);
            loadString();
            setGraphicMessageBox();
            setButtonEvents();
            // loadImage has to fill the list before setImages indexes it, and any image file
            // missing from the theme path makes Image.FromFile throw out of the constructor.
            loadImage();
            setImages();
            this.StartPosition = FormStartPosition.CenterScreen;
            // Puts the caret in the name box so the user can type at once without clicking.
            tb_nomeOperatore.Select();
        }

        #endregion Constructors

        #region Event handlers

        /// <summary>
        /// Click event for cancel button
        /// </summary>
        /// <param name="sender">Object which invoke the event</param>
        /// <param name="e">Event params</param>
        private void btAnnulla_Click(object sender, EventArgs e)
        {
            // Hides the parent's keyboard before closing, because tb_nomeOperatore_Enter may have
            // shown it.
            if (_parent.isAxone4())
            {
                _parent.PostMessageToC_HideKeyboard();
            }
            Close();
        }

        /// <summary>
        /// Click event for OK button
        /// </summary>
        /// <param name="sender">Object which invoke the event</param>
        /// <param name="e">Event params</param>
        private void btOk_Click(object sender, EventArgs e)
        {
            // An empty name leaves the dialog open and changes nothing, but a name of only spaces
            // is not empty and is accepted.
            if(tb_nomeOperatore.Text!="")
            {
                // Items.Add appends without checking the existing entries, so a name that is
                // already listed gets added again.
                _parent.cbxOperatore.Items.Add(tb_nomeOperatore.Text);
                if (_parent.isAxone4())
                {
                    _parent.PostMessageToC_HideKeyboard();
                }
                Close();
            }
        }
        

        /// <summary>
        /// Focus gives the button the same background and text colors the theme uses for a pressed
        /// button.
        /// </summary>
        private void btAnnulla_Enter(object sender, EventArgs e)
        {
            btAnnulla.BackColor = Theme.Instance().GetColor(LIST_COLOR.BTNEXTCLICK_BKG);
            btAnnulla.ForeColor = Theme.Instance().GetColor(LIST_COLOR.BTNEXTCLICK_FORE);
        }

        private void btOk_Enter(object sender, EventArgs e)
        {
            btOk.BackColor = Theme.Instance().GetColor(LIST_COLOR.BTNEXTCLICK_BKG);
            btOk.ForeColor = Theme.Instance().GetColor(LIST_COLOR.BTNEXTCLICK_FORE);
        }

        /// <summary>
        /// The text color is restored only when the theme's normal and pressed backgrounds differ,
        /// so a theme that uses one color for both keeps the highlighted text.
        /// </summary>
        private void btOk_Leave(object sender, EventArgs e)
        {
            btOk.BackColor = Theme.Instance().GetColor(LIST_COLOR.BTNEXT_BKG);
            if (btOk.BackColor != Theme.Instance().GetColor(LIST_COLOR.BTNEXTCLICK_BKG))
                btOk.ForeColor = Theme.Instance().GetColor(LIST_COLOR.BTNEXT_FORE);
        }

        private void btAnnulla_Leave(object sender, EventArgs e)
        {
            btAnnulla.BackColor = Theme.Instance().GetColor(LIST_COLOR.BTNEXT_BKG);
            if (btAnnulla.BackColor != Theme.Instance().GetColor(LIST_COLOR.BTNEXTCLICK_BKG))
                btAnnulla.ForeColor = Theme.Instance().GetColor(LIST_COLOR.BTNEXT_FORE);
        }

        /// <summary>
        /// With isAxone4 the parent is asked to show its keyboard whenever the name box gets focus.
        /// </summary>
        private void tb_nomeOperatore_Enter(object sender, EventArgs e)
        {
            if (_parent.isAxone4())
            {
                _parent.PostMessageToC_ShowKeyboard();
            }          
        }

        private void tb_nomeOperatore_Leave(object sender, EventArgs e)
        {
            if (_parent.isAxone4())
            {
                _parent.PostMessageToC_HideKeyboard();
            }
        }

        #endregion Event handlers

        #region Helpers

        /// <summary>
        /// Method that sets the theme colors of the dialog
        /// </summary>
        private void setGraphicMessageBox()
        {
            panelTop.BackColor = Theme.Instance().GetColor(LIST_COLOR.MSGBOXEXT_PNLTOP_BKG);
            lblTitle.BackColor = Theme.Instance().GetColor(LIST_COLOR.MSGBOXEXT_PNLTOP_BKG);
            lblTitle.ForeColor = Theme.Instance().GetColor(LIST_COLOR.MSGBOXEXT_PNLTOP_FORE);
            this.BackColor = Theme.Instance().GetColor(LIST_COLOR.MSGBOXEXT_BKG);
            lb_operatore.BackColor = Theme.Instance().GetColor(LIST_COLOR.MSGBOXEXT_LBLGENERIC_BKG);
            lb_operatore.ForeColor = Theme.Instance().GetColor(LIST_COLOR.MSGBOXEXT_LBLGENERIC_FORE);
            panelBottom.BackColor = Theme.Instance().GetColor(LIST_COLOR.MSGBOXEXT_PNLBOTTOM_BKG);
            btOk.BackColor = Theme.Instance().GetColor(LIST_COLOR.BTNEXT_BKG);
            btAnnulla.BackColor = Theme.Instance().GetColor(LIST_COLOR.BTNEXT_BKG);
            btOk.ForeColor = Theme.Instance().GetColor(LIST_COLOR.BTNEXT_FORE);
            btAnnulla.ForeColor = Theme.Instance().GetColor(LIST_COLOR.BTNEXT_FORE);
            // The Flat appearance colors give hover and press the same background as the focused
            // state set in the Enter handlers.
            btOk.FlatAppearance.MouseDownBackColor = Theme.Instance().GetColor(LIST_COLOR.BTNEXTCLICK_BKG);
            btOk.FlatAppearance.MouseOverBackColor = Theme.Instance().GetColor(LIST_COLOR.BTNEXTCLICK_BKG);
            btAnnulla.FlatAppearance.MouseDownBackColor = Theme.Instance().GetColor(LIST_COLOR.BTNEXTCLICK_BKG);
            btAnnulla.FlatAppearance.MouseOverBackColor = Theme.Instance().GetColor(LIST_COLOR.BTNEXTCLICK_BKG);
            // These two colors are cached here, so a later theme change does not reach the mouse
            // handlers until the dialog is rebuilt.
            colorFontButtonEnter = Theme.Instance().GetColor(LIST_COLOR.BTNEXTCLICK_FORE);
            colorFontButtonLeave = Theme.Instance().GetColor(LIST_COLOR.BTNEXT_FORE);
        }

        /// <summary>
        /// Worked from loadImage's order, index 3 is Conferma for OK and index 2 is Chiudi for
        /// cancel.
        /// </summary>
        private void setImages()
        {
            btOk.Image = immagini[3];
            btAnnulla.Image = immagini[2];
        }

        /// <summary>
        /// Method that loads all the images of the dialog
        /// </summary>
        private void loadImage()
        {
            // Warning, notice, help and info are loaded at size 64 and close and confirm at 32,
            // and all six are kept even though only two end up on buttons.
            Image attenz = Image.FromFile(Theme.Instance().GetPathImage("Attenzione", 64, FLAG_IMAGE.A));
            Image avvis = Image.FromFile(Theme.Instance().GetPathImage("Avviso", 64, FLAG_IMAGE.A));
            Image chiudi = Image.FromFile(Theme.Instance().GetPathImage("Chiudi", 32, FLAG_IMAGE.A));
            Image conferma = Image.FromFile(Theme.Instance().GetPathImage("Conferma", 32, FLAG_IMAGE.A));
            Image help = Image.FromFile(Theme.Instance().GetPathImage("Help", 64, FLAG_IMAGE.A));
            Image info = Image.FromFile(Theme.Instance().GetPathImage("Info", 64, FLAG_IMAGE.A));
            immagini.Add(attenz);
            immagini.Add(avvis);
            immagini.Add(chiudi);
            immagini.Add(conferma);
            immagini.Add(help);
            immagini.Add(info);
        }

        /// <summary>
        /// These are attached after setGraphicMessageBox, so the cached colors are already set when
        /// the first hover arrives.
        /// </summary>
        private void setButtonEvents()
        {
            btOk.MouseEnter += new System.EventHandler(this.btn_MouseEnter);
            btAnnulla.MouseEnter += new System.EventHandler(this.btn_MouseEnter);
            btOk.MouseLeave += new System.EventHandler(this.btn_MouseLeave);
            btAnnulla.MouseLeave += new System.EventHandler(this.btn_MouseLeave);
        }

        /// <summary>
        /// Method that handling mouse leave button
        /// </summary>
        private void btn_MouseLeave(object sender, EventArgs e)
        {
            // Exact type-name match, so only a plain Button counts and a subclass of Button is
            // ignored.
            if (sender.GetType().ToString() == "System.Windows.Forms.Button")
            {
                Button btn = (Button)sender;
                // A button that has focus has the pressed background, so leaving with the mouse
                // keeps its highlighted text until focus moves.
                if (btn.BackColor != Theme.Instance().GetColor(LIST_COLOR.BTNEXTCLICK_BKG))
                    btn.ForeColor = colorFontButtonLeave;
            }
        }

        /// <summary>
        /// Method that handling the mouse enter component
        /// </summary>
        private void btn_MouseEnter(object sender, EventArgs e)
        {
            if (sender.GetType().ToString() == "System.Windows.Forms.Button")
            {
                Button btn = (Button)sender;
                btn.ForeColor = colorFontButtonEnter;
            }
        }

        [DllImport("user32.dll", EntryPoint = "RegisterWindowMessage", CharSet = CharSet.Auto, SetLastError = true)]
        static private extern uint RegisterWindowMessage(string lpString);

        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "PostMessage")]
        static public extern IntPtr PostMessage(IntPtr hwnd, IntPtr wMsg, int wParam, int lParam);

        /// <summary>
        /// All four texts come from the PrineVio.Wizard resources, and a missing key makes
        /// GetString return null, which leaves that control's text empty.
        /// </summary>
        private void loadString()
        {
            btOk.Text = _resourcemgr.GetString("IDS_BTN_OK");
            btAnnulla.Text = _resourcemgr.GetString("wizardBTN_cancel");
            lb_operatore.Text = _resourcemgr.GetString("wpCustomer_Label_Operatore");
            lblTitle.Text = _resourcemgr.GetString("IDS_inserimento_operatore");
        }

        /// <summary>
        /// Method that calculates the location point where to show the form
        /// </summary>
        private void centraDialogo()
        {
            // A saved wizard size of zero in either dimension sends the dialog to the screen
            // center instead.
            Point saveLocation = WizardForm.locationWizard;
            // check that is not the first time that the wizard is loaded
            if (WizardForm.sizeWizardForm.Width > 0 && WizardForm.sizeWizardForm.Height > 0)
            {
                // verify if is not changed location from the previus configuration
                if (saveLocation == new Point(0, 0))
                {//first time -> set location depending location wizard form
                    // Centers over the wizard, for example wizard at (100,50) sized 800x600 and
                    // dialog 300x200 gives X = 100 + (400 - 150) = 350 and Y = 50 + (300 - 100) =
                    // 250.
                    int X = WizardForm.locationWizardForm.X + ((WizardForm.sizeWizardForm.Width / 2) - Size.Width / 2);
                    int Y = WizardForm.locationWizardForm.Y + ((WizardForm.sizeWizardForm.Height / 2) - Size.Height / 2);
                    Location = new Point(X, Y);
                    StartPosition = FormStartPosition.Manual;
                }
                else
                {
                    // Same centering, but taken from locationWizard and sizeWizard when the saved
                    // location is not (0,0).
                    int X = WizardForm.locationWizard.X + ((WizardForm.sizeWizard.Width / 2) - Size.Width / 2);
                    int Y = WizardForm.locationWizard.Y + ((WizardForm.sizeWizard.Height / 2) - Size.Height / 2);
                    Location = new Point(X, Y);
                    StartPosition = FormStartPosition.Manual;
                }
            }
            else
            {
                // StartPosition is only used when a form is first shown, so on a visible dialog
                // this branch leaves the location as it is.
                this.StartPosition = FormStartPosition.CenterScreen;
            }
        }

        /// <summary>
        /// Method that handling the display resolution
        /// </summary>
        private void displaySettingsChanged(object sender, EventArgs e)
        {
            // Raised on a system event thread for any change to the display settings, and
            // recomputes the location from the wizard's saved bounds.
            centraDialogo();
        }

        #endregion Helpers

        #endregion Methods
    }
}
