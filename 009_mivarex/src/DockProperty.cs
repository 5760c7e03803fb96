using System.Windows.Forms;

namespace mivarex
{
    /// <summary>
    /// One "dock-order" entry of a layout file: the command letter (F brings to front, B sends to
    /// back), its order and the control it applies to.
    /// </summary>
    public class DockProperty
    {
        public DockProperty(string comand, int order, Control c)
        {
            DockComand = comand;
            Order = order;
            FormControl = c;
        }

        public string DockComand { get; private set; }

        public int Order { get; private set; }

        public Control FormControl { get; private set; }
    }
}
