/*
 * Builds a dialog with a title header, an image column on the left, a body panel and a footer
 * holding two buttons. Each constructor creates the controls and then calls SetDefaultAppearance,
 * which clears the icon and draws the ImagePath file into the image panel. The constructor that
 * takes arguments sets its texts after that call. Clicking OK, clicking Cancel or pressing Escape
 * each pass DialogResult.OK or DialogResult.Cancel to DoClose.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Windows.Forms;

namespace mivarex
{
    /// <summary>
    /// A simple dialog
    /// </summary>
    public class FormDialogTemplate : TgrFormDialogTemplate
    {
        #region Visual Controls
        /// <summary>
        /// Cancel button
        /// </summary>
        protected TgrButton btnCancel;

        /// <summary>
        /// Ok button
        /// </summary>
        protected TgrButton btnOk;

        /// <summary>
        /// Title label
        /// </summary>
        protected TgrLabel lblTitle;

        /// <summary>
        /// Body panel
        /// </summary>
        protected TgrPanel pnlBody;

        /// <summary>
        /// Footer panel
        /// </summary>
        protected TgrPanel pnlFooter;

        /// <summary>
        /// Header panel
        /// </summary>
        protected TgrPanel pnlHeader;

        /// <summary>
        /// panel image
        /// </summary>
        protected TgrPanel pnlImage;

        /// <summary>
        /// panelk image container
        /// </summary>
        protected TgrPanel pnlImageContainer;
        #endregion

        /// <summary>
        /// Dispose checks this for null before disposing it.
        /// </summary>
        private IContainer components;

        /// <summary>
        /// Create FormDialogTemplate
        /// </summary>
        public FormDialogTemplate()
        {
            InitializeComponent();

            // ImagePath is still null here, so SetImage returns without drawing anything.
            SetDefaultAppearance();

            KeyPress += FormDialogTemplate_KeyPress;
            btnOk.Click += btnOk_Click;
            btnCancel.Click += btnCancel_Click;
        }

        /// <summary>
        /// Create FormDialogTemplate
        /// </summary>
        /// <param name="resizer">resizer object</param>
        /// <param name="title">title text</param>
        /// <param name="button1Text">button 1 text</param>
        /// <param name="button2Text">button 2 text</param>
        /// <param name="imagePath">image path</param>
        public FormDialogTemplate( Resizer resizer, string title, string button1Text, string button2Text, string imagePath )
        {
            InitializeComponent();

            // Assigned before SetDefaultAppearance so that sizing during setup uses this resizer,
            // and the image is drawn at the panel size that setup gives.
            Resizer = resizer;
            ImagePath = imagePath;

            SetDefaultAppearance();

            // These replace the designer texts "Title", "Ok" and "Cancel".
            Title = title;
            Button1Text = button1Text;
            Button2Text = button2Text;

            KeyPress += FormDialogTemplate_KeyPress;
            btnOk.Click += btnOk_Click;
            btnCancel.Click += btnCancel_Click;
        }

        /// <summary>
        /// Get or Set text of button 1 (shown on the right)
        /// </summary>
        [DefaultValue( "" )]
        [Browsable( true )]
        public string Button1Text
        {
            // Reads and writes btnOk's text directly, with no separate field, so designer text and
            // runtime text are the same value.
            get
            {
                return btnOk.Text;
            }
            set
            {
                btnOk.Text = value;
            }
        }

        /// <summary>
        /// Get or Set text of button 2 (shown on the left)
        /// </summary>
        [Browsable( true )]
        [DefaultValue( "" )]
        public string Button2Text
        {
            get
            {
                return btnCancel.Text;
            }
            set
            {
                btnCancel.Text = value;
            }
        }

        /// <summary>
        /// Get or Set Image Path
        /// </summary>
        [DefaultValue( "" )]
        [Browsable( true )]
        public string ImagePath { get; set; }

        /// <summary>
        /// Get or Set Image Title
        /// </summary>
        [DefaultValue( "" )]
        [Browsable( true )]
        public string Title
        {
            get
            {
                return lblTitle.Text;
            }

            set
            {
                lblTitle.Text = value;
            }
        }

        /// <summary>
        /// Set DefaultAppearance
        /// </summary>
        protected sealed override void SetDefaultAppearance()
        {
            base.SetDefaultAppearance();

            // The icon is cleared after the base appearance is applied.
            Icon = null;

            SetImage();
        }

        private void btnCancel_Click( object sender, EventArgs e )
        {
            DoClose( DialogResult.Cancel );
        }

        private void btnOk_Click( object sender, EventArgs e )
        {
            DoClose( DialogResult.OK );
        }

        private void FormDialogTemplate_KeyPress( object sender, KeyPressEventArgs e )
        {
            // Character 27 is the Escape key, which closes the dialog the same way as Cancel.
            if ( e.KeyChar == (char)27 )
            {
                DoClose( DialogResult.Cancel );
            }
        }

        private void SetImage()
        {
            // A null or empty path, or a file that does not exist, leaves the panel with no image.
            if ( string.IsNullOrEmpty( ImagePath ) || !File.Exists( ImagePath ) )
            {
                return;
            }

            // The bitmap is already drawn at the panel's size, so the designer's Stretch layout
            // would only scale it a second time.
            pnlImage.BackgroundImageLayout = ImageLayout.None;
            // The bitmap takes the panel's size at this moment, for example 64x64 from the
            // designer. A later resize does not redraw it.
            var img = new Bitmap( pnlImage.Width, pnlImage.Height );

            try
            {
                var g = Graphics.FromImage( img );

                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.DrawImage( Image.FromFile( ImagePath ), 0, 0, pnlImage.Width, pnlImage.Height );
            }
            finally
            {
                // This runs even if loading or drawing throws, so the panel gets a blank or partly
                // drawn bitmap and the exception still propagates.
                pnlImage.BackgroundImage = img;
                pnlImage.Refresh();
            }
        }

        #region Dispose
        protected override void Dispose( bool disposing )
        {
            if ( disposing && ( components != null ) )
            {
                components.Dispose();
            }

            base.Dispose( disposing );
        }
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// The sizes fit together. Header 35 + body 131 + footer 40 = 206 client height. Image
        /// container width 76 = padding 6 + image 64 + padding 6. Body width is 386 − 76 = 310.
        /// Docked controls are laid out in reverse order of adding, so the header and footer take
        /// their edges first, then the image column, and the body fills what is left.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlHeader = new TgrPanel();
            this.lblTitle = new TgrLabel();
            this.pnlFooter = new TgrPanel();
            this.btnOk = new TgrButton();
            this.btnCancel = new TgrButton();
            this.pnlBody = new TgrPanel();
            this.pnlImage = new TgrPanel();
            this.pnlImageContainer = new TgrPanel();
            this.pnlHeader.SuspendLayout();
            this.pnlFooter.SuspendLayout();
            this.pnlImageContainer.SuspendLayout();
            this.SuspendLayout();

            // 
            // pnlHeader
            // 
            this.pnlHeader.BorderColor = System.Drawing.Color.White;
            this.pnlHeader.BorderStyle = BorderType.None;
            this.pnlHeader.ChildControlsResizable = true;
            this.pnlHeader.Controls.Add( this.lblTitle );
            this.pnlHeader.DimensionType = DimensionType.Proportional;
            this.pnlHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlHeader.Location = new System.Drawing.Point( 0, 0 );
            this.pnlHeader.LocationType = LocationType.Proportional;
            this.pnlHeader.Name = "pnlHeader";
            this.pnlHeader.Size = new System.Drawing.Size( 386, 35 );
            this.pnlHeader.TabIndex = 0;

            // 
            // lblTitle
            // 
            this.lblTitle.AutoEllipsis = true;
            this.lblTitle.BackColor = System.Drawing.Color.FromArgb( ( (int)( ( (byte)( 51 ) ) ) ), ( (int)( ( (byte)( 51 ) ) ) ), ( (int)( ( (byte)( 51 ) ) ) ) );
            this.lblTitle.BorderStyle = BorderType.None;
            this.lblTitle.CharacterCasing = CharacterCasingEx.Normal;
            this.lblTitle.DimensionType = DimensionType.Proportional;
            this.lblTitle.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblTitle.Font = new Font( "Verdana", 14F, FontStyle.Bold );
            this.lblTitle.ForeColor = Color.White;
            this.lblTitle.Location = new Point( 0, 0 );
            this.lblTitle.LocationType = LocationType.Proportional;
            this.lblTitle.Margin = new Padding( 3, 0, 3, 0 );
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Padding = new Padding( 5 );
            this.lblTitle.Size = new Size( 386, 35 );
            this.lblTitle.TabIndex = 0;
            this.lblTitle.Text = "Title";

            // 
            // pnlFooter
            // 
            this.pnlFooter.BackColor = System.Drawing.Color.FromArgb( ( (int)( ( (byte)( 51 ) ) ) ), ( (int)( ( (byte)( 51 ) ) ) ), ( (int)( ( (byte)( 51 ) ) ) ) );
            this.pnlFooter.BorderColor = System.Drawing.Color.White;
            this.pnlFooter.BorderStyle = BorderType.None;
            this.pnlFooter.ChildControlsResizable = true;
            this.pnlFooter.Controls.Add( this.btnOk );
            this.pnlFooter.Controls.Add( this.btnCancel );
            this.pnlFooter.DimensionType = DimensionType.Proportional;
            this.pnlFooter.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlFooter.Location = new System.Drawing.Point( 0, 166 );
            this.pnlFooter.LocationType = LocationType.Proportional;
            this.pnlFooter.Name = "pnlFooter";
            this.pnlFooter.Size = new System.Drawing.Size( 386, 40 );
            this.pnlFooter.TabIndex = 0;

            // 
            // btnOk
            // 
            this.btnOk.AutoEllipsis = true;
            this.btnOk.BackColor = System.Drawing.Color.FromArgb( ( (int)( ( (byte)( 51 ) ) ) ), ( (int)( ( (byte)( 51 ) ) ) ), ( (int)( ( (byte)( 51 ) ) ) ) );
            this.btnOk.BackColorDefault = System.Drawing.Color.FromArgb( ( (int)( ( (byte)( 51 ) ) ) ), ( (int)( ( (byte)( 51 ) ) ) ), ( (int)( ( (byte)( 51 ) ) ) ) );
            this.btnOk.BackColorSelected = System.Drawing.Color.FromArgb( ( (int)( ( (byte)( 250 ) ) ) ), ( (int)( ( (byte)( 198 ) ) ) ), ( (int)( ( (byte)( 28 ) ) ) ) );
            this.btnOk.BorderColor = System.Drawing.Color.White;
            this.btnOk.BorderStyle = BorderType.Left;
            this.btnOk.CharacterCasing = CharacterCasingEx.ToCamel;
            this.btnOk.ConcatDirection = ConcatDirection.Vertical;
            this.btnOk.ConcatLabel = "";
            this.btnOk.ConcatNum = 0;
            this.btnOk.ConcatOrder = 0;
            this.btnOk.Cursor = Cursors.Hand;
            this.btnOk.Dock = System.Windows.Forms.DockStyle.Right;
            this.btnOk.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.btnOk.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb( ( (int)( ( (byte)( 250 ) ) ) ), ( (int)( ( (byte)( 198 ) ) ) ), ( (int)( ( (byte)( 28 ) ) ) ) );
            this.btnOk.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb( ( (int)( ( (byte)( 250 ) ) ) ), ( (int)( ( (byte)( 198 ) ) ) ), ( (int)( ( (byte)( 28 ) ) ) ) );
            this.btnOk.FlatStyle = FlatStyle.Flat;
            this.btnOk.Font = new Font( "Verdana", 9F, FontStyle.Bold, GraphicsUnit.Point, ( (byte)( 0 ) ) );
            this.btnOk.ForceTextToCenter = false;
            this.btnOk.ForeColor = System.Drawing.Color.White;
            this.btnOk.ForeColorDefault = System.Drawing.Color.FromArgb( ( (int)( ( (byte)( 255 ) ) ) ), ( (int)( ( (byte)( 255 ) ) ) ), ( (int)( ( (byte)( 255 ) ) ) ) );
            this.btnOk.ForeColorSelected = System.Drawing.Color.FromArgb( ( (int)( ( (byte)( 51 ) ) ) ), ( (int)( ( (byte)( 51 ) ) ) ), ( (int)( ( (byte)( 51 ) ) ) ) );
            this.btnOk.ImageAlign = ContentAlignment.TopLeft;
            this.btnOk.ImageMargin = 4;
            this.btnOk.ImageOver_A = "";
            this.btnOk.ImageSrc_A = "";
            this.btnOk.ImageSrc_D = "";
            this.btnOk.KeepForecolor = false;
            this.btnOk.Location = new Point( 86, 0 );
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size( 150, 40 );
            this.btnOk.TabIndex = 0;
            this.btnOk.Text = "Ok";
            this.btnOk.TextAlign = ContentAlignment.MiddleLeft;
            this.btnOk.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btnOk.UseVisualStyleBackColor = false;
            this.btnOk.VerticalAlignment = StringAlignment.Center;

            // 
            // btnCancel
            // 
            this.btnCancel.AutoEllipsis = true;
            this.btnCancel.BackColor = System.Drawing.Color.FromArgb( ( (int)( ( (byte)( 51 ) ) ) ), ( (int)( ( (byte)( 51 ) ) ) ), ( (int)( ( (byte)( 51 ) ) ) ) );
            this.btnCancel.BackColorDefault = System.Drawing.Color.FromArgb( ( (int)( ( (byte)( 51 ) ) ) ), ( (int)( ( (byte)( 51 ) ) ) ), ( (int)( ( (byte)( 51 ) ) ) ) );
            this.btnCancel.BackColorSelected = System.Drawing.Color.FromArgb( ( (int)( ( (byte)( 250 ) ) ) ), ( (int)( ( (byte)( 198 ) ) ) ), ( (int)( ( (byte)( 28 ) ) ) ) );
            this.btnCancel.BorderColor = System.Drawing.Color.White;
            this.btnCancel.BorderStyle = BorderType.Left;
            this.btnCancel.CharacterCasing = CharacterCasingEx.ToCamel;
            this.btnCancel.ConcatDirection = ConcatDirection.Vertical;
            this.btnCancel.ConcatLabel = "";
            this.btnCancel.ConcatNum = 0;
            this.btnCancel.ConcatOrder = 0;
            this.btnCancel.Cursor = Cursors.Hand;
            this.btnCancel.Dock = System.Windows.Forms.DockStyle.Right;
            this.btnCancel.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.btnCancel.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb( ( (int)( ( (byte)( 250 ) ) ) ), ( (int)( ( (byte)( 198 ) ) ) ), ( (int)( ( (byte)( 28 ) ) ) ) );
            this.btnCancel.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb( ( (int)( ( (byte)( 250 ) ) ) ), ( (int)( ( (byte)( 198 ) ) ) ), ( (int)( ( (byte)( 28 ) ) ) ) );
            this.btnCancel.FlatStyle = FlatStyle.Flat;
            this.btnCancel.Font = new Font( "Verdana", 9F, FontStyle.Bold, GraphicsUnit.Point, ( (byte)( 0 ) ) );
            this.btnCancel.ForceTextToCenter = false;
            this.btnCancel.ForeColor = System.Drawing.Color.White;
            this.btnCancel.ForeColorDefault = System.Drawing.Color.FromArgb( ( (int)( ( (byte)( 255 ) ) ) ), ( (int)( ( (byte)( 255 ) ) ) ), ( (int)( ( (byte)( 255 ) ) ) ) );
            this.btnCancel.ForeColorSelected = System.Drawing.Color.FromArgb( ( (int)( ( (byte)( 51 ) ) ) ), ( (int)( ( (byte)( 51 ) ) ) ), ( (int)( ( (byte)( 51 ) ) ) ) );
            this.btnCancel.ImageAlign = ContentAlignment.TopLeft;
            this.btnCancel.ImageMargin = 4;
            this.btnCancel.ImageOver_A = "";
            this.btnCancel.ImageSrc_A = "";
            this.btnCancel.ImageSrc_D = "";
            this.btnCancel.KeepForecolor = false;
            this.btnCancel.Location = new Point( 236, 0 );
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size( 150, 40 );
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.TextAlign = ContentAlignment.MiddleLeft;
            this.btnCancel.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.VerticalAlignment = StringAlignment.Center;

            // 
            // pnlBody
            // 
            this.pnlBody.BorderColor = System.Drawing.Color.White;
            this.pnlBody.BorderStyle = BorderType.None;
            this.pnlBody.ChildControlsResizable = true;
            this.pnlBody.DimensionType = DimensionType.Proportional;
            this.pnlBody.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlBody.Location = new Point( 76, 35 );
            this.pnlBody.LocationType = LocationType.Proportional;
            this.pnlBody.Name = "pnlBody";
            this.pnlBody.Size = new Size( 310, 131 );
            this.pnlBody.TabIndex = 2;

            // 
            // pnlImage
            // 
            this.pnlImage.BackgroundImageLayout = ImageLayout.Stretch;
            this.pnlImage.BorderColor = Color.White;
            this.pnlImage.BorderStyle = BorderType.None;
            this.pnlImage.ChildControlsResizable = true;
            this.pnlImage.DimensionType = DimensionType.Proportional;
            this.pnlImage.Dock = DockStyle.Top;
            this.pnlImage.Location = new Point( 6, 5 );
            this.pnlImage.LocationType = LocationType.Proportional;
            this.pnlImage.Name = "pnlImage";
            this.pnlImage.Size = new Size( 64, 64 );
            this.pnlImage.TabIndex = 0;

            // 
            // pnlImageContainer
            // 
            this.pnlImageContainer.BorderColor = System.Drawing.Color.White;
            this.pnlImageContainer.BorderStyle = BorderType.None;
            this.pnlImageContainer.ChildControlsResizable = true;
            this.pnlImageContainer.Controls.Add( this.pnlImage );
            this.pnlImageContainer.DimensionType = DimensionType.Proportional;
            this.pnlImageContainer.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnlImageContainer.Location = new System.Drawing.Point( 0, 35 );
            this.pnlImageContainer.LocationType = LocationType.Proportional;
            this.pnlImageContainer.Name = "pnlImageContainer";
            this.pnlImageContainer.Padding = new Padding( 6, 5, 6, 0 );
            this.pnlImageContainer.Size = new Size( 76, 131 );
            this.pnlImageContainer.TabIndex = 0;

            // 
            // FormDialogTemplate
            // 
            this.ClientSize = new Size( 386, 206 );
            this.Controls.Add( this.pnlBody );
            this.Controls.Add( this.pnlImageContainer );
            this.Controls.Add( this.pnlFooter );
            this.Controls.Add( this.pnlHeader );
            this.Name = "FormDialogTemplate";

            this.pnlHeader.ResumeLayout( false );
            this.pnlFooter.ResumeLayout( false );
            this.pnlImageContainer.ResumeLayout( false );

            this.ResumeLayout( false );
        }
        #endregion
    }
}
