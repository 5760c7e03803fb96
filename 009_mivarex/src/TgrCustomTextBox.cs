using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Integration;

namespace mivarex
{
	/// <summary>
	/// Windows Forms host of the WPF CustomTextBox: colours, font, alignment, caret and length
	/// limit are handed to the WPF text box, and its text is the Text of this control. WPF runs
	/// on Windows only.
	/// </summary>
	public class TgrCustomTextBox : ElementHost
	{
		private readonly CustomTextBox text_box = new CustomTextBox();
		private Color backcolor_disabled = Color.FromArgb(0xD3, 0xD3, 0xD3);
		private Color backcolor_enabled_not_focused = Color.White;
		private Color border_color = Color.FromArgb(0x33, 0x33, 0x33);

		public TgrCustomTextBox()
		{
			// The colours the WPF control declares as its defaults; it holds none until given.
			System.Windows.Media.SolidColorBrush dark = Utility.DrawingColorToMediaSolidColorBrush(Color.FromArgb(0x33, 0x33, 0x33));
			text_box.BackColorFocused = Utility.DrawingColorToMediaSolidColorBrush(Color.FromArgb(0xFA, 0xC6, 0x1C));
			text_box.BackColorDisabled = Utility.DrawingColorToMediaSolidColorBrush(backcolor_disabled);
			text_box.BackColorEnabledNotFocused = Utility.DrawingColorToMediaSolidColorBrush(backcolor_enabled_not_focused);
			text_box.ForeColorDisabled = dark;
			text_box.ForeColorEnabledNotFocused = dark;
			text_box.ForeColorFocused = dark;
			text_box.TxbBorderBrush = Utility.DrawingColorToMediaSolidColorBrush(border_color);
			text_box.TxbTextChanged += (sender, e) => OnTextChanged(EventArgs.Empty);
			text_box.InitColors();
			Child = text_box;
		}

		[Browsable(true)]
		[Category("[Custom]")]
		public Color BackColorDisabled
		{
			get { return backcolor_disabled; }
			set
			{
				backcolor_disabled = value;
				text_box.BackColorDisabled = Utility.DrawingColorToMediaSolidColorBrush(value);
				text_box.InitColors();
			}
		}

		[Browsable(true)]
		[Category("[Custom]")]
		public Color BackColorEnabledNotFocused
		{
			get { return backcolor_enabled_not_focused; }
			set
			{
				backcolor_enabled_not_focused = value;
				text_box.BackColorEnabledNotFocused = Utility.DrawingColorToMediaSolidColorBrush(value);
				text_box.InitColors();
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
				text_box.TxbBorderBrush = Utility.DrawingColorToMediaSolidColorBrush(value);
				text_box.InitColors();
			}
		}

		[Browsable(true)]
		[Category("[Custom]")]
		public int CaretIndex
		{
			get { return text_box.CaretIndex; }
			set { text_box.CaretIndex = value; }
		}

		[Browsable(true)]
		[Category("[Custom]")]
		public int MaxLength
		{
			get { return text_box.MaxLength; }
			set { text_box.MaxLength = value; }
		}

		[Browsable(true)]
		[Category("[Custom]")]
		public System.Windows.HorizontalAlignment HorizontalContentAlign
		{
			get { return text_box.TxbHorizontalContentAlignment; }
			set { text_box.TxbHorizontalContentAlignment = value; }
		}

		[Browsable(true)]
		[Category("[Custom]")]
		public System.Windows.VerticalAlignment VerticalContentAlign
		{
			get { return text_box.TxbVerticalContentAlignment; }
			set { text_box.TxbVerticalContentAlignment = value; }
		}

		[Browsable(true)]
		[Category("[Custom]")]
		public System.Windows.TextAlignment TextHorizontalAlign
		{
			get { return text_box.TxbTextAlignment; }
			set { text_box.TxbTextAlignment = value; }
		}

		public override string Text
		{
			get { return text_box.TxbText; }
			set { text_box.TxbText = value; }
		}

		public override Font Font
		{
			get { return base.Font; }
			set
			{
				base.Font = value;
				text_box.TxbFontFamily = Utility.DrawingFontToMediaFontFamily(value);
				text_box.TxbFontSize = Utility.DrawingFontToFontSize(this, value);
				text_box.TxbFontStyle = Utility.DrawingFontToWinFontStyle(value);
				text_box.TxbFontWeight = Utility.DrawingFontToWinFontWeight(value);
			}
		}
	}
}
