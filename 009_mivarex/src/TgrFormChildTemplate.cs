using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace mivarex
{
    /// <summary>
    /// Template for MDI Child Forms
    /// </summary>
    public class TgrFormChildTemplate : TgrFormTemplate, ITgrFormChild, ITgrSizedForm
    {
        #region Event

        /// <summary>
        /// On set foreground requested event
        /// </summary>
        public event EventHandler SetForegroundRequested;

        /// <summary>
        /// On close requested event
        /// </summary>
        public event EventHandler CloseRequested;

        #endregion

        private readonly BorderStyle borderStyle;

        /// <summary>
        /// Create TgrFormChildTemplate
        /// </summary>
        /// <param name="mdiParent">MdiParent Form</param>
        /// <param name="resizer">resizer object</param>
        /// <param name="borderStyle">MdiClient borderStyle</param>
        public TgrFormChildTemplate(Form mdiParent, Resizer resizer, BorderStyle borderStyle = BorderStyle.None)
        {
            // Painting entirely in WM_PAINT with double buffering keeps the form from flickering
            // while the resizer moves and scales child controls.
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);

            InitializeComponent();

            // The parent must be an MDI container before MdiParent is assigned, or Windows Forms
            // rejects the assignment. A null mdiParent throws here.
            mdiParent.IsMdiContainer = true;
            MdiParent = mdiParent;

            // Kept for OnHandleCreated, which applies it to the parent's MDI client area.
            this.borderStyle = borderStyle;

            this.Resizer = resizer;
        }

        /// <summary>
        /// for designer - programmer must explicit define MdiParent in constructor
        /// </summary>
        protected TgrFormChildTemplate()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);

            InitializeComponent();

            // Designer path: with no parent and no resizer, ResizeForm and SetFormSize do nothing.
            MdiParent = null;

            this.Resizer = null;
        }

        /// <summary>
        /// Get is IsRtl
        /// </summary>
        public bool IsRtl { get; protected set; }

        /// <summary>
        /// Get or Set resizer object
        /// </summary>
        protected Resizer Resizer { get; set; }

        /// <summary>
        /// Move to start position FormContainerDialog
        /// </summary>
        public virtual void MoveToStartPositionFormContainerDialog()
        {
        }

        /// <summary>
        /// Resize ChildForm
        /// </summary>
        public virtual void ResizeForm()
        {
            if ( Resizer == null )
            {
                return;
            }

            Resizer.ResizeChildForm( this );
        }

        /// <summary>
        /// Set form size
        /// </summary>
        public virtual void SetFormSize()
        {
            if ( Resizer == null )
            {
                return;
            }

            // Sizing is relative to the parent, so a resizer without a parent is an error rather
            // than a no-op.
            if ( MdiParent == null )
            {
                throw new NullReferenceException( "MdiParent cannot be null!" );
            }

            Resizer.ResizeAllComponents( this, MdiParent, false, false );
        }

        /// <summary>
        /// A hidden child form stays hidden when its window is made again with its parent's
        /// (Mono makes every such window visible).
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                if ( RecreatingHandle && !Visible )
                {
                    cp.Style &= ~0x10000000; // WS_VISIBLE
                }

                return cp;
            }
        }

        /// <summary>
        /// On Handle Created event
        /// </summary>
        /// <param name="e">e</param>
        protected override void OnHandleCreated( EventArgs e )
        {
            base.OnHandleCreated( e );

            // A handle created without a parent, as in the designer, leaves the border style
            // untouched.
            if ( MdiParent == null )
            {
                return;
            }

            MdiClientSupport.SetMdiClientBorderStyle( MdiParent, borderStyle );
        }

        /// <summary>
        /// Set DefaultAppearance
        /// </summary>
        protected virtual void SetDefaultAppearance()
        {
            SetFormSize();
            SetRtlStyle( IsRtl );
        }

        /// <summary>
        /// Raise SetForegroundRequested event
        /// </summary>
        protected void RaiseSetForegroundRequested()
        {
            // Raised only when there are subscribers; with none, nothing happens.
            if ( SetForegroundRequested != null )
            {
                SetForegroundRequested( this, EventArgs.Empty );
            }
        }

        /// <summary>
        /// Raise CloseRequested event
        /// </summary>
        protected void RaiseCloseRequested()
        {
            if ( CloseRequested != null )
            {
                CloseRequested( this, EventArgs.Empty );
            }
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.SuspendLayout();

            // 
            // FormChildTemplate
            // 
            this.ClientSize = new System.Drawing.Size( 800, 504 );
            this.KeyPreview = false;
            this.Name = "TgrFormChildTemplate";
            this.ShowInTaskbar = false;

            this.ResumeLayout( false );
        }
        #endregion
    }
}
