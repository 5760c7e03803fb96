using System.ComponentModel;
using System.Windows.Forms;

namespace mivarex
{
    /// <summary>
    /// Template for the container (MDI parent) forms: the Resizer gives them the whole current
    /// size and lays their child forms out inside.
    /// </summary>
    public class TgrFormContainerTemplate : TgrFormTemplate, ITgrFormContainer, ITgrSizedForm
    {
        // initializes a new instance of the TgrFormContainerTemplate class
        public TgrFormContainerTemplate()
        {
            InitializeComponent();
        }

        // initializes a new instance of the TgrFormContainerTemplate class
        public TgrFormContainerTemplate(Resizer resizer)
        {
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
        ///     Moves the container to the start position centred on the current monitor.
        /// </summary>
        public virtual void MoveToStartPositionFormContainerDialog()
        {
            Location = CheckEmbedded.IsAxone4
                ? Utility.AX4_GetFormPositionCenteredInMonitor(Size)
                : Utility.GetFormPositionCenteredInMonitor(Size);
        }

        /// <summary>
        ///     Calls the Resizer.ResizeForm() method to resize the container.
        /// </summary>
        public virtual void ResizeForm()
        {
            if (Resizer == null) return;
            Resizer.ResizeForm(this);
        }

        /// <summary>
        ///     Adjusts the container's size and controls to the current resolution.
        /// </summary>
        public virtual void SetFormSize()
        {
            if (Resizer == null) return;
            Resizer.ResizeAllComponents(this, null, false, false);
        }

        /// <summary>
        ///     Sets the default appearance.
        /// </summary>
        protected virtual void SetDefaultAppearance()
        {
            SetFormSize();
            SetRtlStyle(IsRtl);
        }

        private void InitializeComponent()
        {
            SuspendLayout();

            Name = "TgrFormContainerTemplate";

            ResumeLayout(false);
        }
    }
}
