/*
 * Shows the operators listed in the common configuration XML, with the one whose "selected"
 * attribute is "true" in red, and lets the user pick another. Both constructors set the paint
 * styles, build the controls, take the resizer and RTL flag from global settings, fill the list,
 * and then wire the selection handler and the Ok, Cancel and Escape closes. The second constructor
 * also sets the title, button texts and image. The XML file is the state that LoadUsers and the
 * selection handler share. Picking an item rewrites every user's "selected" attribute, saves the
 * file and rebuilds the list from it.
 */
namespace customermanagement
{
    using System;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;
    using System.Xml;
    using mivarex;
    using pelvozo;

    /// <summary>
    /// Represents a dialog that lists the operators and lets the user choose the current one.
    /// </summary>
    public partial class FormOperator : FormDialogTemplate
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FormOperator"/> class.
        /// </summary>
        public FormOperator()
        {
            this.SetStyle(
                ControlStyles.UserPaint |
                ControlStyles.AllPaintingInWmPaint |
                ControlStyles.OptimizedDoubleBuffer,
                true);

            this.InitializeComponent();

            this.Resizer = GlobalTgresize4.Instance.Resizer;
            this.IsRtl = GlobalBooleanSettingsHandler.GetValue("RTL_LAYOUT");

            // The selection handler's guard counts the list's items, so the list is filled before
            // the handler is attached.
            this.LoadUsers();
            this.lsvOperators.SelectedIndexChanged += new EventHandler(this.LsvOperators_SelectedIndexChanged);

            this.SetDefaultAppearance();

            this.KeyPress += FormMessageYesNo_KeyPress;
            this.btnOk.Click += new EventHandler(this.BtnOk_Click);
            this.btnCancel.Click += new EventHandler(this.BtnCancel_Click);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FormOperator"/> class with specified parameters.
        /// </summary>
        /// <param name="title">The title of the message form.</param>
        /// <param name="button1Text">The text to display in button1.</param>
        /// <param name="button2Text">The text to display in button2.</param>
        public FormOperator(string title, string button1Text, string button2Text)
        {
            this.SetStyle(
                ControlStyles.UserPaint |
                ControlStyles.AllPaintingInWmPaint |
                ControlStyles.OptimizedDoubleBuffer,
                true);

            this.InitializeComponent();

            this.Resizer = GlobalTgresize4.Instance.Resizer;
            this.IsRtl = GlobalBooleanSettingsHandler.GetValue("RTL_LAYOUT");

            this.LoadUsers();
            this.lsvOperators.SelectedIndexChanged += new EventHandler(this.LsvOperators_SelectedIndexChanged);

            this.Title = title;
            this.Button1Text = button1Text;
            this.Button2Text = button2Text;
            // The icon is resolved against the brand's images directory, so the form gets an
            // absolute path whatever the working directory is.
            this.ImagePath = Path.GetFullPath(Path.Combine(GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_InstallDir_Images_Path, @"Modifica utente\Modifica_utente_64_A.png"));

            this.SetDefaultAppearance();

            this.KeyPress += FormMessageYesNo_KeyPress;
            this.btnOk.Click += new EventHandler(this.BtnOk_Click);
            this.btnCancel.Click += new EventHandler(this.BtnCancel_Click);
        }

        /// <summary>
        /// Handles the Load event of the Form.
        /// </summary>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            if (this.Resizer != null)
            {
                this.Resizer.ReorderButtonConcat(this);
            }
        }

        /// <summary>
        /// Builds the same absolute icon path that the second constructor assigns to ImagePath.
        /// </summary>
        private static string GetPathImage()
        {
            return Path.GetFullPath(Path.Combine(GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_InstallDir_Images_Path, @"Modifica utente\Modifica_utente_64_A.png"));
        }

        #region private methods

        private void BtnCancel_Click(object sender, EventArgs e)
        {
            this.DoClose(DialogResult.Cancel);
        }

        private void BtnOk_Click(object sender, EventArgs e)
        {
            this.DoClose(DialogResult.OK);
        }

