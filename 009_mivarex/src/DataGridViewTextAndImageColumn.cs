/*
 * Column whose cells are DataGridViewTextAndImageCell; its Image is drawn in any cell that has no
 * image of its own.
 */
using System.Drawing;
using System.Windows.Forms;

namespace mivarex
{
    public sealed class DataGridViewTextAndImageColumn : DataGridViewTextBoxColumn
    {
        public DataGridViewTextAndImageColumn()
        {
            CellTemplate = new DataGridViewTextAndImageCell();
        }

        public Image Image { get; set; }
    }
}
