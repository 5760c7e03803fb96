namespace customermanagement
{
    using System;
    using System.ComponentModel;
    using System.IO;
    using System.Windows.Forms;
    using mivarex;
    using pelvozo;

    /// <summary>
    /// Represents a message form with Yes and No buttons, used to display messages to the user with options to select 'Yes' or 'No'.
    /// </summary>
    public partial class FormMessageYesNo : FormMessageYesNoTemplate
    {
        private bool isFlagVisible;

        private string flagText = string.Empty;

        /// <summary>
        /// Initializes a new instance of the <see cref="FormMessageYesNo"/> class.
        /// </summary>
        public FormMessageYesNo()
        {
            // UserPaint with AllPaintingInWmPaint and OptimizedDoubleBuffer draws the dialog in an
            // off-screen buffer, so redraws do not flicker.
            this.SetStyle(
                ControlStyles.UserPaint |
                ControlStyles.AllPaintingInWmPaint |
                ControlStyles.OptimizedDoubleBuffer,
                true);

            this.InitializeComponent();

            this.SetDefaultAppearance();

            // Escape closes with Cancel, the same result as the second button.
            this.KeyPress += FormMessageYesNo_KeyPress;
            this.btnOk.Click += new EventHandler(this.BtnOk_Click);
            this.btnCancel.Click += new EventHandler(this.BtnCancel_Click);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FormMessageYesNo"/> class with specified parameters.
        /// </summary>
        /// <param name="title">The title of the message form.</param>
        /// <param name="message">The message to display in the form.</param>
        /// <param name="messageType">The type of message to display, indicating its icon and buttons.</param>
        /// <param name="isFlagVisible">Indicates whether the 'Do not show again' flag is visible.</param>
        public FormMessageYesNo(string title, string message, MessageType messageType = MessageType.QUESTION, bool isFlagVisible = false)
        {
            // Writes the field, not the FlagText property, because the property setter touches
            // chkFlag, which exists only after InitializeComponent.
            this.flagText = string.Empty;
            this.Resizer = GlobalTgresize4.Instance.Resizer;
            this.IsRtl = GlobalBooleanSettingsHandler.GetValue("RTL_LAYOUT");

            this.SetStyle(
                ControlStyles.UserPaint |
                ControlStyles.AllPaintingInWmPaint |
                ControlStyles.OptimizedDoubleBuffer,
                true);

            this.InitializeComponent();

            this.SetDefaultAppearance();

            this.Title = title;
            this.Message = message;
            // QUESTION and WARNING get Yes/No labels; every other kind gets OK/Cancel. The labels
            // change, but the results do not: the first button always returns DialogResult.OK and
            // the second DialogResult.Cancel.
            this.Button1Text = messageType == MessageType.QUESTION || messageType == MessageType.WARNING ? GlobalResHandler.GetString("IDS_YES") : GlobalResHandler.GetString("IDS_OK");
            this.Button2Text = messageType == MessageType.QUESTION || messageType == MessageType.WARNING ? GlobalResHandler.GetString("IDS_NO") : GlobalResHandler.GetString("IDS_CANCEL");
            this.ImagePath = GetPathImage(messageType);
            // Only stored here; OnLoad reads it once to decide whether the check box panel stays.
            this.isFlagVisible = isFlagVisible;

            this.KeyPress += FormMessageYesNo_KeyPress;
            this.btnOk.Click += new EventHandler(this.BtnOk_Click);
            this.btnCancel.Click += new EventHandler(this.BtnCancel_Click);
        }

        /// <summary>
        /// Gets or sets the text for the flag.
        /// </summary>
        /// <value>
        /// The flag text.
        /// </value>
        [Browsable(true)]
        public string FlagText
        {
            get
            {
                return this.flagText;
            }

            set
            {
                this.flagText = value;
                // Keeps the check box caption in step with the field.
                this.chkFlag.Text = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the flag is checked.
        /// </summary>
        /// <value>
        ///   <c>true</c> if the flag is checked; otherwise, <c>false</c>.
        /// </value>
        [Browsable(true)]
        public bool IsFlagChecked
        {
            get
            {
                // No backing field: the value is the check box state itself.
                return this.chkFlag.Checked;
            }

            set
            {
                this.chkFlag.Checked = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the flag is visible.
        /// </summary>
        /// <value>
        ///   <c>true</c> if the flag is visible; otherwise, <c>false</c>.
        /// </value>
        [Browsable(true)]
        public bool IsFlagVisible
        {
            get
            {
                return this.isFlagVisible;
            }

            set
            {
                // Has an effect only if set before the form loads, because OnLoad reads it once.
                this.isFlagVisible = value;
            }
        }

        /// <summary>
        /// Gets the path of the image based on the specified message type.
        /// </summary>
        /// <param name="messageType">The type of message.</param>
        /// <returns>The full path to the image file.</returns>
        protected static string GetPathImage(MessageType messageType)
        {
            // WARNING has no case of its own and shares the default icon with any other value.
            // Paths are relative to the brand images directory, and the file's existence is not
            // checked here.
            switch (messageType)
            {
                case MessageType.ERROR:
                    {
                        return Path.GetFullPath(Path.Combine(GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_InstallDir_Images_Path, @"Attenzione\Attenzione_64_A.png"));
                    }

                case MessageType.QUESTION:
                    {
                        return Path.GetFullPath(Path.Combine(GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_InstallDir_Images_Path, @"Help\Help_64_A.png"));
                    }

                case MessageType.INFORMATION:
                    {
                        return Path.GetFullPath(Path.Combine(GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_InstallDir_Images_Path, @"Info\Info_64_A.png"));
                    }

                case MessageType.WAIT:
                    {
                        return Path.GetFullPath(Path.Combine(GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_InstallDir_Images_Path, @"Wait\Wait_64_A.png"));
                    }

                default:
                    {
                        return Path.GetFullPath(Path.Combine(GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_InstallDir_Images_Path, @"Avviso\Avviso_64_A.png"));
                    }
            }
        }

        /// <summary>
        /// Handles the Load event of the Form.
        /// </summary>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // The parameterless constructor does not assign Resizer, so this check can skip button
            // reordering.
            if (this.Resizer != null)
            {
                this.Resizer.ReorderButtonConcat(this);
            }

            // Hiding the panel leaves chkFlag.Checked untouched, so IsFlagChecked still returns
            // whatever value was last assigned.
            if (!this.IsFlagVisible)
            {
                this.pnlFlag.Visible = false;
                this.FlagText = string.Empty;
            }
        }

        #region private methods

        private void BtnCancel_Click(object sender, EventArgs e)
        {
            this.DoClose(DialogResult.Cancel);
        }

        private void BtnOk_Click(object sender, EventArgs e)
        {
            // Returns OK even when the button is labelled Yes, so callers test for
            // DialogResult.OK.
            this.DoClose(DialogResult.OK);
        }

        private void FormMessageYesNo_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == (char)Keys.Escape)
            {
                this.DoClose(DialogResult.Cancel);
            }
        }

        #endregion
    }
}
