using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace mivarex
{
	/// <summary>
	/// One tab of a CustomTab: paints its image, its title (Text in Font) and its subtitle in the
	/// selected or not selected colours and the sides of its border that BorderStyle names. A
	/// click on it is raised as Click, which the CustomTab turns into a selection.
	/// </summary>
	public class CustomTabItem : Control
	{
		public static readonly Font DEFAULT_SUBTITLE_FONT = new Font("Verdana", 9F);
		public static readonly Font DEFAULT_TITLE_FONT = new Font("Verdana", 10.75F, FontStyle.Bold);
		public static readonly Color DEFAULT_BACKCOLOR = Color.FromArgb(0xE9, 0xE9, 0xE9);
		public static readonly Color DEFAULT_BACKCOLOR_SELECTED = Color.FromArgb(0xFA, 0xC6, 0x1C);
		public static readonly Color DEFAULT_FORECOLOR = Color.Black;
		public static readonly Color DEFAULT_FORECOLOR_SELECTED = Color.Black;

		private bool is_selected;

		public CustomTabItem()
		{
			SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
			Font = DEFAULT_TITLE_FONT;
			SubtitleFont = DEFAULT_SUBTITLE_FONT;
			Subtitle = string.Empty;
			TitleCase = CharacterCasingEx.ToUpper;
			SubtitleCase = CharacterCasingEx.Normal;
			BackColorNotSelected = DEFAULT_BACKCOLOR;
			BackColorSelected = DEFAULT_BACKCOLOR_SELECTED;
			ForeColorNotSelected = DEFAULT_FORECOLOR;
			ForeColorSelected = DEFAULT_FORECOLOR_SELECTED;
			BorderColor = DEFAULT_FORECOLOR;
		}

		[Browsable(true)]
		[Category("[Custom]")]
		public bool IsSelected
		{
			get { return is_selected; }
			set
			{
				is_selected = value;
				Invalidate();
			}
		}

		[Browsable(true)]
		[Category("[Custom]")]
		public Image Image { get; set; }

		[Browsable(true)]
		[Category("[Custom]")]
		public string Subtitle { get; set; }

		[Browsable(true)]
		[Category("[Custom]")]
		public Font SubtitleFont { get; set; }

		[Browsable(true)]
		[Category("[Custom]")]
		public CharacterCasingEx SubtitleCase { get; set; }

		[Browsable(true)]
		[Category("[Custom]")]
		public CharacterCasingEx TitleCase { get; set; }

		[Browsable(true)]
		[Category("[Custom]")]
		public Color BackColorNotSelected { get; set; }

		[Browsable(true)]
		[Category("[Custom]")]
		public Color BackColorSelected { get; set; }

		[Browsable(true)]
		[Category("[Custom]")]
		public Color ForeColorNotSelected { get; set; }

		[Browsable(true)]
		[Category("[Custom]")]
		public Color ForeColorSelected { get; set; }

		[Browsable(true)]
		[Category("[Custom]")]
		public BorderType BorderStyle { get; set; }

		[Browsable(true)]
		[Category("[Custom]")]
		public Color BorderColor { get; set; }

		/// <summary>
		/// Position of the tab in its CustomTab.
		/// </summary>
		[Browsable(false)]
		public int Index { get; set; }

		/// <summary>
		/// Number of tabs in its CustomTab.
		/// </summary>
		[Browsable(false)]
		public int GroupCount { get; set; }

		[Browsable(false)]
		public bool IsLast
		{
			get { return Index == GroupCount - 1; }
		}

		[Browsable(false)]
		public bool IsOnly
		{
			get { return GroupCount == 1; }
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			g.Clear(IsSelected ? BackColorSelected : BackColorNotSelected);
			Color foreColor = IsSelected ? ForeColorSelected : ForeColorNotSelected;

			Rectangle area = Rectangle.Inflate(ClientRectangle, -4, -4);
			if (Image != null && area.Height > 0)
			{
				// The image keeps its proportions, as high as the tab less its margins, at the
				// leading edge; the texts take the rest.
				int height = area.Height;
				int width = Image.Height > 0 ? Image.Width * height / Image.Height : height;
				bool rtl = RightToLeft == RightToLeft.Yes;
				g.DrawImage(Image, rtl ? area.Right - width : area.Left, area.Top, width, height);
				area = rtl ? Rectangle.FromLTRB(area.Left, area.Top, area.Right - width - 4, area.Bottom)
					: Rectangle.FromLTRB(area.Left + width + 4, area.Top, area.Right, area.Bottom);
			}

			TextFormatFlags flags = TextFormatFlags.HorizontalCenter | TextFormatFlags.WordBreak | TextFormatFlags.NoPrefix | TextFormatFlags.EndEllipsis;
			string title = Utility.ApplyCasing(Text, TitleCase);
			if (string.IsNullOrEmpty(Subtitle))
			{
				TextRenderer.DrawText(g, title, Font, area, foreColor, flags | TextFormatFlags.VerticalCenter);
			}
			else
			{
				// Title in the upper half, down to the middle; subtitle in the lower half.
				int middle = area.Top + area.Height / 2;
				TextRenderer.DrawText(g, title, Font, Rectangle.FromLTRB(area.Left, area.Top, area.Right, middle), foreColor, flags | TextFormatFlags.Bottom);
				TextRenderer.DrawText(g, Utility.ApplyCasing(Subtitle, SubtitleCase), SubtitleFont, Rectangle.FromLTRB(area.Left, middle, area.Right, area.Bottom), foreColor, flags);
			}

			Utility.DrawBorder(g, ClientRectangle, BorderStyle, BorderColor);
		}
	}
}
