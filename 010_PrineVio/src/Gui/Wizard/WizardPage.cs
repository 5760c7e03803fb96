using System;
using System.ComponentModel;
using System.Windows.Forms;
using PrineVio.Tools;

namespace Gui.Wizard
{
    /// <summary>
    /// The page being moved to: set by the wizard to the page that follows in its list, a
    /// CloseFromNext/CloseFromBack handler may point it elsewhere, or at the page itself to stay.
    /// </summary>
    public class PageEventArgs : EventArgs
    {
        private WizardPage page;

        public PageEventArgs(WizardPage page)
        {
            this.page = page;
        }

        public WizardPage Page
        {
            get { return page; }
            set { page = value; }
        }
    }

    /// <summary>
    /// One page of a Wizard. Only the wizard's current page is visible.
    /// </summary>
    [Designer(typeof(WizardPageDesigner))]
    public class WizardPage : Panel
    {
        public PictureBox _categoryImage;
        private string frendlyName = "";

        /// <summary>Raised on Next before the wizard leaves the page.</summary>
        public event PageEventHandler CloseFromNext;
        /// <summary>Raised on Back before the wizard leaves the page.</summary>
        public event PageEventHandler CloseFromBack;
        /// <summary>Raised when the page is reached with Next.</summary>
        public event EventHandler ShowFromNext;
        /// <summary>Raised when the page is reached with Back.</summary>
        public event EventHandler ShowFromBack;

        public WizardPage()
        {
            _categoryImage = new PictureBox();
            this.Dock = DockStyle.Fill;
            if (!DesignMode)
                this.BackColor = Theme.Instance().GetColor(LIST_COLOR.WIZPAGE_BKG);
        }

        /// <summary>
        /// The name the wizard shows for the page when it announces it (end page: "next: ...").
        /// </summary>
        [Category("Wizard")]
        public string FrendlyName
        {
            get { return frendlyName; }
            set { frendlyName = value; }
        }

        internal void OnCloseFromNext(PageEventArgs e)
        {
            if (CloseFromNext != null) CloseFromNext(this, e);
        }

        internal void OnCloseFromBack(PageEventArgs e)
        {
            if (CloseFromBack != null) CloseFromBack(this, e);
        }

        internal void OnShowFromNext()
        {
            if (ShowFromNext != null) ShowFromNext(this, EventArgs.Empty);
        }

        internal void OnShowFromBack()
        {
            if (ShowFromBack != null) ShowFromBack(this, EventArgs.Empty);
        }
    }
}
