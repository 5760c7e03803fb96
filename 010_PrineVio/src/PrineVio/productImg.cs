/*
 * A selectable product entry made of a picture, a transparent label and a checkbox or radio
 * button, of which only one is visible and enabled at a time. Constructors fill in the image and
 * text, apply theme colors, right-align the label for the ar-AE, fa-IR and he-IL cultures, and can
 * shift everything 25 pixels as an indent. In radio mode, clicks go through select, which walks
 * the parent's controls and leaves only radio-mode productImg siblings sharing this id checked.
 * The control paints transparently, asks its parent to redraw the area beneath it when visibility
 * changes, and recolors its label on focus enter and leave.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;

using PrineVio.Tools;

namespace PrineVio
{
	public class productImg : System.Windows.Forms.UserControl
	{
		#region 	private fields

		/// <summary>
		/// Records which control is active; setRadio keeps it in step with the visibility of
		/// checkBox1 and radioButton1.
		/// </summary>
		private bool radio=false;
		/// <summary>
		/// The identity compared in select; entries with equal ids are checked together in radio
		/// mode.
		/// </summary>
		private string id="instrument_";
		/// <summary>
		/// Set by the constructors and by setName, but ctrltext reads the label, not this field.
		/// </summary>
		private string text="control text";
		private Color startColor = Color.FromArgb( 199, 214, 237 );

		#endregion

		#region 	public boolean properties
		public bool isRadioButton
		{
			set
			{
				this.radio=value;
				setRadio(this.radio);
			}
			get
			{
				return radio;
			}
		}
		#endregion

		#region 	other public properties
		/// <summary>
		/// Setting writes both the field and the label; getting returns the label text.
		/// </summary>
		public string ctrltext
		{
			set
			{
				this.text=value;
				transparentLabel1.Text=this.text;
			}
			get
			{
				return transparentLabel1.Text;
			}
		}
		public Image ctrlImage
		{
			set
			{
				pictureBox1.Image=value;
			}
			get
			{
				return pictureBox1.Image;
			}
		}		
		#endregion

		/// <summary>
		/// Updates only the field, so the label text shown on screen does not change.
		/// </summary>
		public void setName(string name)
		{
			this.text=name;
		}

		public PictureBox pictureBox1;		
		protected TransparentLabel transparentLabel1;
		public RadioButton radioButton1;
		public CheckBox checkBox1;

		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Parameterless constructor: checkbox mode, placeholder label text and the default id.
		/// </summary>
		public productImg()
		{
			InitializeComponent();
			this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);

			this.transparentLabel1.Text="text";


			//start with checkbox,then you can then change it..! but not now
			setRadio(false);
			this.radio=false;

			// Opaque stays off so that, together with the transparent style from CreateParams, the
			// parent shows through.
			this.SetStyle(ControlStyles.Opaque, false);

			
			//setting up the theme
			radioButton1.BackColor=Theme.Instance().GetColor(LIST_COLOR.PRODIMG_RADIO_BKG);
			radioButton1.ForeColor=Theme.Instance().GetColor(LIST_COLOR.PRODIMG_RADIO_FORE);
			checkBox1.BackColor=Theme.Instance().GetColor(LIST_COLOR.PRODIMG_CHECKBOX_BKG);
			checkBox1.ForeColor=Theme.Instance().GetColor(LIST_COLOR.PRODIMG_CHECKBOX_FORE);
			transparentLabel1.ForeColor=Theme.Instance().GetColor(LIST_COLOR.PRODIMG_LABEL_FORE);
			
			//if the culture is arabic, align the test to the right: because of pictureBox is not appeared in Arabic Win2k/Winxp
			if	((Thread.CurrentThread.CurrentUICulture.Name=="ar-AE")	||
				(Thread.CurrentThread.CurrentUICulture.Name=="fa-IR")	||
				(Thread.CurrentThread.CurrentUICulture.Name=="he-IL"))
			{
				// The culture name must match exactly; ar-SA, for example, gets left alignment.
				this.transparentLabel1.TextAlign=ContentAlignment.MiddleRight;
			}
			else
			{
				this.transparentLabel1.TextAlign=ContentAlignment.MiddleLeft;
			}

		}

		/// <summary>
		/// Constructor method 1
		/// </summary>
		/// <param name="id">ElementID of the Component. THIS ELEMENT ALSO //HAS TO BE//EXISTING!</param>
		/// <param name="img">display image</param>
		/// <param name="name">Name of the instrument - has to be the same as in the XML will be displayed next to the image</param>
		/// <param name="isradio">Is this instrument in a radioGroup or an multiple selection?</param>
		/// <param name="parent">the parent container</param>
		public productImg(string id, System.Drawing.Image img, string name, bool isradio, System.Windows.Forms.Control parent,bool mirrored,bool indent,bool visualImg)
		{
			InitializeComponent();
			
			// Without an image the picture box is hidden, the check controls move to (0,17) and
			// the label moves to (20,11), so the row starts at the left edge.
			if(visualImg)
				this.pictureBox1.Image=img;
			else
			{
				pictureBox1.Visible=false;
				pictureBox1.BorderStyle=BorderStyle.None;
				
				checkBox1.Location=new Point(0,17);
				radioButton1.Location=new Point(0,17);
				transparentLabel1.Location= new Point(20,11);;
			}

			this.id=id;	
			this.text=name;
			
			setRadio(isradio);
			this.SetStyle(ControlStyles.Opaque, false);
			
			//setting up the theme
			radioButton1.BackColor=Theme.Instance().GetColor(LIST_COLOR.PRODIMG_RADIO_BKG);
			radioButton1.ForeColor=Theme.Instance().GetColor(LIST_COLOR.PRODIMG_RADIO_FORE);
			checkBox1.BackColor=Theme.Instance().GetColor(LIST_COLOR.PRODIMG_CHECKBOX_BKG);
			checkBox1.ForeColor=Theme.Instance().GetColor(LIST_COLOR.PRODIMG_CHECKBOX_FORE);
			transparentLabel1.ForeColor=Theme.Instance().GetColor(LIST_COLOR.PRODIMG_LABEL_FORE);
			this.transparentLabel1.Text=name;
			
			//if the culture is arabic, align the test to the right: because of pictureBox is not appeared in Arabic Win2k/Winxp
			if	((Thread.CurrentThread.CurrentUICulture.Name=="ar-AE")	||
				(Thread.CurrentThread.CurrentUICulture.Name=="fa-IR")	||
				(Thread.CurrentThread.CurrentUICulture.Name=="he-IL"))
			{
				this.transparentLabel1.TextAlign=ContentAlignment.MiddleRight;
			}
			else
			{
				this.transparentLabel1.TextAlign=ContentAlignment.MiddleLeft;
			}

			// The indent runs after the moves above, so when visualImg is false it shifts from the
			// no-image positions.
			if(indent) indentControl();
		}
		
		/// <summary>
		/// The id keeps its default value here, so in radio mode select treats every entry built
		/// this way as the same one. The name goes to the field, while displayedName is what the
		/// label shows.
		/// </summary>
		public productImg(System.Drawing.Image img, string name, string displayedName, bool isradio, bool indent)
		{
			InitializeComponent();

			this.pictureBox1.Image=img;	
			this.text=name;
			
			setRadio(isradio);
			this.SetStyle(ControlStyles.Opaque, false);
			
			//setting up the theme
			radioButton1.BackColor=Theme.Instance().GetColor(LIST_COLOR.PRODIMG_RADIO_BKG);
			radioButton1.ForeColor=Theme.Instance().GetColor(LIST_COLOR.PRODIMG_RADIO_FORE);
			checkBox1.BackColor=Theme.Instance().GetColor(LIST_COLOR.PRODIMG_CHECKBOX_BKG);
			checkBox1.ForeColor=Theme.Instance().GetColor(LIST_COLOR.PRODIMG_CHECKBOX_FORE);
			transparentLabel1.ForeColor=Theme.Instance().GetColor(LIST_COLOR.PRODIMG_LABEL_FORE);
			this.transparentLabel1.Text=displayedName;
			
			//if the culture is arabic, align the test to the right: because of pictureBox is not appeared in Arabic Win2k/Winxp
			if	((Thread.CurrentThread.CurrentUICulture.Name=="ar-AE")	||
				(Thread.CurrentThread.CurrentUICulture.Name=="fa-IR")	||
				(Thread.CurrentThread.CurrentUICulture.Name=="he-IL"))
			{
				this.transparentLabel1.TextAlign=ContentAlignment.MiddleRight;
			}
			else
			{
				this.transparentLabel1.TextAlign=ContentAlignment.MiddleLeft;
			}

			if(indent) indentControl();
		}

		/// <summary>
		/// InvalidateEx repaints the parent's area under this control first, then Invalidate
		/// repaints the control itself on top, so the transparent control does not keep showing
		/// stale pixels.
		/// </summary>
		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			this.InvalidateEx();
			this.Invalidate();
		}

		/// <summary>
		/// Adds the transparent extended window style so that what lies beneath is painted first
		/// and shows through.
		/// </summary>
		protected override CreateParams CreateParams
		{
			get
			{
				CreateParams cp = base.CreateParams;
				cp.ExStyle |= 0x00000020; //WS_EX_TRANSPARENT       
				return cp;
			}
		}

		/// <summary>
		/// Checks the active control and disables it so the user cannot clear it; the enter, leave
		/// and label click handlers also skip a disabled box.
		/// </summary>
		public void checkAndDisable()
		{
			if(isRadio())
			{
				radioButton1.Checked=true;
				radioButton1.Enabled=false;
			}
			else
			{
				checkBox1.Checked=true;
				checkBox1.CheckState=CheckState.Checked;
				checkBox1.Enabled=false;
			}
		}

		/// <summary>
		/// Exactly one of the two controls ends up visible and enabled; the checked state is not
		/// carried over when switching modes.
		/// </summary>
		public void  setRadio(bool radio)
		{
			this.radio=radio;
			checkBox1.Enabled=!radio;
			checkBox1.Visible=!radio;
			radioButton1.Enabled=radio;
			radioButton1.Visible=radio;
		}
		public bool isRadio()
		{
			return this.radio;
		}

		/// <summary>
		/// Each call shifts again by 25 pixels, so indents add up. Left-to-right, a label at x=40
		/// with width 200 becomes x=65 with width 175, keeping its right edge at 240.
		/// Right-to-left, the picture and check controls move 25 pixels left and the label only
		/// narrows.
		/// </summary>
		public void indentControl()		
		{
			if	((Thread.CurrentThread.CurrentUICulture.Name=="ar-AE")	||
				(Thread.CurrentThread.CurrentUICulture.Name=="fa-IR")	||
				(Thread.CurrentThread.CurrentUICulture.Name=="he-IL"))
			{
				this.pictureBox1.Location=
					new Point(this.pictureBox1.Location.X-25,this.pictureBox1.Location.Y);
				this.checkBox1.Location=
					new Point(this.checkBox1.Location.X-25,this.checkBox1.Location.Y);
				this.radioButton1.Location=
					new Point(this.radioButton1.Location.X-25,this.radioButton1.Location.Y);
				this.transparentLabel1.Size=
					new Size(this.transparentLabel1.Size.Width-25,this.transparentLabel1.Size.Height);
			}	
			else
			{
				this.pictureBox1.Location=
					new Point(this.pictureBox1.Location.X+25,this.pictureBox1.Location.Y);
				this.checkBox1.Location=
					new Point(this.checkBox1.Location.X+25,this.checkBox1.Location.Y);
				this.radioButton1.Location=
					new Point(this.radioButton1.Location.X+25,this.radioButton1.Location.Y);
				this.transparentLabel1.Size=
					new Size(this.transparentLabel1.Size.Width-25,this.transparentLabel1.Size.Height);
					

				this.transparentLabel1.Location=
					new Point(this.transparentLabel1.Location.X+25,this.transparentLabel1.Location.Y);
			}			
		}
		public string getProductID()
		{
			return this.id;
		}
		public bool isSelected()
		{
			if(isRadio())return radioButton1.Checked;
			else return checkBox1.Checked;
		}
		/// <summary>
		/// Returns the id when the active control is checked, otherwise null.
		/// </summary>
		public string getProductNameIfChecked()
		{
			if(isChecked())return this.getProductID();
			else return null;
		}
		protected virtual void InvalidateEx()
		{
			// Without a parent there is nothing underneath to redraw.
			if (this.Parent == null)
				return;

			// Location and Size are in the parent's coordinates, so this rectangle is exactly the
			// area the control covers there; passing true also invalidates the parent's children
			// in that area.
			Rectangle rc = new Rectangle(this.Location,this.Size);
			this.Parent.Invalidate(rc,true);
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(productImg));
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.radioButton1 = new System.Windows.Forms.RadioButton();
			this.checkBox1 = new System.Windows.Forms.CheckBox();
			this.transparentLabel1 = new PrineVio.TransparentLabel();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.SuspendLayout();
			// 
			// pictureBox1
			// 
			this.pictureBox1.BackColor = System.Drawing.SystemColors.Control;
			this.pictureBox1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this.pictureBox1, "pictureBox1");
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.TabStop = false;
			// 
			// radioButton1
			// 
			this.radioButton1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(233)), ((System.Byte)(233)), ((System.Byte)(233)));
			resources.ApplyResources(this.radioButton1, "radioButton1");
			this.radioButton1.Name = "radioButton1";
			this.radioButton1.UseVisualStyleBackColor = false;
			this.radioButton1.Click += new System.EventHandler(this.radioButton1_Click);
			// 
			// checkBox1
			// 
			this.checkBox1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(233)), ((System.Byte)(233)), ((System.Byte)(233)));
			resources.ApplyResources(this.checkBox1, "checkBox1");
			this.checkBox1.Name = "checkBox1";
			this.checkBox1.TabStop = false;
			this.checkBox1.UseVisualStyleBackColor = false;
			this.checkBox1.Click += new System.EventHandler(this.checkBox1_Click);
			// 
			// transparentLabel1
			// 
			this.transparentLabel1.BackColor = System.Drawing.SystemColors.Control;
			resources.ApplyResources(this.transparentLabel1, "transparentLabel1");
			this.transparentLabel1.Name = "transparentLabel1";
			this.transparentLabel1.TabStop = false;
			this.transparentLabel1.Click += new System.EventHandler(this.transparentLabel1_Click);
			// 
			// productImg
			// 
			this.Controls.Add(this.transparentLabel1);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.checkBox1);
			this.Controls.Add(this.radioButton1);
			resources.ApplyResources(this, "$this");
			this.Name = "productImg";
			this.Leave += new System.EventHandler(this.productImg_Leave);
			this.Enter += new System.EventHandler(this.productImg_Enter);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Sets only the active control; the hidden one keeps its state.
		/// </summary>
		public void Checked(bool val)
		{
			if(this.isRadio())
			{
				this.radioButton1.Checked=val;
			}		
			else
			{
				this.checkBox1.Checked=val;
			}
		}
		public bool isChecked()
		{
			bool val=false;
			if(this.isRadio())val=this.radioButton1.Checked;
			else val=this.checkBox1.Checked;
			return val;
		}
		/// <summary>
		/// Unlike Checked, this sets both controls regardless of mode; setting CheckState also
		/// updates checkBox1.Checked.
		/// </summary>
		public void setCheckedState(bool val)
		{
			if(val)
			{
				this.checkBox1.CheckState=System.Windows.Forms.CheckState.Checked;
				this.radioButton1.Checked=true;
			}		
			else
			{
				this.checkBox1.CheckState=System.Windows.Forms.CheckState.Unchecked;
				this.radioButton1.Checked=false;
			}
		}

		#region EVENTS related to selecting products
		/// <summary>
		/// The sender is the label, whose Parent is this control, so the box passed to select is
		/// this entry's own. In checkbox mode select toggles it; in radio mode it checks it and
		/// clears the others.
		/// </summary>
		private void transparentLabel1_Click(object sender, System.EventArgs e)
		{
			this.Focus(); //otherwise the panels yellow background will not work anymore.

			//are we a radiogroup or a checkbox?
			if(this.isRadio())
			{
				//the UpperClass (productImg) has to be marked as Selected, else no event	
				if(this.radioButton1.Enabled)this.select(true,((productImg)((TransparentLabel)sender).Parent).radioButton1,this.id);
			}
			else
			{
				//the UpperClass (productImg) has to be marked as Selected, else no event	
				if(this.checkBox1.Enabled)this.select(false,((productImg)((TransparentLabel)sender).Parent).checkBox1,this.id);
			}
			this.Focus(); //otherwise the panels yellow background will not work anymore.
		}

		/// <summary>
		/// The highlight color applies only while the active box is enabled, so entries locked by
		/// checkAndDisable keep the normal color.
		/// </summary>
		private void productImg_Enter(object sender, System.EventArgs e)
		{
			//are we a radiogroup or a checkbox?
			if(this.isRadio())
			{
				if(this.radioButton1.Enabled)this.transparentLabel1.ForeColor = Theme.Instance().GetColor(LIST_COLOR.PRODIMG_LABELCLICK_FORE);
			}
			else
			{
				if(this.checkBox1.Enabled)this.transparentLabel1.ForeColor = Theme.Instance().GetColor(LIST_COLOR.PRODIMG_LABELCLICK_FORE);
			}
		}

		private void productImg_Leave(object sender, System.EventArgs e)
		{
			//are we a radiogroup or a checkbox?
			if(this.isRadio())
			{
				if(this.radioButton1.Enabled)this.transparentLabel1.ForeColor = Theme.Instance().GetColor(LIST_COLOR.PRODIMG_LABEL_FORE);
			}
			else
			{
				if(this.checkBox1.Enabled)this.transparentLabel1.ForeColor = Theme.Instance().GetColor(LIST_COLOR.PRODIMG_LABEL_FORE);
			}
		}

		/// <summary>
		/// The checkbox toggles itself, so only the focus change is needed here.
		/// </summary>
		private void checkBox1_Click(object sender, System.EventArgs e)
		{
			this.Focus(); //otherwise the panels yellow background will not work anymore.
		}

		/// <summary>
		/// Radio buttons clear each other automatically only within one container, and each entry
		/// is its own container, so grouping across entries is done by select.
		/// </summary>
		private void radioButton1_Click(object sender, System.EventArgs e)
		{
			this.select(true,sender,this.id);
		}

		/// <summary>
		/// Radio mode requires a Parent. For example, with radio entries A, B and C in one panel
		/// and B checked, clicking C unchecks B, checks C and leaves A unchanged. Checkbox-mode
		/// siblings and other control types are skipped. In checkbox mode the sender must be a
		/// CheckBox, and its state is flipped.
		/// </summary>
		private void select(bool isRadio, object sender, string id)
		{
			//if we have clicked a radiobutton, loop through all controls of the parent, and disable all but our new control.
			//Loop however only radioControls belong into a group.
			if(isRadio)
			{
				string conName=id;
				int maxKontrolls=this.Parent.Controls.Count;
				if(maxKontrolls>0)
				{
					for(int i=0;i< maxKontrolls;i++)
					{
						if(this.Parent.Controls[i] is productImg)
						{
							if(((productImg)this.Parent.Controls[i]).isRadio())
							{
								
								string conNameLoopCtr=((productImg)this.Parent.Controls[i]).getProductID();
								// Entries whose id matches, including this one, are checked; any
								// other checked radio entry is cleared.
								if(conNameLoopCtr!=conName)
								{
									if(((productImg)this.Parent.Controls[i]).isChecked())
									{
										((productImg)this.Parent.Controls[i]).Checked(false);
									}
								}
								else
								{
									((productImg)this.Parent.Controls[i]).Checked(true);
								}
							}
						}
					}
				}	
			}
			else 
			{
				((CheckBox)sender).Checked=!((CheckBox)sender).Checked;
			}
		}
		#endregion
	}
}
