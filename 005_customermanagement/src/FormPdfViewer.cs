using System;
using System.Windows.Forms;
using mivarex;

namespace customermanagement
{
    /// <summary>
    /// Embedded viewer of the answer to a Start4 viewer request; FormMain declares it and forwards
    /// Start4_Viewer_Response to it, and nothing constructs it.
    /// </summary>
    internal class FormPdfViewer : FormChildTemplate
    {
        public FormPdfViewer(Form mdiParent, Resizer resizer, BorderStyle borderStyle = BorderStyle.None)
            : base(mdiParent, resizer, borderStyle)
        {
        }
    }
}
