/*
 * Label that, unless DisableFitMode is set, draws its text centered at a font size scaled so the
 * text fits the control in whichever dimension limits first. The scale comes from measuring the
 * text at the current font and comparing that to the control's width and height. If the text
 * measures empty or the scaled size falls below DEFAULT_FONT_SIZE, the standard Label painting is
 * used.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;

namespace mivarex
{
    /// <summary>
    /// Label control extension that adjusts font to self size.
    /// </summary>
    public sealed class FontFittingLabel : Label
    {
        #region Constructors

        public FontFittingLabel()
        {
            _disableFitMode = false;

            // UserPaint routes all drawing through OnPaint; the other two styles make repaints
            // such as those during resizing flicker less.
            SetStyle( ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint |
                      ControlStyles.OptimizedDoubleBuffer, true );
        }
        #endregion

        #region Properties        
        
        /// <summary>
        /// Lowest fitted size drawn; a smaller result falls back to base painting.
        /// </summary>
        public const float DEFAULT_FONT_SIZE = 8.25f;

        private bool _disableFitMode;
        [ Browsable(true) ]
        public bool DisableFitMode
        {
            get { return _disableFitMode; }
            set
            {
                _disableFitMode = value;
                // Repaints at once so the switch between fitted and standard painting is visible
                // without another trigger.
                Invalidate();
            }
        }
        #endregion

        #region Method_Overrides
        /// <summary>
        /// Overriden method from base class.
        /// </summary>
        /// <param name="e">Passed paint event arguments.</param>
        protected override void OnPaint( PaintEventArgs e )
        {
            if( DisableFitMode == false )
            {
                MeasureStringMin( e );
            }
            else
            {
                base.OnPaint( e );
            }
        }
        #endregion

        #region Methods

        private void MeasureStringMin( PaintEventArgs e )
        {
            StringFormat SF = new StringFormat();
            SF.LineAlignment = StringAlignment.Center;
            SF.Alignment = StringAlignment.Center;
            SF.Trimming = StringTrimming.EllipsisWord;
            
            String str = Text;
            Font font = new Font( Font.Name, Font.Size );
            // Measured at the label's current size, so the ratios below scale that size directly.
            SizeF stringSize = e.Graphics.MeasureString( str, font );

            // Nothing measurable to scale against; the normal Label painting is used instead.
            if( stringSize.Width <= 0 || stringSize.Height <= 0 )
            {
                base.OnPaint( e );
                return;
            }

            float hFactor = Height / stringSize.Height;
            float wFactor = Width / stringSize.Width;
            // The smaller ratio is taken so the text fits both ways. Example: a 200 by 30 label
            // with text measuring 100 by 20 gives wFactor 2 and hFactor 1.5, so factor 1.5 turns a
            // 10 point font into 15.
            float factor = (wFactor > hFactor) ? hFactor : wFactor;

            float newSize = Font.Size * factor;
            Font stringFont = (newSize < DEFAULT_FONT_SIZE) ? new Font(Font.FontFamily, DEFAULT_FONT_SIZE , Font.Style, Font.Unit) : new Font( Font.FontFamily, newSize, Font.Style, Font.Unit );

            // Example: factor 0.5 on a 10 point font gives 5, below 8.25, so the label paints in
            // its own font instead.
            if (newSize < DEFAULT_FONT_SIZE)
            {
                base.OnPaint(e);
                return;
            }

            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            e.Graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
            // Text is centered on both axes within the client area, and word ellipsis trims it if
            // it still overflows.
            e.Graphics.DrawString( str, stringFont, new SolidBrush(ForeColor), ClientRectangle, SF );

        }
        #endregion
    }
}
