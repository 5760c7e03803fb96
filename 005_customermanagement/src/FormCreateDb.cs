using System;
using System.IO;
using System.Windows.Forms;
using mivarex;
using pelvozo;

namespace customermanagement
{
    /// <summary>
    /// Service menu dialog that asks for the database file the job works on, and whether it becomes
    /// the one in use; OkButtonClick is raised before the dialog closes with OK.
    /// </summary>
    public class FormCreateDb : TgrFormDialogTemplate
    {
        public FormCreateDb() : base(GlobalTgresize4.Instance.Resizer)
        {
            this.IsRtl = GlobalBooleanSettingsHandler.GetValue("RTL_LAYOUT");
        }

        public event EventHandler OkButtonClick;

        public FileInfo SelectedDbFile { get; protected set; }

        public bool SetAsDbInUse { get; protected set; }

        protected void RaiseOkButtonClick()
        {
            EventHandler handler = this.OkButtonClick;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
    }
}
