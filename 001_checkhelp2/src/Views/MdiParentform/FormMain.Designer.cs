namespace checkhelp2.Views.MdiParentform
{
    partial class formMain
    {
        /// <summary>
        /// Variabile di progettazione necessaria.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Pulire le risorse in uso.
        /// </summary>
        /// <param name="disposing">ha valore true se le risorse gestite devono essere eliminate, false in caso contrario.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Codice generato da Progettazione Windows Form

        /// <summary>
        /// Metodo necessario per il supporto della finestra di progettazione. Non modificare
        /// il contenuto del metodo con l'editor di codice.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.timerClose = new System.Windows.Forms.Timer(this.components);
            this.progressBarCenter = new TGResize3.Controls.TGR3ProgressBar();
            this.labelPercent = new TGResize3.Controls.TGR3LabelIDC4();
            this.labelMessage = new TGResize3.Controls.TGR3LabelIDC4();
            this.timerStartup = new System.Windows.Forms.Timer(this.components);
            this.panelAppImage = new TGResize3.Controls.TGR3Panel();
            this.SuspendLayout();
            // 
            // timerClose
            // 
            this.timerClose.Tick += new System.EventHandler(this.timerClose_Tick);
            // 
            // progressBarCenter
            // 
            this.progressBarCenter.BackColor = System.Drawing.Color.White;
            this.progressBarCenter.BlockWidth = 0;
            this.progressBarCenter.ForeColor = System.Drawing.Color.Black;
            this.progressBarCenter.Location = new System.Drawing.Point(82, 23);
            this.progressBarCenter.Name = "progressBarCenter";
            this.progressBarCenter.ProgressValue = 0;
            this.progressBarCenter.Size = new System.Drawing.Size(412, 30);
            this.progressBarCenter.TabIndex = 1;
            // 
            // labelPercent
            // 
            this.labelPercent.BorderColor = System.Drawing.Color.White;
            this.labelPercent.DimensionType = TGResize3.Controls.ChangeDimensionType.FontSize;
            this.labelPercent.LabelBorderStyle = TGResize3.Controls.TipoBordo.NessunBordo;
            this.labelPercent.Location = new System.Drawing.Point(500, 23);
            this.labelPercent.LocationType = TGResize3.Controls.ChangeLocationType.SizingOnly;
            this.labelPercent.Name = "labelPercent";
            this.labelPercent.Size = new System.Drawing.Size(64, 26);
            this.labelPercent.StileTesto = TGResize3.Controls.StileTestoLabel.Comune;
            this.labelPercent.TabIndex = 2;
            this.labelPercent.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labelMessage
            // 
            this.labelMessage.BorderColor = System.Drawing.Color.White;
            this.labelMessage.DimensionType = TGResize3.Controls.ChangeDimensionType.FontSize;
            this.labelMessage.LabelBorderStyle = TGResize3.Controls.TipoBordo.NessunBordo;
            this.labelMessage.Location = new System.Drawing.Point(82, 56);
            this.labelMessage.LocationType = TGResize3.Controls.ChangeLocationType.SizingOnly;
            this.labelMessage.Name = "labelMessage";
            this.labelMessage.Size = new System.Drawing.Size(412, 31);
            this.labelMessage.StileTesto = TGResize3.Controls.StileTestoLabel.Comune;
            this.labelMessage.TabIndex = 3;
            this.labelMessage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // timerStartup
            // 
            this.timerStartup.Tick += new System.EventHandler(this.timerStartup_Tick);
            // 
            // panelAppImage
            // 
            this.panelAppImage.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panelAppImage.BorderColor = System.Drawing.Color.White;
            this.panelAppImage.BorderStyle = TGResize3.Controls.TipoBordo.NessunBordo;
            this.panelAppImage.Bordo = TGResize3.Controls.TipoBordo.NessunBordo;
            this.panelAppImage.Childs_Dimensionables = true;
            this.panelAppImage.DimensionType = TGResize3.Controls.ChangeDimensionType.FontSize;
            this.panelAppImage.Location = new System.Drawing.Point(12, 23);
            this.panelAppImage.LocationType = TGResize3.Controls.ChangeLocationType.SizingOnly;
            this.panelAppImage.Name = "panelAppImage";
            this.panelAppImage.Size = new System.Drawing.Size(64, 64);
            this.panelAppImage.TabIndex = 4;
            // 
            // formMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(198)))), ((int)(((byte)(212)))), ((int)(((byte)(238)))));
            this.ClientSize = new System.Drawing.Size(576, 110);
            this.ControlBox = false;
            this.Controls.Add(this.panelAppImage);
            this.Controls.Add(this.labelMessage);
            this.Controls.Add(this.labelPercent);
            this.Controls.Add(this.progressBarCenter);
            this.Font = new System.Drawing.Font("Verdana", 9.75F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "formMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.TopMost = true;
            this.Load += new System.EventHandler(this.formMain_Load);
            this.Layout += new System.Windows.Forms.LayoutEventHandler(this.formMain_Layout);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Timer timerClose;
        private TGResize3.Controls.TGR3ProgressBar progressBarCenter;
        private TGResize3.Controls.TGR3LabelIDC4 labelPercent;
        private TGResize3.Controls.TGR3LabelIDC4 labelMessage;
        private System.Windows.Forms.Timer timerStartup;
        private TGResize3.Controls.TGR3Panel panelAppImage;
    }
}
