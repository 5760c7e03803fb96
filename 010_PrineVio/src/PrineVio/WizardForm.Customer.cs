/*
 * Handles the wizard's customer page, which saves the entered company, address, contact and
 * operator details into XML configuration documents and manages an optional logo image.
 * saveCustomerInfo writes the same trimmed text-box values into up to three in-memory documents.
 * These are the common config (only when its file exists), the configuration-wizard document, and,
 * when blu is false, a second common document, each written out through its own save method. The
 * logo handlers share the orderimages folder under the brand data directory and the imgLogo field.
 * Browsing opens a modal explorer, enablePreview shows or hides the preview and reset buttons
 * depending on whether a Bottom.* file exists, hovering loads that file into a preview panel, and
 * leaving disposes it.
 */
using System;
using System.IO;
using System.Xml;
using System.Windows.Forms;

using PrineVio.Controls;

using Gui.Wizard;

using System.Resources;
using System.Management;


using PrineVio.Tools;

using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;


namespace PrineVio
{
	public partial class WizardForm : System.Windows.Forms.Form
	{
        /// <summary>
        /// Each of the two try blocks catches and only logs its exceptions. A failure in the first,
        /// such as a missing customerInfo child making SelectSingleNode return null and the
        /// InnerText access throw, still lets the wizard and second common documents be written. A
        /// failure partway through a block leaves the nodes already set changed in memory but not
        /// saved by that block.
        /// </summary>
        private void saveCustomerInfo()
        {
            Log.writeLog("Enter in saveCustomerInfo()");
            string CommonConfigCategoriaPath = Brandy.Instance().GetBrandPath(AbstractBrandyMgr.CSIDL_BRAND.CSIDL_BRAND_COMMONDATADIR_COMMONCONFIGXML);
            // The common config document is touched only when its file exists at the brand path,
            // while the wizard document below is updated in every case.
            if (File.Exists(CommonConfigCategoriaPath))
            {
                try
                {
                    Log.writeLog("Save customer info in CommonConfig categoria");
                    ((XmlElement)commonConfigXML.SelectSingleNode("//customerInfo/ragioneSociale")).InnerText = textBox1.Text.Trim();
                    ((XmlElement)commonConfigXML.SelectSingleNode("//customerInfo/indirizzo")).InnerText = textBox2.Text.Trim();
                    ((XmlElement)commonConfigXML.SelectSingleNode("//customerInfo/civico")).InnerText = textBox3.Text.Trim();
                    ((XmlElement)commonConfigXML.SelectSingleNode("//customerInfo/cap")).InnerText = textBox4.Text.Trim();
                    ((XmlElement)commonConfigXML.SelectSingleNode("//customerInfo/citta")).InnerText = textBox5.Text.Trim();
                    ((XmlElement)commonConfigXML.SelectSingleNode("//customerInfo/provincia")).InnerText = textBox6.Text.Trim();
                    // With no country chosen, stato and its code attribute keep their previous
                    // values. Otherwise the name goes in the element text and getStateCode_new's
                    // result goes in the code attribute.
                    if (cbxStati.SelectedItem != null)
                    {
                        string nazione = cbxStati.SelectedItem.ToString();
                        ((XmlElement)commonConfigXML.SelectSingleNode("//customerInfo/stato")).InnerText = nazione;
                        ((XmlElement)commonConfigXML.SelectSingleNode("//customerInfo//stato")).Attributes["code"].InnerText = getStateCode_new(nazione);
                    }
                    ((XmlElement)commonConfigXML.SelectSingleNode("//customerInfo/telefono")).InnerText = textBox8.Text.Trim();
                    ((XmlElement)commonConfigXML.SelectSingleNode("//customerInfo/cellulare")).InnerText = textBox9.Text.Trim();
                    ((XmlElement)commonConfigXML.SelectSingleNode("//customerInfo/fax")).InnerText = textBox10.Text.Trim();
                    ((XmlElement)commonConfigXML.SelectSingleNode("//customerInfo/email")).InnerText = textBox11.Text.Trim();

                    // The users element is removed and recreated empty, so the saved list is
                    // exactly the combo box items in their order, and operators no longer in the
                    // box disappear. The removal goes through //root, so users is expected to be a
                    // direct child of root.
                    XmlNode v = commonConfigXML.SelectSingleNode("//users");
                    if (v != null)
                        commonConfigXML.SelectSingleNode("//root").RemoveChild(v);

                    v = commonConfigXML.CreateNode(XmlNodeType.Element, "users", null);
                    commonConfigXML.DocumentElement.AppendChild(v);
                    saveCommonConfigXML();
                    // Re-selects the users element appended just above, so the new user nodes go
                    // under it.
                    v = commonConfigXML.SelectSingleNode("//users");
                    foreach (object o in cbxOperatore.Items)
                    {
                        string operatoreString = o.ToString();

                        XmlNode operatore = commonConfigXML.CreateNode(XmlNodeType.Element, "user", null);
                        operatore.InnerText = operatoreString;
                        XmlAttribute xa = commonConfigXML.CreateAttribute("selected");
                        // An item is marked selected only when its text equals the combo box text.
                        // If the text was typed and matches no item, every user is saved with
                        // selected="false". Duplicate items with that text are all marked true.
                        if (cbxOperatore.Text == operatoreString)
                            xa.Value = "true";
                        else
                            xa.Value = "false";
                        operatore.Attributes.Append(xa);

                        v.AppendChild(operatore);
                    }

                    saveCommonConfigXML();
                }
                catch (Exception e)
                {
                    Log.writeLog("Exception in Save customer info in CommonConfig categoria: " + e.Message);
                }
            }

            try
            {
                Log.writeLog("Save customer info in ConfigurationWizard categoria");
                ((XmlElement)configurationWizardXML.SelectSingleNode("//customerInfo/ragioneSociale")).InnerText = textBox1.Text.Trim();
                ((XmlElement)configurationWizardXML.SelectSingleNode("//customerInfo/indirizzo")).InnerText = textBox2.Text.Trim();
                ((XmlElement)configurationWizardXML.SelectSingleNode("//customerInfo/civico")).InnerText = textBox3.Text.Trim();
                ((XmlElement)configurationWizardXML.SelectSingleNode("//customerInfo/cap")).InnerText = textBox4.Text.Trim();
                ((XmlElement)configurationWizardXML.SelectSingleNode("//customerInfo/citta")).InnerText = textBox5.Text.Trim();
                ((XmlElement)configurationWizardXML.SelectSingleNode("//customerInfo/provincia")).InnerText = textBox6.Text.Trim();
                if (cbxStati.SelectedItem != null)
                {
                    string nazione = cbxStati.SelectedItem.ToString().Trim();
                    ((XmlElement)configurationWizardXML.SelectSingleNode("//customerInfo/stato")).InnerText = nazione;
                    ((XmlElement)configurationWizardXML.SelectSingleNode("//customerInfo//stato")).Attributes["code"].InnerText = getStateCode_new(nazione);
                }
                ((XmlElement)configurationWizardXML.SelectSingleNode("//customerInfo/telefono")).InnerText = textBox8.Text.Trim();
                ((XmlElement)configurationWizardXML.SelectSingleNode("//customerInfo/cellulare")).InnerText = textBox9.Text.Trim();
                ((XmlElement)configurationWizardXML.SelectSingleNode("//customerInfo/fax")).InnerText = textBox10.Text.Trim();
                ((XmlElement)configurationWizardXML.SelectSingleNode("//customerInfo/email")).InnerText = textBox11.Text.Trim();

                // The wizard document is saved before the second common document is touched, so an
                // exception there does not prevent this save.
                saveCfgWizardXML();
                if (!blu)
                {
                    ((XmlElement)commonConfigXML_common.SelectSingleNode("//customerInfo/ragioneSociale")).InnerText = textBox1.Text.Trim();
                    ((XmlElement)commonConfigXML_common.SelectSingleNode("//customerInfo/indirizzo")).InnerText = textBox2.Text.Trim();
                    ((XmlElement)commonConfigXML_common.SelectSingleNode("//customerInfo/civico")).InnerText = textBox3.Text.Trim();
                    ((XmlElement)commonConfigXML_common.SelectSingleNode("//customerInfo/cap")).InnerText = textBox4.Text.Trim();
                    ((XmlElement)commonConfigXML_common.SelectSingleNode("//customerInfo/citta")).InnerText = textBox5.Text.Trim();
                    ((XmlElement)commonConfigXML_common.SelectSingleNode("//customerInfo/provincia")).InnerText = textBox6.Text.Trim();
                    if (cbxStati.SelectedItem != null)
                    {
                        string nazione = cbxStati.SelectedItem.ToString().Trim();
                        ((XmlElement)commonConfigXML_common.SelectSingleNode("//customerInfo/stato")).InnerText = nazione;
                        ((XmlElement)commonConfigXML_common.SelectSingleNode("//customerInfo//stato")).Attributes["code"].InnerText = getStateCode_new(nazione);
                    }
                    ((XmlElement)commonConfigXML_common.SelectSingleNode("//customerInfo/telefono")).InnerText = textBox8.Text.Trim();
                    ((XmlElement)commonConfigXML_common.SelectSingleNode("//customerInfo/cellulare")).InnerText = textBox9.Text.Trim();
                    ((XmlElement)commonConfigXML_common.SelectSingleNode("//customerInfo/fax")).InnerText = textBox10.Text.Trim();
                    ((XmlElement)commonConfigXML_common.SelectSingleNode("//customerInfo/email")).InnerText = textBox11.Text.Trim();

                    // Unlike the first document, the existing user list is kept and only updated
                    // here, and the users element is created if absent.
                    XmlNode v = commonConfigXML_common.SelectSingleNode("//users");
                    if (v == null)
                    {
                        v = commonConfigXML_common.CreateNode(XmlNodeType.Element, "users", null);
                        commonConfigXML_common.DocumentElement.AppendChild(v);
                    }

                    // Example: with users op1 (selected) and op2 and the operator text op3, both
                    // existing users become false and a new op3 is appended with selected="true".
                    // With the text op2, op1 becomes false, op2 becomes true, and nothing is
                    // added.
                    if (cbxOperatore.Text != "")
                    {
                        bool trovatoMatch = false;
                        string expression = "//users/user";
                        foreach (XmlNode user in commonConfigXML_common.SelectNodes(expression))
                        {
                            if (user.InnerText == cbxOperatore.Text)
                            {
                                trovatoMatch = true;
                                // Each existing user needs a selected attribute. One without it
                                // throws here, and the outer catch then logs it, leaving this
                                // document unsaved.
                                user.Attributes["selected"].Value = "true";
                            }
                            else
                            {
                                user.Attributes["selected"].Value = "false";
                            }
                        }

                        if (!trovatoMatch)
                        {
                            XmlNode operatore = commonConfigXML_common.CreateNode(XmlNodeType.Element, "user", null);
                            operatore.InnerText = cbxOperatore.Text;
                            XmlAttribute xa = commonConfigXML_common.CreateAttribute("selected");
                            xa.Value = "true";
                            operatore.Attributes.Append(xa);

                            v.AppendChild(operatore);
                        }
                    }
                    else
                    {
                        // An empty operator text deselects every stored user and adds none.
                        foreach (XmlNode user in commonConfigXML_common.SelectNodes("//users/user"))
                        {
                            user.Attributes["selected"].Value = "false";
                        }
                    }
                    saveCommonConfigXML_common();
                }
            }
            catch (Exception e)
            {
                Log.writeLog("Exception in Save customer info in ConfigurationWizard categoria: " + e.Message);
            }
        }

