namespace PrineVio
{
    partial class InsertOperatorForm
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
            if (disposing)
            {
                Microsoft.Win32.SystemEvents.DisplaySettingsChanged -= new System.EventHandler(this.displaySettingsChanged);
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InsertOperatorForm));
            this.panelTop = new System.Windows.Forms.Panel();
            this.lblTitle = new System.Windows.Forms.Label();
            this.panelBottom = new System.Windows.Forms.Panel();
            this.btAnnulla = new System.Windows.Forms.Button();
            this.btOk = new System.Windows.Forms.Button();
            this.tb_nomeOperatore = new System.Windows.Forms.TextBox();
            this.lb_operatore = new TransparentLabel();
            this.panelTop.SuspendLayout();
            this.panelBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelTop
            // 
            this.panelTop.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.panelTop.Controls.Add(this.lblTitle);
            resources.ApplyResources(this.panelTop, "panelTop");
            this.panelTop.Name = "panelTop";
            // 
            // lblTitle
            // 
            this.lblTitle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.lblTitle.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.lblTitle, "lblTitle");
            this.lblTitle.ForeColor = System.Drawing.SystemColors.Window;
            this.lblTitle.Name = "lblTitle";
            // 
            // panelBottom
            // 
            this.panelBottom.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.panelBottom.Controls.Add(this.btAnnulla);
            this.panelBottom.Controls.Add(this.btOk);
            resources.ApplyResources(this.panelBottom, "panelBottom");
            this.panelBottom.Name = "panelBottom";
            // 
            // btAnnulla
            // 
            this.btAnnulla.AutoEllipsis = true;
            this.btAnnulla.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.btAnnulla.FlatAppearance.BorderColor = System.Drawing.Color.White;
            resources.ApplyResources(this.btAnnulla, "btAnnulla");
            this.btAnnulla.ForeColor = System.Drawing.Color.White;
            this.btAnnulla.Name = "btAnnulla";
            this.btAnnulla.UseVisualStyleBackColor = true;
            this.btAnnulla.Click += new System.EventHandler(this.btAnnulla_Click);
            this.btAnnulla.Leave += new System.EventHandler(this.btAnnulla_Leave);
            this.btAnnulla.Enter += new System.EventHandler(this.btAnnulla_Enter);
            // 
            // btOk
            // 
            this.btOk.AutoEllipsis = true;
            this.btOk.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.btOk.FlatAppearance.BorderColor = System.Drawing.Color.White;
            resources.ApplyResources(this.btOk, "btOk");
            this.btOk.ForeColor = System.Drawing.Color.White;
            this.btOk.Name = "btOk";
            this.btOk.UseVisualStyleBackColor = true;
            this.btOk.Click += new System.EventHandler(this.btOk_Click);
            this.btOk.Leave += new System.EventHandler(this.btOk_Leave);
            this.btOk.Enter += new System.EventHandler(this.btOk_Enter);
            // 
            // tb_nomeOperatore
            // 
            resources.ApplyResources(this.tb_nomeOperatore, "tb_nomeOperatore");
            this.tb_nomeOperatore.Name = "tb_nomeOperatore";
            this.tb_nomeOperatore.Enter += new System.EventHandler(this.tb_nomeOperatore_Enter);
            // 
            // lb_operatore
            // 
            this.lb_operatore.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.lb_operatore, "lb_operatore");
            this.lb_operatore.Name = "lb_operatore";
            // 
            // InsertOperatorForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.lb_operatore);
            this.Controls.Add(this.tb_nomeOperatore);
            this.Controls.Add(this.panelBottom);
            this.Controls.Add(this.panelTop);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Name = "InsertOperatorForm";
            this.TopMost = true;
            this.panelTop.ResumeLayout(false);
            this.panelBottom.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Panel panelTop;
        private System.Windows.Forms.Panel panelBottom;
        protected internal System.Windows.Forms.Button btAnnulla;
        protected internal System.Windows.Forms.Button btOk;
        public System.Windows.Forms.TextBox tb_nomeOperatore;
        public TransparentLabel lb_operatore;
        private System.Windows.Forms.Label lblTitle;
    }
}
