using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace mivarex
{
	/// <summary>
	/// Label that rescales its size, position and font with the window, shows its text in the
	/// chosen casing, on one line or wrapped, and draws the sides of its border that BorderStyle
	/// names.
	/// </summary>
	public class TgrLabel : Label, ISizedControl, IRestyleControl, ILocalizable
	{
		private bool is_moved;
		private bool is_resized;
		private bool is_axone;
		private BorderType border_style = BorderType.None;
		private Color border_color = Color.White;
		private CharacterCasingEx character_casing = CharacterCasingEx.Normal;
		private bool multiline = true;
		private readonly List<float> start_size_fonts = new List<float>();
		private readonly List<PersonalStyleImage> personal_style_images = new List<PersonalStyleImage>();
		private List<ControlAttribute> control_attributes = new List<ControlAttribute>();
		private string path_images = string.Empty;

		public TgrLabel()
		{
			SetStyle(ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
		}

		#region Properties

		[Browsable(true)]
		[Category("[Custom]")]
		public Color BorderColor
		{
			get { return border_color; }
			set
			{
				border_color = value;
				Invalidate();
			}
		}

		[Browsable(true)]
		[Category("[Custom]")]
		public new BorderType BorderStyle
		{
			get { return border_style; }
			set
			{
				border_style = value;
				Invalidate();
			}
		}

		[Browsable(true)]
		[Category("[Custom]")]
		public CharacterCasingEx CharacterCasing
		{
			get { return character_casing; }
			set
			{
				character_casing = value;
				Invalidate();
			}
		}

		/// <summary>
		/// True wraps the text at the label width, false keeps it on one line.
		/// </summary>
		[Browsable(true)]
		[Category("[Custom]")]
		[DefaultValue(true)]
		public bool Multiline
		{
			get { return multiline; }
			set
			{
				multiline = value;
				Invalidate();
			}
		}

		[Browsable(true)]
		[Category("[Custom]")]
		public DimensionType DimensionType { get; set; }

		[Browsable(true)]
		[Category("[Custom]")]
		public LocationType LocationType { get; set; }

		#endregion

		#region ISizedControl

		public List<float> StartSizeFonts
		{
			get { return start_size_fonts; }
		}

		public void ResizeControl(Size newSize)
		{
			// AutoSize must be off, or the label sizes itself back to its text.
			AutoSize = false;
			Size = newSize;
		}

		public void ResizeControl(float minScaleFactor, float widthScaleFactor, float heightScaleFactor)
		{
			AutoSize = false;
			Size = Utility.GetSized(Size, widthScaleFactor, heightScaleFactor);
		}

		public void FixCompensativeControl() {}

		public void ResizeCompensativeHorizontal() {}

		public void ResizeCompensativeVertical() {}

		public void ResizeCompensativeComplete() {}

		public void ResizeFontControl(float minScaleFactor)
		{
			// The first font size seen is the base of every later scale.
			if (start_size_fonts.Count == 0)
			{
				start_size_fonts.Add(Font.SizeInPoints);
			}

			Font = new Font(Font.FontFamily, start_size_fonts[0] * minScaleFactor, Font.Style);
		}

		public List<Font> GetControlsFont()
		{
			return new List<Font> { Font };
		}

		public bool IsResized()
		{
			return is_resized;
		}

		public void SetResized(bool isResized)
		{
			is_resized = isResized;
		}

		public List<Control> GetControls()
		{
			return new List<Control>();
		}

		public void MoveControlCompensativeHorizontal() {}

		public void MoveControlCompensativeVertical() {}

		public void MoveControlCompensativeComplete() {}

		public void MoveControl(Point newLocation, float minScaleFactor, float widthScaleFactor, float heightScaleFactor)
		{
			Location = Utility.GetMoved(newLocation, widthScaleFactor, heightScaleFactor);
		}

		public bool IsMoved()
		{
			return is_moved;
		}

		public void SetMoved(bool isMoved)
		{
			is_moved = isMoved;
		}

		#endregion

		#region IRestyleControl

		public void SetPropertyLayout(string attributeName, string attributeValue, string pathImages) {}

		public void SetControlAttributes(List<ControlAttribute> controlAttributes)
		{
			control_attributes = controlAttributes;
		}

		public void InsertPersonalStyleImageFromStyleFile(string attributeName, string attributeValue, string pathImages)
		{
			if (attributeName.StartsWith(PersonalStyleImage.PersonalStyleImageTag))
			{
				string fullPathImage = Path.IsPathRooted(attributeValue) ? attributeValue : Path.GetFullPath(Path.Combine(pathImages, attributeValue));
				AddPersonalStyleImage(new PersonalStyleImage(attributeName.Substring(PersonalStyleImage.PersonalStyleImageTag.Length), fullPathImage));
			}
		}

		public void AddPersonalStyleImage(PersonalStyleImage personalStyleImage)
		{
			personal_style_images.Add(personalStyleImage);
		}

		public PersonalStyleImage GetPersonalStyleImagePath(string imageName)
		{
			return personal_style_images.Find(p => p.ImageName == imageName);
		}

		public void SetRestyleInformation(bool isAxone, string pathImages)
		{
			is_axone = isAxone;
			path_images = pathImages;
		}

		#endregion

		#region ILocalizable

		public void SetRtlStyle(bool isRtl)
		{
			RightToLeft = isRtl ? RightToLeft.Yes : RightToLeft.No;
		}

		public void SetLang(string lang) {}

		#endregion

		protected override void OnPaint(PaintEventArgs e)
		{
			TextFormatFlags flags = TextFormatFlags.NoPrefix | AlignmentFlags(TextAlign) | (Multiline ? TextFormatFlags.WordBreak : TextFormatFlags.SingleLine);
			if (AutoEllipsis)
			{
				flags |= TextFormatFlags.EndEllipsis;
			}

			if (RightToLeft == RightToLeft.Yes)
			{
				flags |= TextFormatFlags.RightToLeft;
			}

			Rectangle textArea = new Rectangle(Padding.Left, Padding.Top, Width - Padding.Horizontal, Height - Padding.Vertical);
			TextRenderer.DrawText(e.Graphics, Utility.ApplyCasing(Text, CharacterCasing), Font, textArea, Enabled ? ForeColor : SystemColors.GrayText, flags);
			Utility.DrawBorder(e.Graphics, ClientRectangle, BorderStyle, BorderColor);
		}

		/// <summary>
		/// The text format flags that place text as a ContentAlignment does.
		/// </summary>
		internal static TextFormatFlags AlignmentFlags(ContentAlignment alignment)
		{
			TextFormatFlags flags = TextFormatFlags.Left;
			string name = alignment.ToString();

			if (name.EndsWith("Center"))
				flags = TextFormatFlags.HorizontalCenter;
			else if (name.EndsWith("Right"))
				flags = TextFormatFlags.Right;

			if (name.StartsWith("Middle"))
				flags |= TextFormatFlags.VerticalCenter;
			else if (name.StartsWith("Bottom"))
				flags |= TextFormatFlags.Bottom;

			return flags;
		}
	}
}
