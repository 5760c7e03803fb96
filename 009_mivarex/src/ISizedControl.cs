/*
 * Contract for controls that scale with their form. A control keeps its starting font sizes. It
 * resizes and moves either to a new value or by a minimum factor plus width and height factors,
 * and it has separate compensative horizontal, vertical and complete steps. Paired methods read
 * and set resized and moved flags, and the managed controls and fonts come back as lists.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace mivarex {
    public interface ISizedControl
    {
        List<float> StartSizeFonts { get; }

        void ResizeControl (Size newSize);
        void ResizeControl (float minScaleFactor, float widthScaleFactor, float heightScaleFactor);

        void FixCompensativeControl ();

        void ResizeCompensativeHorizontal ();
        void ResizeCompensativeVertical ();
        void ResizeCompensativeComplete ();
        void ResizeFontControl (float minScaleFactor);

        List<Font> GetControlsFont ();
        bool IsResized ();
        void SetResized (bool isResized);

        List<Control> GetControls ();

        void MoveControlCompensativeHorizontal ();
        void MoveControlCompensativeVertical ();
        void MoveControlCompensativeComplete ();
        void MoveControl (Point newLocation, float minScaleFactor, float widthScaleFactor, float heightScaleFactor);
        bool IsMoved ();

        void SetMoved (bool isMoved);
    }
}
