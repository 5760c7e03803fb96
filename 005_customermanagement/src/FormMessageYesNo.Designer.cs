namespace customermanagement
{
    /// <summary>
    /// Represents a custom form for displaying a message with 'Yes' and 'No' options.
    /// </summary>
    partial class FormMessageYesNo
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
            this.pnlFlag = new mivarex.TgrPanel();
            this.chkFlag = new mivarex.TgrCheckBox();
            this.pnlBody.SuspendLayout();
            this.pnlFooter.SuspendLayout();
            this.pnlHeader.SuspendLayout();
            this.pnlImageContainer.SuspendLayout();
            this.pnlContainer.SuspendLayout();
            this.pnlFlag.SuspendLayout();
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
            this.lblMessage.Multiline = true;
            this.lblMessage.Size = new System.Drawing.Size(310, 91);
            // 
            // pnlContainer
            // 
            this.pnlContainer.Controls.Add(this.pnlFlag);
            this.pnlContainer.Controls.SetChildIndex(this.pnlFlag, 0);
            this.pnlContainer.Controls.SetChildIndex(this.lblMessage, 0);
            // 
            // pnlFlag
            // 
            this.pnlFlag.BorderColor = System.Drawing.Color.White;
            this.pnlFlag.BorderStyle = mivarex.BorderType.None;
            this.pnlFlag.ChildControlsResizable = true;
            this.pnlFlag.Controls.Add(this.chkFlag);
            this.pnlFlag.DimensionType = mivarex.DimensionType.Parent;
            this.pnlFlag.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlFlag.Location = new System.Drawing.Point(0, 91);
            this.pnlFlag.LocationType = mivarex.LocationType.Parent;
            this.pnlFlag.Margin = new System.Windows.Forms.Padding(0);
            this.pnlFlag.Name = "pnlFlag";
            this.pnlFlag.Padding = new System.Windows.Forms.Padding(5, 5, 5, 10);
            this.pnlFlag.Size = new System.Drawing.Size(310, 40);
            this.pnlFlag.TabIndex = 3;
            // 
            // chkFlag
            // 
            this.chkFlag.AutoSize = true;
            this.chkFlag.BackColor = System.Drawing.Color.FromArgb(233, 233, 233);
            this.chkFlag.BackColorDefault = System.Drawing.Color.FromArgb(233, 233, 233);
            this.chkFlag.BackColorDisabled = System.Drawing.Color.FromArgb(233, 233, 233);
            this.chkFlag.BackColorFocused = System.Drawing.Color.FromArgb(233, 233, 233);
            this.chkFlag.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chkFlag.Font = new System.Drawing.Font("Verdana", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkFlag.ForeColorDefault = System.Drawing.Color.FromArgb(51, 51, 51);
            this.chkFlag.ForeColorDisabled = System.Drawing.Color.FromArgb(233, 233, 233);
            this.chkFlag.ForeColorFocused = System.Drawing.Color.FromArgb(51, 51, 51);
            this.chkFlag.Location = new System.Drawing.Point(5, 5);
            this.chkFlag.Margin = new System.Windows.Forms.Padding(0);
            this.chkFlag.Name = "chkFlag";
            this.chkFlag.Size = new System.Drawing.Size(300, 25);
            this.chkFlag.TabIndex = 0;
            this.chkFlag.UseVisualStyleBackColor = false;
            // 
            // FormMessageYesNo
            // 
            this.ClientSize = new System.Drawing.Size(386, 206);
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "FormMessageYesNo";
            this.pnlBody.ResumeLayout(false);
            this.pnlFooter.ResumeLayout(false);
            this.pnlHeader.ResumeLayout(false);
            this.pnlImageContainer.ResumeLayout(false);
            this.pnlContainer.ResumeLayout(false);
            this.pnlFlag.ResumeLayout(false);
            this.pnlFlag.PerformLayout();
            this.ResumeLayout(false);
        }

        private mivarex.TgrPanel pnlFlag;
        private mivarex.TgrCheckBox chkFlag;
    }
}
