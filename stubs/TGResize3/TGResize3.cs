// Stand-in for TGResize3, the maker's older resize library that 001 checkhelp2 is built on. Its
// successor is 009 mivarex: the resizer, monitor, form base and panel/label controls hand on to
// mivarex; the progress bar and the Italian enums are the members 001 uses.
using System.Drawing;
using System.Windows.Forms;
using LogTracerPack;
using mivarex;

namespace TGResize3
{
    /// <summary>mivarex.Resizer with the log argument and the older property names.</summary>
    public class Resizer : mivarex.Resizer
    {
        public Resizer(string layoutXml, int width, int height, string landscapeLtr, string landscapeRtl,
            string portraitLtr, string portraitRtl, string imagesPath, LogTracer log, bool rtl, string lang)
            : base(layoutXml, width, height, landscapeLtr, landscapeRtl, portraitLtr, portraitRtl, imagesPath, rtl, lang)
        {
        }

        public int Current_Width
        {
            get { return CurrentWidth; }
            set { CurrentWidth = value; }
        }

        public int Current_Height
        {
            get { return CurrentHeight; }
            set { CurrentHeight = value; }
        }
    }

    public class Monitor : mivarex.Monitor
    {
    }
}

namespace TGResize3.Forms
{
    public interface ITGR3SizedForm : ITgrSizedForm
    {
    }

    public interface ITGR3FormDialog : ITgrFormDialog
    {
    }

    public class TGR3FormBase : TgrFormTemplate
    {
        public void SetRTLStyle(bool isRtl)
        {
            SetRtlStyle(isRtl);
        }
    }
}

namespace TGResize3.Controls
{
    public enum TipoBordo
    {
        NessunBordo = BorderType.None
    }

    public enum ChangeDimensionType
    {
        FontSize = mivarex.DimensionType.Proportional
    }

    public enum ChangeLocationType
    {
        SizingOnly = mivarex.LocationType.Proportional
    }

    public enum StileTestoLabel
    {
        Comune
    }

    public class TGR3Panel : TgrPanel
    {
        public new TipoBordo BorderStyle
        {
            get { return (TipoBordo)base.BorderStyle; }
            set { base.BorderStyle = (BorderType)value; }
        }

        public TipoBordo Bordo
        {
            get { return BorderStyle; }
            set { BorderStyle = value; }
        }

        public bool Childs_Dimensionables
        {
            get { return ChildControlsResizable; }
            set { ChildControlsResizable = value; }
        }

        public new ChangeDimensionType DimensionType
        {
            get { return (ChangeDimensionType)base.DimensionType; }
            set { base.DimensionType = (mivarex.DimensionType)value; }
        }

        public new ChangeLocationType LocationType
        {
            get { return (ChangeLocationType)base.LocationType; }
            set { base.LocationType = (mivarex.LocationType)value; }
        }
    }

    public class TGR3LabelIDC4 : TgrLabel
    {
        public TipoBordo LabelBorderStyle
        {
            get { return (TipoBordo)BorderStyle; }
            set { BorderStyle = (BorderType)value; }
        }

        public new ChangeDimensionType DimensionType
        {
            get { return (ChangeDimensionType)base.DimensionType; }
            set { base.DimensionType = (mivarex.DimensionType)value; }
        }

        public new ChangeLocationType LocationType
        {
            get { return (ChangeLocationType)base.LocationType; }
            set { base.LocationType = (mivarex.LocationType)value; }
        }

        public StileTestoLabel StileTesto { get; set; }
    }

    /// <summary>A progress bar drawn in blocks of BlockWidth pixels (0: one solid bar), 0 to 100.</summary>
    public class TGR3ProgressBar : Control
    {
        private int progressValue;

        public TGR3ProgressBar()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
        }

        public int BlockWidth { get; set; }

        public int ProgressValue
        {
            get { return progressValue; }
            set
            {
                progressValue = System.Math.Max(0, System.Math.Min(100, value));
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int filled = (Width - 2) * progressValue / 100;
            using (var brush = new SolidBrush(ForeColor))
            {
                if (BlockWidth <= 0)
                {
                    e.Graphics.FillRectangle(brush, 1, 1, filled, Height - 2);
                }
                else
                {
                    for (int x = 1; x < filled; x += BlockWidth + 2)
                        e.Graphics.FillRectangle(brush, x, 1, System.Math.Min(BlockWidth, filled - x), Height - 2);
                }
            }
            ControlPaint.DrawBorder(e.Graphics, ClientRectangle, ForeColor, ButtonBorderStyle.Solid);
        }
    }
}
