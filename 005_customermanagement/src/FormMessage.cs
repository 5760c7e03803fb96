using System;
using System.IO;
using System.Windows.Forms;
using mivarex;
using pelvozo;

namespace customermanagement
{
    /// <summary>
    /// Message dialog with one OK button; the icon follows the message type.
    /// </summary>
    public class FormMessage : FormMessageTemplate
    {
        public FormMessage(string title, string message, MessageType messageType)
            : base(GlobalTgresize4.Instance.Resizer, title, message, GlobalResHandler.GetString("IDS_OK"), GetPathImage(messageType))
        {
            this.IsRtl = GlobalBooleanSettingsHandler.GetValue("RTL_LAYOUT");
            this.SetRtlStyle(this.IsRtl);
        }

        /// <summary>
        /// The brand image shown for a message type: error, question, information, wait, else
        /// warning.
        /// </summary>
        internal static string GetPathImage(MessageType messageType)
        {
            string image;
            switch (messageType)
            {
                case MessageType.Error:
                    image = @"Attenzione\Attenzione_64_A.png";
                    break;
                case MessageType.Question:
                    image = @"Help\Help_64_A.png";
                    break;
                case MessageType.Information:
                case MessageType.Success:
                case MessageType.OK:
                    image = @"Info\Info_64_A.png";
                    break;
                case MessageType.Waiting:
                    image = @"Wait\Wait_64_A.png";
                    break;
                default:
                    image = @"Avviso\Avviso_64_A.png";
                    break;
            }

            return Path.GetFullPath(Path.Combine(GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_InstallDir_Images_Path, image));
        }
    }
}
