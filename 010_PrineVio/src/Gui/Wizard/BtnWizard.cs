/*
 * A wizard button built as a user control that holds a picture box and a label, with user painting
 * and double buffering turned on in the constructor. EnableButton switches the background between
 * dark red and dark orchid, and ImgButton sets a zoomed background image on the picture box.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;	//Assembly
using System.Resources;		//ResourceManager and resource strings

namespace Gui.Wizard
{
	public class BtnWizard : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Label label1;
		/// <summary>
		/// Starts true to match the dark red background set in InitializeComponent.
		/// </summary>
		private bool	_enabledButton			= true;
		private System.Resources.ResourceManager _wresmgr;

		public BtnWizard()
		{
			// This call is required by the Windows.Forms Form Designer.
			InitializeComponent();

			// Styles
			this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);

			//Initializes Resource Reader
			_wresmgr = new ResourceManager("PrineVio.Wizard", Assembly.GetExecutingAssembly());
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BtnWizard));
			this.label1 = new System.Windows.Forms.Label();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.SuspendLayout();
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// pictureBox1
			// 
			this.pictureBox1.BackColor = Color.DimGray;
			
			resources.ApplyResources(this.pictureBox1, "pictureBox1");
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.TabStop = false;
			// 
			// BtnWizard
			// 
			this.BackColor = Color.DarkRed;
			this.Controls.Add(this.label1);
			this.Controls.Add(this.pictureBox1);
			this.ForeColor = Color.White;
			this.Name = "BtnWizard";
			resources.ApplyResources(this, "$this");
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
		[Category("Appearance")]
		public bool EnableButton
		{
			// Only the flag and the color change; the control's own Enabled stays as it is, so
			// clicks and focus still reach it.
			set 
			{
				this._enabledButton=value;
				if ( this._enabledButton) 
				{
					this.BackColor=Color.DarkRed;
				}
				else 
				{
					this.BackColor=Color.DarkOrchid;
				}
			}
			get 
			{
				return this._enabledButton;
			}
		}

		[Category("Appearance")]
		public System.Drawing.Image ImgButton
		{
			get{return pictureBox1.BackgroundImage;}
			// Zoom scales the image to fit the picture box while keeping its aspect ratio.
			set
			{
				pictureBox1.BackgroundImage=value;	
				pictureBox1.BackgroundImageLayout=ImageLayout.Zoom;
			}
		}		
	}
}
