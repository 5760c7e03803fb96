namespace mivarex
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;
    using System.Xml;

    using CheckEmbedded;

    /// <summary>
    /// <para>
    /// The resizer.
    /// </para>
    /// </summary>
    public class Resizer
    {
        private readonly global::CheckEmbedded.CheckEmbedded checkEmbedded = new global::CheckEmbedded.CheckEmbedded();

        /// <summary>The default width.</summary>
        public const int DEFAULT_WIDTH = 800;

        /// <summary>The default height.</summary>
        public const int DEFAULT_HEIGHT = 600;

        /// <summary>The lang.</summary>
        private readonly string lang = "it-IT";

        /// <summary>Layout file for Landscape screen in LTR design.</summary>
        private readonly string layout_landport_xml_landscape_ltr = string.Empty;

        /// <summary>Layout file for Landscape screen in RTL design.</summary>
        private readonly string layout_landport_xml_landscape_rtl = string.Empty;

        /// <summary>Layout file for Portrait screen in LTR design.</summary>
        private readonly string layout_landport_xml_portrait_ltr = string.Empty;

        /// <summary>Layout file for Portrait screen in RTL design.</summary>
        private readonly string layout_landport_xml_portrait_rtl = string.Empty;

        /// <summary>The path to images.</summary>
        private readonly string path_images = "";

        /// <summary>The current height.</summary>
        private int current_height = DEFAULT_HEIGHT;

        /// <summary>The current width.</summary>
        private int current_width = DEFAULT_WIDTH;

        /// <summary>The forms object dictionary.</summary>
        private Dictionary<string, object> form_obj_dict = new Dictionary<string, object>();

        // ReSharper disable once InconsistentNaming
        /// <summary>Dictionary used for controls size cache.</summary>
        private Dictionary<string, float> isizedcontrol_resizecontrol_position_dim_obj = new Dictionary<string, float>();

        /// <summary>The RTL layout info.</summary>
        private readonly bool rtl_layout;

        /// <summary>Layout file with Style for the TgrFormContainer controls.</summary>
        private readonly XmlDocument style_xml_file;

        /// <summary>
        /// <para>
        /// Initializes a new instance of the <see cref="Resizer"/> class.
        /// </para>
        /// </summary>
        /// <param name="styleXmlFilename">
        /// <para>
        /// The style file.
        /// </para>
        /// </param>
        /// <param name="currentWidth">
        /// <para>
        /// The current width.
        /// </para>
        /// </param>
        /// <param name="currentHeight">
        /// <para>
        /// The current height.
        /// </para>
        /// </param>
        /// <param name="layout_xml_landscape_ltr">
        /// <para>
        /// The layout xml landscape ltr.
        /// </para>
        /// </param>
        /// <param name="layout_xml_landscape_rtl">
        /// <para>
        /// The layout xml landscape rtl.
        /// </para>
        /// </param>
        /// <param name="layout_xml_portrait_ltr">
        /// <para>
        /// The layout xml portrait ltr.
        /// </para>
        /// </param>
        /// <param name="layout_xml_portrait_rtl">
        /// <para>
        /// The layout xml portrait rtl.
        /// </para>
        /// </param>
        /// <param name="pathImages">
        /// <para>
        /// The path images.
        /// </para>
        /// </param>
        /// <param name="rtlLayout">
        /// <para>
        /// The rtl layout.
        /// </para>
        /// </param>
        /// <param name="lang">
        /// <para>
        /// The lang.
        /// </para>
        /// </param>
        public Resizer(string styleXmlFilename, int currentWidth, int currentHeight, string layout_xml_landscape_ltr, string layout_xml_landscape_rtl, string layout_xml_portrait_ltr, string layout_xml_portrait_rtl, string pathImages, bool rtlLayout, string lang)
        {
            this.rtl_layout = rtlLayout;
            this.lang = lang;
            this.current_width = currentWidth;
            this.current_height = currentHeight;
            this.ISizedControl_ResizeControl_Position_Dim_Obj_Clear();

            this.layout_landport_xml_landscape_ltr = layout_xml_landscape_ltr;
            this.layout_landport_xml_landscape_rtl = layout_xml_landscape_rtl;
            this.layout_landport_xml_portrait_ltr = layout_xml_portrait_ltr;
            this.layout_landport_xml_portrait_rtl = layout_xml_portrait_rtl;

            this.path_images = pathImages;

            try
            {
                //// LoadStyleFile File
                this.style_xml_file = new XmlDocument();
                // A missing or unreadable style file leaves style_xml_file null. The section
                // lookups then return empty documents, so no style is applied.
                this.style_xml_file.Load(styleXmlFilename);
            }
            catch (Exception)
            {
                this.style_xml_file = null;
            }

            // Swap width and height when they disagree with the screen orientation. For example,
            // 600x800 on a landscape screen becomes 800x600, and 800x600 on a portrait screen
            // becomes 600x800. Every later scale factor and cache key depends on this order.
            if (Monitor.IsScreenLandscape() && this.current_width < this.current_height)
            {
                int newWidth = this.current_height;
                this.current_height = this.current_width;
                this.current_width = newWidth;
            }
            else if (Monitor.IsScreenPortrait() && this.current_height < this.current_width)
            {
                int newHeight = this.current_width;
                this.current_width = this.current_height;
                this.current_height = newHeight;
            }
        }

        /// <summary>
        /// <para>
        /// Gets or sets the current height.
        /// </para>
        /// </summary>
        public int CurrentHeight
        {
            get
            {
                return this.current_height;
            }

            set
            {
                this.current_height = value;
            }
        }

        /// <summary>
        /// <para>
        /// Gets the current size.
        /// </para>
        /// </summary>
        public Size CurrentSize
        {
            get
            {
                return new Size(this.current_width, this.current_height);
            }
        }

        /// <summary>
        /// <para>
        /// Gets or sets the current width.
        /// </para>
        /// </summary>
        public int CurrentWidth
        {
            get
            {
                return this.current_width;
            }

            set
            {
                this.current_width = value;
            }
        }

        /// <summary>
        /// <para>
        /// Restituisce i bottoni concatenati.
        /// </para>
        /// </summary>
        /// <param name="formObjects">
        /// <para>
        /// Dictionary of objects from which to select buttons on the same "concat label".
        /// </para>
        /// </param>
        /// <param name="concatLabel">
        /// <para>
        /// The concat label.
        /// </para>
        /// </param>
        /// <param name="findAll">
        /// <para>
        /// A value indicating whether find all.
        /// </para>
        /// </param>
        /// <returns>
        /// <para>
        /// List of buttons to reorder.
        /// </para>
        /// </returns>
        public List<TgrButton> ButtonConcatGetAll(Dictionary<string, object> formObjects, string concatLabel, bool findAll)
        {
            List<TgrButton> buttonReordered = new List<TgrButton>();

            // An empty label matches no group, so the list is empty.
            if (concatLabel == string.Empty)
            {
                return buttonReordered;
            }

            foreach (KeyValuePair<string, object> fObjectKVposition in formObjects)
            {
                object fm = fObjectKVposition.Value;
                TgrButton btn = fm as TgrButton;
                if (btn != null)
                {
                    if (!btn.Visible && !findAll)
                    {
                        continue;
                    }

                    if (btn.ConcatLabel != concatLabel)
                    {
                        continue;
                    }

                    // The dictionary may hold the same control under more than one key, so
                    // duplicates are skipped.
                    if (!buttonReordered.Contains(btn))
                    {
                        buttonReordered.Add(btn);
                    }
                }
            }

            return buttonReordered;
        }

        /// <summary>
        /// <para>
        /// The controls_ set keyboard information.
        /// </para>
        /// </summary>
        public void Controls_SetKeyboardInformation()
        {
            foreach (KeyValuePair<string, object> fObjectKVposition in this.form_obj_dict)
            {
                object fm = fObjectKVposition.Value;
                IKeyboardControl ctrl = fm as IKeyboardControl;
                if (ctrl == null)
                {
                    continue;
                }
                    
                ctrl.SetKeyboardInformation(this.checkEmbedded.IsAxone4);
            }
        }

        /// <summary>
        /// <para>
        /// Imposta le informazioni di localizzazione dove richiesto.
        /// </para>
        /// </summary>
        public void Controls_SetLocalizeInformation()
        {
            foreach (KeyValuePair<string, object> fObjectKVposition in this.form_obj_dict)
            {
                object fm = fObjectKVposition.Value;
                ILocalizable ctrl = fm as ILocalizable;
                if (ctrl == null)
                {
                    continue;
                }

                ctrl.SetRtlStyle(this.rtl_layout);
                ctrl.SetLang(this.lang);
            }
        }

        /// <summary>
        /// <para>
        /// The controls_ set movable information.
        /// </para>
        /// </summary>
        /// <param name="form">
        /// <para>
        /// The form.
        /// </para>
        /// </param>
        /// <param name="formContainer">
        /// <para>
        /// The form container.
        /// </para>
        /// </param>
        public void Controls_SetMovableInformation(Form form, Form formContainer)
        {
            foreach (KeyValuePair<string, object> fObjectKVposition in this.form_obj_dict)
            {
                IMovableControl ctrl = fObjectKVposition.Value as IMovableControl;
                if (ctrl == null)
                {
                    continue;
                }

                // Full-screen mode is judged from the current screen size here. The other overload
                // uses the container's size.
                bool isFullScreenModel = Monitor.IsFullScreenMode(new Size(this.CurrentWidth, this.CurrentHeight));
                ctrl.SetMovableInformation(formContainer, this.checkEmbedded.IsAxone4, this.checkEmbedded.isEmbedded(), isFullScreenModel);
            }
        }

        /// <summary>
        /// <para>
        /// The controls_ set movable information.
        /// </para>
        /// </summary>
        /// <param name="form">
        /// <para>
        /// The form.
        /// </para>
        /// </param>
        /// <param name="formContainer">
        /// <para>
        /// The form container.
        /// </para>
        /// </param>
        /// <param name="enableMoveOnlyOnAxone4">
        /// <para>
        /// The enable move only on axone 4.
        /// </para>
        /// </param>
        public void Controls_SetMovableInformation(Form form, Form formContainer, bool enableMoveOnlyOnAxone4)
        {
            // With enableMoveOnlyOnAxone4 set, the embedded flag comes from isEmbeddedNotAxone4
            // instead of isEmbedded.
            bool isEmbedded = enableMoveOnlyOnAxone4 ? this.checkEmbedded.isEmbeddedNotAxone4() : this.checkEmbedded.isEmbedded();

            foreach (KeyValuePair<string, object> fObjectKVposition in this.form_obj_dict)
            {
                IMovableControl ctrl = fObjectKVposition.Value as IMovableControl;
                if (ctrl == null)
                {
                    continue;
                }

                bool isFullScreenModel = Monitor.IsFullScreenMode(new Size(formContainer.Width, formContainer.Height));
                ctrl.SetMovableInformation(formContainer, this.checkEmbedded.IsAxone4, isEmbedded, isFullScreenModel);
            }
        }

        /// <summary>
        /// <para>
        /// Imposta le informazioni di stile per i controlli che lo supportano.
        /// </para>
        /// </summary>
        public void Controls_SetRestyleInformation()
        {
            foreach (KeyValuePair<string, object> fObjectKvposition in this.form_obj_dict)
            {
                object fm = fObjectKvposition.Value;
                IRestyleControl ctrl = fm as IRestyleControl;
                if (ctrl == null)
                {
                    continue;
                }

                ctrl.SetRestyleInformation(this.checkEmbedded.IsAxone4, this.path_images);
            }
        }

        /// <summary>
        /// <para>
        /// Refresh buttons image.
        /// </para>
        /// </summary>
        /// <param name="form">
        /// <para>
        /// The form.
        /// </para>
        /// </param>
        public void RefreshButtonsImage(Form form)
        {
            // The dictionary is rebuilt from the form, so buttons added after the last resize are
            // also refreshed.
            List<Control> formFoundControls = Utility.GetListControls(form.Controls);
            Dictionary<string, object> formObjects = GetFormObjectsDict(formFoundControls);

            foreach (KeyValuePair<string, object> fObjectKVposition in formObjects)
            {
                TgrButton btn = fObjectKVposition.Value as TgrButton;
                if (btn != null)
                {
                    btn.RefreshImage();
                }

                TgrImageButton btnImg = fObjectKVposition.Value as TgrImageButton;
                if (btnImg != null)
                {
                    btnImg.RefreshImage();
                }
            }
        }

        /// <summary>
        /// <para>
        /// Riordina i bottoni concatenati visibili.
        /// </para>
        /// </summary>
        /// <param name="form">
        /// <para>
        /// The form.
        /// </para>
        /// </param>
        public void ReorderButtonConcat(Form form)
        {
            this.ReorderButtonConcat(form, false);
        }

        // ReSharper disable once UnusedParameter.Global
        /// <summary>
        /// <para>
        /// Riordina i bottoni concatenati.
        /// </para>
        /// </summary>
        /// <param name="form">
        /// <para>
        /// The form.
        /// </para>
        /// </param>
        /// <param name="findAll">
        /// <para>
        /// The find all.
        /// </para>
        /// </param>
        public void ReorderButtonConcat(Form form, bool findAll)
        {
            List<string> bottoniConcatenatiDaRiordinare = new List<string>();

            // Carica tutti i controlli contenuti nella finestra attiva.
            List<Control> formFoundControls = Utility.GetListControls(form.Controls);

            // Controls found in this Form. In KeyValuePair, "key" is always the Control Name, "Value" is the Control.
            if (formFoundControls.Count == 0)
            {
                return;
            }

            Dictionary<string, object> formObjects = GetFormObjectsDict(formFoundControls);

            foreach (KeyValuePair<string, object> fObjectKVposition in formObjects)
            {
                object fm = fObjectKVposition.Value;
                TgrButton btn = fm as TgrButton;
                if (btn == null)
                {
                    continue;
                }

                if (!btn.Visible && !findAll)
                {
                    continue;
                }

                // Buttons without a concat label are not part of any group and keep their
                // position.
                if (btn.ConcatLabel == string.Empty)
                {
                    continue;
                }

                if (!bottoniConcatenatiDaRiordinare.Contains(btn.ConcatLabel))
                {
                    bottoniConcatenatiDaRiordinare.Add(btn.ConcatLabel);
                }
            }

            // Each label is laid out independently. Only labels found on at least one button taken
            // into account (visible, unless findAll is set) are processed.
            foreach (string concatLabel in bottoniConcatenatiDaRiordinare)
            {
                // List of buttons to reorder.
                List<TgrButton> buttonReordered = this.ButtonConcatGetAll(formObjects, concatLabel, findAll);
                // The hidden buttons are included too. The first button of the full group fixes
                // the starting position even when that button is hidden.
                List<TgrButton> buttonsReal = this.ButtonConcatGetAll(formObjects, concatLabel, true);

                buttonReordered.Sort((bt1, bt2) => bt1.ConcatOrder.CompareTo(bt2.ConcatOrder));
                buttonsReal.Sort((bt1, bt2) => bt1.ConcatOrder.CompareTo(bt2.ConcatOrder));
                // A vertical group with ConcatNum above 0 sets the parent's height to the first
                // button's height times ConcatNum. For example, 60 * 4 = 240, which leaves room
                // for four buttons per column.
                if (buttonReordered[0].ConcatNum > 0)
                {
                    if (buttonReordered[0].ConcatDirection == ConcatDirection.Vertical)
                    {
                        // Resize parent control height
                        buttonReordered[0].Parent.Height = buttonReordered[0].Height * buttonReordered[0].ConcatNum;
                    }
                }

                int xp = 0;
                int yp = 0;
                int xv = 0;
                int yv = 0;

                // maxHeigth holds the parent width and limits a horizontal row. maxWidth holds the
                // parent height and limits a vertical column.
                int maxHeigth = buttonReordered[0].Parent.Width;
                int maxWidth = buttonReordered[0].Parent.Height;

                switch (buttonReordered[0].ConcatDirection)
                {
                    case ConcatDirection.Vertical:
                        xp = buttonsReal[0].Parent.Location.X;
                        yp = 0;
                        buttonReordered[0].Location = new Point(xp, yp);
                        xv = buttonReordered[0].Location.X;
                        yv = buttonReordered[0].Location.Y + buttonReordered[0].Height;
                        
                        for (int i = 1; i < buttonReordered.Count; i++)
                        {
                            // A new column starts when the next button would pass the parent
                            // height. It moves right by the previous button's width, or left in
                            // RTL, and restarts at yp.
                            if (yv + buttonReordered[i].Height > maxWidth)
                            {
                                // Nuova colonna
                                if (!this.rtl_layout)
                                {
                                    xv += buttonReordered[i - 1].Width;
                                }
                                else
                                {
                                    xv -= buttonReordered[i - 1].Width;
                                }

                                yv = yp;
                            }

                            buttonReordered[i].Location = new Point(xv, yv);
                            xv = buttonReordered[i].Location.X;
                            yv = buttonReordered[i].Location.Y + buttonReordered[i].Height;
                        }

                        break;

                    case ConcatDirection.Horizontal:
                        // In RTL the first button sits at the right edge. This is the parent width
                        // minus the button width, for example 400 - 100 = 300.
                        xp = (this.rtl_layout ? buttonsReal[0].Parent.Width - buttonsReal[0].Width : buttonsReal[0].Parent.Location.X);
                        yp = 0;
                        buttonReordered[0].Location = new Point(xp, yp);
                        for (int i = 1; i < buttonReordered.Count; i++)
                        {
                            // Each button goes beside the previous one: in RTL to its left,
                            // otherwise to its right, past the previous button's width.
                            xv = this.rtl_layout ? buttonReordered[i - 1].Location.X - buttonReordered[i].Width : buttonReordered[i - 1].Location.X + buttonReordered[i - 1].Width;
                            yv = buttonReordered[i - 1].Location.Y;
                            // A button that would leave the parent starts a new row at xp.
                            if (xv < 0 || xv + buttonReordered[i].Width > maxHeigth)
                            {
                                xv = xp;
                                if (yv + buttonReordered[i - 1].Height < maxWidth)
                                {
                                    yv += buttonReordered[i - 1].Height;
                                }
                            }

                            buttonReordered[i].Location = new Point(xv, yv);
                        }

                        break;
                    case ConcatDirection.HorizontalR:
                        // HorizontalR mirrors Horizontal. It starts on the right in LTR and on the
                        // left in RTL.
                        xp = (this.rtl_layout ? buttonsReal[0].Parent.Location.X : buttonsReal[0].Parent.Width - buttonsReal[0].Width);
                        yp = 0;
                        buttonReordered[0].Location = new Point(xp, yp);
                        for (int i = 1; i < buttonReordered.Count; i++)
                        {
                            xv = this.rtl_layout ? buttonReordered[i - 1].Location.X + buttonReordered[i - 1].Width : buttonReordered[i - 1].Location.X - buttonReordered[i].Width;
                            yv = buttonReordered[i - 1].Location.Y;
                            if (xv < 0 || xv + buttonReordered[i].Width > maxHeigth)
                            {
                                xv = xp;
                                if (yv + buttonReordered[i - 1].Height < maxWidth)
                                {
                                    yv += buttonReordered[i - 1].Height;
                                }
                            }

                            buttonReordered[i].Location = new Point(xv, yv);
                        }

                        break;
                }
            }
        }

        /// <summary>
        /// <para>
        /// The reset_ is moved_ sized control.
        /// </para>
        /// </summary>
        public void Reset_IsMoved_SizedControl()
        {
            ISizedControl ctrl;

            foreach (KeyValuePair<string, object> fObjectKvposition in this.form_obj_dict)
            {
                object fm = fObjectKvposition.Value;
                ctrl = fm as ISizedControl;
                if (ctrl != null)
                {
                    ctrl.SetMoved(true);
                }
            }
        }

        /// <summary>
        /// <para>
        /// The reset_ is resized_ sized control.
        /// </para>
        /// </summary>
        public void Reset_IsResized_SizedControl()
        {
            ISizedControl ctrl;

            foreach (KeyValuePair<string, object> fObjectKvposition in this.form_obj_dict)
            {
                object fm = fObjectKvposition.Value;
                ctrl = fm as ISizedControl;
                if (ctrl != null)
                {
                    ctrl.SetResized(true);
                }
            }
        }

        /// <summary>
        /// <para>
        /// The resize all components.
        /// </para>
        /// </summary>
        /// <param name="form">
        /// <para>
        /// The form.
        /// </para>
        /// </param>
        /// <param name="formContainer">
        /// <para>
        /// The form container.
        /// </para>
        /// </param>
        /// <param name="noResize">
        /// <para>
        /// The no resize.
        /// </para>
        /// </param>
        /// <param name="enableMoveOnlyOnAxone">
        /// <para>
        /// The enable move only on axone.
        /// </para>
        /// </param>
        public void ResizeAllComponents(Form form, Form formContainer = null, bool noResize = false, bool enableMoveOnlyOnAxone = false)
        {
            try
            {
                form.SuspendLayout();
                formContainer = formContainer ?? form;

                // Only cached entries whose key starts with this form's name and "_" are removed,
                // so a full resize recalculates this form while other forms keep their cache.
                this.ISizedControl_ResizeControl_position_dim_object_ClearForm(form.Name);

                // Carica tutti i controlli contenuti nella finestra attiva.
                List<Control> formFoundControls = Utility.GetListControls(form.Controls);

                this.form_obj_dict = GetFormObjectsDict(formFoundControls);
                // The form itself is added so that XML nodes named after the form can style it
                // like any control.
                this.form_obj_dict.Add(form.Name, form);

                // Localization, style, movability and keyboard settings are applied before the XML
                // layout, so layout attributes can override them.
                this.Controls_SetLocalizeInformation();
                this.Controls_SetRestyleInformation();
                this.Controls_SetMovableInformation(form, formContainer, enableMoveOnlyOnAxone);
                this.Controls_SetKeyboardInformation();

                // The specific style for the form is loaded now but applied last, after all the
                // other passes.
                XmlDocument xmlDocForm = LoadLayoutForm(this.style_xml_file, form);

                // Find minScaleFactor and rescale the form
                Size currentSize = new Size(this.CurrentWidth, this.CurrentHeight);

                Size currentSizeLandscape = Utility.GetLandscapeSize(currentSize);
                Size baseSize = Utility.Size_800_600;

                float widthScaleFactor = Utility.GetWidthFactor(currentSizeLandscape, baseSize);
                float heightScaleFactor = Utility.GetHeightFactor(currentSizeLandscape, baseSize);
                float minScaleFactor = Utility.GetMinFactor(widthScaleFactor, heightScaleFactor);

                // noResize keeps every factor at 1, so only the XML styles are applied.
                if (noResize)
                {
                    widthScaleFactor = 1F;
                    heightScaleFactor = 1F;
                    minScaleFactor = 1F;
                }

                // Dialogs use one uniform factor so they keep their aspect ratio. For example,
                // 1024x768 against 800x600 uses min(1.28, 1.28) = 1.28.
                if (form is ITgrFormDialog)
                {
                    widthScaleFactor = minScaleFactor;
                    heightScaleFactor = minScaleFactor;
                }

                // Layout file for Portrait/Landscape design.
                XmlDocument document_layout = LoadLayoutXml();

                // Style By FormType
                XmlDocument xmlDocFormType = LoadLayoutFormType(document_layout, form);
                this.AdjustFormLayout(form.Name, xmlDocFormType, minScaleFactor, widthScaleFactor, heightScaleFactor);
                // Dock ordering is applied right after each layout pass that can set "dock-order".
                SetFormDockCommand(xmlDocFormType);

                // Layout For Specific Form Type for specific Screen Dimension.
                XmlDocument xmlDocFormTypeGeneric = LoadLayoutForm(document_layout, form);
                this.AdjustFormLayout(form.Name, xmlDocFormTypeGeneric, minScaleFactor, widthScaleFactor, heightScaleFactor);
                SetFormDockCommand(xmlDocFormTypeGeneric);

                // Style By Control Type
                XmlDocument xmlDocControlType = LoadSubSection(this.style_xml_file, "Controls");
                this.AdjustFormLayoutControlsType(form.Name, xmlDocControlType, minScaleFactor, widthScaleFactor, heightScaleFactor);

                // Style By FormType
                XmlDocument xmlDocFormTypeStyle = LoadLayoutFormType(this.style_xml_file, form);
                this.AdjustFormLayout(form.Name, xmlDocFormTypeStyle, minScaleFactor, widthScaleFactor, heightScaleFactor);

                // Style For Specific Form Type for specific Screen Dimension. HD, FullHD, 4k, .....
                this.AdjustFormLayout(form.Name, xmlDocForm, minScaleFactor, widthScaleFactor, heightScaleFactor);

                this.ResizeForm(form, minScaleFactor, widthScaleFactor, heightScaleFactor, currentSize, false);

                this.ISizedControl_ResizeControl_Recursive(form, formFoundControls, minScaleFactor, widthScaleFactor, heightScaleFactor);

                // Child forms skip this step here. ResizeChildForm runs it after their own
                // rotation.
                if (!(form is ITgrFormChild))
                {
                    ISizedControl_FixCompensativeControl_Recursive(form, formFoundControls);
                }

                this.AdjustFontSize(minScaleFactor); 

                // Refresh Buttons Image
                this.RefreshButtonsImage(form);
            }
            finally
            {
                // ResumeLayout(false) does not force a layout. DoEvents lets pending layout and
                // paint messages run before the method returns.
                form.ResumeLayout(false);
                Application.DoEvents();
            }
        }

        /// <summary>
        /// <para>
        /// The resize child form.
        /// </para>
        /// </summary>
        /// <param name="form">
        /// <para>
        /// The form.
        /// </para>
        /// </param>
        public void ResizeChildForm(Form form)
        {
            if (!(form is ITgrFormChild))
            {
                return;
            }

            // Carica tutti i controlli contenuti nella finestra attiva.
            List<Control> formFoundControls = Utility.GetListControls(form.Controls);

            this.form_obj_dict = GetFormObjectsDict(formFoundControls);
            // The moved and resized flags are set for every widget before the new pass.
            this.Reset_IsResized_SizedControl();
            this.Reset_IsMoved_SizedControl();

            float widthScaleFactor;
            float heightScaleFactor;
            float minScaleFactor;

            // Find minScaleFactor and rescale the form
            Size currentSize = Utility.GetLandscapeSize(form.MdiParent.Size);
            Size baseSize = Utility.Size_800_600;
            widthScaleFactor = Utility.GetWidthFactor(currentSize, baseSize);
            heightScaleFactor = Utility.GetHeightFactor(currentSize, baseSize);
            minScaleFactor = Utility.GetMinFactor(widthScaleFactor, heightScaleFactor);

            if (form is ITgrFormDialog)
            {
                widthScaleFactor = minScaleFactor;
                heightScaleFactor = minScaleFactor;
            }

            // Layout file for Portrait/Landscape design.
            XmlDocument document_layout = LoadLayoutXml();

            // Style By FormType
            XmlDocument xmlDocFormType = LoadLayoutFormType(document_layout, form);
            this.AdjustFormLayout(form.Name, xmlDocFormType, minScaleFactor, widthScaleFactor, heightScaleFactor);
            SetFormDockCommand(xmlDocFormType);

            // Layout for a specific screen dimension.
            XmlDocument xmlDocFormTypeGeneric = LoadLayoutForm(document_layout, form);
            this.AdjustFormLayout(form.Name, xmlDocFormTypeGeneric, minScaleFactor, widthScaleFactor, heightScaleFactor);
            SetFormDockCommand(xmlDocFormTypeGeneric);

            // Child form rotation uses the difference between the MDI parent's sides. For example,
            // a parent of 1024x768 gives diff 256. A 600x400 form becomes 344x656, and a 400x600
            // form becomes 656x344.
            int diff = Math.Abs(form.MdiParent.Width - form.MdiParent.Height);
            int newWidth = form.Width > form.Height ? form.Width - diff : form.Width + diff;
            int newHeight = form.Width > form.Height ? form.Height + diff : form.Height - diff;
            
            Size currSize = new Size(newWidth, newHeight);
            // These factors describe the form's own rotation, not the screen scaling. They are
            // used only for the form size and the child controls below.
            widthScaleFactor = Utility.GetWidthFactor(form.Size, currSize);
            heightScaleFactor = Utility.GetHeightFactor(form.Size, currSize);
            minScaleFactor = Utility.GetMinFactor(widthScaleFactor, heightScaleFactor);

            this.ResizeForm(form, minScaleFactor, widthScaleFactor, heightScaleFactor, form.Size, true);

            // A dialog has already been scaled as a whole, so its controls are not scaled a second
            // time.
            if (form is ITgrFormDialog)
            {
                widthScaleFactor = 1F;
                heightScaleFactor = 1F;
                minScaleFactor = Utility.GetMinFactor(widthScaleFactor, heightScaleFactor);
            }

            try
            {
                form.SuspendLayout();

                // Forcing child forms resizing
                this.ISizedControl_ResizeControl_Recursive(form, formFoundControls, minScaleFactor, widthScaleFactor, heightScaleFactor);

                // Fonts use the screen-to-800x600 factor instead of the rotation factor, so text
                // size depends only on the parent's size.
                widthScaleFactor = Utility.GetWidthFactor(currentSize, baseSize);
                heightScaleFactor = Utility.GetHeightFactor(currentSize, baseSize);
                minScaleFactor = Utility.GetMinFactor(widthScaleFactor, heightScaleFactor);
                this.AdjustFontSize(minScaleFactor);
            }
            finally
            {
                form.ResumeLayout(false);
                form.PerformLayout();
                Application.DoEvents();
            }

            // After all resizing, re-sort concat buttons.
            this.ReorderButtonConcat(form);

            // Refresh Buttons Image
            this.RefreshButtonsImage(form);

            // Compensative fixing runs last, after ResumeLayout and PerformLayout have applied the
            // docking.
            ISizedControl_FixCompensativeControl_Recursive(form, formFoundControls);
        }

        /// <summary>
        /// <para>
        /// The resize form.
        /// </para>
        /// </summary>
        /// <param name="form">
        /// <para>
        /// The form.
        /// </para>
        /// </param>
        public void ResizeForm(Form form)
        {
            try
            {
                form.SuspendLayout();

                // Carica tutti i controlli contenuti nella finestra attiva.
                List<Control> formFoundControls = new List<Control>();
                foreach (Control ctrl in Utility.GetListControls(form.Controls))
                {
                    // The MdiClient is excluded so the child forms' area is not scaled along with
                    // the container's controls.
                    if (ctrl.GetType() != typeof(MdiClient))
                    {
                        formFoundControls.Add(ctrl);
                    }
                }

                this.form_obj_dict = GetFormObjectsDict(formFoundControls);
                this.Reset_IsResized_SizedControl();
                this.Reset_IsMoved_SizedControl();

                // Find minScaleFactor and rescale the form
                Size currentSize = new Size(this.CurrentWidth, this.CurrentHeight);

                // Landscape dimensions.
                Size currentSizeLandscape = Utility.GetLandscapeSize(currentSize);

                // Common base Size
                Size baseSize = Utility.Size_800_600;

                float widthScaleFactor = Utility.GetWidthFactor(currentSizeLandscape, baseSize);
                float heightScaleFactor = Utility.GetHeightFactor(currentSizeLandscape, baseSize);
                float minScaleFactor = Utility.GetMinFactor(widthScaleFactor, heightScaleFactor);

                if (form is ITgrFormDialog)
                {
                    widthScaleFactor = minScaleFactor;
                    heightScaleFactor = minScaleFactor;
                }

                // Layout file for Portrait/Landscape design.
                XmlDocument document_layout = LoadLayoutXml();

                // Style By FormType
                XmlDocument xmlDocFormType = LoadLayoutFormType(document_layout, form);
                this.AdjustFormLayout(form.Name, xmlDocFormType, minScaleFactor, widthScaleFactor, heightScaleFactor);
                SetFormDockCommand(xmlDocFormType);

                // Layout for a specific screen dimension. HD, FullHD, 4k, .....
                XmlDocument xmlDocFormTypeGeneric = LoadLayoutForm(document_layout, form);
                this.AdjustFormLayout(form.Name, xmlDocFormTypeGeneric, minScaleFactor, widthScaleFactor, heightScaleFactor);
                SetFormDockCommand(xmlDocFormTypeGeneric);

                // Find minScaleFactor and rescale the form
                widthScaleFactor = Utility.GetWidthFactor(currentSize, form.Size);
                heightScaleFactor = Utility.GetHeightFactor(currentSize, form.Size);
                minScaleFactor = Utility.GetMinFactor(widthScaleFactor, heightScaleFactor);
                this.ResizeForm(form, minScaleFactor, widthScaleFactor, heightScaleFactor, currentSize, true);

                if (form is ITgrFormDialog)
                {
                    widthScaleFactor = 1F;
                    heightScaleFactor = 1F;
                    minScaleFactor = Utility.GetMinFactor(widthScaleFactor, heightScaleFactor);
                }

                // Ridimensiona tutti i componenti presenti sul form.
                this.ISizedControl_ResizeControl_Recursive(form, formFoundControls, minScaleFactor, widthScaleFactor, heightScaleFactor);
                // Runs after the recursive resize, because it compares each widget's size before
                // and after FixCompensativeControl.
                ISizedControl_FixCompensativeControl_Recursive(form, formFoundControls);

                // Ridimensiona i font del form.
                widthScaleFactor = Utility.GetWidthFactor(currentSizeLandscape, baseSize);
                heightScaleFactor = Utility.GetHeightFactor(currentSizeLandscape, baseSize);
                minScaleFactor = Utility.GetMinFactor(widthScaleFactor, heightScaleFactor);
                this.AdjustFontSize(minScaleFactor); 

                // After all resizing, re-sort concat buttons.
                this.ReorderButtonConcat(form);

                // Refresh Buttons Image
                this.RefreshButtonsImage(form);
            }
            finally
            {
                form.ResumeLayout(false);
                form.PerformLayout();
                Application.DoEvents();
            }
        }

        /// <summary>
        /// <para>
        /// The resize form.
        /// </para>
        /// </summary>
        /// <param name="form">
        /// <para>
        /// The form.
        /// </para>
        /// </param>
        /// <param name="minScaleFactor">
        /// <para>
        /// The min scale factor.
        /// </para>
        /// </param>
        /// <param name="widthScaleFactor">
        /// <para>
        /// The width scale factor.
        /// </para>
        /// </param>
        /// <param name="heightScaleFactor">
        /// <para>
        /// The height scale factor.
        /// </para>
        /// </param>
        /// <param name="currentSize">
        /// <para>
        /// The current size.
        /// </para>
        /// </param>
        /// <param name="onlyRotate">
        /// <para>
        /// The only rotate.
        /// </para>
        /// </param>
        public void ResizeForm(Form form, float minScaleFactor, float widthScaleFactor, float heightScaleFactor, Size currentSize, bool onlyRotate)
        {
            int w, h;
            bool isFormContainer = form is ITgrFormContainer;
            bool isFormDialog = form is ITgrFormDialog;
            if (isFormContainer)
            {
                // Container forms take the whole current size. Other forms keep their size unless
                // they are dialogs.
                w = currentSize.Width;
                h = currentSize.Height;
            }
            else if (isFormDialog)
            {
                // With onlyRotate set, a dialog keeps its size because its controls are scaled
                // separately.
                if (onlyRotate)
                {
                    w = form.Size.Width;
                    h = form.Size.Height;
                }
                else
                {
                    // Ceiling rounds up so a dialog never ends up smaller than its scaled size.
                    // For example, 301 * 1.28 = 385.28 becomes 386.
                    w = (int)Math.Ceiling(form.Size.Width * minScaleFactor);
                    h = (int)Math.Ceiling(form.Size.Height * minScaleFactor);
                }
            }
            else
            {
                w = form.Size.Width;
                h = form.Size.Height;
            }

            form.Size = new Size(w, h);
        }

        /// <summary>
        /// <para>
        /// The set button concat visible.
        /// </para>
        /// </summary>
        /// <param name="form">
        /// <para>
        /// The form.
        /// </para>
        /// </param>
        /// <param name="btn">
        /// <para>
        /// The btn.
        /// </para>
        /// </param>
        /// <param name="state">
        /// <para>
        /// The state.
        /// </para>
        /// </param>
        public void SetButtonConcatVisible(Form form, TgrButton btn, bool state)
        {
            btn.Visible = state;
            // Hiding or showing one button reflows its whole group, so the visible buttons leave
            // no gaps.
            this.ReorderButtonConcat(form, false);
        }

        /// <summary>
        /// <para>
        /// Restituisce il nome del tipo del controllo.
        /// </para>
        /// </summary>
        /// <param name="control">
        /// <para>
        /// The control.
        /// </para>
        /// </param>
        /// <returns>
        /// <para>
        /// The <see cref="string"/>.
        /// </para>
        /// </returns>
        private static string GetControlTypeStyle(IDisposable control)
        {
            try
            {
                // Any failure gives an empty type name, which makes the caller skip the control.
                Type t = control.GetType();
                return t.Name;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// <para>
        /// The get form objects dict.
        /// </para>
        /// </summary>
        /// <param name="controls">
        /// <para>
        /// The controls.
        /// </para>
        /// </param>
        /// <returns>
        /// <para>
        /// The <see cref="Dictionary"/>.
        /// </para>
        /// </returns>
        private static Dictionary<string, object> GetFormObjectsDict(IEnumerable<Control> controls)
        {
            Dictionary<string, object> foundControls = new Dictionary<string, object>();

            // A null list gives an empty dictionary rather than an exception.
            if (controls == null)
            {
                return foundControls;
            }

            foreach (Control form_com in controls)
            {
                // The first control found with a given name wins, and later controls with the same
                // name are left out. Children of ISizedControl are added as well, so nested
                // controls can be styled by name.
                if (!foundControls.ContainsKey(form_com.Name))
                {
                    foundControls.Add(form_com.Name, form_com);
                }

                if (form_com is ISizedControl)
                {
                    Dictionary<string, object> childControls = GetFormObjectsDict(((ISizedControl)form_com).GetControls());
                    foreach (KeyValuePair<string, object> kv in childControls)
                    {
                        if (!foundControls.ContainsKey(kv.Key))
                        {
                            foundControls.Add(kv.Key, kv.Value);
                        }
                    }
                }
            }

            return foundControls;
        }

        /// <summary>
        /// <para>
        /// The load layout form.
        /// </para>
        /// </summary>
        /// <param name="document_layout">
        /// <para>
        /// The document layout.
        /// </para>
        /// </param>
        /// <param name="form">
        /// <para>
        /// The form.
        /// </para>
        /// </param>
        /// <returns>
        /// <para>
        /// The <see cref="XmlDocument"/>.
        /// </para>
        /// </returns>
        private static XmlDocument LoadLayoutForm(XmlNode document_layout, Control form)
        {
            return LoadSubSection(document_layout, form.Name);
        }

        /// <summary>
        /// <para>
        /// The load layout form type.
        /// </para>
        /// </summary>
        /// <param name="document_layout">
        /// <para>
        /// The document layout.
        /// </para>
        /// </param>
        /// <param name="form">
        /// <para>
        /// The form.
        /// </para>
        /// </param>
        /// <returns>
        /// <para>
        /// The <see cref="XmlDocument"/>.
        /// </para>
        /// </returns>
        private static XmlDocument LoadLayoutFormType(XmlNode document_layout, Form form)
        {
            string formTypeName = string.Empty;

            // The checks run in sequence, so a later match overrides an earlier one. Child
            // overrides dialog, which overrides container. A form of none of these types gets an
            // empty name.
            if (form is TgrFormContainerTemplate)
            {
                formTypeName = "TgrFormContainer";
            }

            if (form is TgrFormDialogTemplate)
            {
                formTypeName = "TgrFormDialog";
            }

            if (form is TgrFormChildTemplate)
            {
                formTypeName = "TgrFormChild";
            }

            return LoadSubSection(document_layout, formTypeName);
        }

        /// <summary>
        /// <para>
        /// The load sub section.
        /// </para>
        /// </summary>
        /// <param name="document">
        /// <para>
        /// The document.
        /// </para>
        /// </param>
        /// <param name="section">
        /// <para>
        /// The section.
        /// </para>
        /// </param>
        /// <returns>
        /// <para>
        /// The <see cref="XmlDocument"/>.
        /// </para>
        /// </returns>
        private static XmlDocument LoadSubSection(XmlNode document, string section)
        {
            try
            {
                XmlDocument xmlNode = new XmlDocument();
                // "//" finds the first node with this name anywhere in the document. A missing
                // section, or a null document that throws, gives an empty XmlDocument.
                XmlNode subSection = document.SelectSingleNode("//" + section);
                if (subSection == null)
                {
                    return xmlNode;
                }

                string nodes = subSection.InnerXml;

                // The inner nodes are wrapped so that several sibling elements form one valid
                // document. For example, "<a/><b/>" becomes "<root><a/><b/></root>".
                nodes = string.Format("<root>{0}</root>", nodes);
                xmlNode.LoadXml(nodes);

                return xmlNode;
            }
            catch (Exception)
            {
            }

            return new XmlDocument();
        }

        /// <summary>
        /// <para>
        /// The adjust font size.
        /// </para>
        /// </summary>
        /// <param name="minScaleFactor">
        /// <para>
        /// The min scale factor.
        /// </para>
        /// </param>
        private void AdjustFontSize(float minScaleFactor)
        {
            foreach (KeyValuePair<string, object> keyv in this.form_obj_dict)
            {
                Control fm = keyv.Value as Control;
                if (fm != null)
                {
                    ISizedControl ctrl = fm as ISizedControl;
                    if (ctrl != null)
                    {
                        // Font scaling is done by each widget. Plain controls are not affected
                        // here.
                        ctrl.ResizeFontControl(minScaleFactor);
                    }
                }
            }
        }

        /// <summary>
        /// <para>
        /// Adjust form layout.
        /// </para>
        /// </summary>
        /// <param name="nomeForm">
        /// <para>
        /// Nome del form.
        /// </para>
        /// </param>
        /// <param name="style_form_xml">
        /// <para>
        /// The style_form_xml.
        /// </para>
        /// </param>
        /// <param name="minScaleFactor">
        /// <para>
        /// The min scale factor.
        /// </para>
        /// </param>
        /// <param name="widthScaleFactor">
        /// <para>
        /// The width scale factor.
        /// </para>
        /// </param>
        /// <param name="heightScaleFactor">
        /// <para>
        /// The height scale factor.
        /// </para>
        /// </param>
        private void AdjustFormLayout(string nomeForm, XmlNode style_form_xml, float minScaleFactor, float widthScaleFactor, float heightScaleFactor)
        {
            foreach (KeyValuePair<string, object> form_com in this.form_obj_dict)
            {
                // Every control in the dictionary is looked up by name in the given section.
                // Controls without a node stay unchanged.
                this.LoadLayout(nomeForm, (Control)form_com.Value, style_form_xml, minScaleFactor, widthScaleFactor, heightScaleFactor);
            }
        }

        /// <summary>
        /// <para>
        /// Adjust form layout by type.
        /// </para>
        /// </summary>
        /// <param name="formName">
        /// <para>
        /// The form Name.
        /// </para>
        /// </param>
        /// <param name="style_controls_xml">
        /// <para>
        /// The style controls xml.
        /// </para>
        /// </param>
        /// <param name="minScaleFactor">
        /// <para>
        /// The min scale factor.
        /// </para>
        /// </param>
        /// <param name="widthScaleFactor">
        /// <para>
        /// The width scale factor.
        /// </para>
        /// </param>
        /// <param name="heightScaleFactor">
        /// <para>
        /// The height scale factor.
        /// </para>
        /// </param>
        private void AdjustFormLayoutControlsType(string formName, XmlNode style_controls_xml, float minScaleFactor, float widthScaleFactor, float heightScaleFactor)
        {
            foreach (KeyValuePair<string, object> form_com in this.form_obj_dict)
            {
                this.LoadLayoutControlsType(formName, (Control)form_com.Value, style_controls_xml, minScaleFactor, widthScaleFactor, heightScaleFactor);
            }
        }

        /// <summary>
        /// <para>
        /// The load layout.
        /// </para>
        /// </summary>
        /// <param name="nomeForm">
        /// <para>
        /// Nome del form.
        /// </para>
        /// </param>
        /// <param name="control">
        /// <para>
        /// The control.
        /// </para>
        /// </param>
        /// <param name="style_form_xml">
        /// <para>
        /// The style_form_xml.
        /// </para>
        /// </param>
        /// <param name="minScaleFactor">
        /// <para>
        /// The min scale factor.
        /// </para>
        /// </param>
        /// <param name="widthScaleFactor">
        /// <para>
        /// The width scale factor.
        /// </para>
        /// </param>
        /// <param name="heightScaleFactor">
        /// <para>
        /// The height scale factor.
        /// </para>
        /// </param>
        private void LoadLayout(string nomeForm, Control control, XmlNode style_form_xml, float minScaleFactor, float widthScaleFactor, float heightScaleFactor)
        {
            // Unnamed controls cannot be matched by name and are skipped.
            if (style_form_xml == null || control.Name == string.Empty)
            {
                return;
            }

            try
            {
                XmlNode control_node = style_form_xml.SelectSingleNode("//" + control.Name);
                if (control_node == null)
                {
                    return;
                }

                if (control_node.Attributes == null)
                {
                    return;
                }

                foreach (XmlAttribute attribute in control_node.Attributes)
                {
                    this.SetPropertyLayout(nomeForm, control, attribute, minScaleFactor, widthScaleFactor, heightScaleFactor);
                }
            }
            catch (Exception cpe)
            {
                // An error while reading a node is shown together with the control name, and the
                // next control continues.
                MessageBox.Show(cpe.Message + ":" + control.Name);
            }
        }

        /// <summary>
        /// <para>
        /// The load layout control type.
        /// </para>
        /// </summary>
        /// <param name="formName">
        /// <para>
        /// The form name.
        /// </para>
        /// </param>
        /// <param name="control">
        /// <para>
        /// The control.
        /// </para>
        /// </param>
        /// <param name="style_controls_xml">
        /// <para>
        /// The style controls xml.
        /// </para>
        /// </param>
        /// <param name="minScaleFactor">
        /// <para>
        /// The min scale factor.
        /// </para>
        /// </param>
        /// <param name="widthScaleFactor">
        /// <para>
        /// The width scale factor.
        /// </para>
        /// </param>
        /// <param name="heightScaleFactor">
        /// <para>
        /// The height scale factor.
        /// </para>
        /// </param>
        private void LoadLayoutControlsType(string formName, Control control, XmlNode style_controls_xml, float minScaleFactor, float widthScaleFactor, float heightScaleFactor)
        {
            string controlType = GetControlTypeStyle(control);
            // Type lookup uses the short class name. For example, all TgrButton controls share the
            // "TgrButton" node.
            if (style_controls_xml == null || controlType == string.Empty)
            {
                return;
            }

            try
            {
                // Find the node named after the control type.
                XmlNode control_type_node = style_controls_xml.SelectSingleNode("//" + controlType);

                // If nothing is found with that name, pass to the next form component.
                if (control_type_node == null)
                {
                    return;
                }

                if (control_type_node.Attributes == null)
                {
                    return;
                }

                // If the node has attributes, we load them one at a time.
                foreach (XmlAttribute attribute in control_type_node.Attributes)
                {
                    this.SetPropertyLayout(formName, control, attribute, minScaleFactor, widthScaleFactor, heightScaleFactor);
                }
            }
            catch (Exception cpe)
            {
                MessageBox.Show(cpe.Message + ":" + control.Name);
            }
        }

        /// <summary>
        /// <para>
        /// The load layout xml.
        /// </para>
        /// </summary>
        /// <returns>
        /// <para>
        /// The <see cref="XmlDocument"/>.
        /// </para>
        /// </returns>
        private XmlDocument LoadLayoutXml()
        {
            string layoutXmlFilename = string.Empty;

            // The layout file is chosen on each call from the screen orientation at that moment
            // and from the RTL setting. An unreadable file gives an empty document.
            if (Monitor.IsScreenLandscape())
            {
                layoutXmlFilename = this.rtl_layout ? this.layout_landport_xml_landscape_rtl : this.layout_landport_xml_landscape_ltr;
            }
            else
            {
                layoutXmlFilename = this.rtl_layout ? this.layout_landport_xml_portrait_rtl : this.layout_landport_xml_portrait_ltr;
            }

            try
            {
                //// LoadLayout File
                XmlDocument xDoc = new XmlDocument();
                xDoc.Load(layoutXmlFilename);
                return xDoc;
            }
            catch (Exception)
            {
            }

            return new XmlDocument();
        }

        /// <summary>
        /// <para>
        /// The set form dock command.
        /// </para>
        /// </summary>
        /// <param name="styleFormXml">
        /// <para>
        /// The style form xml.
        /// </para>
        /// </param>
        private void SetFormDockCommand(XmlNode styleFormXml)
        {
            List<DockProperty> dockPropertyL = new List<DockProperty>();

            foreach (KeyValuePair<string, object> keyv in this.form_obj_dict)
            {
                // Controls without a name cannot be addressed by "//" and are skipped.
                if (keyv.Key == string.Empty)
                {
                    continue;
                }

                XmlNode controlNode = styleFormXml.SelectSingleNode("//" + keyv.Key);
                if (controlNode == null)
                {
                    continue;
                }

                if (controlNode.Attributes == null)
                {
                    continue;
                }

                foreach (XmlAttribute attribute in controlNode.Attributes)
                {
                    string attributeName = attribute.Name;
                    switch (attributeName)
                    {
                        case "dock-order":
                            {
                                // The format is a letter followed by an order, with entries joined
                                // by '-'. For example, "F2-B1" gives B with order 1, then F with
                                // order 2. Entries without a number after the letter are skipped.
                                string[] docks = attribute.Value.Split('-');
                                foreach (var dockComand in docks)
                                {
                                    var comand = string.Empty;

                                    if (dockComand.Length > 0)
                                    {
                                        comand = dockComand.Substring(0, 1);
                                    }

                                    int order;
                                    if (comand == string.Empty || !int.TryParse(dockComand.Substring(1), out order))
                                    {
                                        continue;
                                    }

                                    dockPropertyL.Add(new DockProperty(comand, order, (Control)keyv.Value));
                                }

                                break;
                            }
                    }
                }
            }

            // Sorting by order decides which control is brought to the front or sent to the back
            // last. This z-order sets the sequence in which docked controls take their space.
            dockPropertyL.Sort((dp1, dp2) => dp1.Order.CompareTo(dp2.Order));
            foreach (DockProperty dockProperty in dockPropertyL)
            {
                dockProperty.FormControl.SuspendLayout();
                switch (dockProperty.DockComand)
                {
                    // Only "F" and "B" have an effect. Other letters are sorted but do nothing.
                    case "F":
                        dockProperty.FormControl.BringToFront();
                        break;
                    case "B":
                        dockProperty.FormControl.SendToBack();
                        break;
                }

                dockProperty.FormControl.ResumeLayout(false);
            }

            // Messages are pumped so the new z-order is applied before the next layout pass reads
            // control sizes.
            Application.DoEvents();
        }

        /// <summary>
        /// Walks only the top-level list. Nested controls are reached through each widget's
        /// GetControls.
        /// </summary>
        private static void ISizedControl_FixCompensativeControl_Recursive(Control form, IEnumerable<Control> childControls)
        {
            foreach (Control ctrl in childControls)
            {
                ISizedControl widget = ctrl as ISizedControl;
                if (widget == null)
                {
                    continue;
                }

                ISizedControl_FixCompensativeControl_Recursive(form.Name, (Control)widget);
            }
        }

        // ReSharper disable once UnusedParameter.Local
        private static void ISizedControl_FixCompensativeControl_Recursive(string formName, Control control)
        {
            // it is a widget
            ISizedControl ctrlSized = (ISizedControl)control;

            Size olds = control.Size;

            float widthScaleFactor;
            float heightScaleFactor;
            float minScaleFactor;

            ctrlSized.FixCompensativeControl();

            // Factors are the new size over the size before FixCompensativeControl. For example,
            // 100 to 250 gives 2.5.
            widthScaleFactor = Utility.GetWidthFactor(control.Size, olds);
            heightScaleFactor = Utility.GetHeightFactor(control.Size, olds);
            minScaleFactor = Utility.GetMinFactor(widthScaleFactor, heightScaleFactor);

            List<Control> childControls = ctrlSized.GetControls();
            foreach (Control control_com in childControls)
            {
                // Children are rescaled only when the compensative fix changed a side by more than
                // a factor of 1 from its old value, such as a factor of 2.5. Smaller changes leave
                // the children as they are.
                if (Math.Abs(widthScaleFactor - 1F) > 1F || Math.Abs(heightScaleFactor - 1F) > 1F)
                {
                    if (control_com is ISizedControl)
                    {
                        ISizedControl_ResizeControl_Recursive_NoDictionary(control_com, minScaleFactor, widthScaleFactor, heightScaleFactor);
                    }
                    else
                    {
                        ISizedControl_ResizeControl_NormalControl_NoDictionary(control_com, widthScaleFactor, heightScaleFactor);
                    }
                }

                // The recursion continues into nested sized controls whether or not they were
                // rescaled.
                if (control_com is ISizedControl)
                {
                    ISizedControl_FixCompensativeControl_Recursive(formName, control_com);
                }
            }
        }

        // ReSharper disable once UnusedParameter.Local
        private static void ISizedControl_ResizeControl_NormalControl_NoDictionary(Control control, float widthScaleFactor, float heightScaleFactor)
        {
            Size oldsize = control.Size;
            // The int casts truncate. The factors are then recomputed from the resulting size, so
            // the location and font follow the size that was actually applied.
            Size newSize = new Size((int)(control.Size.Width * widthScaleFactor), (int)(control.Size.Height * heightScaleFactor));
            control.Size = newSize;
            
            widthScaleFactor = Utility.GetWidthFactor(control.Size, oldsize);
            heightScaleFactor = Utility.GetHeightFactor(control.Size, oldsize);
            float minScaleFactor = Utility.GetMinFactor(widthScaleFactor, heightScaleFactor);

            Point loc = new Point((int)(control.Location.X * widthScaleFactor), (int)(control.Location.Y * heightScaleFactor));
            control.Location = loc;

            // ridimensionamento font file xml
            float newFontsize = control.Font.SizeInPoints * minScaleFactor;
            control.Font = new Font(control.Font.FontFamily, newFontsize, control.Font.Style);
        }

        /// <summary>
        /// <para>
        /// The i sized control_ resize control_ recursive_ no dictionary.
        /// </para>
        /// </summary>
        /// <param name="control">
        /// <para>
        /// The control.
        /// </para>
        /// </param>
        /// <param name="minScaleFactor">
        /// <para>
        /// The min scale factor.
        /// </para>
        /// </param>
        /// <param name="widthScaleFactor">
        /// <para>
        /// The width scale factor.
        /// </para>
        /// </param>
        /// <param name="heightScaleFactor">
        /// <para>
        /// The height scale factor.
        /// </para>
        /// </param>
        private static void ISizedControl_ResizeControl_Recursive_NoDictionary(Control control, float minScaleFactor, float widthScaleFactor, float heightScaleFactor)
        {
            // it is a widget
            ISizedControl widget = (ISizedControl)control;

            // Pumps pending messages before each widget resize so the control's current size is up
            // to date.
            Application.DoEvents();

            widget.ResizeControl(minScaleFactor, widthScaleFactor, heightScaleFactor);

            // The move uses the control's current location scaled by the same factors as its size.
            widget.MoveControl(control.Location, minScaleFactor, widthScaleFactor, heightScaleFactor);

            List<Control> childControls = widget.GetControls();
            foreach (Control control_com in childControls)
            {
                if (control_com is ISizedControl)
                {
                    ISizedControl_ResizeControl_Recursive_NoDictionary(control_com, minScaleFactor, widthScaleFactor, heightScaleFactor);
                }
                else
                {
                    ISizedControl_ResizeControl_NormalControl_NoDictionary(control_com, widthScaleFactor, heightScaleFactor);
                }
            }
        }

        /// <summary>
        /// <para>
        /// The i sized control_ resize control_ clear_ location.
        /// </para>
        /// </summary>
        /// <param name="formName">
        /// <para>
        /// The form name.
        /// </para>
        /// </param>
        /// <param name="control">
        /// <para>
        /// The control.
        /// </para>
        /// </param>
        private void ISizedControl_ResizeControl_Clear_Location(string formName, Control control)
        {
            // Removes only the position entries. The cached size and fonts stay.
            string controlName = string.Format("{0}_{1}_{2}_{3}_", formName, control.Name, this.CurrentWidth, this.CurrentHeight);
            string namex = controlName + "x";
            string namey = controlName + "y";

            if (!this.isizedcontrol_resizecontrol_position_dim_obj.ContainsKey(namex))
            {
                return;
            }

            // Dictionary clear.
            this.isizedcontrol_resizecontrol_position_dim_obj.Remove(namex);
            this.isizedcontrol_resizecontrol_position_dim_obj.Remove(namey);
        }

        // ReSharper disable once UnusedParameter.Local
        private void ISizedControl_ResizeControl_Dictionary_Dimension_Clear_OnlyControl(string formName, Control control)
        {
            string controlName = string.Format("{0}_{1}_{2}_{3}_", formName, control.Name, this.CurrentWidth, this.CurrentHeight);
            string namex = controlName + "x";
            string namey = controlName + "y";
            string namew = controlName + "w";
            string nameh = controlName + "h";
            string nameFont = controlName + "fontSize";

            // Size and font entries exist only when the control was saved through a "dimension"
            // attribute. A widget's font keys are indexed per font.
            if (this.isizedcontrol_resizecontrol_position_dim_obj.ContainsKey(namew))
            {
                // Dictionary clear.
                this.isizedcontrol_resizecontrol_position_dim_obj.Remove(namew);
                this.isizedcontrol_resizecontrol_position_dim_obj.Remove(nameh);

                ISizedControl ctrl = control as ISizedControl;
                if (ctrl != null)
                {
                    List<Font> fontL = ctrl.GetControlsFont();
                    for (int i = 0; i < fontL.Count; i++)
                    {
                        this.isizedcontrol_resizecontrol_position_dim_obj.Remove(nameFont + "_" + i);
                    }
                }
                else
                {
                    this.isizedcontrol_resizecontrol_position_dim_obj.Remove(nameFont);
                }
            }

            if (!this.isizedcontrol_resizecontrol_position_dim_obj.ContainsKey(namex))
            {
                return;
            }

            // Dictionary clear.
            this.isizedcontrol_resizecontrol_position_dim_obj.Remove(namex);
            this.isizedcontrol_resizecontrol_position_dim_obj.Remove(namey);
        }

        // ReSharper disable once UnusedParameter.Local
        private void ISizedControl_ResizeControl_NormalControl(string formName, Control control, float widthScaleFactor, float heightScaleFactor, Size newSizeToForce)
        {
            Size actualSz = control.Size;
            string controlName = string.Format("{0}_{1}_{2}_{3}_", formName, control.Name, this.CurrentWidth, this.CurrentHeight);
            string namex = controlName + "x";
            string namey = controlName + "y";
            string namew = controlName + "w";
            string nameh = controlName + "h";
            string nameFont = controlName + "fontSize";

            // A cached width means this control was already laid out at this size. Size, font and
            // location are restored from the cache; a location attribute alone caches only x and y.
            if (this.isizedcontrol_resizecontrol_position_dim_obj.ContainsKey(namew))
            {
                Size size = new Size((int)this.isizedcontrol_resizecontrol_position_dim_obj[namew], (int)this.isizedcontrol_resizecontrol_position_dim_obj[nameh]);
                Point loc = new Point((int)this.isizedcontrol_resizecontrol_position_dim_obj[namex], (int)this.isizedcontrol_resizecontrol_position_dim_obj[namey]);

                control.Size = size;
                control.Font = new Font(control.Font.FontFamily, this.isizedcontrol_resizecontrol_position_dim_obj[nameFont], control.Font.Style);
                control.Location = loc;
            }
            else
            {
                if (newSizeToForce != Size.Empty)
                {
                    control.Size = newSizeToForce;

                    // ridimensiona il controllo e ne cambia la posizione
                    widthScaleFactor = Utility.GetWidthFactor(control.Size, actualSz);
                    heightScaleFactor = Utility.GetHeightFactor(control.Size, actualSz);
                    float minScaleFactor = Utility.GetMinFactor(widthScaleFactor, heightScaleFactor);

                    // ridimensionamento font file xml
                    string nameFontNewSize = nameFont + "_forcesize_" + newSizeToForce.Width + "_" + newSizeToForce.Height;
                    // The forced font size is computed only the first time for a given forced
                    // size. Later calls return here without touching it.
                    if (this.isizedcontrol_resizecontrol_position_dim_obj.ContainsKey(nameFontNewSize))
                    {
                        return;
                    }

                    float newFontsize = control.Font.SizeInPoints * minScaleFactor;
                    this.isizedcontrol_resizecontrol_position_dim_obj.Add(nameFontNewSize, newFontsize);
                }
                else
                {
                    // The int casts truncate. For example, 75 * 1.28 = 96.0 and 33 * 1.28 = 42.24
                    // becomes 42. The factors are therefore recomputed from the truncated size
                    // before moving the control and scaling its font.
                    Size newSize = new Size((int)(control.Size.Width * widthScaleFactor), (int)(control.Size.Height * heightScaleFactor));
                    control.Size = newSize;

                    // ridimensiona il controllo e ne cambia la posizione
                    widthScaleFactor = Utility.GetWidthFactor(control.Size, actualSz);
                    heightScaleFactor = Utility.GetHeightFactor(control.Size, actualSz);
                    float minScaleFactor = Utility.GetMinFactor(widthScaleFactor, heightScaleFactor);

                    // A location the layout set is already scaled, so it is taken as it is.
                    Point loc = this.isizedcontrol_resizecontrol_position_dim_obj.ContainsKey(namex)
                        ? new Point((int)this.isizedcontrol_resizecontrol_position_dim_obj[namex], (int)this.isizedcontrol_resizecontrol_position_dim_obj[namey])
                        : new Point((int)(control.Location.X * widthScaleFactor), (int)(control.Location.Y * heightScaleFactor));
                    control.Location = loc;

                    // ridimensionamento font file xml
                    float newFontsize = control.Font.SizeInPoints * minScaleFactor;

                    // Font requires a positive size. A zero factor would otherwise throw here.
                    if (newFontsize > 0F)
                    {
                        control.Font = new Font(control.Font.FontFamily, newFontsize, control.Font.Style);
                    }
                }
            }
        }

        /// <summary>
        /// <para>
        /// The i sized control_ resize control_ position_dim_obj_ clear.
        /// </para>
        /// </summary>
        private void ISizedControl_ResizeControl_Position_Dim_Obj_Clear()
        {
            // Starts the cache empty for each new Resizer.
            this.isizedcontrol_resizecontrol_position_dim_obj = new Dictionary<string, float>();
        }

        /// <summary>
        /// <para>
        /// The i sized control_ resize control_position_dim object_ clear form.
        /// </para>
        /// </summary>
        /// <param name="formName">
        /// <para>
        /// The form name.
        /// </para>
        /// </param>
        private void ISizedControl_ResizeControl_position_dim_object_ClearForm(string formName)
        {
            // Keys are gathered first because a Dictionary cannot be modified while it is being
            // enumerated.
            List<string> formKeyToClear = new List<string>();
            foreach (KeyValuePair<string, float> keyv in this.isizedcontrol_resizecontrol_position_dim_obj)
            {
                if (keyv.Key.StartsWith(formName + "_"))
                {
                    formKeyToClear.Add(keyv.Key);
                }
            }

            foreach (string key in formKeyToClear)
            {
                this.isizedcontrol_resizecontrol_position_dim_obj.Remove(key);
            }
        }

        private void ISizedControl_ResizeControl_Recursive(Control form, IEnumerable<Control> childControls, float minScaleFactor, float widthScaleFactor, float heightScaleFactor)
        {
            foreach (Control ctrl in childControls)
            {
                if (ctrl is ISizedControl)
                {
                    this.ISizedControl_ResizeControl_Recursive(form.Name, ctrl, minScaleFactor, widthScaleFactor, heightScaleFactor, Size.Empty);
                }
                else
                {
                    this.ISizedControl_ResizeControl_NormalControl(form.Name, ctrl, widthScaleFactor, heightScaleFactor, Size.Empty);
                }
            }
        }

        // ReSharper disable once UnusedParameter.Local
        private void ISizedControl_ResizeControl_Recursive(string nomeForm, Control control, float minScaleFactor, float widthScaleFactor, float heightScaleFactor, Size newSizeToForce)
        {
            // it is a widget
            ISizedControl ctrlSized = (ISizedControl)control;

            Size oldSize = control.Size;
            // Cache key format is form_control_width_height_ followed by a suffix (x, y, w, h,
            // fontSize). For example, "Main_btnOk_1024_768_w". Keys include the current size, so
            // changing CurrentWidth or CurrentHeight makes every earlier entry miss instead of
            // being reused.
            string controlName = string.Format("{0}_{1}_{2}_{3}_", nomeForm, control.Name, this.CurrentWidth, this.CurrentHeight);
            string namex = controlName + "x";
            string namey = controlName + "y";
            string namew = controlName + "w";
            string nameh = controlName + "h";
            string nameFont = controlName + "fontSize";
            // A cached width means this control already has a computed size at this screen size.
            // The cached values are restored instead of scaling again, so repeated resize calls do
            // not multiply the size a second time.
            if (this.isizedcontrol_resizecontrol_position_dim_obj.ContainsKey(namew))
            {
                Point loc = control.Location;
                Size size = new Size((int)this.isizedcontrol_resizecontrol_position_dim_obj[namew], (int)this.isizedcontrol_resizecontrol_position_dim_obj[nameh]);

                // A size can be cached without a position. In that case the control keeps its
                // present location.
                if (this.isizedcontrol_resizecontrol_position_dim_obj.ContainsKey(namex))
                {
                    loc = new Point((int)this.isizedcontrol_resizecontrol_position_dim_obj[namex], (int)this.isizedcontrol_resizecontrol_position_dim_obj[namey]);
                }

                Application.DoEvents();
                ctrlSized.ResizeControl(size);
                List<Font> fonts = ctrlSized.GetControlsFont();
                for (int fidx = 0; fidx < fonts.Count; fidx++)
                {
                    string fontName = nameFont + "_" + fidx;
                    if (this.isizedcontrol_resizecontrol_position_dim_obj.ContainsKey(fontName))
                    {
                        fonts[fidx] = new Font(fonts[fidx].FontFamily, this.isizedcontrol_resizecontrol_position_dim_obj[fontName], fonts[fidx].Style);
                    }
                }

                // The cached location is already final, so it is applied with factors of 1 to
                // avoid scaling it again.
                ctrlSized.MoveControl(loc, 1, 1, 1);
                ctrlSized.SetResized(true);
                ctrlSized.SetMoved(true);
            }
            else
            {
                // Forced-size branch. It is used by the "dimension" attribute with zero factors.
                // The real factors are recomputed below from the size the control actually took.
                if (newSizeToForce != Size.Empty)
                {
                    Application.DoEvents();
                    ctrlSized.ResizeControl(newSizeToForce);

                    // ridimensiona il controllo e ne cambia la posizione
                    widthScaleFactor = Utility.GetWidthFactor(control.Size, oldSize);
                    heightScaleFactor = Utility.GetHeightFactor(control.Size, oldSize);
                    minScaleFactor = Utility.GetMinFactor(widthScaleFactor, heightScaleFactor);

                    // ridimensionamento font file xml
                    string nameFontNewSize = nameFont + "_forcesize_" + newSizeToForce.Width + "_" + newSizeToForce.Height;
                    List<Font> fonts = ctrlSized.GetControlsFont();
                    // Fonts are computed once per forced size and cached. Another pass with the
                    // same forced size reuses the stored value instead of shrinking or growing the
                    // font again.
                    for (int fidx = 0; fidx < fonts.Count; fidx++)
                    {
                        string fontName = nameFontNewSize + "_" + fidx;

                        if (this.isizedcontrol_resizecontrol_position_dim_obj.ContainsKey(fontName))
                        {
                            fonts[fidx] = new Font(fonts[fidx].FontFamily, this.isizedcontrol_resizecontrol_position_dim_obj[fontName], fonts[fidx].Style);
                        }
                        else
                        {
                            float newFontsize = fonts[fidx].SizeInPoints * minScaleFactor;
                            fonts[fidx] = new Font(fonts[fidx].FontFamily, newFontsize, fonts[fidx].Style);
                            this.isizedcontrol_resizecontrol_position_dim_obj.Add(fontName, newFontsize);
                        }
                    }
                }
                else
                {
                    Application.DoEvents();
                    ctrlSized.ResizeControl(minScaleFactor, widthScaleFactor, heightScaleFactor);
                    ctrlSized.MoveControl(control.Location, minScaleFactor, widthScaleFactor, heightScaleFactor);
                }

                ctrlSized.SetMoved(true);
                ctrlSized.SetResized(true);
            }

            // A TgrPanel whose ChildControlsResizable is false keeps its children exactly as they
            // are. Recursion stops here.
            if (control is TgrPanel && !((TgrPanel)control).ChildControlsResizable)
            {
                return;
            }

            // Children are handled after the parent has its final size. ISizedControl children
            // recurse, while plain controls use the scaling that is based on the dictionary.
            List<Control> childControls = ctrlSized.GetControls();
            foreach (Control control_com in childControls)
            {
                if (control_com is ISizedControl)
                {
                    this.ISizedControl_ResizeControl_Recursive(nomeForm, control_com, minScaleFactor, widthScaleFactor, heightScaleFactor, Size.Empty);
                }
                else
                {
                    this.ISizedControl_ResizeControl_NormalControl(nomeForm, control_com, widthScaleFactor, heightScaleFactor, Size.Empty);
                }
            }
        }

        /// <summary>
        /// <para>
        /// The i sized control_ resize control_ recursive_ save.
        /// </para>
        /// </summary>
        /// <param name="formName">
        /// <para>
        /// The form name.
        /// </para>
        /// </param>
        /// <param name="control">
        /// <para>
        /// The control.
        /// </para>
        /// </param>
        private void ISizedControl_ResizeControl_Recursive_Save(string formName, Control control)
        {
            string controlName = string.Format("{0}_{1}_{2}_{3}_", formName, control.Name, this.CurrentWidth, this.CurrentHeight);
            string namex = controlName + "x";
            string namey = controlName + "y";
            string namew = controlName + "w";
            string nameh = controlName + "h";
            string nameFont = controlName + "fontSize";

            // Existing keys are overwritten and new ones added, so saving twice at the same size
            // does not throw.
            if (this.isizedcontrol_resizecontrol_position_dim_obj.ContainsKey(namex))
            {
                this.isizedcontrol_resizecontrol_position_dim_obj[namew] = control.Size.Width;
                this.isizedcontrol_resizecontrol_position_dim_obj[nameh] = control.Size.Height;

                ISizedControl ctrl = control as ISizedControl;
                if (ctrl != null)
                {
                    List<Font> fonts = ctrl.GetControlsFont();
                    for (int fidx = 0; fidx < fonts.Count; fidx++)
                    {
                        this.isizedcontrol_resizecontrol_position_dim_obj[nameFont + "_" + fidx] = fonts[fidx].SizeInPoints;
                    }
                }
                else
                {
                    this.isizedcontrol_resizecontrol_position_dim_obj[nameFont] = control.Font.SizeInPoints;
                }
            }
            else
            {
                // Dictionary add.
                this.isizedcontrol_resizecontrol_position_dim_obj.Add(namew, control.Size.Width);
                this.isizedcontrol_resizecontrol_position_dim_obj.Add(nameh, control.Size.Height);

                ISizedControl ctrl = control as ISizedControl;
                if (ctrl != null)
                {
                    List<Font> fonts = ctrl.GetControlsFont();
                    for (int fidx = 0; fidx < fonts.Count; fidx++)
                    {
                        this.isizedcontrol_resizecontrol_position_dim_obj.Add(nameFont + "_" + fidx, fonts[fidx].SizeInPoints);
                    }
                }
                else
                {
                    this.isizedcontrol_resizecontrol_position_dim_obj.Add(nameFont, control.Font.SizeInPoints);
                }
            }

            // The position is stored even when it was saved before, so the latest location wins.
            if (this.isizedcontrol_resizecontrol_position_dim_obj.ContainsKey(namex))
            {
                this.isizedcontrol_resizecontrol_position_dim_obj[namex] = control.Location.X;
                this.isizedcontrol_resizecontrol_position_dim_obj[namey] = control.Location.Y;
            }
            else
            {
                // Dictionary add.
                this.isizedcontrol_resizecontrol_position_dim_obj.Add(namex, control.Location.X);
                this.isizedcontrol_resizecontrol_position_dim_obj.Add(namey, control.Location.Y);
            }

            ISizedControl ctrlSized = control as ISizedControl;
            if (ctrlSized == null)
            {
                return;
            }

            // Children are saved under the same form and size prefix, using their own names.
            List<Control> childControls = ctrlSized.GetControls();
            foreach (Control control_com in childControls)
            {
                this.ISizedControl_ResizeControl_Recursive_Save(formName, control_com);
            }
        }

        /// <summary>
        /// <para>
        /// The i sized control_ resize control_ save_ location.
        /// </para>
        /// </summary>
        /// <param name="formName">
        /// <para>
        /// The form name.
        /// </para>
        /// </param>
        /// <param name="control">
        /// <para>
        /// The control.
        /// </para>
        /// </param>
        private void ISizedControl_ResizeControl_Save_Location(string formName, Control control)
        {
            // Adds or updates the position, so the cache restores the location the attribute set.
            string controlName = string.Format("{0}_{1}_{2}_{3}_", formName, control.Name, this.CurrentWidth, this.CurrentHeight);
            string namex = controlName + "x";
            string namey = controlName + "y";

            if (!this.isizedcontrol_resizecontrol_position_dim_obj.ContainsKey(namex))
            {
                // Dictionary add.
                this.isizedcontrol_resizecontrol_position_dim_obj.Add(namex, control.Location.X);
                this.isizedcontrol_resizecontrol_position_dim_obj.Add(namey, control.Location.Y);
            }
            else
            {
                this.isizedcontrol_resizecontrol_position_dim_obj[namex] = control.Location.X;
                this.isizedcontrol_resizecontrol_position_dim_obj[namey] = control.Location.Y;
            }
        }

        // ReSharper disable once UnusedParameter.Local
        private void SetGeneralPropertyLayout(string formName, Control control, string attributeName, string attributeValue, float minScaleFactor, float width, float heightScaleFactor)
        {
            switch (attributeName)
            {
                case "color":
                    control.BackColor = Utility.StringToColor(attributeValue);
                    break;
                // The size from the attribute is read relative to the control's current size.
                case "dimension":
                    {
                        // This method resize the component and his child until it reaches the required size.
                        // It is necessary for calculation of size/font depending on attributes.
                        Size s = Utility.StringToSize(control.Size, attributeValue);
                        // The stale size, font and position entries must be removed first.
                        // Otherwise the resize calls below would find them and restore the old
                        // size instead of the new one.
                        this.ISizedControl_ResizeControl_Dictionary_Dimension_Clear_OnlyControl(formName, control);
                        if (control is ISizedControl)
                        {
                            // Two passes for "dimension". The first forces the size from the
                            // attribute, and the second applies the screen factors to that size.
                            // The result is then saved so that later resize calls restore it from
                            // the cache.
                            this.ISizedControl_ResizeControl_Recursive(formName, control, 0, 0, 0, s);
                            this.ISizedControl_ResizeControl_Recursive(formName, control, minScaleFactor, width, heightScaleFactor, Size.Empty);
                        }
                        else
                        {
                            this.ISizedControl_ResizeControl_NormalControl(formName, control, 0, 0, s);
                            this.ISizedControl_ResizeControl_NormalControl(formName, control, width, heightScaleFactor, Size.Empty);
                        }

                        // Saves size, fonts and location for the control and all its nested
                        // children under the current size key.
                        this.ISizedControl_ResizeControl_Recursive_Save(formName, control);
                    }

                    break;
                case "location":
                    {
                        // This method must be placed after the dim, to ensure that the width(parent)/width(child+parent) coordinates as calculated are then the same.
                        this.ISizedControl_ResizeControl_Clear_Location(formName, control);
                        ISizedControl ctrl = control as ISizedControl;
                        if (ctrl != null)
                        {
                            ctrl.MoveControl(Utility.StringToLocation(attributeValue), minScaleFactor, width, heightScaleFactor);
                            ctrl.SetMoved(true);
                        }
                        else
                        {
                            // Plain controls get the attribute location scaled by the width and
                            // height factors.
                            control.Location = Utility.GetMoved(Utility.StringToLocation(attributeValue), width, heightScaleFactor);
                        }

                        this.ISizedControl_ResizeControl_Save_Location(formName, control);
                    }

                    break;
                case "font":
                    control.ForeColor = Utility.StringToColor(attributeValue);
                    break;

                case "fontsize":
                    {
                        float fs = Utility.StringToFontSize(attributeValue);
                        ISizedControl ctrl = control as ISizedControl;
                        if (ctrl != null)
                        {
                            List<Font> fonts = ctrl.GetControlsFont();
                            // The same start size is used for every font of the widget. For
                            // example, three fonts with fontsize 12 give [12, 12, 12].
                            ctrl.StartSizeFonts.Clear();
                            for (int fidx = 0; fidx < fonts.Count; fidx++)
                            {
                                ctrl.StartSizeFonts.Add(fs);
                            }
                        }
                        else
                        {
                            // Plain controls get the new size at once. Widgets apply their
                            // StartSizeFonts later.
                            control.Font = new Font(control.Font.FontFamily, Utility.StringToFontSize(attributeValue), control.Font.Style);
                        }
                    }

                    break;

                case "fontstyle":
                    {
                        FontStyle fs = Utility.StringToFontStyle(attributeValue);
                        // Only the style changes. The family and size are kept from the current
                        // font.
                        control.Font = new Font(control.Font.FontFamily, control.Font.Size, fs);
                    }

                    break;

                case "text":
                    control.Text = attributeValue;
                    break;

                case "visible":
                    // Values other than "1" or "0" leave the visibility unchanged.
                    switch (attributeValue)
                    {
                        case "1":
                            control.Visible = true;
                            break;
                        case "0":
                            control.Visible = false;
                            break;
                    }

                    break;

                case "margin-top":
                    control.Margin = new Padding(control.Margin.Left, Utility.StringToInt(attributeValue), control.Margin.Right, control.Margin.Bottom);
                    break;

                case "margin-left":
                    control.Margin = new Padding(Utility.StringToInt(attributeValue), control.Margin.Top, control.Margin.Right, control.Margin.Bottom);
                    break;

                case "margin-bottom":
                    control.Margin = new Padding(control.Margin.Left, control.Margin.Top, control.Margin.Right, Utility.StringToInt(attributeValue));
                    break;

                case "margin-right":
                    control.Margin = new Padding(control.Margin.Left, control.Margin.Top, Utility.StringToInt(attributeValue), control.Margin.Bottom);
                    break;

                case "padding-top":
                    control.Padding = new Padding(control.Padding.Left, Utility.StringToInt(attributeValue), control.Padding.Right, control.Padding.Bottom);
                    break;

                case "padding-left":
                    control.Padding = new Padding(Utility.StringToInt(attributeValue), control.Padding.Top, control.Padding.Right, control.Padding.Bottom);
                    break;

                case "padding-bottom":
                    control.Padding = new Padding(control.Padding.Left, control.Padding.Top, control.Padding.Right, Utility.StringToInt(attributeValue));
                    break;

                case "padding-right":
                    control.Padding = new Padding(control.Padding.Left, control.Padding.Top, Utility.StringToInt(attributeValue), control.Padding.Bottom);
                    break;

                case "padding-all":
                    int paggingAll = Utility.StringToInt(attributeValue);
                    control.Padding = new Padding(paggingAll);
                    break;

                case "dock":
                    switch (attributeValue)
                    {
                        case "Top":
                            control.Dock = DockStyle.Top;
                            break;
                        case "Bottom":
                            control.Dock = DockStyle.Bottom;
                            break;
                        case "Right":
                            control.Dock = DockStyle.Right;
                            break;
                        case "Left":
                            control.Dock = DockStyle.Left;
                            break;
                        case "Fill":
                            control.Dock = DockStyle.Fill;
                            break;
                        case "None":
                            control.Dock = DockStyle.None;
                            break;
                    }

                    break;

                case "anchor":
                    {
                        // Anchor is rebuilt from scratch. Side names are matched as
                        // case-insensitive substrings, so "TopLeft" gives Top|Left, and a value
                        // naming no side gives None.
                        control.Anchor = AnchorStyles.None;
                        if (attributeValue.ToLower().Contains("top"))
                        {
                            control.Anchor = control.Anchor | AnchorStyles.Top;
                        }

                        if (attributeValue.ToLower().Contains("left"))
                        {
                            control.Anchor = control.Anchor | AnchorStyles.Left;
                        }

                        if (attributeValue.ToLower().Contains("bottom"))
                        {
                            control.Anchor = control.Anchor | AnchorStyles.Bottom;
                        }

                        if (attributeValue.ToLower().Contains("right"))
                        {
                            control.Anchor = control.Anchor | AnchorStyles.Right;
                        }
                    }

                    break;
                case "parent":
                    {
                        // The parent must be a control already in the dictionary. If the name is
                        // missing, the indexer throws and SetPropertyLayout's catch skips the
                        // attribute.
                        var obj = this.form_obj_dict[attributeValue];
                        var parent = (Control)obj;
                        if (parent != null)
                        {
                            control.Parent = parent;
                        }
                    }

                    break;
                case "movable":
                    {
                        var ctrl = control as IMovableControl;
                        if (ctrl != null)
                        {
                            // Only "1" enables moving. Any other value disables it.
                            ctrl.SetMovableElement(attributeValue == "1");
                        }
                    }

                    break;

                case "cursor":
                    control.Cursor = Utility.StringToCursor(attributeValue);
                    break;
            }
        }

        /// <summary>
        /// <para>
        /// The set property layout.
        /// </para>
        /// </summary>
        /// <param name="nomeForm">
        /// <para>
        /// The nome form.
        /// </para>
        /// </param>
        /// <param name="widget_com">
        /// <para>
        /// The widget_com.
        /// </para>
        /// </param>
        /// <param name="attribute">
        /// <para>
        /// The attribute.
        /// </para>
        /// </param>
        /// <param name="minScaleFactor">
        /// <para>
        /// The min scale factor.
        /// </para>
        /// </param>
        /// <param name="width">
        /// <para>
        /// The width.
        /// </para>
        /// </param>
        /// <param name="heightScaleFactor">
        /// <para>
        /// The height scale factor.
        /// </para>
        /// </param>
        private void SetPropertyLayout(string nomeForm, Control widget_com, XmlNode attribute, float minScaleFactor, float width, float heightScaleFactor)
        {
            // Errors are caught per attribute, so one bad attribute does not stop the others on
            // the same node.
            try
            {
                string attributeName = attribute.Name;
                string attributeValue = attribute.Value;

                this.SetGeneralPropertyLayout(nomeForm, widget_com, attributeName, attributeValue, minScaleFactor, width, heightScaleFactor);

                IRestyleControl ctrl = widget_com as IRestyleControl;
                if (ctrl == null)
                {
                    return;
                }

                // Restyle controls get every attribute as well, including the ones handled above,
                // together with the image path.
                ctrl.InsertPersonalStyleImageFromStyleFile(attributeName, attributeValue, this.path_images);
                ctrl.SetPropertyLayout(attributeName, attributeValue, this.path_images);
            }
            catch (Exception)
            {
            }
        }
    }
}
