/*
 * Draws a themed button by hand. OnPaint fills the bounds with BackColor, writes Text near the
 * left edge, places Image at a fixed x that depends on the UI culture, and adds a white border
 * unless the button is marked as an escape button. The select and leave colors come from the Theme
 * singleton when the button is built, and they are exposed as properties along with a separate
 * disabled image. Two public paint handlers draw borders on any Button they are attached to,
 * separately from OnPaint.
 */
using System.Windows.Forms;
using System.Drawing;

using System.Threading;

using PrineVio.Tools;

namespace Gui.Wizard
{
	internal class BtnExt : Button
	{
		private Color backSelect;
		private Color fontSelect;
		private Color backLeave;
		private Color fontLeave;
		private Image imageDisabled;
		private bool isEsc;
		
		/// <summary>
		/// Reads the theme colors once, so a later theme change does not reach a button that
		/// already exists.
		/// </summary>
		public BtnExt()
		{
			backSelect = Theme.Instance().GetColor(LIST_COLOR.BTNEXTCLICK_BKG);
			fontSelect = Theme.Instance().GetColor(LIST_COLOR.BTNEXTCLICK_FORE);
			backLeave = Theme.Instance().GetColor(LIST_COLOR.BTNEXT_BKG);
			fontLeave = Theme.Instance().GetColor(LIST_COLOR.BTNEXT_FORE);
					
            this.ForeColor = Theme.Instance().GetColor(LIST_COLOR.BTNEXT_FORE);

			isEsc=false;
		}

		protected override void OnPaint (PaintEventArgs pevent)
		{
			Rectangle r = new Rectangle(0, 0, Bounds.Width, Bounds.Height);

			// The measured height centers the text vertically. For a 30-pixel-high button and
			// 13-pixel text, y = 30/2 - 6.5 - 1 = 7.5. Images use the same idea with integer math,
			// so a 16-pixel image lands at y = (30-16)/2 + 1 = 8.
			SizeF itemSize = pevent.Graphics.MeasureString(Text, Font);
		
			Graphics g = pevent.Graphics;		
			
			if(isEsc)
			{
				
				g.FillRectangle(new SolidBrush(BackColor), r);
				//when culture is Arabic or Persian or Hebrew, draw the backbutton with right to left style
					if((Thread.CurrentThread.CurrentUICulture.Name=="ar-AE")	||
					(Thread.CurrentThread.CurrentUICulture.Name=="fa-IR")	||
				(Thread.CurrentThread.CurrentUICulture.Name=="he-IL"))
					g.DrawImage(Image, new Point(115 , (r.Height-Image.Height)/2+1));
				else
					g.DrawImage(Image, new Point(5 , (r.Height-Image.Height)/2+1));
				g.DrawString(Text, Font, new SolidBrush(ForeColor), new PointF(3, r.Height/2 - itemSize.Height/2-1));
			}
			
			g.FillRectangle(new SolidBrush(BackColor), r);
			// When disabled, right-to-left cultures still draw the normal Image. Other cultures
			// draw imageDisabled only if one is set, and they position it using the height of
			// Image.
			if (!Enabled)
			{
				g.DrawString(Text, Font, new SolidBrush(ForeColor), new PointF(3, r.Height/2 - itemSize.Height/2-1));
				if (Image!=null)
				{
					//when culture is Arabic or Persian or Hebrew, draw the nextbutton with right to left style
					if((Thread.CurrentThread.CurrentUICulture.Name=="ar-AE")	||
						(Thread.CurrentThread.CurrentUICulture.Name=="fa-IR")	||
						(Thread.CurrentThread.CurrentUICulture.Name=="he-IL"))
						g.DrawImage(Image, new Point(115 , (r.Height-Image.Height)/2+1));
					else if (imageDisabled!=null)
						g.DrawImage(imageDisabled, new Point(5 , (r.Height-Image.Height)/2+1));
				}
			}
			else
			{
				g.DrawString(Text, Font, new SolidBrush(ForeColor), new PointF(3, r.Height/2 - itemSize.Height/2-1));
				
				if (Image!=null)
				{
					//when culture is Arabic or Persian or Hebrew, draw the nextbutton with right to left style
					if((Thread.CurrentThread.CurrentUICulture.Name=="ar-AE")		||
						(Thread.CurrentThread.CurrentUICulture.Name=="fa-IR")		||
						(Thread.CurrentThread.CurrentUICulture.Name=="he-IL"))
						g.DrawImage(Image, new Point(115 , (r.Height-Image.Height)/2+1));
					else
						g.DrawImage(Image, new Point(5 , (r.Height-Image.Height)/2+1));
				}
			}                                    

			// The white border is drawn only for buttons that are not marked as escape buttons.
			if (!isEsc)
				ControlPaint.DrawBorder(g, r, Color.FromArgb(255, 255, 255), ButtonBorderStyle.Solid);
		}
		/// <summary>
		/// Meant to be wired to a Button's Paint event; the cast throws if the sender is not a
		/// Button.
		/// </summary>
		public void button_Paint(object sender, PaintEventArgs e)
		{
			Rectangle bmpRect = ((Button)sender).ClientRectangle;
			ControlPaint.DrawBorder(e.Graphics, bmpRect, Color.FromArgb(255, 255, 255), ButtonBorderStyle.Solid);
		}

		public void button_Paint_WithBorder(object sender, PaintEventArgs e)
		{
			Rectangle bmpRect = ((Button)sender).ClientRectangle;
			
			// White left and top edges with gray right and bottom edges give the button a raised
			// look.
			ControlPaint.DrawBorder(e.Graphics, bmpRect, 
				Color.FromArgb(255, 255, 255) /* left */, 1, ButtonBorderStyle.Solid /* left */, 
				Color.FromArgb(255, 255, 255) /* top */, 1, ButtonBorderStyle.Solid /* top */, 
				Color.FromArgb(128, 128, 128) /* right */, 1, ButtonBorderStyle.Solid /* right */, 
				Color.FromArgb(128, 128, 128) /* bottom */, 1, ButtonBorderStyle.Solid /* bottom */);
		}

		public Color BackSelect
		{
			get
			{
				return backSelect;
			}
			set
			{
				backSelect=value;
			}
		}
		public Color FontSelect
		{
			get
			{
				return fontSelect;
			}
			set
			{
				fontSelect=value;
			}
		}
		public Color BackLeave
		{
			get
			{
				return backLeave;
			}
			set
			{
				backLeave=value;
			}
		}
		public Color FontLeave
		{
			get
			{
				return fontLeave;
			}
			set
			{
				fontLeave=value;
			}
		}
		public Image ImageDisabled
		{
			get
			{
				return imageDisabled;
			}
			set
			{
				imageDisabled=value;
			}
		}
		/// <summary>
		/// Changing this does not invalidate the control, so the new style shows only on the next
		/// repaint.
		/// </summary>
		public bool IsEsc
		{
			get
			{
				return isEsc;
			}
			set
			{
				isEsc=value;
			}
		}
		public ContentAlignment ImgAlign
		{
			get {return this.ImageAlign;}
			set { this.ImageAlign=value; }
		}		
	}
}
