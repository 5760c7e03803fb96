namespace customermanagement
{
    /// <summary>
    /// Represents a dialog for choosing the current operator.
    /// </summary>
    partial class FormOperator
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">True if managed resources should be disposed.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Reviewed and approved")]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormOperator));
            this.lsvOperators = new mivarex.TgrListView();
            this.userImageList = new System.Windows.Forms.ImageList(this.components);
            this.pnlBody.SuspendLayout();
            this.pnlFooter.SuspendLayout();
            this.pnlHeader.SuspendLayout();
            this.pnlImageContainer.SuspendLayout();
            this.SuspendLayout();

            this.btnCancel.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.btnCancel.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(250, 198, 28);
            this.btnCancel.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(250, 198, 28);
            // 
            // btnOk
            // 
            this.btnOk.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.btnOk.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(250, 198, 28);
            this.btnOk.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(250, 198, 28);

            // pnlBody
            //  
            this.pnlBody.Controls.Add(this.lsvOperators);

            // 
            // lsvOperators
            // 
            this.lsvOperators.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lsvOperators.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lsvOperators.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lsvOperators.Location = new System.Drawing.Point(0, 0);
            this.lsvOperators.MultiSelect = false;
            this.lsvOperators.Name = "lsvOperators";
            this.lsvOperators.Size = new System.Drawing.Size(310, 131);
            this.lsvOperators.SmallImageList = this.userImageList;
            this.lsvOperators.TabIndex = 0;
            this.lsvOperators.UseCompatibleStateImageBehavior = false;
            this.lsvOperators.View = System.Windows.Forms.View.SmallIcon;
            // 
            // userImageList
            // 
            this.userImageList.ImageStream = (System.Windows.Forms.ImageListStreamer)resources.GetObject("userImageList.ImageStream");
            this.userImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.userImageList.Images.SetKeyName(0, "user_16.png");
            // 
            // FormOperator
            // 
            this.ClientSize = new System.Drawing.Size(386, 206);
            this.Name = "FormOperator";
            this.pnlBody.ResumeLayout(false);
            this.pnlFooter.ResumeLayout(false);
            this.pnlHeader.ResumeLayout(false);
            this.pnlImageContainer.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private mivarex.TgrListView lsvOperators;
        private System.Windows.Forms.ImageList userImageList;
    }
}
