/*
 * Static helpers for the controls: they convert colours, brushes and fonts between System.Drawing
 * and WPF media types, compute scale factors and scaled sizes and points, parse sizes, points,
 * colours, font styles and cursors from text, rescale images, walk control trees, apply text
 * casing and draw borders. For scaling, callers take per-axis factors from GetWidthFactor and
 * GetHeightFactor and a uniform one from GetMinFactor. They then apply the factors through
 * GetSized and GetMoved, which round with Tgr_getIntRound. The centring helpers take their screen
 * size from Monitor. The class holds no fields.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows;
using System.Windows.Media;
using System.Windows.Forms;
using MessageBox = System.Windows.Forms.MessageBox;
using mivarex;
using Control = System.Windows.Forms.Control;
using Size = System.Drawing.Size;
using Point = System.Drawing.Point;
using Color = System.Drawing.Color;
using Brush = System.Windows.Media.Brush;
using FontStyle = System.Drawing.FontStyle;
using System.Collections;
using System.Xml.Serialization;
using System.Xml.XPath;

namespace mivarex {
    public static class Utility {

        public static Size Size_800_600 {
            get { return new Size (800, 600); }
        }

        /// <summary>
        /// Packs the colour as alpha, red, green and blue from the highest byte down, so opaque red
        /// (255, 255, 0, 0) gives 0xFFFF0000. Shifting A by 24 can give a negative int; in the
        /// default unchecked context the uint cast keeps its bits. UIntToColor reverses this.
        /// </summary>
        public static uint ColorToUInt (Color color)
        {
            return (uint) ((color.A << 24) | (color.R << 16) | (color.G << 8) | (color.B << 0));
        }

        /// <summary>
        /// Walks up the Parent chain from the control's parent, so the control itself is never
        /// tested. The type must match exactly, so a parent of a derived type does not count. A
        /// null control throws at the first Parent read.
        /// </summary>
        public static bool ControlParentExists (Control control, Type type)
        {
            Control ctr = control;
            while ((ctr = ctr.Parent) != null) {
                if (ctr.GetType () == type)
                    return true;
            }
            return false;
        }

        public static Brush DrawingColorToMediaBrush (Color color)
        {
            return DrawingColorToMediaSolidColorBrush (color);
        }

        public static SolidColorBrush DrawingColorToMediaSolidColorBrush (Color color)
        {
            // Alpha is carried over, so a half-transparent drawing colour stays half-transparent.
            // Each call makes a new brush.
            return new SolidColorBrush (System.Windows.Media.Color.FromArgb (color.A, color.R, color.G, color.B));
        }

        /// <summary>
        /// Treats font.Size as points and converts it at the control's horizontal DPI: 12 pt at 96
        /// DPI gives 12 * 96 / 72 = 16. The control must be able to create a Graphics, which is
        /// disposed before returning. WinFontToDrawingFont does the reverse.
        /// </summary>
        public static double DrawingFontToFontSize (Control control, Font font)
        {
            using (Graphics graphics = control.CreateGraphics())
            {
                float fontSize = font.Size * graphics.DpiX / 72f;
                return fontSize;
            }
        }

        public static System.Windows.Media.FontFamily DrawingFontToMediaFontFamily (Font font)
        {
            return new System.Windows.Media.FontFamily (font.Name);
        }

        /// <summary>
        /// Only a style equal to Italic alone maps to italic. A combined value such as Bold |
        /// Italic is not equal and gives Normal.
        /// </summary>
        public static System.Windows.FontStyle DrawingFontToWinFontStyle (Font font)
        {
            FontStyle style = font.Style;
            if (style == FontStyle.Italic)
                return FontStyles.Italic;

            return FontStyles.Normal;
        }

        /// <summary>
        /// Likewise, only a style of Bold alone gives bold, and Bold | Italic gives Regular.
        /// </summary>
        public static System.Windows.FontWeight DrawingFontToWinFontWeight (Font font)
        {
            FontStyle style = font.Style;
            if (style == FontStyle.Bold)
                return FontWeights.Bold;

            return FontWeights.Regular;
        }

        /// <summary>
        /// Uses the same upward walk and exact type test as ControlParentExists, but returns the
        /// nearest matching ancestor. It returns null when the chain ends without a match.
        /// </summary>
        public static Control FindControlParent (Control control, Type type)
        {
            Control ctr = control;
            while ((ctr = ctr.Parent) != null) {
                if (ctr.GetType () == type)
                    return ctr;
            }
            return null;
        }

        /// <summary>
        /// Flattens the tree depth first: each control comes before all its descendants, and they
        /// come before its next sibling. A panel holding a text box, followed by a button, gives
        /// panel, text box, button. The given controls are included, and every item must be a
        /// Control or the foreach cast throws.
        /// </summary>
        public static List<Control> GetAllChildControls (IList controls)
        {
            List<Control> ctrs = new List<Control> ();

            foreach (Control item in controls) {
                ctrs.Add (item);
                List<Control> ctls = GetAllChildControls (item.Controls);
                ctrs.AddRange (ctls);
            }

            return ctrs;
        }

        /// <summary>
        /// Returns a pixel-sized font, keeping family and style, whose line spacing is the height
        /// less 7 pixels. Heights below 8 are raised to 8, so the line spacing is at least 1 pixel.
        /// </summary>
        public static Font GetFontForTextBoxHeight (int textBoxHeight, Font originalFont)
        {
            float h = textBoxHeight;
            // This first font only carries family and style into the metric calls; its size plays
            // no part in the result.
            Font newFont = new Font (originalFont.FontFamily, originalFont.Size, originalFont.Style, GraphicsUnit.Pixel);

            if (h < 8)
                h = 8;

            float femHeight = newFont.FontFamily.GetEmHeight (newFont.Style);
            float flineSpacing = newFont.FontFamily.GetLineSpacing (newFont.Style);

            // Em size = line height * emHeight / lineSpacing. A family reporting emHeight 2048 and
            // line spacing 2355, with a height of 30, gives (30 - 7) * 2048 / 2355, about 20
            // pixels.
            float fnewSize = ((h - 7) * femHeight) / flineSpacing;

            newFont = new Font (newFont.FontFamily, fnewSize, newFont.Style, GraphicsUnit.Pixel);

            return newFont;
        }

        /// <summary>
        /// The obsolete attribute has its error flag set, so any call to this extension method
        /// fails to compile.
        /// </summary>
        [Obsolete ("", true)]
        public static Point GetFormPositionCentered (this Form form)
        {
            Size ms = Monitor.GetMonitorSize ();
            Point ownerLocation = (form.Owner == null) ? new Point (ms.Width / 2, ms.Height / 2) : new Point (form.Owner.Width / 2, form.Owner.Height / 2);
            Point newPoint = new Point (ownerLocation.X - form.Size.Width / 2, ownerLocation.Y - form.Size.Height / 2);
            return newPoint;
        }

        /// <summary>
        /// Top-left corner that centres a form of the given size on the monitor: a 1920 x 1080
        /// monitor and an 800 x 600 form give (960 - 400, 540 - 300) = (560, 240). A form larger
        /// than the monitor gets negative coordinates.
        /// </summary>
        public static Point GetFormPositionCenteredInMonitor (System.Drawing.Size formSize)
        {
            Point mc = GetMonitorCenter ();
            Point np = new Point (mc.X - formSize.Width / 2, mc.Y - formSize.Height / 2);
            return np;
        }

        /// <summary>
        /// Same arithmetic, with the centre taken from Monitor.AX4_GetMonitorSize.
        /// </summary>
        public static Point AX4_GetFormPositionCenteredInMonitor (System.Drawing.Size formSize)
        {
            Point mc = AX4_GetMonitorCenter();
            Point np = new Point(mc.X - formSize.Width / 2, mc.Y - formSize.Height / 2);
            return np;
        }

        /// <summary>
        /// Ratio of size1's height to size2's, such as 900 / 600 = 1.5. A zero size2 height gives 0
        /// rather than infinity.
        /// </summary>
        public static float GetHeightFactor (Size size1, Size size2)
        {
            if (size2.Height != 0)
                return (float) size1.Height / (float) size2.Height;

            return 0f;
        }

        /// <summary>
        /// Swaps width and height when width is not larger, so 600 x 800 becomes 800 x 600. A
        /// square is swapped too, with no visible change.
        /// </summary>
        public static Size GetLandscapeSize (Size size)
        {
            if (size.Width <= size.Height)
                return new Size (size.Height, size.Width);

            return size;
        }

        /// <summary>
        /// Returns only the direct children, unlike GetAllChildControls. The as test skips items
        /// that are not a Control rather than throwing.
        /// </summary>
        public static List<Control> GetListControls (Control.ControlCollection controls)
        {
            List<Control> lst = new List<Control> ();

            foreach (var item in controls) {
                Control c = item as Control;

                if (c != null)
                    lst.Add (c);
            }

            return lst;
        }

        /// <summary>
        /// Uniform scale that fits size2 into size1 on both axes: 1600 x 900 against 800 x 600
        /// gives factors 2.0 and 1.5, so 1.5. A zero dimension in size2 makes that factor 0, which
        /// then wins.
        /// </summary>
        public static float GetMinFactor (Size size1, Size size2)
        {
            return GetMinFactor (GetWidthFactor (size1, size2), GetHeightFactor (size1, size2));
        }

        public static float GetMinFactor (float factor1, float factor2)
        {
            return Math.Min (factor1, factor2);
        }

        /// <summary>
        /// Scales each coordinate by its own factor and rounds: (10, 20) with 1.25 and 1.5 gives
        /// 12.5 and 30, and 12.5 rounds to 12 under Tgr_getIntRound.
        /// </summary>
        public static Point GetMoved (Point point, float width, float height)
        {
            return new System.Drawing.Point (Tgr_getIntRound (point.X * width), Tgr_getIntRound (point.Y * height));
        }

        /// <summary>
        /// Mirror of GetLandscapeSize: swaps when width is not smaller, so 800 x 600 becomes 600 x
        /// 800.
        /// </summary>
        public static Size GetPortraitSize (Size size)
        {
            if (size.Width >= size.Height)
                return new Size (size.Height, size.Width);

            return size;
        }

        /// <summary>
        /// Same per-axis scaling and rounding for a size: 800 x 600 with 1.5 and 1.25 gives 1200 x
        /// 750.
        /// </summary>
        public static Size GetSized (Size size, float width, float height)
        {
            return new Size (Tgr_getIntRound (size.Width * width), Tgr_getIntRound (size.Height * height));
        }

        /// <summary>
        /// Stretches the image to exactly newWidth x newHeight, so the aspect ratio is not kept.
        /// The caller owns and disposes the returned bitmap.
        /// </summary>
        public static Image GetSizedImage (Image original, int newWidth, int newHeight)
        {
            // This is created outside the try, so a zero or negative size throws to the caller
            // instead of reaching the catch.
            Bitmap bitmap = new Bitmap (newWidth, newHeight, System.Drawing.Imaging.PixelFormat.Format32bppArgb);

            try {
                using (Bitmap oldb = new Bitmap (original)) {
                    using (Graphics graphics = Graphics.FromImage (bitmap)) {
                        graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                        graphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                        graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                        graphics.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
                        graphics.DrawImage (oldb, new System.Drawing.Rectangle (0, 0, newWidth, newHeight));
                    }
                }

                return bitmap;
            } catch (Exception) {
                // Any failure while copying or drawing yields a blank 1 x 1 bitmap instead of an
                // exception.
                return new Bitmap (1, 1, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            }
        }

        /// <summary>
        /// Exceptions from Image.FromFile, such as a missing file, are outside the try and reach
        /// the caller. The loaded image is released once copied, so the file is not held.
        /// </summary>
        public static Image GetSizedImage (string fileName, int newWidth, int newHeight)
        {
            using (Image original = System.Drawing.Image.FromFile (fileName)) {
                return GetSizedImage (original, newWidth, newHeight);
            }
        }

        /// <summary>
        /// The default separator is '*', matching GetStringFromSize, so "800*600" gives 800 x 600.
        /// </summary>
        public static Size GetSizeFromString (string sizeStr)
        {
            return GetSizeFromString (sizeStr, '*');
        }

        public static Size GetSizeFromString (string sizeStr, char div)
        {
            // Anything other than exactly two integer parts gives 0 x 0, so "800*600*2", "800x600"
            // and "800*" all fail. int.TryParse accepts signs and surrounding spaces, so "-5* 10"
            // gives -5 x 10. A null string throws here.
            string[] size = sizeStr.Split(div);
            
            int width;
            int height;

            if ((size.Length == 2) && int.TryParse(size[0], out width) && int.TryParse(size[1], out height))
                return new Size (width, height);

            return new Size (0, 0);
        }

        /// <summary>
        /// Largest size with the object's aspect ratio that fits the container. hf and vf are the
        /// room per axis, and the smaller one limits, so when hf &gt;= vf the height fills the
        /// container. Container 800 x 600 and object 300 x 200 give hf 2.67 and vf 3, so width =
        /// 800 and height = 800 / 1.5 = 533 after truncation. The object's width and height must be
        /// non-zero.
        /// </summary>
        public static Size GetSizeIntoContainer (Size containerSize, Size objectSize)
        {
            float hf = (float) containerSize.Width / (float) objectSize.Width;
            float vf = (float) containerSize.Height / (float) objectSize.Height;
            float op = (float) objectSize.Width / (float) objectSize.Height;
            int width;
            int height;

            if (hf >= vf) {
                height = containerSize.Height;
                width = (int) (height * op);
            } else {
                width = containerSize.Width;
                height = (int) (width / op);
            }

            return new Size (width, height);
        }

        public static string GetStringFromSize (Size size)
        {
            return GetStringFromSize (size, '*');
        }

        /// <summary>
        /// Inverse of GetSizeFromString with the same separator: 800 x 600 and '*' give "800*600".
        /// </summary>
        public static string GetStringFromSize (Size size, char div)
        {
            return string.Format("{0}{1}{2}", size.Width, div, size.Height);
        }

        /// <summary>
        /// Width counterpart of GetHeightFactor; a zero size2 width likewise gives 0.
        /// </summary>
        public static float GetWidthFactor (Size size1, Size size2)
        {
            if (size2.Width != 0)
                return (float) size1.Width / (float) size2.Width;

            return 0f;
        }

        /// <summary>
        /// Bounds are inclusive, so an object exactly the container's size counts as contained.
        /// </summary>
        public static bool IsSizeContained (Size containerSize, Size objectSize)
        {
            return (objectSize.Width <= containerSize.Width && objectSize.Height <= containerSize.Height);
        }

        /// <summary>
        /// The direct cast throws InvalidCastException for any brush that is not a SolidColorBrush,
        /// such as a gradient brush.
        /// </summary>
        public static Color MediaBrushToDrawingColor (Brush brush)
        {
            SolidColorBrush b = (SolidColorBrush) brush;
            return MediaSolidColorBrushToDrawingColor (b);
        }

        public static Color MediaSolidColorBrushToDrawingColor (SolidColorBrush brush)
        {
            System.Windows.Media.Color c = brush.Color;
            return Color.FromArgb (c.A, brush.Color.R, brush.Color.G, brush.Color.B);
        }

        /// <summary>
        /// Expects "R;G;B", such as "255;128;0", and alpha is always 255. Fewer than three parts
        /// throw IndexOutOfRangeException and non-numbers throw FormatException. Parts past the
        /// third are ignored, and values outside 0 to 255 make FromArgb throw.
        /// </summary>
        public static Color StringToColor (string p)
        {
            string[] colors = p.Split (";".ToCharArray ());
            return Color.FromArgb (Convert.ToInt32 (colors[0]), Convert.ToInt32 (colors[1]), Convert.ToInt32 (colors[2]));
        }

        /// <summary>
        /// Text holding both marks fails: "1,000.5" becomes "1.000.5" and throws FormatException. A
        /// null string throws at Replace.
        /// </summary>
        public static float StringToFontSize (string p)
        {
            // Either decimal mark is read the same on every culture: "12.5" and "12,5" give 12.5.
            return (float) Convert.ToDouble (p.Replace (",", "."), System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Matches one style name, trimmed and case-insensitive, so " BOLD " gives Bold.
        /// Combinations such as "bold, italic" and unknown names give Regular, and null throws.
        /// </summary>
        public static FontStyle StringToFontStyle (string p)
        {
            switch (p.Trim ().ToLowerInvariant ()) {
                case "bold":
                    return FontStyle.Bold;
                case "italic":
                    return FontStyle.Italic;
                case "strikeout":
                    return FontStyle.Strikeout;
                case "underline":
                    return FontStyle.Underline;
                default:
                    return FontStyle.Regular;
            }
        }

        /// <summary>
        /// Null, non-numeric or out-of-range text such as "99999999999" gives 0, so 0 also stands
        /// for failure.
        /// </summary>
        public static int StringToInt (string p)
        {
            int i;
            if (!int.TryParse (p, out i))
                return 0;

            return i;
        }

        /// <summary>
        /// Reads "X;Y" with a semicolon, unlike GetSizeFromString's '*', and has no fallback on bad
        /// input. A missing part throws IndexOutOfRangeException and a non-number throws
        /// FormatException.
        /// </summary>
        public static Point StringToLocation (string p)
        {
            string[] size = p.Split (";".ToCharArray ());

            return new Point (Convert.ToInt32 (size[0]), Convert.ToInt32 (size[1]));
        }

        /// <summary>
        /// Parses "W;H", where "*" keeps that dimension of oldsize: with 800 x 600, "1024;*" gives
        /// 1024 x 600. Any empty or non-integer part returns oldsize unchanged, so "abc;300" gives
        /// 800 x 600. Parts past the second are ignored.
        /// </summary>
        public static Size StringToSize (Size oldsize, string p)
        {
            string[] size = p.Split(';');

            if (size.Length < 2 || size[0] == string.Empty || size[1] == string.Empty)
                return oldsize;

            int width;
            if (size[0] == "*")
                width = oldsize.Width;
            else if (!int.TryParse(size[0], out width))
                return oldsize;

            int height;
            if (size[1] == "*")
                height = oldsize.Height;
            else if (!int.TryParse(size[1], out height))
                return oldsize;

            return new Size(width, height);
        }

        /// <summary>
        /// Math.Round sends halves to the nearest even integer: 0.5 gives 0, 1.5 gives 2, 2.5 gives
        /// 2 and 3.5 gives 4.
        /// </summary>
        public static int Tgr_getIntRound (float f)
        {
            return (int) Math.Round (f);
        }

        /// <summary>
        /// Inverse of ColorToUInt. Each byte cast keeps only the low 8 bits of its shift, so
        /// 0xFFFF0000 gives alpha 255, red 255, green 0 and blue 0.
        /// </summary>
        public static Color UIntToColor (uint color)
        {
            byte a = (byte) (color >> 24);
            byte r = (byte) (color >> 16);
            byte g = (byte) (color >> 8);
            byte b = (byte) (color >> 0);

            return System.Drawing.Color.FromArgb (a, r, g, b);
        }

        /// <summary>
        /// Builds a point-sized font from WPF font values. The style mapping prefers bold over
        /// italic, so a bold italic WPF font becomes Bold only.
        /// </summary>
        public static Font WinFontToDrawingFont (Control control, System.Windows.Media.FontFamily fontFamily, double fontSize, System.Windows.FontStyle fontStyle, System.Windows.FontWeight fontWeight)
        {
            using (Graphics graphics = control.CreateGraphics()) { 
                        // Reverse of DrawingFontToFontSize: 16 units at 96 DPI give 16 * 72 / 96 =
                        // 12 points. Only the horizontal DPI is used.
                        double emSize = fontSize * 72.0 / graphics.DpiX;
                return new System.Drawing.Font (fontFamily.ToString (), Convert.ToSingle (emSize), WinFontStyleToDrawingFontStyle (fontStyle, fontWeight), GraphicsUnit.Point, 0);
            }
        }

        /// <summary>
        /// Half the size from Monitor.GetMonitorSize, measured from (0, 0). Odd sizes round down,
        /// so a width of 1366 gives 683.
        /// </summary>
        private static Point GetMonitorCenter ()
        {
            Size ms = Monitor.GetMonitorSize ();
            return new Point (ms.Width / 2, ms.Height / 2);
        }

        /// <summary>
        /// Same halving, applied to Monitor.AX4_GetMonitorSize.
        /// </summary>
        private static Point AX4_GetMonitorCenter()
        {
            Size ms = Monitor.AX4_GetMonitorSize();
            return new Point(ms.Width / 2, ms.Height / 2);
        }

        /// <summary>
        /// Weight is tested first, so bold italic returns Bold. Only FontWeights.Bold counts as
        /// bold, so SemiBold or ExtraBold give Regular, as does Oblique.
        /// </summary>
        private static FontStyle WinFontStyleToDrawingFontStyle (System.Windows.FontStyle fontStyle, System.Windows.FontWeight fontWeight)
        {
            if (fontWeight == System.Windows.FontWeights.Bold)
                return FontStyle.Bold;

            if (fontStyle == System.Windows.FontStyles.Italic)
                return FontStyle.Italic;

            return FontStyle.Regular;
        }

        /// <summary>
        /// Matches a Cursors property name, trimmed and case-insensitive, so " Hand " gives
        /// Cursors.Hand. Unknown names such as "pointer" give Cursors.Default, and null throws.
        /// </summary>
        public static Cursor StringToCursor(string value)
        {
            switch (value.Trim().ToLowerInvariant())
            {
                case "appstarting":
                    return Cursors.AppStarting;
                case "arrow":
                    return Cursors.Arrow;
                case "cross":
                    return Cursors.Cross;
                case "hand":
                    return Cursors.Hand;
                case "help":
                    return Cursors.Help;
                case "hsplit":
                    return Cursors.HSplit;
                case "ibeam":
                    return Cursors.IBeam;
                case "no":
                    return Cursors.No;
                case "nomove2d":
                    return Cursors.NoMove2D;
                case "nomovehoriz":
                    return Cursors.NoMoveHoriz;
                case "paneast":
                    return Cursors.PanEast;
                case "panne":
                    return Cursors.PanNE;
                case "pannorth":
                    return Cursors.PanNorth;
                case "pannw":
                    return Cursors.PanNW;
                case "panse":
                    return Cursors.PanSE;
                case "pansouth":
                    return Cursors.PanSouth;
                case "pansw":
                    return Cursors.PanSW;
                case "panwest":
                    return Cursors.PanWest;
                case "sizeall":
                    return Cursors.SizeAll;
                case "sizenesw":
                    return Cursors.SizeNESW;
                case "sizens":
                    return Cursors.SizeNS;
                case "sizenwse":
                    return Cursors.SizeNWSE;
                case "sizewe":
                    return Cursors.SizeWE;
                case "uparrow":
                    return Cursors.UpArrow;
                case "vsplit":
                    return Cursors.VSplit;
                case "waitcursor":
                    return Cursors.WaitCursor;
                default:
                    return Cursors.Default;
            }
        }

        /// <summary>
        /// Text as a control shows it with the given casing; ToCamel capitalises each word.
        /// </summary>
        public static string ApplyCasing(string text, CharacterCasingEx casing)
        {
            // Null and empty text come back as given.
            if (string.IsNullOrEmpty(text))
                return text;

            switch (casing)
            {
                case CharacterCasingEx.ToLower:
                    // ToLower and ToUpper follow the current culture, so results can differ
                    // between cultures.
                    return text.ToLower();
                case CharacterCasingEx.ToUpper:
                    return text.ToUpper();
                case CharacterCasingEx.ToCamel:
                    // The text is lowered first because ToTitleCase leaves words written wholly in
                    // capitals unchanged. With lowering, "NEW york" gives "New York"; without it,
                    // the result would be "NEW York".
                    return System.Globalization.CultureInfo.CurrentCulture.TextInfo.ToTitleCase(text.ToLower());
                default:
                    // Normal and its alias names share one number and land here, as does any value
                    // without a name.
                    return text;
            }
        }

        /// <summary>
        /// Draws the sides of bounds that the border type names, one pixel wide.
        /// </summary>
        public static void DrawBorder(Graphics graphics, System.Drawing.Rectangle bounds, BorderType borderType, Color color)
        {
            // NONE shares None's number, so it also draws nothing.
            if (borderType == BorderType.None)
                return;

            // All is tested by value because FixedSingle, FlatFixed and SINGLE_LINE share its
            // number. ToString may return any of those names, and none of them contains a side
            // name.
            bool all = borderType == BorderType.All;
            // Sides are found as substrings of the member name, so TopRightLeft draws top, right
            // and left, and BottomRight draws bottom and right. A value with no name prints as a
            // number and draws nothing.
            string sides = borderType.ToString();
            // Right and Bottom lie one past the last pixel, so the lines are pulled in. Bounds (0,
            // 0, 100, 50) draw at x 99 and y 49, inside the area.
            int right = bounds.Right - 1;
            int bottom = bounds.Bottom - 1;

            // Default one-pixel pen, disposed once the sides are drawn.
            using (System.Drawing.Pen pen = new System.Drawing.Pen(color))
            {
                if (all || sides.Contains("Left"))
                    graphics.DrawLine(pen, bounds.Left, bounds.Top, bounds.Left, bottom);
                if (all || sides.Contains("Top"))
                    graphics.DrawLine(pen, bounds.Left, bounds.Top, right, bounds.Top);
                if (all || sides.Contains("Right"))
                    graphics.DrawLine(pen, right, bounds.Top, right, bottom);
                if (all || sides.Contains("Bottom"))
                    graphics.DrawLine(pen, bounds.Left, bottom, right, bottom);
            }
        }
    }
}
