/*
 * A WinForms check box that switches its back and fore colors among default, disabled and focused
 * sets, using Enter, Leave and EnabledChanged handlers wired in InitializeComponent. The color
 * properties store each set, and a setter applies its value at once only when the current Enabled
 * state matches. The scaling hooks move the control, resize it and rescale its one font from a
 * font size recorded on first use. The restyle hooks map style attribute names onto the color
 * properties and collect named style images, and SetRtlStyle switches right-to-left layout.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace mivarex {

	public sealed class TgrCheckBox : CheckBox, ISizedControl, IRestyleControl, ILocalizable {

		private bool						_isMoved;
		private bool						_isResized;
		private bool						_isAxone;
		private Color						_backcolorDefault 				= Color.White;
		private Color						_backcolorDisabled				= Color.White;
		private Color						_backcolorFocused 				= Color.White;
		private Color						_forecolorDefault 				= Color.FromArgb(0x33, 0x33, 0x33);
		private Color						_forecolorDisabled				= Color.FromArgb(0xE9, 0xE9, 0xE9);
		private Color						_forecolorFocused 				= Color.FromArgb(0x33, 0x33, 0x33);
		// resize
		private Size 						_startSize;
		//list to hold the original size of a controls font
		//is List because represents a collection of Composite controls
		private List<float> 				_startSizeFonts					= new List<float>();
		//transmit a context
		private List<ControlAttribute> controlAttributes = new List<ControlAttribute>();
		//vars to restyle - start
		private string 						_pathImages 					= "";
		//vars to restyle - end

		private List<PersonalStyleImage> 	_personalStyleImages 			= new List<PersonalStyleImage>();

		public TgrCheckBox() {
			// These two styles make painting run as a single buffered pass, which cuts flicker
			// when the handlers change colors.
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);

			InitializeComponent();
		}

		/// <summary>
		/// Setting this while enabled recolors the control at once; while disabled the value is
		/// only stored and shows later through EnabledChanged or Leave.
		/// </summary>
		[Browsable(true)]
		[Category("[Custom]")]
		public Color BackColorDefault {
			get { return _backcolorDefault; }
			set {
       			_backcolorDefault = value;
       			if(Enabled) {
       				BackColor = value;
       			}
			}
		}

		/// <summary>
		/// Applied at once only while disabled; otherwise it waits for the next EnabledChanged that
		/// turns the control off.
		/// </summary>
		[Browsable(true)]
		[Category("[Custom]")]
		public Color BackColorDisabled {
			get { return _backcolorDisabled; }
			set {
       			_backcolorDisabled = value;
       			if(!Enabled) {
       				BackColor = value;
       			}
			}
		}

		/// <summary>
		/// Only stored here; it shows the next time Enter fires.
		/// </summary>
		[Browsable(true)]
		[Category("[Custom]")]
		public Color BackColorFocused {
			get { return _backcolorFocused; }
			set { _backcolorFocused = value; }
		}

		[Browsable(true)]
		[Category("[Custom]")]
		public Color ForeColorDefault {
			get { return _forecolorDefault; }
			set {
       			_forecolorDefault = value;
       			if(Enabled) {
	       			ForeColor = value;
       			}
			}
		}

		[Browsable(true)]
		[Category("[Custom]")]
		public Color ForeColorDisabled {
			get { return _forecolorDisabled; }
			set {
       			_forecolorDisabled = value;
       			if(!Enabled) {
	       			ForeColor = value;
       			}
			}
		}

		[Browsable(true)]
		[Category("[Custom]")]
		public Color ForeColorFocused {
			get { return _forecolorFocused; }
			set { _forecolorFocused = value; }
		}

		/// <summary>
		/// Turning off UseVisualStyleBackColor lets the assigned BackColor be drawn instead of the
		/// visual-style background; the three hooked handlers are what apply the color sets on
		/// state changes.
		/// </summary>
		private void InitializeComponent() {
			SuspendLayout();
			// 
			// This
			// 
			Font = new Font("Verdana", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			UseVisualStyleBackColor = false;
			Leave += TgrCheckBox_Leave;
			Enter += TgrCheckBox_Enter;
			EnabledChanged += TgrCheckBox_EnabledChanged;
			Margin = new Padding(0);
			Padding = new Padding(0);
			ResumeLayout(false);
		}

		/// <summary>
		/// Enabled picks between the default and disabled pairs; the focused pair is not chosen
		/// here even if the control has focus.
		/// </summary>
		private void TgrCheckBox_EnabledChanged(object sender, EventArgs e) {
			BackColor = (Enabled) ? BackColorDefault : BackColorDisabled;
			ForeColor = (Enabled) ? ForeColorDefault : ForeColorDisabled;
		}

		private void TgrCheckBox_Enter(object sender, EventArgs e) {
			BackColor = BackColorFocused;
			ForeColor = ForeColorFocused;
		}

		private void TgrCheckBox_Leave(object sender, EventArgs e) {
			BackColor = BackColorDefault;
			ForeColor = ForeColorDefault;
		}

		#region TgrResize

		public List<float> StartSizeFonts {
			get { return _startSizeFonts; }
		}
		public void FixCompensativeControl() {}

		public List<Control> GetControls() {
			return new List<Control> ();
		}

		public List<Font> GetControlsFont() {
			return new List<Font> ()
				{ Font };
		}

		public bool IsMoved() {
			return _isMoved;
		}

		public bool IsResized() {
			return _isResized;
		}

		public void MoveControl(Point newLocation, float minScaleFactor, float widthScaleFactor, float heightScaleFactor) {
			Location = Utility.GetMoved(newLocation, widthScaleFactor, heightScaleFactor);
		}

		public void MoveControlCompensativeComplete() {}

		public void MoveControlCompensativeHorizontal() {}

		public void MoveControlCompensativeVertical() {}

		public void ResizeCompensativeComplete() {}

		public void ResizeCompensativeHorizontal() {}

		public void ResizeCompensativeVertical() {}

		/// <summary>
		/// _startSize is captured only on the first resize, while it still equals Size.Empty, so
		/// later calls keep the first size; AutoSize is turned off before Size is assigned, or the
		/// check box would size itself to its text.
		/// </summary>
		public void ResizeControl(Size newSize) {
			if(_startSize == Size.Empty) {
				_startSize = Size;
			}
			AutoSize = false;
			Size = newSize;
		}

		/// <summary>
		/// Scales the current Size, not _startSize, through Utility.GetSized with the width and
		/// height factors; minScaleFactor is not used for the box.
		/// </summary>
		public void ResizeControl(float minScaleFactor, float widthScaleFactor, float heightScaleFactor) {
			if(_startSize == Size.Empty) {
				_startSize = Size;
			}
			AutoSize = false;
			Size = Utility.GetSized(Size, widthScaleFactor, heightScaleFactor);
		}

		/// <summary>
		/// Font sizes are recorded once and each call scales from that stored value, so calls don't
		/// compound: a font of 8.25 pt with factor 2 gives 16.5 pt, and a later call with factor 1
		/// gives 8.25 pt again.
		/// </summary>
		public void ResizeFontControl(float minScaleFactor) {
			if(_startSizeFonts.Count == 0) {
				List<Font> lstFont = GetControlsFont ();
				foreach (var f in lstFont) {
					_startSizeFonts.Add (f.SizeInPoints);
				}
			}

			Font = new Font (Font.FontFamily, _startSizeFonts[0] * minScaleFactor, Font.Style);
		}

		public void SetMoved(bool isMoved) {
			_isMoved = isMoved;
		}

		public void SetResized(bool isResized) {
			_isResized = isResized;
		}
		#endregion

		#region tgrestyle implementa le funzionalità del restyle enginge

		public void AddPersonalStyleImage(PersonalStyleImage personalStyleImage) {
			_personalStyleImages.Add(personalStyleImage);
		}

		/// <summary>
		/// Find returns the first entry with that name, or the default value when none matches;
		/// repeated adds with one name leave the later ones unreachable.
		/// </summary>
		public PersonalStyleImage GetPersonalStyleImagePath(string imageName) {
			return _personalStyleImages.Find(p => p.ImageName == imageName);
		}

		/// <summary>
		/// Only names with the prefix add an entry: "styleimage_logo" with value "a.png" stores
		/// name "logo" and the absolute path of pathImages combined with "a.png"; other names are
		/// ignored.
		/// </summary>
		public void InsertPersonalStyleImageFromStyleFile(string attributeName, string attributeValue, string pathImages) {
			//aggiungo le image-style personali, se lo sono
			if (attributeName.StartsWith("styleimage_")) {
				AddPersonalStyleImage (new PersonalStyleImage (attributeName.Substring ("styleimage_".Length), System.IO.Path.GetFullPath (System.IO.Path.Combine(pathImages, attributeValue))));
			}
		}

		public void SetControlAttributes(List<ControlAttribute> controlAttributes) {
			this.controlAttributes = controlAttributes;
		}

		/// <summary>
		/// Names match case-sensitively and unknown names are ignored; "backcolor" and "forecolor"
		/// set both the live color and the default, so the value shows now and is restored by
		/// Leave.
		/// </summary>
		public void SetPropertyLayout(string attributeName, string attributeValue, string pathImages) {
	        switch (attributeName) {
		        case "backcolor":
		            BackColor = Utility.StringToColor (attributeValue);
		            BackColorDefault = Utility.StringToColor (attributeValue);
		            break;
		        case "forecolor":
		            ForeColor = Utility.StringToColor (attributeValue);
		            ForeColorDefault = Utility.StringToColor (attributeValue);
		            break;
		        case "backcolor-focused":
		            BackColorFocused = Utility.StringToColor (attributeValue);
		            break;
		        case "forecolor-focused":
		            ForeColorFocused = Utility.StringToColor (attributeValue);
		            break;
		        case "backcolor-disabled":
		            BackColorDisabled = Utility.StringToColor (attributeValue);
		            break;
		        case "forecolor-disabled":
		            ForeColorDisabled = Utility.StringToColor (attributeValue);
		            break;
	        }
		}

		public void SetRestyleInformation(bool isAxone, string pathImages) {
			_isAxone = isAxone;
			_pathImages = pathImages;
		}

		#endregion

		#region tggettext implementa le funzionalità ILocalizable

		public void SetLang(string lang) {}

		public void SetRtlStyle(bool isRtl) {
			RightToLeft = isRtl ? RightToLeft.Yes : RightToLeft.No;
		}

		#endregion
	}
}
