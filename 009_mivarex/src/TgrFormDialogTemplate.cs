using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using WindowMessagingHandler;

namespace mivarex {
    /// <summary>
    ///     The default form dialog use to create pages fo keypad and reason ecc.
    /// </summary>
    public class TgrFormDialogTemplate : TgrFormTemplate, ITgrFormDialog, ITgrSizedForm {

        // initializes a new instance of the TgrFormDialog class
        public TgrFormDialogTemplate() {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            InitializeComponent();
        }

        // initializes a new instance of the TgrFormDialog class
        public TgrFormDialogTemplate(Resizer resizer) {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            InitializeComponent();

            // Without a resizer, ResizeForm and SetFormSize do nothing.
            Resizer = resizer;
        }
        
        /// <summary>
        ///     IsRtl property.
        /// </summary>
        [Browsable(false)]
        public bool IsRtl { get; set; }

        /// <summary>
        ///     Resizer property.
        /// </summary>
        [Browsable(false)]
        protected Resizer Resizer { get; set; }

        /// <summary>
        ///     Moves the form dialog to the start position centered to the current monitor
        /// </summary>
        public virtual void MoveToStartPositionFormContainerDialog() {
            // Axone 4 hardware uses its own centring helper; other systems centre the current Size
            // on the monitor.
            Location = CheckEmbedded.IsAxone4
                ? Utility.AX4_GetFormPositionCenteredInMonitor(Size)
                : Utility.GetFormPositionCenteredInMonitor(Size);
        }

        /// <summary>
        ///     Calls the Resizer.ResizeForm() method to resize the current form dialog.
        /// </summary>
        public virtual void ResizeForm() {
            if (Resizer == null) return;
            Resizer.ResizeForm(this);
        }

        /// <summary>
        ///     Adjusts the form's size to adapt to the current resolution.<br />
        ///     Call this method after the form has been initialized.
        /// </summary>
        public virtual void SetFormSize() {
            if (Resizer == null) return;
            Resizer.ResizeAllComponents(this, null, false, false);
        }

        /// <summary>
        ///     Closes the form postprocessing the DialogResult.
        /// </summary>
        /// <param name="dr"></param>
        protected virtual void DoClose(DialogResult dr = DialogResult.OK) {
            DialogResult = dr;
            // The owner is brought back to the foreground after closing so that focus does not
            // fall to another application.
            Close();

            // check if Owner exists and is not null
            if (Owner == null) {
                return;
            }

            Win32.Try_Force_ForegroundWindow(Owner.Handle);
        }

        /// <summary>
        ///     Overrides the default behavior.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnShown(EventArgs e) {
            // The loading hourglass is stopped before the base shows the form, so it never stays
            // on over a dialog that is already visible.
            Win32.Send_Idc4_Hourglass_Loading_Stop(Handle);
            base.OnShown(e);
        }

        /// <summary>
        ///     Sets the default appearance.
        /// </summary>
        protected virtual void SetDefaultAppearance() {
            SetFormSize();
            SetRtlStyle(IsRtl);
        }

        /// <summary>
        ///     Overrides the default behavior.
        /// </summary>
        /// <param name="m"></param>
        protected override void WndProc(ref Message m) {
            // to handle the Axone 4 keyboard callback
            if (m.Msg == Win32.AX4_CloseHW && CheckEmbedded.IsAxone4) {
                // The Axone 4 close message cancels the dialog, then still falls through to the
                // base handling below.
                DoClose(DialogResult.Cancel);
            }

            // for keyboards
            if ((IntPtr) m.Msg == Win32.AX4_KeyboardHandle && m.WParam == (IntPtr) (int) Win32.AX4KeyboardStatus.Status2) {
                // When the keyboard reaches this state the dialog is centred again, undoing any
                // slide made while it was shown.
                MoveToStartPositionFormContainerDialog();
            }

            // from Single Instance Application
            if (m.Msg == Win32.SINGLEINSTANCE_SET_WIN_TOP_MESSAGE) {
                // Invoke runs the focus request on the UI thread, which owns this window handle.
                Invoke((MethodInvoker) OnFocusRequested);
            }

            if ((IntPtr) m.Msg == Win32.WM_REQUEST_FOREGROUND) {
                // The requesting process id comes in WParam and is echoed back only when
                // foreground rights were granted, otherwise zero.
                m.Result = Win32.AllowSetForegroundWindow((int) m.WParam)
                    ? m.WParam
                    : IntPtr.Zero;
            }
            // Every message, handled here or not, still reaches the base WndProc.
            base.WndProc(ref m);
        }


        /// <summary>
        ///     Helper method used to set the focus to the current active Form.
        /// </summary>
        void OnFocusRequested() {
            Win32.Try_Force_ForegroundWindow(Handle);
        }

        // Use to initialize the TGR Form Dialog Template :)
        private void InitializeComponent() {
            SuspendLayout();

            ClientSize      = new Size(386, 206);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            KeyPreview      = true;
            Name            = "TgrFormDialogTemplate";
            ShowInTaskbar   = false;
            StartPosition   = FormStartPosition.CenterParent;

            ResumeLayout(false);
        }
    }
}