        // button Sfoglia
        private void bt_sfogliaLogo_Click(object sender, System.EventArgs e)
		{
			// The explorer receives this form and is told "Bottom", the same name the preview and
			// reset handlers search for. ShowDialog blocks until it closes, after which it is
			// disposed and the field cleared.
			explorerForm = new ExplorerForm(this);
			explorerForm.axone3Explorer.setType("Bottom");
			explorerForm.ShowDialog();

			explorerForm.Dispose();
			explorerForm = null;
			// Rechecks the folder so the preview and reset buttons match whatever the dialog left
			// there.
			enablePreview();
		}

        private void btn_configura_Click(object sender, System.EventArgs e)
        {
            // The form is disabled and loses TopMost while the browser configuration runs, so the
            // browser window can come to the front and the wizard ignores input. Both are restored
            // after launchJalvefenBrowser returns.
            this.Enabled = false;
            TopMost = false;
            copyFilesForJalvefenBrowser();
            launchJalvefenBrowser();
            TopMost = true;
            this.Enabled = true;
        }
		private void bt_preview_MouseHover(object sender, System.EventArgs e)
		{
			try
			{
				// The folder is created when missing so that GetFiles below does not throw on a
				// first run.
				DirectoryInfo directory = new DirectoryInfo(System.IO.Path.Combine(Brandy.Instance().GetBrandPath(AbstractBrandyMgr.CSIDL_BRAND.CSIDL_BRAND_COMMONDATADIR_DATA), "clientmanager\\orderimages"));
				if (!Directory.Exists(directory.FullName))
				{
					Directory.CreateDirectory(directory.FullName);
				}
				FileInfo[] logo = directory.GetFiles("Bottom.*");
				if (logo.Length > 0)
				{
					// When several files match, for example Bottom.png and Bottom.jpg, only the
					// first one GetFiles returns is previewed.
					string pathLogo = logo[0].FullName;

					pictureBoxPreview.Width = pictureBoxPreview.Height = 150;
					pictureBoxPreview.Location = new Point(panelPreview.Width / 2 - 50, panelPreview.Height / 2 - 50);
					pictureBoxPreview.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
					pictureBoxPreview.Visible = true;

                    // Image.FromFile keeps the file open until the image is disposed. Storing it
                    // in imgLogo lets bt_preview_MouseLeave release it.
                    imgLogo = Image.FromFile(pathLogo);
					pictureBoxPreview.Image = imgLogo;

					pictureBoxPreview.BringToFront();
					panelPreview.Visible = true;
					panelPreview.BringToFront();
				}
				logo = null;
			}
			catch (Exception ex)
			{
				// Any error, including an unreadable image file, is shown to the user in full
				// rather than logged.
				MsgBoxExt.ShowMyMessagebox(ex.ToString(), _resourcemgr.GetString("Titolo"), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void bt_preview_MouseLeave(object sender, System.EventArgs e)
		{
			// Disposing the image closes the file that FromFile opened. The panel is hidden even
			// when no image was loaded.
			if(imgLogo != null)
                imgLogo.Dispose();
			panelPreview.Visible = false;

			GC.Collect();
		}

		// abilita il btn per fare l'anteprima delle immagini
		private void enablePreview()
		{
			try
			{
				DirectoryInfo directory = new DirectoryInfo(System.IO.Path.Combine(Brandy.Instance().GetBrandPath(AbstractBrandyMgr.CSIDL_BRAND.CSIDL_BRAND_COMMONDATADIR_DATA), "clientmanager\\orderimages"));
				// As in the hover handler, the folder is created first so GetFiles has a directory
				// to read.
				if (!Directory.Exists(directory.FullName))
				{
					Directory.CreateDirectory(directory.FullName);
				}
				FileInfo[] logo = directory.GetFiles("Bottom.*");

				// Both buttons are visible exactly when at least one Bottom.* file exists, so
				// preview and reset are offered only when there is a logo.
				if (logo.Length > 0)
				{
					bt_preview.Visible = bt_resetLogo.Visible = true;
				}
				else
				{
					bt_preview.Visible = bt_resetLogo.Visible = false;
				}
			}
			catch (Exception ex)
			{
				MsgBoxExt.ShowMyMessagebox(ex.ToString(), _resourcemgr.GetString("Titolo"), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void bt_resetLogo_Click(object sender, EventArgs e)
		{
			// Files are deleted only after the user answers Yes.
			DialogResult r = MsgBoxExt.ShowMyMessagebox(this, _resourcemgr.GetString("wpCustomer_CancellaLogo"), _resourcemgr.GetString("Titolo"), MessageBoxButtons.YesNo, MessageBoxIcon.Question);

			if (r == DialogResult.Yes)
			{
				DirectoryInfo directory = new DirectoryInfo(System.IO.Path.Combine(Brandy.Instance().GetBrandPath(AbstractBrandyMgr.CSIDL_BRAND.CSIDL_BRAND_COMMONDATADIR_DATA), "clientmanager\\orderimages"));

				FileInfo[] logo = directory.GetFiles("Bottom.*");

				// Every Bottom.* file is removed whatever its extension, so no older logo in
				// another format can be picked up later.
				foreach (FileInfo toDelete in logo)
				{
					toDelete.Delete();
				}
			}
			// Runs on either answer so the buttons reflect the folder's current contents.
			enablePreview();
		}

		private void wpUSERPROD_CloseFromBack(object sender, Gui.Wizard.PageEventArgs e)
		{
			// Going back from wpUSERPROD always lands on wpCustomer, because e.Page is set to it.
			e.Page = wpCustomer;
		}
	}
}
