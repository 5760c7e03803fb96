/*
 * Hosts one full-size themed button that toggles the wizard between its normal tool list and the
 * older tools. The constructor flag picks the starting state: false shows the "show other" text
 * with a forward arrow, true shows the "return" text with a back arrow. Clicking only raises
 * ShowOtherEvent, and the subscriber decides what to show and rebuilds the control. Image and
 * color errors are caught, so a missing theme file leaves the designer defaults in place.
 */
using System;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using PrineVio;
using PrineVio.Tools;


namespace PrineVio
{
    public partial class ShowOtherButton : UserControl
    {
        #region Fields

        #region Events

        /// <summary>
        /// Raised on every click with no argument data; a handler must be attached before the first
        /// click, because the event is invoked without a null check.
        /// </summary>
        public event EventHandler ShowOtherEvent;

        #endregion Events

        #region Variables

        private WizardForm parent;

        /// <summary>
        /// Both captions are read once from the parent's resource manager and stay public for the
        /// owner to read.
        /// </summary>
        public string strShowOther;
        public string strReturn;

        #endregion Variables

        #endregion Fields

        #region Methods

        #region Constructors

        /// <summary>
        /// showedOther describes the current state, so true shows the caption and arrow that lead
        /// back.
        /// </summary>
        public ShowOtherButton(WizardForm _parent, bool showedOther)
        {
            InitializeComponent();
            parent = _parent;
            strShowOther = parent._resourcemgr.GetString("wpUserProd_Label_ShowOther");
            strReturn = parent._resourcemgr.GetString("wpUserProd_Label_Return");
            // Called before the image is set so a theme error does not stop the caption and arrow
            // from being applied.
            setGraphicWizard();

            if (showedOther)
            {
                btnShowOther.Text = strReturn;
                LoadImgIndietro();
            }
            else
            {
                btnShowOther.Text = strShowOther;
                LoadImgAvanti();
            }
           
        }

        #endregion Constructors

        #region Event handlers

        private void btnShowAll_Click(object sender, EventArgs e)
        {
            // Passes this control as sender so one handler can serve several instances.
            ShowOtherEvent(this, EventArgs.Empty);
        }

        /// <summary>
        /// Event for button that handling the mouse enter button.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnShowAll_MouseEnter(object sender, EventArgs e)
        {
            // Only the text color changes on hover; the background comes from the
            // MouseOverBackColor set in setGraphicWizard.
            btnShowOther.ForeColor = Theme.Instance().GetColor(LIST_COLOR.BTSHOWALLCLICK_FORE);
        }

        /// <summary>
        /// Event for button that handling mouse leave button.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnShowAll_MouseLeave(object sender, EventArgs e)
        {
            btnShowOther.ForeColor = Theme.Instance().GetColor(LIST_COLOR.BTSHOWALL_FORE);
        }
        #endregion Event handlers

        #region Helpers
        /// <summary>
        /// Loads the 32-pixel back arrow shown in the "return" state; a load failure shows an error
        /// box and leaves the button without an image.
        /// </summary>
        private void LoadImgIndietro()
        {
            try
            {
                string path = Theme.Instance().GetPathImage("Indietro veloce", 32, FLAG_IMAGE.A);
                btnShowOther.Image = Image.FromFile(path);
                btnShowOther.ImageAlign = ContentAlignment.MiddleLeft;
            }
            catch (Exception e)
            {
                Gui.Wizard.MsgBoxExt.ShowMyMessagebox("Error in LoadImgIndietro() class -> ShowOtherButton: " + e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Loads the 32-pixel forward arrow shown before the older tools are displayed, with the
        /// same error handling as LoadImgIndietro.
        /// </summary>
        private void LoadImgAvanti()
        {
            try
            {
                string path = Theme.Instance().GetPathImage("Avanti veloce", 32, FLAG_IMAGE.A);
                btnShowOther.Image = Image.FromFile(path);
                btnShowOther.ImageAlign = ContentAlignment.MiddleLeft;

            }
            catch (Exception e)
            {
                Gui.Wizard.MsgBoxExt.ShowMyMessagebox("Error in LoadImgAvanti() class -> ShowOtherButton: " + e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
        /// <summary>
        /// Method that sets all the colors for each graphical component of the window
        /// </summary>
        private void setGraphicWizard()
        {
            // Any theme error is swallowed here, leaving the gray colors set by the designer.
            try
            {
             
                btnShowOther.BackColor = Theme.Instance().GetColor(LIST_COLOR.BTSHOWALL_BKG);
                btnShowOther.ForeColor = Theme.Instance().GetColor(LIST_COLOR.BTSHOWALL_FORE);
                btnShowOther.FlatAppearance.MouseDownBackColor = Theme.Instance().GetColor(LIST_COLOR.BTSHOWALLCLICK_BKG);
                btnShowOther.FlatAppearance.MouseOverBackColor = Theme.Instance().GetColor(LIST_COLOR.BTSHOWALLCLICK_BKG);
            }
            catch
            {
            }
        }
        #endregion Helpers

        #endregion Methods

    }
}
