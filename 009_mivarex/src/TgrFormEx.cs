using System.Windows.Forms;

namespace mivarex
{
    /// <summary>
    /// Helpers for the forms built on the templates.
    /// </summary>
    public static class TgrFormEx
    {
        /// <summary>
        /// Moves a sized form back to its start position; a null form or a plain form is left as
        /// it is.
        /// </summary>
        public static void MoveToStartPositionFormContainerCascade(Form form)
        {
            ITgrSizedForm sizedForm = form as ITgrSizedForm;
            if (sizedForm != null)
            {
                sizedForm.MoveToStartPositionFormContainerDialog();
            }
        }
    }
}
