/*
 * Adds a 40-pixel-high button panel to the base MDI child form, docked to the bottom with a dark
 * grey background. Each constructor runs the base constructor first and then builds the panel, so
 * the panel is added to a form that is already set up.
 */
using System.Drawing;
using System.Windows.Forms;

namespace mivarex
{
    /// <summary>
    /// A FormChildTemplate
    /// </summary>
    public class FormChildTemplate : TgrFormChildTemplate
    {
        #region Visual Controls
        /// <summary>
        /// Buttons panel
        /// </summary>
        protected TgrPanel pnlButtons;
        #endregion

        /// <summary>
        /// Create FormChildTemplate
        /// </summary>
        public FormChildTemplate()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Create FormChildTemplate
        /// </summary>
        /// <param name="mdiParent">MdiParent Form</param>
        /// <param name="resizer">resizer object</param>
        /// <param name="borderStyle">MdiClient borderStyle</param>
        public FormChildTemplate( Form mdiParent, Resizer resizer, BorderStyle borderStyle = BorderStyle.None )
            : base( mdiParent, resizer, borderStyle )
        {
            // The base constructor has already set the MDI parent, the border style and the
            // resizer, so this only adds the panel on top of that setup.
            InitializeComponent();
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// The panel's location and height fit the client area: 464 + 40 = 504, the client height,
        /// which matches its bottom docking.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlButtons = new TgrPanel();

            this.SuspendLayout();

            // 
            // pnlButtons
            // 
            this.pnlButtons.BackColor = System.Drawing.Color.FromArgb( ( (int)( ( (byte)( 51 ) ) ) ), ( (int)( ( (byte)( 51 ) ) ) ), ( (int)( ( (byte)( 51 ) ) ) ) );
            this.pnlButtons.BorderColor = System.Drawing.Color.White;
            this.pnlButtons.BorderStyle = BorderType.None;
            this.pnlButtons.ChildControlsResizable = true;
            this.pnlButtons.DimensionType = DimensionType.Proportional;
            this.pnlButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlButtons.Location = new System.Drawing.Point( 0, 464 );
            this.pnlButtons.LocationType = LocationType.Proportional;
            this.pnlButtons.Margin = new System.Windows.Forms.Padding( 0 );
            this.pnlButtons.Name = "pnlButtons";
            this.pnlButtons.Size = new System.Drawing.Size( 800, 40 );
            this.pnlButtons.TabIndex = 4;

            // 
            // FormChildTemplate
            // 
            this.ClientSize = new System.Drawing.Size( 800, 504 );
            this.Controls.Add( this.pnlButtons );
            this.Name = "FormChildTemplate";

            this.ResumeLayout( false );
        }
        #endregion
    }
}
