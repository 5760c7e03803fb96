using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace mivarex
{
	/// <summary>
	/// Button that rescales with the window, takes colours from a style file, switches to its
	/// selected colours and image while the pointer is over it, shows an image from the images
	/// folder (ImageSrc_A enabled, ImageSrc_D disabled, ImageOver_A hovered) and can be laid out in
	/// a group of buttons sharing a ConcatLabel.
	/// </summary>
	public class TgrButton : Button, ISizedControl, IRestyleControl, ILocalizable
	{
		private bool is_moved;
		private bool is_resized;
		private bool is_axone;
		private bool is_selected;
		private Color backcolor_default = Color.FromArgb(0x33, 0x33, 0x33);
		private Color backcolor_selected = Color.FromArgb(0xFA, 0xC6, 0x1C);
		private Color forecolor_default = Color.White;
		private Color forecolor_selected = Color.FromArgb(0x33, 0x33, 0x33);
		private Color border_color = Color.White;
		private BorderType border_style = BorderType.None;
		private CharacterCasingEx character_casing = CharacterCasingEx.Normal;
		private StringAlignment vertical_alignment = StringAlignment.Center;
		private readonly List<float> start_size_fonts = new List<float>();
		private readonly List<PersonalStyleImage> personal_style_images = new List<PersonalStyleImage>();
		private List<ControlAttribute> control_attributes = new List<ControlAttribute>();
		private string path_images = string.Empty;

		public TgrButton()
		{
			SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
			ConcatLabel = string.Empty;
			ImageMargin = 4;
			ImageSrc_A = string.Empty;
			ImageSrc_D = string.Empty;
			ImageOver_A = string.Empty;
		}

		#region Properties

		[Browsable(true)]
		[Category("[Custom]")]
		public Color BackColorDefault
		{
			get { return backcolor_default; }
			set
			{
				backcolor_default = value;
				ApplyColors();
			}
		}

		[Browsable(true)]
		[Category("[Custom]")]
		public Color BackColorSelected
		{
			get { return backcolor_selected; }
			set
			{
				backcolor_selected = value;
				ApplyColors();
			}
		}

		[Browsable(true)]
		[Category("[Custom]")]
		public Color ForeColorDefault
		{
			get { return forecolor_default; }
			set
			{
				forecolor_default = value;
				ApplyColors();
			}
		}

		[Browsable(true)]
		[Category("[Custom]")]
		public Color ForeColorSelected
		{
			get { return forecolor_selected; }
			set
			{
				forecolor_selected = value;
				ApplyColors();
			}
		}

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
		public BorderType BorderStyle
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
		/// Direction in which the Resizer lays out the buttons of one ConcatLabel group.
		/// </summary>
		[Browsable(true)]
		[Category("[Custom]")]
		public ConcatDirection ConcatDirection { get; set; }

		/// <summary>
		/// Name of the button group; empty for a button in no group.
		/// </summary>
		[Browsable(true)]
		[Category("[Custom]")]
		public string ConcatLabel { get; set; }

		/// <summary>
		/// Buttons per column of a vertical group; 0 leaves the parent height alone.
		/// </summary>
		[Browsable(true)]
		[Category("[Custom]")]
		public int ConcatNum { get; set; }

		[Browsable(true)]
		[Category("[Custom]")]
		public int ConcatOrder { get; set; }

		/// <summary>
		/// Centres the text on the whole button, whatever the image takes.
		/// </summary>
		[Browsable(true)]
		[Category("[Custom]")]
		public bool ForceTextToCenter { get; set; }

		/// <summary>
		/// Keeps the default fore colour while the button is selected.
		/// </summary>
		[Browsable(true)]
		[Category("[Custom]")]
		public bool KeepForecolor { get; set; }

		[Browsable(true)]
		[Category("[Custom]")]
		public StringAlignment VerticalAlignment
		{
			get { return vertical_alignment; }
			set
			{
				vertical_alignment = value;
				Invalidate();
			}
		}

		[Browsable(true)]
		[Category("[Custom]")]
		public int ImageMargin { get; set; }

		[Browsable(true)]
		[Category("[Custom]")]
		public string ImageSrc_A { get; set; }

		[Browsable(true)]
		[Category("[Custom]")]
		public string ImageSrc_D { get; set; }

		[Browsable(true)]
		[Category("[Custom]")]
		public string ImageOver_A { get; set; }

		#endregion

		/// <summary>
		/// Loads the image of the present state, square and as high as the button less its
		/// margins. A missing file leaves the button without image.
		/// </summary>
		public void RefreshImage()
		{
			string source = !Enabled ? ImageSrc_D : (is_selected && !string.IsNullOrEmpty(ImageOver_A) ? ImageOver_A : ImageSrc_A);
			int side = Height - 2 * ImageMargin;
			Image old = Image;

			if (string.IsNullOrEmpty(source) || side <= 0)
			{
				Image = null;
			}
			else
			{
				string file = Path.IsPathRooted(source) ? source : Path.Combine(path_images, source);
				Image = File.Exists(file) ? Utility.GetSizedImage(file, side, side) : null;
			}

			if (old != null && old != Image)
			{
				old.Dispose();
			}
		}

		private void ApplyColors()
		{
			BackColor = is_selected ? BackColorSelected : BackColorDefault;
			ForeColor = is_selected && !KeepForecolor ? ForeColorSelected : ForeColorDefault;
		}

		private void SetSelected(bool selected)
		{
			is_selected = selected;
			ApplyColors();

			if (!string.IsNullOrEmpty(ImageOver_A))
			{
				RefreshImage();
			}
		}

		#region Events

		protected override void OnMouseEnter(EventArgs e)
		{
			base.OnMouseEnter(e);
			SetSelected(true);
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			SetSelected(false);
		}

		protected override void OnEnabledChanged(EventArgs e)
		{
			base.OnEnabledChanged(e);
			RefreshImage();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			g.Clear(BackColor);

			int textLeft = Padding.Left;
			int textRight = Width - Padding.Right;
			if (Image != null)
			{
				// The image sits at the leading edge; the text takes the rest unless it is centred
				// on the whole button.
				int y = (Height - Image.Height) / 2;
				bool rtl = RightToLeft == RightToLeft.Yes;
				int x = rtl ? Width - ImageMargin - Image.Width : ImageMargin;
				g.DrawImage(Image, x, y, Image.Width, Image.Height);
				if (!ForceTextToCenter)
				{
					if (rtl)
						textRight = x - ImageMargin;
					else
						textLeft = x + Image.Width + ImageMargin;
				}
			}

			string align = TextAlign.ToString();
			using (StringFormat format = new StringFormat())
			using (Brush brush = new SolidBrush(Enabled ? ForeColor : SystemColors.GrayText))
			{
				format.Alignment = ForceTextToCenter || align.EndsWith("Center") ? StringAlignment.Center : (align.EndsWith("Right") ? StringAlignment.Far : StringAlignment.Near);
				format.LineAlignment = VerticalAlignment;
				format.Trimming = AutoEllipsis ? StringTrimming.EllipsisCharacter : StringTrimming.Character;
				if (RightToLeft == RightToLeft.Yes)
				{
					format.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
				}

				RectangleF textArea = RectangleF.FromLTRB(textLeft, Padding.Top, textRight, Height - Padding.Bottom);
				g.DrawString(Utility.ApplyCasing(Text, CharacterCasing), Font, brush, textArea, format);
			}

			Utility.DrawBorder(g, ClientRectangle, BorderStyle, BorderColor);
		}

		#endregion

		#region ISizedControl

		public List<float> StartSizeFonts
		{
			get { return start_size_fonts; }
		}

		public void ResizeControl(Size newSize)
		{
			Size = newSize;
		}

		public void ResizeControl(float minScaleFactor, float widthScaleFactor, float heightScaleFactor)
		{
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

		public void SetPropertyLayout(string attributeName, string attributeValue, string pathImages)
		{
			switch (attributeName)
			{
				case "backcolor":
					BackColorDefault = Utility.StringToColor(attributeValue);
					break;
				case "forecolor":
					ForeColorDefault = Utility.StringToColor(attributeValue);
					break;
				case "backcolor-selected":
					BackColorSelected = Utility.StringToColor(attributeValue);
					break;
				case "forecolor-selected":
					ForeColorSelected = Utility.StringToColor(attributeValue);
					break;
			}
		}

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
			path_images = pathImages ?? string.Empty;
		}

		#endregion

		#region ILocalizable

		public void SetRtlStyle(bool isRtl)
		{
			RightToLeft = isRtl ? RightToLeft.Yes : RightToLeft.No;
		}

		public void SetLang(string lang) {}

		#endregion
	}
}