        private void FormMessageYesNo_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == (char)Keys.Escape)
            {
                // Escape gives the same Cancel result as the Cancel button.
                this.DoClose(DialogResult.Cancel);
            }
        }

        /// <summary>
        /// Loads the users from the configuration file and populates the list view.
        /// </summary>
        private void LoadUsers()
        {
            // The list is cleared first because this runs again after every save, and without the
            // clear each reload would append a second copy of every operator.
            this.lsvOperators.Items.Clear();

            string commonConfigXml = GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_DataDir_Paths.CommonConfigXml;

            try
            {
                var xmlDoc = new XmlDocument();
                // With no resolver, loading does not fetch external DTDs or entities named in the
                // file.
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(commonConfigXml);

                // The query matches user elements under any users element at any depth, and each
                // element's inner text becomes an operator name.
                XmlNodeList userNodes = xmlDoc.SelectNodes("//users/user");

                // When no users are configured, a single "Default user" placeholder is shown, and
                // the selection handler never writes it back.
                if (userNodes == null || userNodes.Count == 0)
                {
                    ListViewItem userDefaultNode = new ListViewItem("Default user", 0);
                    this.lsvOperators.Items.Add(userDefaultNode);
                    return;
                }

                foreach (XmlNode node in userNodes)
                {
                    ListViewItem userNode = new ListViewItem(node.InnerText, 0);

                    // Each user element needs a "selected" attribute. If it is missing, the
                    // indexer returns null, the exception jumps to the catch, and "Default user"
                    // is appended after any items already added.
                    if (node.Attributes["selected"].InnerText.Equals("true", StringComparison.InvariantCultureIgnoreCase))
                    {
                        userNode.ForeColor = Color.Red;
                    }

                    this.lsvOperators.Items.Add(userNode);
                }
            }
            catch
            {
                // Any load failure, such as a missing or malformed file, ends here and leaves the
                // placeholder entry.
                ListViewItem userNode = new ListViewItem("Default user", 0);
                this.lsvOperators.Items.Add(userNode);
            }
        }

        /// <summary>
        /// Event handler for the SelectedIndexChanged event of the ListView control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void LsvOperators_SelectedIndexChanged(object sender, EventArgs e)
        {
            string commonConfigXml = GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_DataDir_Paths.CommonConfigXml;

            try
            {
                // Layout is suspended here and resumed in the finally block, so it is resumed on
                // the early return and on exceptions as well.
                this.SuspendLayout();

                var xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(commonConfigXml);

                XmlNodeList userNodes = xmlDoc.SelectNodes("//users/user");

                // Nothing is written when the list holds one entry, nothing is selected or the
                // placeholder is chosen.
                if (this.lsvOperators.Items.Count == 1 ||
                    this.lsvOperators.SelectedItems.Count == 0 ||
                    this.lsvOperators.SelectedItems[0].Text.Equals("Default user", StringComparison.InvariantCultureIgnoreCase))
                {
                    return;
                }

                // For example, with users "A" (selected) and "B", choosing "B" writes false on A
                // and true on B. The colors set in this loop are thrown away when LoadUsers
                // rebuilds the list from the saved file.
                foreach (XmlNode node in userNodes)
                {
                    // This match is ordinal and case-sensitive, unlike the placeholder check, so
                    // every element whose text equals the chosen name is marked true.
                    if (node.InnerText == this.lsvOperators.SelectedItems[0].Text)
                    {
                        node.Attributes["selected"].InnerText = "true";
                        this.lsvOperators.SelectedItems[0].ForeColor = Color.Red;
                    }
                    else
                    {
                        node.Attributes["selected"].InnerText = "false";
                        this.lsvOperators.SelectedItems[0].ForeColor = Color.Black;
                    }
                }

                xmlDoc.Save(commonConfigXml);
                // Reloading clears and refills the list, so afterwards no item is selected and the
                // red marking comes only from the file.
                this.LoadUsers();
            }
            catch
            {
                // On any failure the list is rebuilt from the file as it was last saved, so the
                // in-memory change is dropped.
                this.LoadUsers();
            }
            finally
            {
                this.ResumeLayout(false);
                this.PerformLayout();
            }
        }

        #endregion
    }
}
