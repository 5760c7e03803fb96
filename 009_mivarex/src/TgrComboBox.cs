/*
 * A WinForms combo box that draws its items itself as ComboPair entries, with colors for selected
 * items and for focused and default states, and that can force typed letters to upper or lower
 * case. Before each paint message, and on focus changes, WndProc and the focus overrides reapply
 * the focused or default colors. OnDrawItem then fills and writes each row with them. The scaling
 * hooks resize inside a suspended layout and rescale the one font from a size recorded on first
 * use. SetPropertyLayout maps style attribute names, matched without regard to case, onto the
 * color and casing properties.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using System.ComponentModel;

namespace mivarex {
	/// <summary>
	/// The item shape the combo expects: DisplayMember and ValueMember name ItemText and ItemValue,
	/// and OnDrawItem writes text only for items of this type; ID is fixed once constructed.
	/// </summary>
	public class ComboPair {
		public ComboPair(int ID, string text, string value) {
			this.ID = ID;
			this.ItemText = text;
			this.ItemValue = value;
		}
		public int ID { get; private set; }
		public string ItemText { get; set; }
		public string ItemValue { get; set; }
	}

	public class TgrComboBox: ComboBox, ISizedControl, IRestyleControl, ILocalizable {
		private bool 						is_moved 						= false;
		private bool 						is_resized 						= false;
		private bool						is_axone						= false;
		private System.Drawing.Color 		backcolor_default 				= System.Drawing.Color.White;
		private System.Drawing.Color 		backcolor_focused 				= System.Drawing.Color.FromArgb(0xFA, 0xC6, 0x1C);
		private System.Drawing.Color		backcolor_selected 				= System.Drawing.Color.FromArgb(0xFA, 0xC6, 0x1C);
		/// <summary>
		/// Upper by default, so typed letters are upper-cased unless a style or caller changes it.
		/// </summary>
		private System.Windows.Forms.CharacterCasing character_casing 		= System.Windows.Forms.CharacterCasing.Upper;
		private System.Drawing.Color 		forecolor_default 				= System.Drawing.Color.FromArgb(0x33, 0x33, 0x33);
		private System.Drawing.Color 		forecolor_focused 				= System.Drawing.Color.FromArgb(0x33, 0x33, 0x33);
		private System.Drawing.Color 		forecolor_selected 				= System.Drawing.Color.FromArgb(0x33, 0x33, 0x33);
		//transmit a context
		private List<ControlAttribute>		control_attributes				= new List<ControlAttribute> ();
		private readonly List<PersonalStyleImage> 	personal_style_images 	= new List<PersonalStyleImage>();
		private string 						path_images						= string.Empty;

		//allora, mentre le form/control composite contengono una lista di controlli
		//da processare il control normale no quindi mantengo una lista di start sizes
		//che conterrà un solo valore per il resize.
		//Sarebbe ugualmente possibile avere un metodo di resize non differenziato
		//che utilizza una lista di size/fonts piena o con un solo valore
        //list to hold the original size of a controls font
		//is List because represents a collection of Composite controls.
		private readonly List<float> 				start_size_fonts		= new List<float>();

		public TgrComboBox() {
			// ResizeRedraw repaints the whole control on every size change.
			SetStyle(ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);

			InitializeComponent();

			// With ComboPair objects as the data source, the list shows ItemText and SelectedValue
			// yields ItemValue.
			DisplayMember = "ItemText";
			ValueMember = "ItemValue";
		}

		#region tgresize - start

		public List<float> StartSizeFonts { get { return start_size_fonts; }}

		public void FixCompensativeControl() {}

		public List<Control> GetControls() {
			return new List<Control> ();
		}

		public List<Font> GetControlsFont() {
	        return new List<Font> ()
        		{ Font };
		}

		public bool IsMoved() {
			return is_moved;
		}

		public bool IsResized() {
			return is_resized;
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

		// Resize Button for Controls with specific newSize
		public void ResizeControl(Size newSize) {
		    try
		    {
		        this.SuspendLayout();
		        Size = newSize;
		    }
		    finally
		    {
		        this.ResumeLayout(false);
		        this.PerformLayout();
		        Application.DoEvents();
		    }
		}

		// Resize Button for Controls with ScaleFactor
		public void ResizeControl(float minScaleFactor, float widthScaleFactor, float heightScaleFactor) {
		    try
		    {
		        this.SuspendLayout();
				Size = Utility.GetSized (Size, widthScaleFactor, heightScaleFactor);
		    }
		    finally
		    {
		        this.ResumeLayout(false);
		        this.PerformLayout();
		        Application.DoEvents();
		    }
		}

		/// <summary>
		/// Scales from the size recorded on the first call, so 8.25 pt with factor 1.5 gives 12.375
		/// pt, and repeated calls do not compound.
		/// </summary>
		public void ResizeFontControl(float minScaleFactor) {
			//the list will have only one font
            if (start_size_fonts.Count == 0) {
                List<Font> lstFont = GetControlsFont ();
                foreach (var f in lstFont) {
                    start_size_fonts.Add (f.SizeInPoints);
                }
            }

            Font = new Font (Font.FontFamily, start_size_fonts[0] * minScaleFactor, Font.Style);
		}

		public void SetMoved(bool isMoved) {
			is_moved = isMoved;
		}

		public void SetResized(bool isResized) {
			is_resized = isResized;
		}

		#endregion tgresize - end

		#region tgrestyle - start

		public void AddPersonalStyleImage(PersonalStyleImage personalStyleImage) {
			personal_style_images.Add(personalStyleImage);
		}

		public PersonalStyleImage GetPersonalStyleImagePath(string imageName) {
			return personal_style_images.Find(p => p.ImageName == imageName);
		}

		/// <summary>
		/// The path is resolved before the prefix test: a rooted value is kept as is; otherwise it
		/// is combined with pathImages and made absolute against the current directory. Names
		/// without the prefix add nothing.
		/// </summary>
		public void InsertPersonalStyleImageFromStyleFile(string attributeName, string attributeValue, string pathImages) {
			//aggiungo le image-style personali, se lo sono
			var styleImageFullPath = System.IO.Path.IsPathRooted(attributeValue) ? attributeValue : System.IO.Path.GetFullPath (System.IO.Path.Combine (pathImages, attributeValue));
			if (attributeName.StartsWith ("styleimage_")) {
				AddPersonalStyleImage(new PersonalStyleImage (attributeName.Substring ("styleimage_".Length), styleImageFullPath));
			}
		}

		public void SetControlAttributes(List<ControlAttribute> controlAttributes) {
			control_attributes = controlAttributes;
		}

		/// <summary>
		/// pathImages is stored on every call, even for unknown names; attribute names and casing
		/// values are lower-cased first, so "BackColor" or "ToUpper" match, and an unknown casing
		/// value leaves CharacterCasing unchanged.
		/// </summary>
		public void SetPropertyLayout(string attributeName, string attributeValue, string pathImages) {
			path_images = pathImages;
		    //usa ToLowerInvariant
		    var value = attributeName.ToLowerInvariant();
		    switch (value) {
		        case "backcolor-focused":
		            BackColorFocused = Utility.StringToColor (attributeValue);
		            break;
		        case "backcolor":
		            BackColor = Utility.StringToColor (attributeValue);
		            BackColorDefault = Utility.StringToColor (attributeValue);
		            break;
		        case "backcolor-selected":
					BackColorSelected = Utility.StringToColor (attributeValue);
		            break;
		        case "forecolor-focused":
		            ForeColorFocused = Utility.StringToColor (attributeValue);
		            break;
		        case "forecolor":
		            ForeColor = Utility.StringToColor (attributeValue);
		            ForeColorDefault = Utility.StringToColor (attributeValue);
		            break;
		        case "forecolor-selected":
					ForeColorSelected = Utility.StringToColor (attributeValue);
		            break;
		        case "casing":
					switch (attributeValue.ToLowerInvariant ()) {
						case "normal":
							CharacterCasing = CharacterCasing.Normal;
							break;
						case "tolower":
							CharacterCasing = CharacterCasing.Lower;
							break;
						case "toupper":
							CharacterCasing = CharacterCasing.Upper;
							break;
					}
		            break;
	        }
		}

		public void SetRestyleInformation(bool isAxone, string pathImages) {
			is_axone = isAxone;
			path_images = pathImages;
		}

		#endregion tgrestyle - end

		#region tggettext - start

		public void SetLang(string lang) {}

		public void SetRtlStyle(bool isRtl) {
			RightToLeft = isRtl ? RightToLeft.Yes : RightToLeft.No;
		}

		#endregion tggettext - end

		#region Override

		[Browsable(true)]
		[DefaultValue(typeof(AnchorStyles), "AnchorStyles.None")]
		[Category("[Custom]")]
		public override AnchorStyles Anchor {
			get { return base.Anchor; }
			set { base.Anchor = value; }
		}

		[Browsable(true)]
		[DefaultValue(typeof (Color), "0xFFFFFF")]
		[Category("[Custom]")]
		public Color BackColorDefault {
			get { return backcolor_default; }
			set { backcolor_default = value; }
		}

		[Browsable(true)]
		[DefaultValue(typeof (Color), "0xFAC61C")]
		[Category("[Custom]")]
		public Color BackColorFocused {
			get { return backcolor_focused; }
			set { backcolor_focused = value; }
		}

		[Browsable(true)]
		[DefaultValue(typeof (Color), "0xFAC61C")]
		[Category("[Custom]")]
		public Color BackColorSelected {
			get { return backcolor_selected; }
			set { backcolor_selected = value; }
		}

		/// <summary>
		/// Read only by OnKeyPress, so it changes typed letters, not item text or text set in code.
		/// </summary>
		public CharacterCasing CharacterCasing {
			get { return character_casing; }
			set { character_casing = value; }
		}

		[Browsable(true)]
		[DefaultValue(typeof (Color), "0x333333")]
		[Category("[Custom]")]
		public Color ForeColorDefault {
			get { return forecolor_default; }
			set { forecolor_default = value; }
		}

		[Browsable(true)]
		[DefaultValue(typeof (Color), "0x333333")]
		[Category("[Custom]")]
		public Color ForeColorFocused {
			get { return forecolor_focused; }
			set { forecolor_focused = value; }
		}

		[Browsable(true)]
		[DefaultValue(typeof (Color), "0x333333")]
		[Category("[Custom]")]
		public Color ForeColorSelected {
			get { return forecolor_selected; }
			set { forecolor_selected = value; }
		}

		[Browsable(true)]
		[DefaultValue(typeof(Padding), "0")]
		public Padding Margin {
			get { return base.Margin; }
			set { base.Margin = value; }
		}

		#endregion

		#region Event Handlers	

		/// <summary>
		/// Colors are set after the base call; WndProc also reapplies them before each paint
		/// message, so the focused pair holds while focus stays.
		/// </summary>
		protected override void OnGotFocus(EventArgs e) {
			base.OnGotFocus(e);
			BackColor = BackColorFocused;
			ForeColor = ForeColorFocused;
		}

		protected override void OnKeyPress(KeyPressEventArgs e) {
			// Letters are converted before base.OnKeyPress, so KeyPress handlers see
			// converted letters. Non-letter keys and Normal casing fall
			// through to the base handler.
			if (Char.IsLetter(e.KeyChar)) {
				switch (CharacterCasing) {
					case CharacterCasing.Upper:
						e.KeyChar = Char.ToUpper(e.KeyChar);
						break;
					case CharacterCasing.Lower:
						e.KeyChar = Char.ToLower(e.KeyChar);
						break;
				}
			}
			base.OnKeyPress(e);
		}

		protected override void OnLostFocus(EventArgs e) {
			base.OnLostFocus(e);
			BackColor = BackColorDefault;
			ForeColor = ForeColorDefault;
		}
		#endregion
		#region Override drawing

		/// <summary>
		/// base.OnDrawItem raises DrawItem first, so drawing by any handler is covered by the fill
		/// below. Index -1 means no item is being drawn, so nothing is painted.
		/// </summary>
		protected override void OnDrawItem(DrawItemEventArgs e) {			
			base.OnDrawItem(e);
			                    
			if (e.Index < 0) { 
				return;
            }
            // A selected row gets BackColorSelected; others get the current BackColor, which
            // WndProc has set to the focused or default color.
            if ((e.State & DrawItemState.Selected) == DrawItemState.Selected) {
                e.Graphics.FillRectangle(new SolidBrush(BackColorSelected), e.Bounds);            	
            }
            else {
                e.Graphics.FillRectangle(new SolidBrush(BackColor), e.Bounds);
            }
                   
            // Items that are not ComboPair keep only the fill, so plain strings show as empty
            // rows.
            var obj = Items[e.Index] as ComboPair;
        	if (obj == null) {
				return;
			}

        	// Text is drawn with the item font at the top-left of the row bounds, and the focus
        	// rectangle is drawn last so it stays on top.
        	e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
			e.Graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
			if ((e.State & DrawItemState.Selected) == DrawItemState.Selected) {
				e.Graphics.DrawString(obj.ItemText, e.Font, new SolidBrush(ForeColorSelected), new Point(e.Bounds.X, e.Bounds.Y));
			}
			else {
				e.Graphics.DrawString(obj.ItemText, e.Font, new SolidBrush(ForeColor), new Point(e.Bounds.X, e.Bounds.Y));
			}                    
            e.DrawFocusRectangle();
		}

		/// <summary>
		/// Before message 0x0F reaches the base handler, colors are chosen from Focused at that
		/// moment, so the painting that follows uses the current focus state.
		/// </summary>
		protected override void WndProc(ref Message m) {
			if (m.Msg == 0x0F) {
				BackColor = Focused ? BackColorFocused : BackColorDefault;
				ForeColor = Focused ? ForeColorFocused : ForeColorDefault;
			}
			base.WndProc(ref m);
		}

		#endregion Override drawing

		#region InitializeComponent

		/// <summary>
		/// OwnerDrawFixed is what makes OnDrawItem run for each row; without it the selected colors
		/// and ComboPair text drawing would not be used.
		/// </summary>
		private void InitializeComponent() {
			SuspendLayout();
			// 
			// This
			// 
			BackColor = Color.White;
			ForeColor = Color.FromArgb(0x33, 0x33, 0x33);
			Font = new Font("Verdana", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			FormattingEnabled = true;
			DrawMode = DrawMode.OwnerDrawFixed;
			ResumeLayout(false);
		}

		#endregion
	}
}
