/*
 * Hosts a row of CustomTabItem children as one tab strip. It keeps the TabItems binding list and
 * the Controls collection in step, lays the tabs side by side across the full width, and tracks
 * which tab is selected. Titles, subtitles, images, casing, fonts and colors are stored here and
 * copied onto the current tabs whenever a property is assigned, including the assignments
 * SetPropertyLayout makes from style-file attributes. A click on an unselected tab first raises a
 * cancellable request, then changes SelectedIndex and raises SelectedIndexChanged, and TabClicked
 * follows unless the request was cancelled. The ISizedControl members keep right- or
 * bottom-anchored edges in place when resizing and scale fonts from sizes captured on first use.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace mivarex
{
    /// <summary>
    /// CustomTab.
    /// </summary>
    public class CustomTab : Control, ISizedControl, IRestyleControl, ILocalizable, IMovableControl
    {
        #region Delegates

        /// <summary>
        /// Handler type for TabClicked; the int is the clicked tab's Index as assigned by
        /// RestyleTabs.
        /// </summary>
        public delegate void TabClickEventHandler(object sender, int tabIndex);

        #endregion

        #region Public Properties
        public const CharacterCasingEx DEFAULT_SUBTITLE_CASE = CharacterCasingEx.Normal;
        public const CharacterCasingEx DEFAULT_TITLE_CASE = CharacterCasingEx.ToUpper;
        /// <summary>
        /// Each strip default is read from the matching CustomTabItem static field rather than
        /// repeated here.
        /// </summary>
        public static readonly Font DEFAULT_SUBTITLE_FONT = CustomTabItem.DEFAULT_SUBTITLE_FONT;
        public static readonly Color DEFAULT_TAB_BACKCOLOR = CustomTabItem.DEFAULT_BACKCOLOR;
        public static readonly Color DEFAULT_TAB_FORECOLOR = CustomTabItem.DEFAULT_FORECOLOR;
        public static readonly Color DEFAULT_TAB_SELECTED_BACKCOLOR = CustomTabItem.DEFAULT_BACKCOLOR_SELECTED;
        public static readonly Color DEFAULT_TAB_SELECTED_FORECOLOR = CustomTabItem.DEFAULT_FORECOLOR_SELECTED;
        public static readonly Font DEFAULT_TITLE_FONT = CustomTabItem.DEFAULT_TITLE_FONT;

        [Browsable(true)]
        [Category("[Custom]")]
        public int Count
        {
            // Reads the live list, so the count follows tabs added or removed through either
            // TabItems or Controls.
            get { return tab_items.Count; }
        }

        [Browsable(true)]
        [Category("[Custom]")]
        public string[] Images
        {
            get
            {
                return images;
            }
            set
            {
                images = value;
                // The array is kept even when there are no tabs, but it is copied onto tabs only
                // here, at the moment of assignment.
                OnImagesEdited();
            }
        }

        /// <summary>
        /// Written by the SelectedIndex setter before each change, so it holds the value in place
        /// just before the latest assignment, even when that assignment repeats the same index.
        /// </summary>
        [Browsable(true)]
        [Category("[Custom]")]
        public int PreviousSelectedIndex { get; set; }

        [Browsable(true)]
        [Category("[Custom]")]
        public int SelectedIndex
        {
            get { return selected_index; } 
            // The value is stored as given, and only SelectTab maps an index at or past Count to
            // tab 0. After setting 5 on a three-tab strip, the field still reads 5 while tab 0 is
            // drawn selected. SelectTab also calls Focus, so every assignment moves keyboard focus
            // to the strip.
            set
            {       
                PreviousSelectedIndex = selected_index;       
                selected_index = value;
                SelectTab(selected_index);
            }
        }

        [Browsable(true)]
        [Category("[Custom]")]
        public string[] Subtitles
        {
            get
            {
                return subtitles;
            } 
            set
            {
                subtitles = value;
                // Like Images, the subtitles reach the tabs only when this setter runs.
                OnSubtitlesEdited();
            }
        }

        [Browsable(true)]
        [Category("[Custom]")]
        [DefaultValue(CharacterCasingEx.Normal)]
        public CharacterCasingEx SubtitlesCase
        {
            get { return subtitles_case; }
            set
            {
                subtitles_case = value;
                // Pushes the casing onto every current tab and invalidates each tab so that it
                // redraws.
                OnSubtitleCaseEdited();
            }
        }

        [Browsable(true)]
        [Category("[Custom]")]
        [DefaultValue(typeof(Font), "Verdana, 9pt")]
        public Font SubtitlesFont
        {
            get { return subtitles_font; }
            set
            {
                subtitles_font = value;
                OnSubtitlesFontEdited();
            }
        }

        [Browsable(true)]
        [Category("[Custom]")]
        [DefaultValue(typeof(Color), "0xE9E9E9")]
        public Color TabBackColor
        {
            get { return tab_backcolor; }
            set
            {
                tab_backcolor = value;
                OnTabBackColorEdited();
            }
        }

        [Browsable(true)]
        [Category("[Custom]")]
        [DefaultValue(typeof(Color), "0xFAC61C")]
        public Color TabBackColorSelected
        {
            get { return tab_backcolor_selected; }
            set
            {
                tab_backcolor_selected = value;
                OnTabBackColorSelectedEdited();
            }
        }

        [Browsable(true)]
        [Category("[Custom]")]
        [DefaultValue(typeof(Color), "0x000000")]
        public Color TabForeColor
        {
            get { return tab_forecolor; }
            set
            {
                tab_forecolor = value;
                OnTabForeColorEdited();
            }
        }

        [Browsable(true)]
        [Category("[Custom]")]
        [DefaultValue(typeof(Color), "0x000000")]
        public Color TabForeColorSelected
        {
            get { return tab_forecolor_selected; }
            set
            {
                tab_forecolor_selected = value;
                OnTabSelectedForeColorEdited();
            }
        }

        /// <summary>
        /// Returns the live list, not a copy. Add and Remove on it fire ListChanged, and
        /// TabItemsOnListChanged turns each of those into Controls.Add or Controls.Remove so the
        /// child controls follow.
        /// </summary>
        [Browsable(true)]
        [Category("[Custom]")]
        public BindingList<CustomTabItem> TabItems
        {
            get
            {
                return tab_items;
            }
        }

        [Browsable(true)]
        [Category("[Custom]")]
        public string[] Titles
        {
            get
            {
                return titles;
            }
            set
            {
                titles = value;
                OnTitlesEdited();
            }
        }

        [Browsable(true)]
        [Category("[Custom]")]
        [DefaultValue(CharacterCasingEx.ToUpper)]
        public CharacterCasingEx TitlesCase
        {
            get { return titles_case; }
            set
            {
                titles_case = value;
                OnTitleCaseEdited();
            }
        }

        [Browsable(true)]
        [Category("[Custom]")]
        [DefaultValue(typeof(Font), "Verdana, 10.75pt, style=Bold")]
        public Font TitlesFont
        {
            get { return titles_font; }
            set
            {
                titles_font = value;
                OnTitlesFontEdited();
            }
        }

        #endregion Public Properties

        #region ISizedControl Provisory Implementation

        /// <summary>
        /// The live list that ResizeFontControl fills. Clearing it makes the next call capture the
        /// current sizes as the new baseline.
        /// </summary>
        public List<float> StartSizeFonts { get { return start_size_fonts; } }

        public void FixCompensativeControl()
        {
        }

        public List<Control> GetControls()
        {
            return new List<Control>();
        }

        public List<Font> GetControlsFont()
        {
            // The order Font, TitlesFont, SubtitlesFont fixes the indices 0, 1 and 2 that
            // ResizeFontControl reads from start_size_fonts.
            return new List<Font> { Font, TitlesFont, SubtitlesFont };
        }

        public bool IsMoved()
        {
            return is_moved;
        }

        public bool IsResized()
        {
            return is_resized;
        }

        public void MoveControl(Point newLocation, float minScaleFactor, float widthScaleFactor,
                                float heightScaleFactor)
        {
            // Only the width and height factors are passed on; minScaleFactor is not used here.
            Location = Utility.GetMoved(newLocation, widthScaleFactor, heightScaleFactor);
        }

        public void MoveControlCompensativeComplete()
        {
        }

        public void MoveControlCompensativeHorizontal()
        {
        }

        public void MoveControlCompensativeVertical()
        {
        }

        public void ResizeCompensativeComplete()
        {
        }

        public void ResizeCompensativeHorizontal()
        {
        }

        public void ResizeCompensativeVertical()
        {
        }

        public void ResizeControl(Size newSize)
        {
            try
            {
                // Layout is suspended so the size and location changes apply together, and the
                // finally block resumes it even if an assignment throws.
                SuspendLayout();

                Size oldSize = Size;
                Size = newSize;
                // Size is read back instead of using newSize, so the shift below uses the size the
                // control actually took, for example after MinimumSize or MaximumSize limits.
                Size newControlSize = Size;

                int diffWidth = newControlSize.Width - oldSize.Width;
                int diffHeight = newControlSize.Height - oldSize.Height;

                // With a right anchor the control grows leftward, keeping its right edge fixed.
                // For example, width 200 to 300 at X 500 moves X to 400, so the right edge stays
                // at 700.
                if ((Anchor & AnchorStyles.Right) == AnchorStyles.Right)
                {
                    Location = new Point(Location.X - diffWidth, Location.Y);
                }

                // The same rule applies vertically: a height that shrinks by 20 moves Y down by
                // 20, keeping the bottom edge in place.
                if ((Anchor & AnchorStyles.Bottom) == AnchorStyles.Bottom)
                {
                    Location = new Point(Location.X, Location.Y - diffHeight);
                }
            }
            finally
            {
                ResumeLayout(false);
                PerformLayout();

                // DoEvents processes pending window messages so the new layout is painted before
                // the method returns.
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Same steps as ResizeControl(Size), but the target comes from Utility.GetSized with the
        /// width and height factors; minScaleFactor is not used.
        /// </summary>
        public void ResizeControl(float minScaleFactor, float widthScaleFactor, float heightScaleFactor)
        {
            try
            {
                SuspendLayout();

                Size oldSize = Size;
                Size = Utility.GetSized(Size, widthScaleFactor, heightScaleFactor);
                Size newControlSize = Size;

                int diffWidth = newControlSize.Width - oldSize.Width;
                int diffHeight = newControlSize.Height - oldSize.Height;

                if ((Anchor & AnchorStyles.Right) == AnchorStyles.Right)
                {
                    Location = new Point(Location.X - diffWidth, Location.Y);
                }

                if ((Anchor & AnchorStyles.Bottom) == AnchorStyles.Bottom)
                {
                    Location = new Point(Location.X, Location.Y - diffHeight);
                }
            }
            finally
            {
                ResumeLayout(false);
                PerformLayout();

                Application.DoEvents();
            }
        }

        public void ResizeFontControl(float minScaleFactor)
        {
            // Base sizes are captured only on the first call, so every later call scales from the
            // original point sizes rather than compounding. With TitlesFont at 10.75pt, factors
            // 0.8 and then 1.0 give 8.6pt and then 10.75pt again.
            if (start_size_fonts.Count == 0)
            {
                List<Font> controlFonts = GetControlsFont();
                foreach (Font controlFont in controlFonts)
                {
                    start_size_fonts.Add(controlFont.SizeInPoints);
                }
            }

            Font = new Font(Font.FontFamily, start_size_fonts[0] * minScaleFactor, Font.Style);
            // Assigning through the TitlesFont and SubtitlesFont setters also copies each new font
            // onto every tab.
            TitlesFont = new Font(TitlesFont.FontFamily, start_size_fonts[1] * minScaleFactor, TitlesFont.Style);
            SubtitlesFont = new Font(SubtitlesFont.FontFamily, start_size_fonts[2] * minScaleFactor, SubtitlesFont.Style);
        }

        public void SetMoved(bool isMoved)
        {
            is_moved = isMoved;
        }

        public void SetResized(bool isResized)
        {
            is_resized = isResized;
        }

        #endregion ISizedControl Provisory Implementation

        #region IRestyleControl Implementation

        public void AddPersonalStyleImage(PersonalStyleImage personalStyleImage)
        {
            personal_style_images.Add(personalStyleImage);
        }

        public PersonalStyleImage GetPersonalStyleImagePath(string imageName)
        {
            // List.Find returns the first entry whose ImageName matches exactly, or null when none
            // does.
            return personal_style_images.Find(p => p.ImageName == imageName);
        }

        public void InsertPersonalStyleImageFromStyleFile(string attributeName, string attributeValue, string pathImages)
        {
            // Rooted values are kept as given, and relative ones are resolved against pathImages.
            string fullName = Path.IsPathRooted(attributeValue)
                                  ? attributeValue
                                  : Path.GetFullPath(Path.Combine(pathImages, attributeValue));
            // Only attributes with the styleimage_ prefix are stored, under the name after the
            // prefix. For example, styleimage_arrow with value img/arrow.png is stored as arrow
            // with the full path of img/arrow.png under pathImages. All other attributes are
            // ignored here.
            if (attributeName.StartsWith("styleimage_"))
            {
                AddPersonalStyleImage(new PersonalStyleImage(attributeName.Substring("styleimage_".Length), fullName));
            }
        }

        public void SetControlAttributes(List<ControlAttribute> controlAttributes)
        {
            control_attributes = controlAttributes;
        }

        public void SetPropertyLayout(string attributeName, string attributeValue, string pathImages)
        {
            // The image folder is remembered on every call, even when the attribute has nothing to
            // do with images.
            path_images = pathImages;

            // Attribute names are matched without regard to case. The casing values below must
            // match exactly, so toupper changes nothing, and an unknown name or value leaves the
            // control unchanged.
            switch (attributeName.ToLowerInvariant())
            {
                case "tab-backcolor":
                    {
                        // Each color goes through its property setter, which pushes it onto every
                        // existing tab.
                        TabBackColor = Utility.StringToColor(attributeValue);
                        break;
                    }
                case "tabselected-backcolor":
                    {
                        TabBackColorSelected = Utility.StringToColor(attributeValue);
                        break;
                    }

                case "tab-forecolor":
                    {
                        TabForeColor = Utility.StringToColor(attributeValue);
                        break;
                    }
                case "tabselected-forecolor":
                    {
                        TabForeColorSelected = Utility.StringToColor(attributeValue);
                        break;
                    }
                case "titles-case":
                    {
                        switch (attributeValue)
                        {
                            case "ToCamel":
                                {
                                    TitlesCase = CharacterCasingEx.ToCamel;
                                    break;
                                }
                            case "Normal":
                                {
                                    TitlesCase = CharacterCasingEx.Normal;
                                    break;
                                }
                            case "ToLower":
                                {
                                    TitlesCase = CharacterCasingEx.ToLower;
                                    break;
                                }
                            case "ToUpper":
                                {
                                    TitlesCase = CharacterCasingEx.ToUpper;
                                    break;
                                }
                        }
                        break;
                    }
                case "subtitles-case":
                    {
                        switch (attributeValue)
                        {
                            case "ToCamel":
                                {
                                    SubtitlesCase = CharacterCasingEx.ToCamel;
                                    break;
                                }
                            case "Normal":
                                {
                                    SubtitlesCase = CharacterCasingEx.Normal;
                                    break;
                                }
                            case "ToLower":
                                {
                                    SubtitlesCase = CharacterCasingEx.ToLower;
                                    break;
                                }
                            case "ToUpper":
                                {
                                    SubtitlesCase = CharacterCasingEx.ToUpper;
                                    break;
                                }
                        }
                        break;
                    }
                case "tab-images":
                    {
                        // The value may list several image paths separated by semicolons; they are
                        // resolved against pathImages and applied through the Images setter.
                        Images = GetTabImagesFromLayoutConf(attributeValue, pathImages);
                        break;
                    }
                case "titles-fontsize":
                    {
                        // Only the size changes. Family and style are taken from the current font,
                        // and the setter then copies the new font to each tab.
                        TitlesFont = new Font(TitlesFont.FontFamily, Utility.StringToFontSize(attributeValue),
                                              TitlesFont.Style);
                        break;
                    }
                case "titles-fontstyle":
                    {
                        // Only the style changes; family and size come from the current
                        // TitlesFont.
                        FontStyle newTitlesFontStyle = Utility.StringToFontStyle(attributeValue);
                        TitlesFont = new Font(TitlesFont.FontFamily, TitlesFont.Size, newTitlesFontStyle);
                        break;
                    }
                case "subtitles-fontsize":
                    {
                        // Same pattern for subtitles: only the size is replaced.
                        SubtitlesFont = new Font(SubtitlesFont.FontFamily, Utility.StringToFontSize(attributeValue),
                                                 SubtitlesFont.Style);
                        break;
                    }
                case "subtitles-fontstyle":
                    {
                        // Only the style of the subtitle font changes, keeping its family and
                        // size.
                        FontStyle newSubtitlesFontStyle = Utility.StringToFontStyle(attributeValue);
                        SubtitlesFont = new Font(SubtitlesFont.FontFamily, SubtitlesFont.Size, newSubtitlesFontStyle);
                        break;
                    }
            }
        }

        public void SetRestyleInformation(bool isAxone, string pathImages)
        {
            is_axone = isAxone;
            path_images = pathImages;
        }

        #endregion IRestyleControl Implementation

        #region ILocalizable Implementation

        /// <summary>
        /// Turns the tab-images attribute into full paths under pathImages. A null value throws
        /// inside the try, and that exception, like any other, yields an empty array.
        /// </summary>
        private static string[] GetTabImagesFromLayoutConf(string attributeValue, string pathImages)
        {
            try
            {
                // A blank or whitespace-only value gives an empty array, which OnImagesEdited
                // treats as an instruction to clear every tab image.
                if (string.IsNullOrEmpty(attributeValue.Trim()))
                {
                    return new string[0];
                }

                if (!attributeValue.Contains(";"))
                {
                    // A value without semicolons is one trimmed path.
                    return new[] { Path.GetFullPath(Path.Combine(pathImages, attributeValue.Trim())) };
                }

                // Each entry is trimmed before combining, so "a.png; b.png" gives two full paths
                // in that order.
                string[] images_path = attributeValue.Trim().Split(';');
                for (int i = 0; i < images_path.Length; i++)
                {
                    images_path[i] = Path.GetFullPath(Path.Combine(pathImages, images_path[i].Trim()));
                }
                return images_path;
            }
            catch (Exception)
            {
                return new string[0];
            }
        }

        public void SetLang(string lang)
        {
        }

        public void SetRtlStyle(bool isRtl)
        {
            // Maps the flag onto the standard RightToLeft property of the control.
            RightToLeft = isRtl ? RightToLeft.Yes : RightToLeft.No;
        }
        
        #endregion ILocalizable Implementation

        #region IMovableControl Implementation

        public void SetMovableElement(bool movableState)
        {
            movable_state = movableState;
        }

        public void SetMovableInformation(Form formContainer, bool isAxone, bool isEmbedded, bool isFullScreen)
        {
            form_container = formContainer;
            is_axone = isAxone;
            is_embedded = isEmbedded;
            is_full_screen = isFullScreen;
        }

        #endregion IMovableControl Implementation
        #region Public Methods

        public void SelectTab(int index)
        {
            // Any index at or past Count falls back to the first tab. A negative index matches no
            // tab, so every tab ends up unselected.
            if (index >= TabItems.Count)
            {
                index = 0;
            }
                        
            for (int i = 0; i < TabItems.Count; i++)
            {
                // Every tab's flag is rewritten, not just those of the old and new tabs, so at
                // most one tab is left selected.
                TabItems[i].IsSelected = i == index;
            }

            Focus();
        }
        #endregion Public Methods

        #region Events
        protected override void OnControlAdded(ControlEventArgs e)
        {
            // Only CustomTabItem children are tracked. Other child controls return before any of
            // this, including the base call.
            var tab = e.Control as CustomTabItem;
            if (tab == null)
            {
                return;
            }
            // The Contains check prevents a second entry when the add started from TabItems.Add,
            // whose ListChanged handler is what called Controls.Add.
            if (!TabItems.Contains(tab))
            {
                TabItems.Add(tab);
            }

            // Adding a tab changes Count, so every tab gets a new width, position and Index.
            RestyleTabs();
            // Click is hooked here and unhooked in OnControlRemoved, so only tabs currently in the
            // strip drive selection.
            tab.Click += TabItem_Click;

            base.OnControlAdded(e);
        }

        protected override void OnControlRemoved(ControlEventArgs e)
        {
            var tab = e.Control as CustomTabItem;
            if (tab == null)
            {
                return;
            }
            // Mirrors OnControlAdded: when the removal began from TabItems, the item is already
            // gone from the list and is not removed again.
            if (TabItems.Contains(tab))
            {
                TabItems.Remove(tab);
            }

            // The remaining tabs are widened to fill the strip again.
            RestyleTabs();
            tab.Click -= TabItem_Click;

            base.OnControlRemoved(e);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // Tab widths depend on Width, so every resize recomputes them.
            RestyleTabs();
        }

        private void OnImagesEdited()
        {
            // With no tabs the array is only stored.
            if (TabItems.Count <= 0)
            {
                return;
            }

            // An empty array clears every tab's image, while a non-empty array replaces only
            // matching positions.
            if (Images.Length == 0)
            {
                foreach (var tab in TabItems)
                {
                    tab.Image = null;
                }
            }

            for (int i = 0; i < Images.Length; i++)
            {
                // Paths past the tab count are ignored. A missing file leaves that tab's previous
                // image in place, and tabs past the end of the array keep theirs too.
                if (i < TabItems.Count && File.Exists(Images[i]))
                {
                    TabItems[i].Image = Image.FromFile(Images[i]);
                    TabItems[i].Invalidate();
                }
            }
        }

        private void OnSubtitleCaseEdited()
        {
            if (TabItems.Count <= 0)
            {
                return;
            }

            foreach (CustomTabItem customTabItem in TabItems)
            {
                // Each tab is invalidated after the change so the new casing is drawn.
                customTabItem.SubtitleCase = SubtitlesCase;
                customTabItem.Invalidate();
            }
        }

        private void OnSubtitlesEdited()
        {
            if (TabItems.Count <= 0)
            {
                return;
            }

            if (Subtitles.Length == 0)
            {
                foreach (var tab in TabItems)
                {
                    tab.Subtitle = "";
                }
            }

            for (int i = 0; i < Subtitles.Length; i++)
            {
                if (i < TabItems.Count)
                {
                    // Literal backslash-r-backslash-n and backslash-n sequences, as typed in a
                    // designer or style file, become real line breaks. The \r\n form is replaced
                    // first; otherwise its \n part would become a break and leave a stray
                    // backslash-r. So the text A\nB renders on two lines.
                    TabItems[i].Subtitle = Subtitles[i].Replace(@"\r\n", Environment.NewLine).Replace(@"\n", Environment.NewLine);
                    TabItems[i].Invalidate();
                }
            }
        }

        private void OnSubtitlesFontEdited()
        {
            foreach (CustomTabItem customTabItem in TabItems)
            {
                // The same Font instance goes to every tab. An empty list simply does nothing, so
                // no count check is needed.
                customTabItem.SubtitleFont = SubtitlesFont;
            }
        }

        private void OnTabBackColorEdited()
        {
            foreach (CustomTabItem customTabItem in TabItems)
            {
                // Only the unselected back color is set here; the selected one has its own
                // property and handler.
                customTabItem.BackColorNotSelected = TabBackColor;
            }
        }

        private void OnTabBackColorSelectedEdited()
        {
            foreach (CustomTabItem customTabItem in TabItems)
            {
                customTabItem.BackColorSelected = TabBackColorSelected;
            }
        }

        private void OnTabForeColorEdited()
        {
            foreach (CustomTabItem customTabItem in TabItems)
            {
                // ForeColorNotSelected also feeds the border color that RestyleTabs gives inner
                // tabs, so borders take the new value at the next RestyleTabs.
                customTabItem.ForeColorNotSelected = TabForeColor;
            }
        }

        private void OnTabSelectedForeColorEdited()
        {
            foreach (CustomTabItem customTabItem in TabItems)
            {
                customTabItem.ForeColorSelected = TabForeColorSelected;
                // Each tab is invalidated so the new selected color is drawn at once.
                customTabItem.Invalidate();
            }
        }

        private void OnTitleCaseEdited()
        {
            if (TabItems.Count <= 0)
            {
                return;
            }

            foreach (CustomTabItem customTabItem in TabItems)
            {
                customTabItem.TitleCase = TitlesCase;
                customTabItem.Invalidate();
            }
        }

        private void OnTitlesEdited()
        {
            if (TabItems.Count <= 0)
            {
                return;
            }

            if (Titles.Length == 0)
            {
                foreach (var tab in TabItems)
                {
                    tab.Text = "";
                }
            }

            for (int i = 0; i < Titles.Length; i++)
            {
                if (i < TabItems.Count)
                {
                    // Uses the same line-break conversion as OnSubtitlesEdited, written to each
                    // tab's Text.
                    TabItems[i].Text = Titles[i].Replace(@"\r\n", Environment.NewLine).Replace(@"\n", Environment.NewLine);
                    TabItems[i].Invalidate();
                }
            }
        }

        private void OnTitlesFontEdited()
        {
            foreach (CustomTabItem customTabItem in TabItems)
            {
                // The titles font goes to each tab's own Font property.
                customTabItem.Font = TitlesFont;
            }
        }

        /// <summary>
        /// Lays the tabs out left to right in list order, gives each its Index, selection flag and
        /// border, and invalidates each tab.
        /// </summary>
        private void RestyleTabs()
        {
            if (Count == 0)
            {
                return;
            }

            // Width / Count is integer division, so a width of 301 over 3 tabs gives 100 each.
            var tabSize = new Size(Convert.ToInt32(Width / Count), Height);

            SuspendLayout();

            for (int i = 0; i < Count; i++)
            {
                TabItems[i].Location = new Point(tabSize.Width * i, 0);
                TabItems[i].Size = tabSize;
                // Index is reassigned from list position on every pass, so tabs after a removed
                // one shift down by one. TabItem_Click uses this Index as the new SelectedIndex.
                TabItems[i].Index = i;
                // Selection is taken from SelectedIndex, so every relayout also resyncs the drawn
                // selection.
                TabItems[i].IsSelected = SelectedIndex == i;

                // The remainder goes to the last tab so the row fills the width exactly. With 301
                // and 3 tabs, the last tab gets 100 + 1 = 101.
                if (TabItems[i].Index == Count - 1 && (tabSize.Width * Count < Width))
                {
                    TabItems[i].Size = new Size(tabSize.Width + (Width - tabSize.Width * Count), Height);
                }
                // GroupCount and Index are both set before IsLast and IsOnly are read below.
                TabItems[i].GroupCount = Count;

                // The last or only tab gets no border. Each other tab gets a right border in its
                // unselected fore color, which draws a divider between neighbors.
                if (TabItems[i].IsLast || TabItems[i].IsOnly)
                {
                    TabItems[i].BorderStyle = BorderType.None;
                }
                else
                {
                    TabItems[i].BorderStyle = BorderType.Right;
                    TabItems[i].BorderColor = TabItems[i].ForeColorNotSelected;
                }

                TabItems[i].Invalidate();
            }

            // ResumeLayout(false) defers layout, and the PerformLayout calls then run it
            // explicitly.
            ResumeLayout(false);
            PerformLayout();
            PerformLayout();
        }

        private void TabItem_Click(object sender, EventArgs e)
        {
            var tabItem = sender as CustomTabItem;
            if (tabItem == null)
            {
                return;
            }

            // Clicking the already selected tab skips the request and the change events and only
            // raises TabClicked.
            if (!tabItem.IsSelected)
            {
                var ce = new CancelEventArgs();
                // Handlers can set Cancel to veto the change, and a veto also suppresses
                // TabClicked.
                RaiseSelectedIndexChangedRequired(ce);
                if (ce.Cancel)
                {
                    return;
                }

                // Setting the property records PreviousSelectedIndex and updates the tabs before
                // SelectedIndexChanged listeners run.
                SelectedIndex = tabItem.Index;
                RaiseSelectedIndexChanged(tabItem.Index);
            }

            RaiseTabClicked(tabItem.Index);
        }

        private void TabItemsOnListChanged(object sender, ListChangedEventArgs e)
        {
            // The sender is tab_items, wired in the constructor.
            var tabItems = sender as BindingList<CustomTabItem>;
            if (tabItems == null)
            {
                return;
            }

            switch (e.ListChangedType)
            {
                case ListChangedType.ItemAdded:
                    {
                        // The bounds check guards against a NewIndex past the end of the list, and
                        // a missing item stops handling.
                        var item = tabItems.Count > e.NewIndex ? tabItems[e.NewIndex] : null;
                        if (item == null)
                        {
                            return;
                        }

                        // An item that already has a CustomTab parent came from Controls.Add
                        // through OnControlAdded, so it is not added again. Otherwise Controls.Add
                        // places it, and OnControlAdded then lays out the tabs and hooks its
                        // click.
                        if (item.Parent as CustomTab == null)
                        {
                            Controls.Add(item);
                        }
                        break;
                    }
                case ListChangedType.ItemDeleted:
                    {
                        // After a deletion the list has already shrunk, so the removed item is the
                        // tab child that is no longer in the list.
                        CustomTabItem item = null;
                        foreach (Control control in Controls)
                        {
                            var tab = control as CustomTabItem;
                            if (tab != null && !tabItems.Contains(tab))
                            {
                                item = tab;
                                break;
                            }
                        }

                        if (item != null)
                        {
                            Controls.Remove(item);
                        }

                        // Removing the selected first item sets -1 here. SelectTab then leaves every
                        // tab unselected, because -1 is not greater than or equal to Count.
                        if (e.NewIndex <= SelectedIndex)
                        {
                            // Removing a tab at or before the selection moves SelectedIndex down
                            // by one. With tab 2 selected, removing tab 0 gives 1, so the same tab
                            // stays selected; removing tab 2 itself selects tab 1.
                            SelectedIndex = SelectedIndex - 1;
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Raised before a click changes the selection; setting Cancel keeps the current tab.
        /// </summary>
        public event EventHandler<CancelEventArgs> SelectedIndexChangedRequired;

        private void RaiseSelectedIndexChangedRequired(CancelEventArgs e)
        {
            // Copying the delegate to a local first means a handler detached between the null
            // check and the call cannot cause a NullReferenceException.
            EventHandler<CancelEventArgs> handler = SelectedIndexChangedRequired;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Raised with the new index after a click has updated SelectedIndex. Assigning
        /// SelectedIndex directly does not raise it.
        /// </summary>
        public event EventHandler<SelectedIndexEventArgs> SelectedIndexChanged;

        private void RaiseSelectedIndexChanged(int selectedIndex)
        {
            EventHandler<SelectedIndexEventArgs> handler = SelectedIndexChanged;
            if (handler != null) handler(this, new SelectedIndexEventArgs(selectedIndex));
        }

        /// <summary>
        /// Raised after every click that is not vetoed, including clicks on the already selected
        /// tab.
        /// </summary>
        public event TabClickEventHandler TabClicked;

        private void RaiseTabClicked(int tabIndex)
        {
            TabClickEventHandler handler = TabClicked;
            if (handler != null) handler(this, tabIndex);
        }

        #endregion Events

        /// <summary>
        /// Defines tab order: each tab's position in this list becomes its Index and horizontal
        /// place.
        /// </summary>
        private readonly BindingList<CustomTabItem> tab_items;
        private List<ControlAttribute> control_attributes = new List<ControlAttribute>();

        private readonly List<PersonalStyleImage> personal_style_images = new List<PersonalStyleImage>();
        /// <summary>
        /// Base point sizes for Font, TitlesFont and SubtitlesFont in that order; the list stays
        /// empty until ResizeFontControl first runs.
        /// </summary>
        private readonly List<float> start_size_fonts = new List<float>();
        
        private string[] images;
        /// <summary>
        /// Starts at 0, so the first tab is drawn selected once tabs exist.
        /// </summary>
        private int selected_index;

        private string[] subtitles;
        private Font subtitles_font = DEFAULT_SUBTITLE_FONT;
        private Color tab_backcolor = DEFAULT_TAB_BACKCOLOR;
        private Color tab_backcolor_selected = DEFAULT_TAB_SELECTED_BACKCOLOR;
        private Color tab_forecolor = DEFAULT_TAB_FORECOLOR;
        private Color tab_forecolor_selected = DEFAULT_TAB_SELECTED_FORECOLOR;

        private string[] titles;
        private CharacterCasingEx subtitles_case;
        private CharacterCasingEx titles_case = CharacterCasingEx.ToUpper;
        private Font titles_font = DEFAULT_TITLE_FONT;

        //State
        private bool is_moved;
        private bool is_resized;
        private bool is_axone;
        private string path_images = string.Empty;

        //Movable
        private Form form_container;
        private bool is_embedded;
        private bool is_full_screen;
        private bool movable_state;

        public CustomTab()
        {
            // UserPaint, AllPaintingInWmPaint and OptimizedDoubleBuffer together double-buffer
            // painting, and ResizeRedraw repaints the whole control on each resize.
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);

            // The fields have no initializers, so these ?? expressions always create a fresh list
            // and empty arrays. Because the arrays start empty rather than null, the Length checks
            // in the edit handlers work from the start.
            tab_items = tab_items ?? new BindingList<CustomTabItem>();
            titles = titles ?? new List<string>().ToArray();
            subtitles = subtitles ?? new List<string>().ToArray();
            images = images ?? new List<string>().ToArray();

            // This subscription links TabItems to Controls; without it, tabs added only to the
            // list would never become child controls.
            tab_items.ListChanged += TabItemsOnListChanged;
        }
    }
}
