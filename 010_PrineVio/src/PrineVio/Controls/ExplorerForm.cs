/*
 * A borderless, always-on-top form that hosts an Axone3Explorer filling its whole client area and
 * keeps itself centered on the primary screen. The constructor builds the explorer with the owning
 * wizard, lays out the form and subscribes to display setting changes. Dispose removes that
 * subscription.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Microsoft.Win32;

namespace PrineVio.Controls
{
	public class ExplorerForm : System.Windows.Forms.Form
	{
		public  Axone3Explorer axone3Explorer;
		private Container components = null;
		
		WizardForm 				_parent;
		
		public ExplorerForm(WizardForm parent)
		{
			// _parent must be set first because initAxone3Explorer hands it to the explorer.
			_parent 	= parent;
			initAxone3Explorer();
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			
			SystemEvents.DisplaySettingsChanged += new EventHandler(displaySettingsChanged);
		}
		
		/// <summary>
		/// Recenters on the primary screen. For example, a 1024x768 screen and a 610x395 form give
		/// (207, 186), since (768-395)/2 rounds down from 186.5.
		/// </summary>
		private void displaySettingsChanged(object sender, EventArgs e)
		{
			int screenHeigh 	= Screen.PrimaryScreen.Bounds.Height;
			int screenWidth		= Screen.PrimaryScreen.Bounds.Width;
			int screenPosX		= (screenWidth - this.Width) / 2;
			int screenPosY		= (screenHeigh - this.Height) / 2;
			
			this.Location		= new Point(screenPosX,screenPosY);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// SystemEvents is static, so the subscription would keep this form alive after
				// disposal. A new delegate for the same target and method removes the one added in
				// the constructor.
				SystemEvents.DisplaySettingsChanged -= new EventHandler(displaySettingsChanged);
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		
		private void initAxone3Explorer()
		{
			// In design mode the explorer is built without the wizard.
			if(!this.DesignMode)
				axone3Explorer = new Axone3Explorer(_parent);
			else
				axone3Explorer = new Axone3Explorer(null);
				
			axone3Explorer.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			axone3Explorer.Cursor = System.Windows.Forms.Cursors.Default ;
			axone3Explorer.Dock = System.Windows.Forms.DockStyle.Fill;
			axone3Explorer.Location = new System.Drawing.Point(0, 0);
			axone3Explorer.Name = "axone3Explorer";
			axone3Explorer.Size = new System.Drawing.Size(610, 395);
			axone3Explorer.TabIndex = 0;
			
			this.Controls.Add(axone3Explorer);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// ExplorerForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(610, 395);
			this.ControlBox = false;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "ExplorerForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Explorer";
			this.TopMost = true;
			this.ResumeLayout(false);
		}
		#endregion
	}
}
