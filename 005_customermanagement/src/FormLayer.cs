using System;
using System.Drawing;
using System.Windows.Forms;
using mivarex;
using pelvozo;

namespace customermanagement
{
    /// <summary>
    /// The loading layer FormMain shows over its client area until the embedded forms are built.
    /// </summary>
    internal class FormLayer : FormChildTemplate
    {
        private TgrPanel pnlWait;
        private TgrLabel lblLoading;

        public FormLayer(Form mdiParent, Resizer resizer, BorderStyle borderStyle = BorderStyle.None)
            : base(mdiParent, resizer, borderStyle)
        {
            this.IsRtl = GlobalBooleanSettingsHandler.GetValue("RTL_LAYOUT");
            this.InitializeComponent();
            this.SetDefaultAppearance();
        }

        protected override void SetDefaultAppearance()
        {
            base.SetDefaultAppearance();
            this.lblLoading.Text = GlobalResHandler.GetString("IDS_LOADING");
        }

        private void InitializeComponent()
        {
            this.pnlWait = new TgrPanel();
            this.lblLoading = new TgrLabel();
            this.SuspendLayout();
            // 
            // pnlWait
            // 
            this.pnlWait.BackgroundImage = global::customermanagement.Properties.Resources.Wait_128_A;
            this.pnlWait.BackgroundImageLayout = ImageLayout.Center;
            this.pnlWait.BorderColor = Color.White;
            this.pnlWait.BorderStyle = BorderType.None;
            this.pnlWait.DimensionType = DimensionType.Proportional;
            this.pnlWait.Dock = DockStyle.Fill;
            this.pnlWait.LocationType = LocationType.Proportional;
            this.pnlWait.Name = "pnlWait";
            this.pnlWait.Size = new Size(800, 404);
            // 
            // lblLoading
            // 
            this.lblLoading.BorderStyle = BorderType.None;
            this.lblLoading.CharacterCasing = CharacterCasingEx.Normal;
            this.lblLoading.DimensionType = DimensionType.Proportional;
            this.lblLoading.Dock = DockStyle.Bottom;
            this.lblLoading.Font = new Font("Verdana", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lblLoading.ForeColor = Color.FromArgb(51, 51, 51);
            this.lblLoading.LocationType = LocationType.Proportional;
            this.lblLoading.Name = "lblLoading";
            this.lblLoading.Size = new Size(800, 60);
            this.lblLoading.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // FormLayer
            // 
            this.ClientSize = new Size(800, 504);
            this.Controls.Add(this.pnlWait);
            this.Controls.Add(this.lblLoading);
            this.Controls.SetChildIndex(this.pnlWait, 0);
            this.Name = "FormLayer";
            this.ResumeLayout(false);
        }
    }
}
