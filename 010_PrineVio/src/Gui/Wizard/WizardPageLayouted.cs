/*
 * Lays out a wizard page as a top-down flow panel plus an image whose side depends on the UI
 * culture, and exposes that image through ImgPage.
 */
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace Gui.Wizard
{
	public class WizardPageLayouted : WizardPage	
	{
        public FlowLayoutPanel _flowPanel;

		#region Constructor

		public WizardPageLayouted()
		{
            _flowPanel = new FlowLayoutPanel();

			_flowPanel.RightToLeft = RightToLeft.Inherit;
			_flowPanel.Location = new Point(6, 155);
			_flowPanel.Size = new Size(751, 268);
			_flowPanel.BackColor = Color.Transparent;
            _flowPanel.FlowDirection = FlowDirection.TopDown;
			
			//categoryImage
			_categoryImage.Size = new Size(140, 133);
            // Arabic, Persian and Hebrew UI cultures put the image at x=0; every other culture
            // puts it at x=623, so its 140-wide box ends at 763.
            if (Thread.CurrentThread.CurrentUICulture.Name == "ar-AE" || Thread.CurrentThread.CurrentUICulture.Name == "fa-IR" || Thread.CurrentThread.CurrentUICulture.Name == "he-IL")
                _categoryImage.Location = new Point(0, 297);  
			else
                _categoryImage.Location = new Point(623, 297); 
			_categoryImage.BackgroundImageLayout = ImageLayout.Stretch;

            //Aggiungo controlli alla pagina
            this.Controls.Add(_flowPanel);
            this.Controls.Add(_categoryImage);
            // Both placements overlap the panel (x 6–757, y 155–423), so bringing the image to
            // front keeps it drawn above the panel.
            _categoryImage.BringToFront();
		}
		#endregion
		#region Properties
		[System.ComponentModel.Category("Wizard")]
		public Image ImgPage
		{
			get
			{
				return _categoryImage.Image;
			}
			set
			{
				_categoryImage.Image = value;
			}
		}

		#endregion

	}
}
