/*
 * Grid cell that paints like a normal text box cell and then draws a square image in the cell's
 * bottom-right corner. The image is the cell's own Image, or, if that is null, the Image of an
 * owning DataGridViewTextAndImageColumn. The square's side is the smaller of the image width and
 * the cell height left after the column's default top and bottom padding.
 */
using System.Drawing;
using System.Windows.Forms;

namespace mivarex
{
    public sealed class DataGridViewTextAndImageCell : DataGridViewTextBoxCell
    {
        private Image _image;
        public Image Image
        {            
            get
            {
                // Outside a column of the text-and-image type there is no column image to fall
                // back to, so only the cell's own image counts.
                if (OwningColumn == null || OwningTextAndImageColumn == null)
                    return _image;
                return _image ?? OwningTextAndImageColumn.Image;
            }
            set { _image = value; }
        }

        private DataGridViewTextAndImageColumn OwningTextAndImageColumn
        {
            get
            {
                return (OwningColumn as DataGridViewTextAndImageColumn);                
            }
        }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);

            if (Image == null) return; 
            // The container undoes the SetClip below when it ends, so the clip does not carry into
            // later painting on the same Graphics.
            var container = graphics.BeginContainer();
            graphics.SetClip(cellBounds);
            // Example: image width 32, cell height 24, padding 2 and 2 gives min(32, 24-2-2-1) =
            // 19, so a 19 by 19 square.
            var size = System.Math.Min(Image.Width, cellBounds.Height - OwningColumn.DefaultCellStyle.Padding.Top -
                                                    OwningColumn.DefaultCellStyle.Padding.Bottom - 1);
            // The square sits 3 pixels in from the right edge and 1 pixel above the bottom
            // padding.
            var x = cellBounds.Location.X + cellBounds.Width - 3 - size;
            var y = cellBounds.Location.Y + cellBounds.Height - OwningColumn.DefaultCellStyle.Padding.Bottom - size - 1;
            var pt = new Rectangle {Location = new Point(x, y), Size = new Size(size, size)};
            var sized = Utility.GetSizedImage(Image, pt.Width, pt.Height);
            graphics.DrawImage(sized, pt);
            graphics.EndContainer(container);
        }
    }
}
