namespace PrineVio
{
    partial class ShowOtherButton
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.btnShowOther = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btnShowOther
            // 
            this.btnShowOther.AutoEllipsis = true;
            this.btnShowOther.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(233)))), ((int)(((byte)(233)))));
            this.btnShowOther.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnShowOther.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnShowOther.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(144)))), ((int)(((byte)(144)))), ((int)(((byte)(144)))));
            this.btnShowOther.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnShowOther.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold);
            this.btnShowOther.ForeColor = System.Drawing.Color.Black;
            this.btnShowOther.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnShowOther.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnShowOther.Location = new System.Drawing.Point(0, 0);
            this.btnShowOther.Name = "btnShowOther";
            this.btnShowOther.Size = new System.Drawing.Size(240, 45);
            this.btnShowOther.TabIndex = 6;
            this.btnShowOther.Text = "Visualizza gli strumenti di vecchia generazione";
            this.btnShowOther.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnShowOther.UseVisualStyleBackColor = false;
            this.btnShowOther.MouseLeave += new System.EventHandler(this.btnShowAll_MouseLeave);
            this.btnShowOther.Click += new System.EventHandler(this.btnShowAll_Click);
            this.btnShowOther.MouseEnter += new System.EventHandler(this.btnShowAll_MouseEnter);
            // 
            // ShowOtherButton
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.btnShowOther);
            this.Name = "ShowOtherButton";
            this.Size = new System.Drawing.Size(240, 45);
            this.ResumeLayout(false);
        }

        #endregion

        protected internal System.Windows.Forms.Button btnShowOther;
    }
}
