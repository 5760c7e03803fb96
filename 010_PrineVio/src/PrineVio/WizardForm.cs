/*
 * Part of a Windows Forms wizard form that prepares the wizard's look, language and configuration
 * files. The colour helpers and image loaders give the pages their label colours, theme icons and
 * header logos, and each loader reports a failure in a message box rather than throwing. Language
 * helpers read a language node from the XML configuration documents and copy or derive its
 * attributes between them. The load and save methods move those XmlDocument fields to and from
 * branded file paths and report success as a bool. selectItemQuickMenu turns the quick flags into
 * checked boxes and then advances the wizard.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using System.Resources;
using System.Globalization;
using Gui.Wizard;
using PrineVio.Tools;

namespace PrineVio
{
    #region '   * * * * * * * * * * * * *     DEFINES     * * * * * * * * * * * * *   '
    public partial class WizardForm : System.Windows.Forms.Form
    {
        #region '   * * * * * * * * * * * * *     METHODS     * * * * * * * * * * * * *   '
        /// <summary>
        /// Gives every description label on the wizard pages the same pair of colours, so one call
        /// recolours the page texts together; labels not listed here keep their own colours.
        /// </summary>
        private void setColorLabelDescription(System.Drawing.Color foreColor, System.Drawing.Color bkgColor)
        // //////////////////////////////////////////////////////////////////////////////////////////
        // Description :
        //		Set the forecolor and backcolor of labels in the pages
        //
        // Parameters  :
        //		input  : Color foreColor ( forecolor )
        //              Color bkgColor ( backcolor )
        //		output : -
        // //////////////////////////////////////////////////////////////////////////////////////////
        {

            // All back colours are set first and all fore colours after, so a label added to one
            // block must also be added to the other or it will get only half of the pair.
            this.lbl_descrizioneCustomerInfo.BackColor = bkgColor;
            this.lbl_decrizioneUserprod.BackColor = bkgColor;
            this.lbl_descrizioneAutodiagnosiS_1.BackColor = bkgColor;
            this.lbl_descrizioneAutodiagnosiS_2.BackColor = bkgColor;
            this.lbl_descrizioneAutodiagnosiS_3.BackColor = bkgColor;
			this.lbl_descrizioneOscilloS_1.BackColor = bkgColor;
			this.lbl_descrizioneOscilloS_2.BackColor = bkgColor;
			this.lbl_descrizioneOscilloS_4.BackColor = bkgColor;
            this.lbl_descrizioneSignal1.BackColor = bkgColor;
            this.lbl_descrizioneSignal2.BackColor = bkgColor;
        	this.lbl_descrizioneSignal3.BackColor = bkgColor;
            this.lbl_descrizioneMisure1.BackColor = bkgColor;
            this.lbl_descrizioneMisure2.BackColor = bkgColor;
            this.lbl_descrizioneMisure4.BackColor = bkgColor;
            this.lbl_descrizioneGas1.BackColor = bkgColor;
            this.lbl_descrizioneGas2.BackColor = bkgColor;
            this.lbl_descrizioneGas3.BackColor = bkgColor;
            this.lbl_descrizioneBatt1.BackColor = bkgColor;
            this.lbl_descrizioneBatt2.BackColor = bkgColor;
            this.lbl_descrizioneBatt3.BackColor = bkgColor;
            this.lbl_descrizioneTnet1.BackColor = bkgColor;
            this.lbl_descrizioneTnet2.BackColor = bkgColor;
            this.lbl_descrizioneTnet3.BackColor = bkgColor;
            this.lbl_descrizioneRc3_1.BackColor = bkgColor;
            this.lbl_descrizioneRc3_2.BackColor = bkgColor;
            this.lbl_descrizioneRc3_3.BackColor = bkgColor;
            this.lbl_descrizioneWpStart.BackColor = bkgColor;
            this.lbl_descrizioneWpEnd.BackColor = bkgColor;
            this.lb_descrizioneCOM.BackColor = bkgColor;
            this.lbl_descrizione.BackColor = bkgColor;

            this.lbl_descrizioneCustomerInfo.ForeColor = foreColor;
            this.lbl_decrizioneUserprod.ForeColor = foreColor;
            this.lbl_descrizioneAutodiagnosiS_1.ForeColor = foreColor;
            this.lbl_descrizioneAutodiagnosiS_2.ForeColor = foreColor;
            this.lbl_descrizioneAutodiagnosiS_3.ForeColor = foreColor;
			this.lbl_descrizioneOscilloS_1.ForeColor = foreColor;
			this.lbl_descrizioneOscilloS_2.ForeColor = foreColor;
			this.lbl_descrizioneOscilloS_4.ForeColor = foreColor;
            this.lbl_descrizioneSignal1.ForeColor = foreColor;
            this.lbl_descrizioneSignal2.ForeColor = foreColor;
			this.lbl_descrizioneSignal3.ForeColor = foreColor;
            this.lbl_descrizioneMisure1.ForeColor = foreColor;
            this.lbl_descrizioneMisure2.ForeColor = foreColor;
            this.lbl_descrizioneMisure4.ForeColor = foreColor;
            this.lbl_descrizioneGas1.ForeColor = foreColor;
            this.lbl_descrizioneGas2.ForeColor = foreColor;
            this.lbl_descrizioneGas3.ForeColor = foreColor;
            this.lbl_descrizioneBatt1.ForeColor = foreColor;
            this.lbl_descrizioneBatt2.ForeColor = foreColor;
            this.lbl_descrizioneBatt3.ForeColor = foreColor;
            this.lbl_descrizioneTnet1.ForeColor = foreColor;
            this.lbl_descrizioneTnet2.ForeColor = foreColor;
            this.lbl_descrizioneTnet3.ForeColor = foreColor;
            this.lbl_descrizioneRc3_1.ForeColor = foreColor;
            this.lbl_descrizioneRc3_2.ForeColor = foreColor;
            this.lbl_descrizioneRc3_3.ForeColor = foreColor;
            this.lbl_descrizioneWpStart.ForeColor = foreColor;
            this.lbl_descrizioneWpEnd.ForeColor = foreColor;
            this.lb_descrizioneCOM.ForeColor = foreColor;
            this.lbl_descrizione.ForeColor = foreColor;
        }

        /// <summary>
        /// Works like setColorLabelDescription but on the title labels of the pages, including the
        /// COM page title; the description and title colour pairs can be set apart from each other.
        /// </summary>
        private void setColorLabelTitle(System.Drawing.Color foreColor, System.Drawing.Color bkgColor)
        // //////////////////////////////////////////////////////////////////////////////////////////
        // Description :
        //		Set the forecolor and backcolor of titles in the pages
        //
        // Parameters  :
        //		input  : Color foreColor ( forecolor )
        //              Color bkgColor ( backcolor )
        //		output : -
        // //////////////////////////////////////////////////////////////////////////////////////////
        {
            // The label list here matches the ForeColor block below one for one, so any new title
            // label belongs in both blocks.
            this.lbl_titoloCustomerInfo.BackColor = bkgColor;
            this.lbl_titoloUserprod.BackColor = bkgColor;
            this.lbl_titoloAutodiagnosiS_1.BackColor = bkgColor;
            this.lbl_titoloAutodiagnosiS_2.BackColor = bkgColor;
            this.lbl_titoloAutodiagnosiS_3.BackColor = bkgColor;
            this.lbl_titoloOscilloS_1.BackColor = bkgColor;
			this.lbl_titoloOscilloS_2.BackColor = bkgColor;
			this.lbl_titoloOscilloS_4.BackColor = bkgColor;
            this.lbl_titoloSignal1.BackColor = bkgColor;
            this.lbl_titoloSignal2.BackColor = bkgColor;
            this.lbl_titoloSignal3.BackColor = bkgColor;
            this.lbl_titoloMisure1.BackColor = bkgColor;
            this.lbl_titoloMisure2.BackColor = bkgColor;
            this.lbl_titoloMisure4.BackColor = bkgColor;
            this.lbl_titoloGas1.BackColor = bkgColor;
            this.lbl_titoloGas2.BackColor = bkgColor;
            this.lbl_titoloGas3.BackColor = bkgColor;
            this.lbl_titoloBatt1.BackColor = bkgColor;
            this.lbl_titoloBatt2.BackColor = bkgColor;
            this.lbl_titoloBatt3.BackColor = bkgColor;
            this.lbl_titoloTnet1.BackColor = bkgColor;
            this.lbl_titoloTnet2.BackColor = bkgColor;
            this.lbl_titoloTnet3.BackColor = bkgColor;
            this.lbl_titoloRc3_1.BackColor = bkgColor;
            this.lbl_titoloRc3_2.BackColor = bkgColor;
            this.lbl_titoloRc3_3.BackColor = bkgColor;
            this.lbl_titoloWpStart.BackColor = bkgColor;
            this.lbl_titoloWpEnd.BackColor = bkgColor;
            this.lbl_titoloCom.BackColor = bkgColor;

            this.lbl_titoloCustomerInfo.ForeColor = foreColor;
            this.lbl_titoloUserprod.ForeColor = foreColor;
            this.lbl_titoloAutodiagnosiS_1.ForeColor = foreColor;
            this.lbl_titoloAutodiagnosiS_2.ForeColor= foreColor;
            this.lbl_titoloAutodiagnosiS_3.ForeColor = foreColor;
			this.lbl_titoloOscilloS_1.ForeColor = foreColor;
			this.lbl_titoloOscilloS_2.ForeColor = foreColor;
			this.lbl_titoloOscilloS_4.ForeColor = foreColor;
            this.lbl_titoloSignal1.ForeColor = foreColor;
            this.lbl_titoloSignal2.ForeColor = foreColor;
            this.lbl_titoloSignal3.ForeColor = foreColor;
            this.lbl_titoloMisure1.ForeColor = foreColor;
            this.lbl_titoloMisure2.ForeColor = foreColor;
            this.lbl_titoloMisure4.ForeColor = foreColor;
            this.lbl_titoloGas1.ForeColor = foreColor;
            this.lbl_titoloGas2.ForeColor = foreColor;
            this.lbl_titoloGas3.ForeColor = foreColor;
            this.lbl_titoloBatt1.ForeColor = foreColor;
            this.lbl_titoloBatt2.ForeColor = foreColor;
            this.lbl_titoloBatt3.ForeColor = foreColor;
            this.lbl_titoloTnet1.ForeColor = foreColor;
            this.lbl_titoloTnet2.ForeColor = foreColor;
            this.lbl_titoloTnet3.ForeColor = foreColor;
            this.lbl_titoloRc3_1.ForeColor = foreColor;
            this.lbl_titoloRc3_2.ForeColor = foreColor;
            this.lbl_titoloRc3_3.ForeColor = foreColor;
            this.lbl_titoloWpStart.ForeColor = foreColor;
            this.lbl_titoloWpEnd.ForeColor = foreColor;
            this.lbl_titoloCom.ForeColor = foreColor;
        }
		
		/// <summary>
		/// Pre-selects the quick-menu check boxes from the quick flags and then runs the quick-menu
		/// activation and a Next click, so the wizard moves on without user input.
		/// </summary>
		private void selectItemQuickMenu()
		{
            // Nothing happens unless at least one flag is set, so with every flag false the check
            // boxes stay as they are and the wizard does not advance.
            if ( quickAutodiagnosi || quickGas || quickMisure || quickRicarica || quickTnet || quickRc3 || quickOscillo || quickSignal || quickTpms)
            {
                if ( quickAutodiagnosi )
                {
                    // A flag only checks its box when that box is enabled, so a disabled option
                    // stays unchecked even if its quick flag is true.
                    if ( this.cbxA.Enabled == true )
                        this.cbxA.Checked = true;
                }

                if ( quickGas )
                {
                    if ( this.cbxG.Enabled == true )
                        this.cbxG.Checked = true;
                }

                if ( quickMisure )
                {
                    if ( this.cbxM.Enabled == true )
                        this.cbxM.Checked = true;
                }

                if ( quickOscillo )
                {
                    if ( this.cbxOscilloscopio.Enabled == true )
                        this.cbxOscilloscopio.Checked = true;
                }
                if ( quickSignal )
                {
                    if ( this.cbxSignal.Enabled == true )
                        this.cbxSignal.Checked = true;
                }
                if ( quickRicarica )
                {
                    if ( this.cbxAvviamentoRicarica.Enabled == true )
                        this.cbxAvviamentoRicarica.Checked = true;
                }

                if ( quickTnet )
                {
                    if ( this.cbxT.Enabled == true )
                        this.cbxT.Checked = true;
                }

                // The Rc3 and Tpms cases follow the same enabled-then-check rule as the braced
                // cases above.
                if ( quickRc3 )
                        if ( this.cbxRC3.Enabled == true )
                            this.cbxRC3.Checked = true;

                if ( quickTpms ) 
                        if ( this.cbxTpms.Enabled == true )
                            this.cbxTpms.Checked = true;

                // The handlers are called directly with btn_attivaquickmenu and wizard1.btnNext as
                // senders and empty EventArgs; they run after all boxes are set, so both calls see
                // the final check states.
                pbx_attivaquickmenu_Click( btn_attivaquickmenu, new System.EventArgs() );
                // The Next click comes after the activation handler, so the wizard advances only
                // once the activation step has run.
                wizard1.btnNext_Click( wizard1.btnNext, new System.EventArgs() );
            }
		}
        
		/// <summary>
		/// Loads the 32-pixel theme icons for the quick-menu buttons and check boxes; each path
		/// comes from Theme.Instance().GetPathImage and each image is read from disk with
		/// Image.FromFile.
		/// </summary>
		private void LoadImgQuickMenu()
        {
            try
            {
                string strPathImage;
                // If any path or file fails, the catch skips every later image, so the controls
                // set before the failure keep their new icons and the rest keep their old ones.
                strPathImage = Theme.Instance().GetPathImage("Opzioni", 32, FLAG_IMAGE.A);
                btn_attivaquickmenu.Image = System.Drawing.Image.FromFile(strPathImage);
                btn_attivaquickmenu.ImageAlign = ContentAlignment.MiddleLeft;

                strPathImage = Theme.Instance().GetPathImage("Configura", 32, FLAG_IMAGE.A);
                btn_configura.Image = System.Drawing.Image.FromFile(strPathImage);
                btn_configura.ImageAlign = ContentAlignment.MiddleLeft;

                strPathImage = Theme.Instance().GetPathImage("Reset cancella azzera", 32, FLAG_IMAGE.A);
                btn_cancellaConfigurazioni.Image = System.Drawing.Image.FromFile(strPathImage);
                btn_cancellaConfigurazioni.ImageAlign = ContentAlignment.MiddleLeft;

                // Clearing first keeps imageList2 to just the images added below, so calling this
                // method again does not pile up earlier entries under the same keys.
                imageList2.Images.Clear();

                strPathImage = Theme.Instance().GetPathImage("Autodiagnosi", 32, FLAG_IMAGE.A);
                // Each image is stored under a string key from "0" to "8" and then read back by
                // that key for its check box; the key order here pairs each image with one check
                // box.
                imageList2.Images.Add("0", System.Drawing.Image.FromFile(strPathImage));
                this.cbxA.Image = this.imageList2.Images["0"];

                strPathImage = Theme.Instance().GetPathImage("Gas", 32, FLAG_IMAGE.A);
                imageList2.Images.Add("1", System.Drawing.Image.FromFile(strPathImage));
                this.cbxG.Image = this.imageList2.Images["1"];

                strPathImage = Theme.Instance().GetPathImage("Misura continua", 32, FLAG_IMAGE.A);
                imageList2.Images.Add("2", System.Drawing.Image.FromFile(strPathImage));
                this.cbxM.Image = this.imageList2.Images["2"];

                strPathImage = Theme.Instance().GetPathImage("Ricarica", 32, FLAG_IMAGE.A);
                imageList2.Images.Add("3", System.Drawing.Image.FromFile(strPathImage));
                this.cbxAvviamentoRicarica.Image = this.imageList2.Images["3"];

                strPathImage = Theme.Instance().GetPathImage("TNet", 32, FLAG_IMAGE.A);
                imageList2.Images.Add("4", System.Drawing.Image.FromFile(strPathImage));
                this.cbxT.Image = this.imageList2.Images["4"];

                strPathImage = Theme.Instance().GetPathImage("Giri max", 32, FLAG_IMAGE.A);
                imageList2.Images.Add("5", System.Drawing.Image.FromFile(strPathImage));
                this.cbxRC3.Image = this.imageList2.Images["5"];

				strPathImage = Theme.Instance().GetPathImage("Oscilloscopio", 32, FLAG_IMAGE.A);
				imageList2.Images.Add("6", System.Drawing.Image.FromFile(strPathImage));
                this.cbxOscilloscopio.Image = this.imageList2.Images["6"];

                strPathImage = Theme.Instance().GetPathImage("Generatore di segnali", 32, FLAG_IMAGE.A);
                imageList2.Images.Add("7", System.Drawing.Image.FromFile(strPathImage));
                this.cbxSignal.Image = this.imageList2.Images["7"];

                strPathImage = Theme.Instance().GetPathImage("APP TPMS", 32, FLAG_IMAGE.A);
                imageList2.Images.Add("8", System.Drawing.Image.FromFile(strPathImage));
                this.cbxTpms.Image = this.imageList2.Images["8"];
            }
            catch (Exception ex)
            {
                // The error is shown to the user and not rethrown, so the form goes on loading
                // with whatever icons were set.
                MsgBoxExt.ShowMyMessagebox("Error in Load Image InfoContainer: " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

		/// <summary>
		/// Sets the Next, Back and Close images of wizard1 from the theme, then mirrors the Next
		/// and Back images for right-to-left layouts.
		/// </summary>
		private void LoadImgControlButton()
		{
            try
            {
                string strPathImage;

                strPathImage = Theme.Instance().GetPathImage("Avanti", 32, FLAG_IMAGE.A);
                wizard1.ImageNext = System.Drawing.Image.FromFile(strPathImage);
                strPathImage = Theme.Instance().GetPathImage("Indietro", 32, FLAG_IMAGE.A);
                wizard1.ImageBack = System.Drawing.Image.FromFile(strPathImage);
                strPathImage = Theme.Instance().GetPathImage("Chiudi", 32, FLAG_IMAGE.A);
                wizard1.ImageClose = System.Drawing.Image.FromFile(strPathImage);
            }
            catch (Exception ex)
            {
                MsgBoxExt.ShowMyMessagebox("Error in Load Image Control Button: " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }

            // In right-to-left layouts the arrows flip horizontally so Next and Back still point
            // along the reading direction; this runs after the try block whether loading worked or
            // not.
            if (wizard1.RightToLeft == RightToLeft.Yes)
            {
                wizard1.ImageNext.RotateFlip(RotateFlipType.RotateNoneFlipX);
                wizard1.ImageBack.RotateFlip(RotateFlipType.RotateNoneFlipX);
            }
        }

		/// <summary>
		/// Loads the brand logo and the wizard and close images, then hands the same three image
		/// objects to every page header.
		/// </summary>
		private void LoadHeaderImg()
		{
            try
            {
                // The logo comes from Brandy.Instance().GetLogo() rather than the theme, while the
                // other two images come from theme files.
                logoHeader = Brandy.Instance().GetLogo();

                string strPathImage;

                strPathImage = Theme.Instance().GetPathImage("Wizard", 64, FLAG_IMAGE.A);
                imgWizard = System.Drawing.Image.FromFile(strPathImage);

                strPathImage = Theme.Instance().GetPathImage("Chiudi", 32, FLAG_IMAGE.A);
                imgChiudi = System.Drawing.Image.FromFile(strPathImage);
            }
            catch (Exception ex)
            {
                // After an error the method still goes on to the assignments below, so a field not
                // reached in the try keeps whatever value it held before.
                MsgBoxExt.ShowMyMessagebox("Error in Load Header Image: " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }

            // Every header, numbered 1 to 30 plus the RC3, START and END headers, gets the same
            // logo object, so a new header needs a line in each of the three blocks.
            header1.ImageIcon = logoHeader;
            header2.ImageIcon = logoHeader;
            header3.ImageIcon = logoHeader;
            header4.ImageIcon = logoHeader;
            header5.ImageIcon = logoHeader;
            header6.ImageIcon = logoHeader;
            header7.ImageIcon = logoHeader;
            header8.ImageIcon = logoHeader;
            header9.ImageIcon = logoHeader;
            header10.ImageIcon = logoHeader;
            header11.ImageIcon = logoHeader;
            header12.ImageIcon = logoHeader;
            header13.ImageIcon = logoHeader;
            header14.ImageIcon = logoHeader;
            header15.ImageIcon = logoHeader;
            header16.ImageIcon = logoHeader;
            header17.ImageIcon = logoHeader;
            header18.ImageIcon = logoHeader;
            header19.ImageIcon = logoHeader;
            header20.ImageIcon = logoHeader;
            header21.ImageIcon = logoHeader;
            header22.ImageIcon = logoHeader;
            header23.ImageIcon = logoHeader;
            header24.ImageIcon = logoHeader;
            header25.ImageIcon = logoHeader;
            header26.ImageIcon = logoHeader;
            header27.ImageIcon = logoHeader;
            header28.ImageIcon = logoHeader;
            header29.ImageIcon = logoHeader;
            header30.ImageIcon = logoHeader;
            headerRC3_1.ImageIcon = logoHeader;
            headerRC3_2.ImageIcon = logoHeader;
            headerRC3_3.ImageIcon = logoHeader;
            headerSTART.ImageIcon = logoHeader;
            headerEND.ImageIcon = logoHeader;

            // The wizard image is shared by all headers; no header gets its own copy.
            header1.ImageWizard = imgWizard;
            header2.ImageWizard = imgWizard;
            header3.ImageWizard = imgWizard;
            header4.ImageWizard = imgWizard;
            header5.ImageWizard = imgWizard;
            header6.ImageWizard = imgWizard;
            header7.ImageWizard = imgWizard;
            header8.ImageWizard = imgWizard;
            header9.ImageWizard = imgWizard;
            header10.ImageWizard = imgWizard;
            header11.ImageWizard = imgWizard;
            header12.ImageWizard = imgWizard;
            header13.ImageWizard = imgWizard;
            header14.ImageWizard = imgWizard;
            header15.ImageWizard = imgWizard;
            header16.ImageWizard = imgWizard;
            header17.ImageWizard = imgWizard;
            header18.ImageWizard = imgWizard;
            header19.ImageWizard = imgWizard;
            header20.ImageWizard = imgWizard;
            header21.ImageWizard = imgWizard;
            header22.ImageWizard = imgWizard;
            header23.ImageWizard = imgWizard;
            header24.ImageWizard = imgWizard;
            header25.ImageWizard = imgWizard;
            header26.ImageWizard = imgWizard;
            header27.ImageWizard = imgWizard;
            header28.ImageWizard = imgWizard;
            header29.ImageWizard = imgWizard;
            header30.ImageWizard = imgWizard;
            headerRC3_1.ImageWizard = imgWizard;
            headerRC3_2.ImageWizard = imgWizard;
            headerRC3_3.ImageWizard = imgWizard;
            headerSTART.ImageWizard = imgWizard;
            headerEND.ImageWizard = imgWizard;

            // The close image, loaded from the theme as "Chiudi", is likewise shared by every
            // header.
            header1.ImageChiudi = imgChiudi;
            header2.ImageChiudi = imgChiudi;
            header3.ImageChiudi = imgChiudi;
            header4.ImageChiudi = imgChiudi;
            header5.ImageChiudi = imgChiudi;
            header6.ImageChiudi = imgChiudi;
            header7.ImageChiudi = imgChiudi;
            header8.ImageChiudi = imgChiudi;
            header9.ImageChiudi = imgChiudi;
            header10.ImageChiudi = imgChiudi;
            header11.ImageChiudi = imgChiudi;
            header12.ImageChiudi = imgChiudi;
            header13.ImageChiudi = imgChiudi;
            header14.ImageChiudi = imgChiudi;
            header15.ImageChiudi = imgChiudi;
            header16.ImageChiudi = imgChiudi;
            header17.ImageChiudi = imgChiudi;
            header18.ImageChiudi = imgChiudi;
            header19.ImageChiudi = imgChiudi;
            header20.ImageChiudi = imgChiudi;
            header21.ImageChiudi = imgChiudi;
            header22.ImageChiudi = imgChiudi;
            header23.ImageChiudi = imgChiudi;
            header24.ImageChiudi = imgChiudi;
            header25.ImageChiudi = imgChiudi;
            header26.ImageChiudi = imgChiudi;
            header27.ImageChiudi = imgChiudi;
            header28.ImageChiudi = imgChiudi;
            header29.ImageChiudi = imgChiudi;
            header30.ImageChiudi = imgChiudi;
            headerRC3_1.ImageChiudi = imgChiudi;
            headerRC3_2.ImageChiudi = imgChiudi;
            headerRC3_3.ImageChiudi = imgChiudi;
            headerSTART.ImageChiudi = imgChiudi;
            headerEND.ImageChiudi = imgChiudi;
        }
        
        /// <summary>
        /// Works out a culture name in two steps: the ISOname attribute of the language node when
        /// it is not empty, otherwise a culture whose LCID matches the numeric code attribute.
        /// </summary>
        private string LoadLangFromXML()
        // //////////////////////////////////////////////////////////////////////////////////////////
        // Description :
        //		Get the language from config.xml ( key ISO-639-A-3 ) that must by compatible with
        //		CultureInfo code. eg: ISO-639-A-3 -> ita, eng, fra, deu, ...
        //
        // Parameters  :
        //		return : culturename, eg. it-IT, en-US, ...
        // //////////////////////////////////////////////////////////////////////////////////////////
        {
            try
            {
                string strCulture = "";
                string strLanguage;
                // The first //language node in commonConfigXML is read; a missing node or
                // attribute throws and sends control to the catch, which returns an empty string.
                strLanguage = commonConfigXML.SelectSingleNode("//language").Attributes["ISOname"].InnerText;
                // A non-empty ISOname is returned as it is, with no check that it names a real
                // culture.
                if (strLanguage != "")
                {
                    strCulture = strLanguage;
                }
                else
                {
                    // The code attribute is only read when ISOname is empty.
                    strLanguage = commonConfigXML.SelectSingleNode("//language").Attributes["code"].InnerText;
                    if (strLanguage != "")
                    {
                        // search code of the language
                        CultureInfo[] myCIhardliving = CultureInfo.GetCultures(CultureTypes.AllCultures);
                        CultureInfo ci;
                        // search the language in all cultures
                        for (int i = 0; i < myCIhardliving.Length; ++i)
                        {
                            ci = myCIhardliving[i];
                            // The code is parsed with Convert.ToInt16, so a value outside
                            // -32768..32767 or a non-number throws and the method returns "". The
                            // loop does not stop at a match, so if several cultures share the LCID
                            // the last one in the array wins, and with no match strCulture stays
                            // "".
                            if (ci.LCID == Convert.ToInt16(strLanguage))
                            {
                                strCulture = ci.ToString();
                            }
                        }
                    }
                    else
                    {
                        // Here strLanguage is the empty code, so both attributes empty gives an
                        // empty culture name.
                        strCulture = strLanguage;
                    }
                }
                return strCulture;
            }
            catch
            {
                // Every failure, from a missing node to a bad number, is folded into the same
                // empty string, so callers cannot tell an error from an empty setting.
                return "";
            }
        }
        
        /// <summary>
        /// Only hides the logo group box; nothing is freed and it can be shown again by setting
        /// Visible back to true.
        /// </summary>
        private void disable_preview_logo()
        {
            this.gb_logo.Visible = false;
        }

        /// <summary>
        /// Draws a one-pixel black frame just outside the bounds of wizard1 on each repaint, using
        /// wizard1's location and size at paint time.
        /// </summary>
        private void WizardForm_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        // //////////////////////////////////////////////////////////////////////////////////////////
        // Description : 
        //		Draw the border around the form. Wizard not supports this feature.
        //		If the wizard form should move the W now will be missing this is why we draw it here
        // //////////////////////////////////////////////////////////////////////////////////////////
        {
            // A log line is written on every paint, which may happen often while the form is moved
            // or resized.
            Log.writeLog("WizardForm_Paint");
            // Draw a rectangle around this form to illustrate the boundaries.
            System.Drawing.Pen pen = System.Drawing.Pens.Black;
            // Draw the borders.
            int left_border = wizard1.Location.X - 1;
            // Worked example: with wizard1 at (10,20), 300 wide and 200 high, left is 9, top is
            // 19, right is 300+9+1=310 and bottom is 19+200+1=220. The wizard covers x 10..309 and
            // y 20..219, so the frame lies one pixel outside it on every side.
            int top_border = wizard1.Location.Y - 1;
            int right_border = wizard1.Width + left_border + 1;
            int top_right_border = top_border;
            int bottom_right_border = right_border;
            int bottom_border = top_border + wizard1.Height + 1;
            int left_bottom_border = left_border;
            int bottom_left_border = bottom_border;
            // The four lines go top, right, bottom, then left, each ending where the next starts,
            // so together they close the rectangle.
            e.Graphics.DrawLine(pen, left_border, top_border, right_border, top_right_border);
            e.Graphics.DrawLine(pen, right_border, top_right_border, bottom_right_border, bottom_border);
            e.Graphics.DrawLine(pen, bottom_right_border, bottom_border, left_bottom_border, bottom_left_border);
            e.Graphics.DrawLine(pen, left_bottom_border, bottom_left_border, left_border, top_border);
        }
        
        /// <summary>
        /// Writes the in-memory commonConfigXML to the branded common-data path; any exception,
        /// such as a missing folder or denied access, gives false instead of being thrown.
        /// </summary>
        public bool saveCommonConfigXML()
        // //////////////////////////////////////////////////////////////////////////////////////////
        // Description :
        //		se riesce a salvare il file commonConfigXML nel percorso COMMONDATADIR\CommonConfig.xml allora rende true altrimenti false
        // //////////////////////////////////////////////////////////////////////////////////////////
        {
            try
            {
                commonConfigXML.Save(Brandy.Instance().GetBrandPath(AbstractBrandyMgr.CSIDL_BRAND.CSIDL_BRAND_COMMONDATADIR_COMMONCONFIGXML));
            }
            catch
            {
                return false;
            }

            return true;
        }
		
		/// <summary>
		/// Same pattern as saveCommonConfigXML but for commonConfigXML_common and its own branded
		/// path; the two documents are saved separately and one can succeed while the other fails.
		/// </summary>
		public bool saveCommonConfigXML_common()
        {
            try
            {
                commonConfigXML_common.Save(Brandy.Instance().GetBrandPath(AbstractBrandyMgr.CSIDL_BRAND.CSIDL_BRAND_COMMONDATADIR_COMMON_COMMONCONFIGXML));
            }
            catch
            {
                return false;
            }

            return true;
        }
        
        /// <summary>
        /// Saves configurationWizardXML to its branded common-data path, returning false on any
        /// exception and true otherwise.
        /// </summary>
        public bool saveCfgWizardXML()
        // //////////////////////////////////////////////////////////////////////////////////////////
        // Description :
        //		Memorizza le impostazioni del wizard nel seguente percorso "COMMONDATADIR\configurationWizard.xml"
        // //////////////////////////////////////////////////////////////////////////////////////////
        {
            try
            {
                configurationWizardXML.Save(Brandy.Instance().GetBrandPath(AbstractBrandyMgr.CSIDL_BRAND.CSIDL_BRAND_COMMONDATADIR_CONFWIZARDXML));
            }

            catch
            {
                return false;
            }

            return true;
        }
        
        /// <summary>
        /// Loads configurationWizardXML from the common-data path; if that fails or the file lacks
        /// /root/language, the default file from the install conf folder is copied over it and
        /// loaded again.
        /// </summary>
        public bool loadCfgWizardXML()
        // //////////////////////////////////////////////////////////////////////////////////////////
        // Description :
        //		carica il file configurationWizard.xml; se manca lo crea copiando quello di default
        // //////////////////////////////////////////////////////////////////////////////////////////    
            {
            try
            {
                configurationWizardXML.Load(Brandy.Instance().GetBrandPath(AbstractBrandyMgr.CSIDL_BRAND.CSIDL_BRAND_COMMONDATADIR_CONFWIZARDXML));
                // A file that parses but has no /root/language node is treated as broken; throwing
                // here sends it down the same repair path as a missing file.
                XmlNode NodeCfgWizard = configurationWizardXML.SelectSingleNode("/root/language");
                if (NodeCfgWizard == null)
                    throw new FileLoadException();
                Log.writeLog("configurationWizardXML.Load OK");
            }
            catch(Exception)
            {
                // The copy passes true for overwrite, so an existing but unusable file in the
                // common-data folder is replaced by the default one.
                try
                {
                    // se il file di configurazione non è presente, create file di default copiando da \conf\configWizard.xml
                    File.Copy(Path.Combine(Brandy.Instance().GetBrandPath(AbstractBrandyMgr.CSIDL_BRAND.CSIDL_BRAND_INSTALLDIR_CONF), "configurationWizard.xml"), Brandy.Instance().GetBrandPath(AbstractBrandyMgr.CSIDL_BRAND.CSIDL_BRAND_COMMONDATADIR_CONFWIZARDXML), true);
                    // The copied file must pass the same /root/language check; if the default is
                    // missing or also lacks the node, the user gets a message and the method
                    // returns false.
                    configurationWizardXML.Load(Brandy.Instance().GetBrandPath(AbstractBrandyMgr.CSIDL_BRAND.CSIDL_BRAND_COMMONDATADIR_CONFWIZARDXML));
                    XmlNode NodeCfgWizard = configurationWizardXML.SelectSingleNode("/root/language");
                    if (NodeCfgWizard == null)
                        throw new Exception();
                }
                catch
                {
                    // nemmeno il file di confguarazioen di base è presente
                    MsgBoxExt.ShowMyMessagebox(_resourcemgr.GetString("msgBox_message15"), _resourcemgr.GetString("Titolo"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    // After a failure configurationWizardXML may hold a partly loaded or earlier
                    // document, so callers should act on the false return and not on its contents.
                    Log.writeLog("configurationWizardXML.Load FAILED");
                    return false;
                }
            }
            return true;
        }
        
        /// <summary>
        /// Looks up a wizard page by its Name and falls back to wpWelcome when no page matches.
        /// </summary>
        private Gui.Wizard.WizardPage goToPage(string name)
        // //////////////////////////////////////////////////////////////////////////////////////////
        // Description :
        //		Rende la pagina con il nome indicato ( wpWelcome se non trovata )
        // //////////////////////////////////////////////////////////////////////////////////////////            
        {
            Gui.Wizard.WizardPage page = this.wpWelcome;
            for ( int i = 0; i < this.wizard1.Pages.Count; i ++ )
            {
	            // Every page is checked and the loop never stops early, so with duplicate names
	            // the last matching page is returned; for example, "wpEnd" on no page gives
	            // wpWelcome.
	            if ( name == this.wizard1.Pages[i].Name )
	                page = this.wizard1.Pages[i];
            }
            return page;
        }

        /// <summary>
        /// Clears the items of the given combo box; the Text and the other properties of the box
        /// are not touched here.
        /// </summary>
        private void removeAllItemsFromComboBox( ComboBox cb )
        // //////////////////////////////////////////////////////////////////////////////////////////
        // Description :
        //		Remove all items from cbx
        // //////////////////////////////////////////////////////////////////////////////////////////
        {
            cb.Items.Clear();
        }
        
        /// <summary>
        /// Forwards the three button states as strings to wizard1.setBtn, which decides how each
        /// string is read.
        /// </summary>
        public void setBtn( string back, string next, string canc )
        // //////////////////////////////////////////////////////////////////////////////////////////
        // Description :
        //		Set the status of btnBack, btnNext, btnCancel of wizard1
        // //////////////////////////////////////////////////////////////////////////////////////////
        {
            this.wizard1.setBtn( back, next, canc );
        }

		/// <summary>
		/// Fills the name attribute of a document's language node from its ISOname, using
		/// getLangNameFromISOname; the document passed in is changed in place.
		/// </summary>
		private bool initLang_commonConfig( ref XmlDocument XML )
		// //////////////////////////////////////////////////////////////////////////////////////////
		// Description :
		//      Initialize language in commonConfigXML from UI's language
		// //////////////////////////////////////////////////////////////////////////////////////////
		{
			try
			{
                string isoname;
                string name;
                // A missing //language node or ISOname attribute throws and the method returns
                // false without changing the document.
                isoname = XML.SelectSingleNode("//language").Attributes["ISOname"].InnerText;
                name = getLangNameFromISOname( isoname );
                // An empty result from getLangNameFromISOname leaves the current name as it is,
                // yet the method still returns true.
                if ( name != "" )
                {
                    XML.SelectSingleNode("//language").Attributes["name"].InnerText = name;
                }
                return true;
			}
			catch
			{
				return false;
			}
		}
		
		/// <summary>
		/// Copies the language code, ISOname and name from the common configuration document into
		/// the wizard configuration document.
		/// </summary>
		private bool initLang_configurationWizardXML( ref XmlDocument cfgWizardXML, ref XmlDocument commonCfgXML )
		// //////////////////////////////////////////////////////////////////////////////////////////
		// Description :
		//      Initialize language in configurationWizardXML from commonConfigXML
		// //////////////////////////////////////////////////////////////////////////////////////////
		{
			try
			{
                // All three source values are read before any write, so a missing node or
                // attribute in the source leaves the target unchanged and returns false.
                string code = commonCfgXML.SelectSingleNode("//language").Attributes["code"].InnerText;
				string isoname = commonCfgXML.SelectSingleNode("//language").Attributes["ISOname"].InnerText;
                string name = getLangNameFromISOname( isoname );
                
                // Each target attribute is overwritten only when its new value is not empty, so
                // empty source values keep the wizard file's current settings.
                if ( isoname != "" )
                {
                    cfgWizardXML.SelectSingleNode("//language").Attributes["ISOname"].InnerText = isoname;
                }
                if ( name != "" )
                {
                    cfgWizardXML.SelectSingleNode("//language").Attributes["name"].InnerText = name;
                }
                if ( code != "" )
                {
                    // A missing attribute in the target throws here, after earlier writes may have
                    // gone through, so a false return can leave the target partly updated.
                    cfgWizardXML.SelectSingleNode("//language").Attributes["code"].InnerText = code;
                }
                // True means every step ran; it does not mean any attribute actually changed,
                // since all three values may have been empty.
                return true;
			}
			catch
			{
				return false;
			}
		}
        #endregion
    }
    #endregion
}
