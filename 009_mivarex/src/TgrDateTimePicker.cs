/*
 * Extends the standard date picker so that it can be restyled, rescaled and localized by outside
 * code through its three interfaces. Three pairs of colors, for focused, enabled-but-unfocused and
 * disabled, are stored in fields and applied only when focus, Enabled or Visible changes; the same
 * colors are copied onto the drop-down calendar. A culture chosen through CultureInfo or SetLang
 * is turned into a custom display format based on its short date pattern. Font scaling always
 * works from the font size captured on the first call, so repeated scaling does not compound.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Application = System.Windows.Forms.Application;

namespace mivarex
{
	public class TgrDateTimePicker : DateTimePicker, ISizedControl, IRestyleControl, ILocalizable
	{
		/// <summary>
		/// Set and read only through SetMoved/IsMoved and SetResized/IsResized; the class itself
		/// does not act on them.
		/// </summary>
		private bool is_moved;
		private bool is_resized;

		/// <summary>
		/// These initial values match the DefaultValue attributes on the properties (white, and
		/// 0x333333 = 51,51,51), so the designer does not serialize unchanged colors.
		/// </summary>
		private Color backcolor_disabled = Color.White;
		private Color backcolor_enabled_notfocused = Color.White;
		private Color backcolor_focused = Color.White;
		/// <summary>
		/// Replaced in the constructor by the thread's UI culture; the en-GB value here is also the
		/// fallback SetDateTimeFormat uses.
		/// </summary>
		private CultureInfo culture = new CultureInfo("en-GB");
		private Color forecolor_disabled = Color.FromArgb(51, 51, 51);
		private Color forecolor_enabled_notfocused = Color.FromArgb(51, 51, 51);
		private Color forecolor_focused = Color.FromArgb(51, 51, 51);

		/// <summary>
		/// Filled once by the first ResizeFontControl call and never cleared, so it holds the sizes
		/// from before any scaling.
		/// </summary>
		private readonly List<float> start_size_fonts = new List<float>();

		/// <summary>
		/// Images are appended in load order; a lookup by name returns the first match, so an
		/// earlier duplicate name hides later ones.
		/// </summary>
		private readonly List<PersonalStyleImage> personal_style_images = new List<PersonalStyleImage>();

		public TgrDateTimePicker()
		{
			SetStyle(ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
			InitializeComponent();
			// SetDateTimeFormat is not called here, so the display keeps the base control's format
			// until CultureInfo or SetLang is set.
			culture = Thread.CurrentThread.CurrentUICulture;
		}

		#region Interface

		#region IRestyleControl

		#region Properties Layout 'New Method'

		#region Background color

		/// <summary>
		/// The setters of all six color properties only store the value; nothing is repainted until
		/// the next focus, Enabled or Visible change applies it.
		/// </summary>
		[Browsable(true)]
		[Category("[Custom]")]
		[DefaultValue(typeof(Color), "0xFFFFFF")]
		public Color BackColorFocused
		{
			get { return backcolor_focused; }
			set { backcolor_focused = value; }
		}

		[DefaultValue(typeof(Color), "0xFFFFFF")]
		[Browsable(true)]
		[Category("[Custom]")]
		public Color BackColorEnabledNotFocused
		{
			get { return backcolor_enabled_notfocused; }
			set { backcolor_enabled_notfocused = value; }
		}

		[Category("[Custom]")]
		[DefaultValue(typeof(Color), "0xFFFFFF")]
		[Browsable(true)]
		public Color BackColorDisabled
		{
			get { return backcolor_disabled; }
			set { backcolor_disabled = value; }
		}
		#endregion

		#region Fore color

		[Browsable(true)]
		[DefaultValue(typeof(Color), "0x333333")]
		[Category("[Custom]")]
		public Color ForeColorFocused
		{
			get { return forecolor_focused; }
			set { forecolor_focused = value; }
		}

		[DefaultValue(typeof(Color), "0x333333")]
		[Browsable(true)]
		[Category("[Custom]")]
		public Color ForeColorEnabledNotFocused
		{
			get { return forecolor_enabled_notfocused; }
			set { forecolor_enabled_notfocused = value; }
		}

		[Browsable(true)]
		[Category("[Custom]")]
		[DefaultValue(typeof(Color), "0x333333")]
		public Color ForeColorDisabled
		{
			get { return forecolor_disabled; }
			set { forecolor_disabled = value; }
		}
		#endregion

		#region Culture Info
		/// <summary>
		/// Setting this also rebuilds the display format, and a null value falls back to en-GB
		/// there.
		/// </summary>
		[Category("[Custom]")]
		[Browsable(true)]
		public CultureInfo CultureInfo
		{
			get { return culture; }
			set
			{
				culture = value;
				SetDateTimeFormat();
			}
		}

		#endregion

		public List<float> StartSizeFonts
		{
			get { return start_size_fonts; }
		}
		#endregion

		#region ISizedControl

		#region Resize
		/// <summary>
		/// The size change runs between SuspendLayout and ResumeLayout, and the finally block makes
		/// sure layout resumes even if the assignment throws.
		/// </summary>
		public void ResizeControl(Size newSize)
		{
			try
			{
				SuspendLayout();
				Size = newSize;
			}
			finally
			{
				ResumeLayout(false);
				PerformLayout();
				// Processes pending window messages so the new size is laid out and painted before
				// the caller continues with the next control.
				Application.DoEvents();
			}
		}

		public void ResizeControl(float minScaleFactor, float widthScaleFactor, float heightScaleFactor)
		{
			try
			{
				SuspendLayout();
				// Each call scales the current size, so repeated calls compound, unlike
				// ResizeFontControl, which scales from the captured start size.
				Size = Utility.GetSized(Size, widthScaleFactor, heightScaleFactor);
			}
			finally
			{
				ResumeLayout(false);
				PerformLayout();
				Application.DoEvents();
			}
		}

		public void FixCompensativeControl()
		{

		}

		public void ResizeCompensativeHorizontal()
		{

		}

		public void ResizeCompensativeVertical()
		{

		}

		public void ResizeCompensativeComplete()
		{

		}

		public void MoveControlCompensativeHorizontal()
		{

		}

		public void MoveControlCompensativeVertical()
		{

		}

		public void MoveControlCompensativeComplete()
		{

		}

		public void ResizeFontControl(float minScaleFactor)
		{
			// The size is captured only on the first call, so every later call scales from the
			// original size. GetControlsFont returns only this control's Font, so the list holds a
			// single entry.
			if (start_size_fonts.Count == 0)
			{
				var controls_font = GetControlsFont();

				foreach (Font font in controls_font)
				{
					start_size_fonts.Add(font.SizeInPoints);
				}
			}

			// Example: a starting size of 8.25pt with a factor of 1.2 gives 9.9pt; a later call
			// with 0.8 gives 6.6pt, not 9.9 × 0.8.
			Font = new Font(Font.FontFamily, start_size_fonts[0] * minScaleFactor, Font.Style);
		}

		public List<Font> GetControlsFont()
		{
			return new List<Font>
			{
				Font
			};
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
			return new List<Control>(); // Controllo non ha controlli di questo tipo
		}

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

		/// <summary>
		/// The attribute name is matched case-insensitively, and names that are not listed are
		/// ignored. A null attributeName throws on ToLowerInvariant.
		/// </summary>
		public void SetPropertyLayout(string attributeName, string attributeValue, string pathImages)
		{
			switch (attributeName.ToLowerInvariant())
			{
				case "backcolor-focused":
					BackColorFocused = Utility.StringToColor(attributeValue);
					break;
				case "backcolor":
					BackColorEnabledNotFocused = Utility.StringToColor(attributeValue);
					// Unlike the stored state colors, the calendar colors change immediately and
					// are overwritten again by the next focus, Enabled or Visible event.
					CalendarMonthBackground = Utility.StringToColor(attributeValue);
					CalendarTitleBackColor = Utility.StringToColor(attributeValue);
					break;
				case "backcolor-disabled":
					BackColorDisabled = Utility.StringToColor(attributeValue);
					break;
				case "forecolor-focused":
					ForeColorFocused = Utility.StringToColor(attributeValue);
					break;
				case "forecolor":
					ForeColorEnabledNotFocused = Utility.StringToColor(attributeValue);
					CalendarForeColor = Utility.StringToColor(attributeValue);
					CalendarTitleForeColor = Utility.StringToColor(attributeValue);
					CalendarTrailingForeColor = Utility.StringToColor(attributeValue);
					break;
				case "forecolor-disabled":
					ForeColorDisabled = Utility.StringToColor(attributeValue);
					break;
			}
		}

		public void SetControlAttributes(List<ControlAttribute> controlAttributes)
		{
			// Il controllo non implemente questa interfaccia
		}

		public void InsertPersonalStyleImageFromStyleFile(string attributeName, string attributeValue, string pathImages)
		{
			// A rooted value is used unchanged; a relative one is resolved against pathImages and
			// normalized. The path is built before the prefix is checked.
			string temp = Path.IsPathRooted(attributeValue)
				? attributeValue
				: Path.GetFullPath(Path.Combine(pathImages, attributeValue));

			// The check is case-sensitive; "styleimage_arrow" is registered under the name
			// "arrow".
			if (attributeName.StartsWith("styleimage_"))
			{
				AddPersonalStyleImage(new PersonalStyleImage(attributeName.Substring("styleimage_".Length), temp));
			}
		}

		public void AddPersonalStyleImage(PersonalStyleImage personalStyleImage)
		{
			personal_style_images.Add(personalStyleImage);
		}

		public PersonalStyleImage GetPersonalStyleImagePath(string imageName)
		{
			// Returns null when no image has that name.
			return personal_style_images.Find(p => p.ImageName == imageName);
		}

		public void SetRestyleInformation(bool isAxone, string pathImages)
		{
		}

		public void SetRtlStyle(bool isRtl)
		{
			RightToLeft = isRtl ? RightToLeft.Yes : RightToLeft.No;
		}

		public void SetLang(string lang)
		{
			// An unknown culture name makes the CultureInfo constructor throw before the format is
			// changed.
			culture = new CultureInfo(lang);
			SetDateTimeFormat();
		}
		#endregion

		#endregion

		#endregion

		#region Methods

		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);

			// Enabled decides first, so a disabled control shows the disabled colors even while it
			// has focus.
			BackColor = Enabled ? (Focused ? BackColorFocused : BackColorEnabledNotFocused) : BackColorDisabled;
			ForeColor = Enabled ? (Focused ? ForeColorFocused : ForeColorEnabledNotFocused) : ForeColorDisabled;
			CalendarMonthBackground = BackColor;
			CalendarTitleBackColor = BackColor;
			CalendarForeColor = ForeColor;
			CalendarTitleForeColor = ForeColor;
			CalendarTrailingForeColor = ForeColor;
		}

		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);

			// Focus is handled separately, so the Focused check is not needed; the enabled test
			// remains.
			BackColor = Enabled ? BackColorFocused : BackColorDisabled;
			ForeColor = Enabled ? ForeColorFocused : ForeColorDisabled;
			CalendarMonthBackground = BackColor;
			CalendarTitleBackColor = BackColor;
			CalendarForeColor = ForeColor;
			CalendarTitleForeColor = ForeColor;
			CalendarTrailingForeColor = ForeColor;
		}

		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus(e);

			BackColor = Enabled ? BackColorEnabledNotFocused : BackColorDisabled;
			ForeColor = Enabled ? ForeColorEnabledNotFocused : ForeColorDisabled;
			CalendarMonthBackground = BackColor;
			CalendarTitleBackColor = BackColor;
			CalendarForeColor = ForeColor;
			CalendarTitleForeColor = ForeColor;
			CalendarTrailingForeColor = ForeColor;
		}

		protected override void OnEnabledChanged(EventArgs e)
		{
			base.OnEnabledChanged(e);

			BackColor = Enabled ? (Focused ? BackColorFocused : BackColorEnabledNotFocused) : BackColorDisabled;
			ForeColor = Enabled ? (Focused ? ForeColorFocused : ForeColorEnabledNotFocused) : ForeColorDisabled;
			CalendarMonthBackground = BackColor;
			CalendarTitleBackColor = BackColor;
			CalendarForeColor = ForeColor;
			CalendarTitleForeColor = ForeColor;
			CalendarTrailingForeColor = ForeColor;
		}

		/// <summary>
		/// Turns the current culture into a custom display format, replacing a null culture or a
		/// neutral one with a specific culture.
		/// </summary>
		private void SetDateTimeFormat()
		{
			culture = culture ?? new CultureInfo("en-GB");

			if (culture.IsNeutralCulture)
			{
				// A neutral culture carries no date format to display, so a specific culture with
				// the same name as parent and the same LCID is searched for.
				var list_culture_info = new List<CultureInfo>(CultureInfo.GetCultures(CultureTypes.AllCultures));
				List<CultureInfo> list_info_specific = list_culture_info.FindAll(c => c.Parent.Name.Equals(culture.Name, StringComparison.Ordinal) && c.TextInfo.LCID == culture.TextInfo.LCID);

				// Exactly one candidate is used; zero or two or more candidates both fall back to
				// en-GB.
				culture = list_info_specific.Count == 1
					? new CultureInfo(list_info_specific[0].Name)
					: new CultureInfo("en-GB");
			}

			// Custom is needed so that CustomFormat takes effect; Refresh repaints the shown value
			// in the new pattern.
			Format = DateTimePickerFormat.Custom;
			CustomFormat = culture.DateTimeFormat.ShortDatePattern;
			Refresh();
		}

		/// <summary>
		/// Sets the starting font; ResizeFontControl takes its base size from this unless Font is
		/// changed before the first call.
		/// </summary>
		private void InitializeComponent()
		{
			SuspendLayout();

			Font = new Font("Verdana", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);

			ResumeLayout(false);
		}
		#endregion

		#endregion
	}
}
