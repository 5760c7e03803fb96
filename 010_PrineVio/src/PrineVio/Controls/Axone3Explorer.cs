using System;
using System.IO;
using System.Windows.Forms;
using PrineVio.Tools;

namespace PrineVio.Controls
{
    /// <summary>
    /// Picker of the customer's logo image, shown in ExplorerForm. The chosen file is copied as
    /// "&lt;type&gt;.&lt;extension&gt;" into clientmanager\orderimages of the brand data folder,
    /// replacing the earlier one; Cancel closes without copying. On a PC the choice is a file dialog.
    /// </summary>
    public class Axone3Explorer : UserControl
    {
        private WizardForm _parent;
        private string type = "";
        private Button btnBrowse;
        private Button btnCancel;

        public Axone3Explorer(WizardForm parent)
        {
            _parent = parent;
            btnBrowse = new Button();
            btnCancel = new Button();
            btnBrowse.Size = btnCancel.Size = new System.Drawing.Size(150, 40);
            btnBrowse.Location = new System.Drawing.Point(140, 170);
            btnCancel.Location = new System.Drawing.Point(310, 170);
            btnBrowse.Text = "...";
            btnBrowse.Click += new EventHandler(btnBrowse_Click);
            btnCancel.Click += new EventHandler(btnCancel_Click);
            if (parent != null)
                btnCancel.Text = parent._resourcemgr.GetString("wizardBTN_cancel");
            this.Controls.Add(btnBrowse);
            this.Controls.Add(btnCancel);
        }

        /// <summary>
        /// Name, without extension, the chosen image gets ("Bottom" for the report logo).
        /// </summary>
        public void setType(string type)
        {
            this.type = type;
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Filter = "Images|*.bmp;*.jpg;*.jpeg;*.png;*.gif";
                if (dlg.ShowDialog(this) == DialogResult.OK)
                    copyImage(dlg.FileName);
            }
            FindForm().Close();
        }

        private void copyImage(string fileName)
        {
            string dir = Path.Combine(Brandy.Instance().GetBrandPath(AbstractBrandyMgr.CSIDL_BRAND.CSIDL_BRAND_COMMONDATADIR_DATA), "clientmanager\\orderimages");
            Directory.CreateDirectory(dir);
            foreach (string old in Directory.GetFiles(dir, type + ".*"))
                File.Delete(old);
            File.Copy(fileName, Path.Combine(dir, type + Path.GetExtension(fileName)), true);
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            FindForm().Close();
        }
    }
}
