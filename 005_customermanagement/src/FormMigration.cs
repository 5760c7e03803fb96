using System;
using mivarex;
using pelvozo;

namespace customermanagement
{
    /// <summary>
    /// Progress message shown while DatabaseMigrator moves the old database; it has no button and
    /// is closed by the migrator when the work ends.
    /// </summary>
    public class FormMigration : FormMessageTemplate
    {
        public FormMigration(string title, string message, MessageType messageType)
            : base(GlobalTgresize4.Instance.Resizer, title, message, string.Empty, FormMessage.GetPathImage(messageType))
        {
            this.IsRtl = GlobalBooleanSettingsHandler.GetValue("RTL_LAYOUT");
            this.btnOk.Visible = false;
            this.SetRtlStyle(this.IsRtl);
        }
    }
}
