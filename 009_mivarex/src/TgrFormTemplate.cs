using System;
using System.Drawing;
using System.Windows.Forms;
using WindowMessagingHandler;
using static WindowMessagingHandler.Win32;

namespace mivarex {
    /// <summary>
    /// The default TGR Form Template.
    /// </summary>
    public class TgrFormTemplate : Form, ILocalizable, IMovableControl {
        // an instance of CheckEmbedded
        protected readonly CheckEmbedded.CheckEmbedded CheckEmbedded;
        
        // the hosting parent form
        private Form  form_container;
        
        // Indicates if is Axone keyboard
        private bool  is_axone;
        
        // Indicates that the page is embedded
        private bool  is_embedded;
        
        // Indicates that the page must be show as a full screen
        private bool  is_full_screen;

        // Indicates that the form can be moved
        private bool  movable_state;
     
        // initializes a new instance of the TgrForm class
        public TgrFormTemplate() {
            // Double buffering and painting only in WM_PAINT reduce flicker while the form is
            // dragged or slid.
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            CheckEmbedded = new CheckEmbedded.CheckEmbedded();
            InitializeComponent();
        }

        /// <summary>
        /// The language code is ignored here; this body does nothing.
        /// </summary>
        public void SetLang(string lang) {
        }

        /// <summary>
        ///     Manages RTL style parameters
        /// </summary>
        /// <param name="isRtl"></param>
        public void SetRtlStyle(bool isRtl) {
            // RightToLeftLayout only mirrors the form when RightToLeft is also Yes, so both are
            // set together.
            RightToLeftLayout = isRtl;
            RightToLeft       =   isRtl ? RightToLeft.Yes : RightToLeft.No;
        }

        /// <summary>
        ///     Allows moving the form or not basing on the parameter value
        /// </summary>
        /// <param name="movableState"></param>
        public void SetMovableElement(bool movableState) {
            movable_state = movableState;
        }

        /// <summary>
        ///     Manages information about the hosting form.
        /// </summary>
        /// <param name="formContainer"></param>
        /// <param name="isAxone"></param>
        /// <param name="isEmbedded"></param>
        /// <param name="isFullScreen"></param>
        public void SetMovableInformation(Form formContainer, bool isAxone, bool isEmbedded, bool isFullScreen) {
            // These values decide in OnMouseDown whether a left press drags the host form, slides
            // it vertically or does nothing.
            form_container = formContainer;
            is_axone       = isAxone;
            is_embedded    = isEmbedded;
            is_full_screen = isFullScreen;
        }

        /// <summary>
        ///     Manages parent form movements on DragDrop.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseDown(MouseEventArgs e) {
            if (e.Button == MouseButtons.Left && form_container != null) {
                // In this keyboard state a press may slide the host vertically so that fields stay
                // visible above the on-screen keyboard.
                if (AX4_KeyboardIsVisible(is_axone) == AX4KeyboardStatus.Status2) {
                    //... do normal movable operations if not embedded or full screen
                    if (movable_state && !is_full_screen && !is_embedded) {
                        ReleaseCapture();
                        // Sending WM_NCLBUTTONDOWN with HT_CAPTION to the host lets Windows run a
                        // normal title-bar drag after mouse capture is released.
                        SendMessage(form_container.Handle, 0xa1, 2, 0);
                    } else {
                        // Capturing the mouse on the host keeps move and button-up messages coming
                        // to this loop even when the pointer leaves the form.
                        SetCapture(form_container.Handle);

                        var size = Axone4Keyboard.GetSize();
                        var run = true;
                        while (run) {
                            Message msg;
                            // This modal loop pulls messages itself and dispatches only the ones
                            // it does not handle, until the left button is released or the right
                            // button is pressed.
                            GetMessage(out msg, IntPtr.Zero, 0, 0);

                            switch (msg.Msg) {
                                case 0x200:
                                    var y = HiWord((int) msg.LParam);

                                    // delta is the pointer's vertical offset from where the press
                                    // happened; for example with host Y 0, cursor y 300 and press
                                    // point 350 on screen, delta is -50, so the host moves to Y
                                    // -50.
                                    var delta = y + form_container.Location.Y - PointToScreen(e.Location).Y;
                                    var new_y = form_container.Location.Y + delta;
                                    // The host may only slide upward by up to the keyboard height
                                    // and never below its start; with a height of 300, Y stays
                                    // between -300 and 0.
                                    var min_y = size.Height*-1;

                                    if (new_y < min_y) {
                                        form_container.Location = new Point(form_container.Location.X, min_y);
                                    } else if (new_y > 0) {
                                        form_container.Location = new Point(form_container.Location.X, 0);
                                    } else {
                                        form_container.Location = new Point(form_container.Location.X, new_y);
                                    }
                                    break;
                                case 0x202 /* WM_LBUTTONUP   = 0x0202 */:
                                case 0x204 /* WM_RBUTTONDOWN = 0x0204 */:
                                    run = false;
                                    break;
                                default:
                                    DispatchMessage(ref msg);
                                    break;
                            }
                        }
                        // Capture is released on every exit from the loop so that other windows
                        // receive the mouse again.
                        ReleaseCapture();
                    }
                } else {
                    //... do normal movable operations if not embedded or full screen
                    if (movable_state && !is_full_screen && !is_embedded) {
                        ReleaseCapture();
                        SendMessage(form_container.Handle, 0xa1 /* WM_NCLBUTTONDOWN */, 2 /* HT_CAPTION */, 0);
                    }
                }
            } else {
                // Only presses that are not handled here reach the base class; left presses on a
                // hosted form never raise MouseDown.
                base.OnMouseDown(e);
            }
        }

        /// <summary>
        ///     Sets the right focus to the current active form.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnShown(EventArgs e) {
            base.OnShown(e);
            // Shown forms are forced to the foreground so that touch input goes to them and not to
            // a background window.
            Try_Force_ForegroundWindow(Handle);
        }

        /// <summary>
        ///     Use to initialize the TGR Form Template :)
        /// </summary>
        private void InitializeComponent() {
            SuspendLayout();

            AutoScaleMode = AutoScaleMode.None;
            AutoSizeMode  = AutoSizeMode.GrowAndShrink;
            BackColor     = Color.FromArgb(0xe9, 0xe9, 0xe9);
            ClientSize    = new Size(800, 600);
            ControlBox    = false;
            Font          = new Font("Verdana", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            FormBorderStyle = FormBorderStyle.None;
            Name            = "";
            StartPosition   = FormStartPosition.CenterScreen;

            ResumeLayout(false);
        }
    }
}
