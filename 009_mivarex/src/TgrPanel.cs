using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace mivarex
{
	/// <summary>
	/// Panel that rescales with the window, hands its child controls to the Resizer and draws the
	/// sides of its border that BorderStyle names.
	/// </summary>
	public class TgrPanel : Panel, ISizedControl, IRestyleControl, ILocalizable
	{
		private bool is_moved;
		private bool is_resized;
		private bool is_axone;
		private BorderType border_style = BorderType.None;
		private Color border_color = Color.White;
		private readonly List<float> start_size_fonts = new List<float>();
		private readonly List<PersonalStyleImage> personal_style_images = new List<PersonalStyleImage>();
		private List<ControlAttribute> control_attributes = new List<ControlAttribute>();
		private string path_images = string.Empty;

		public TgrPanel()
		{
			SetStyle(ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
			ChildControlsResizable = true;
		}

		#region Properties

		[Browsable(true)]
		[Category("[Custom]")]
		public Color BorderColor
		{
			get { return border_color; }
			set
			{
				border_color = value;
				Invalidate();
			}
		}

		[Browsable(true)]
		[Category("[Custom]")]
		public new BorderType BorderStyle
		{
			get { return border_style; }
			set
			{
				border_style = value;
				Invalidate();
			}
		}

		/// <summary>
		/// When false the Resizer leaves the child controls as they are.
		/// </summary>
		[Browsable(true)]
		[Category("[Custom]")]
		[DefaultValue(true)]
		public bool ChildControlsResizable { get; set; }

		[Browsable(true)]
		[Category("[Custom]")]
		public DimensionType DimensionType { get; set; }

		[Browsable(true)]
		[Category("[Custom]")]
		public LocationType LocationType { get; set; }

		#endregion

		#region ISizedControl

		public List<float> StartSizeFonts
		{
			get { return start_size_fonts; }
		}

		public void ResizeControl(Size newSize)
		{
			Size = newSize;
		}

		public void ResizeControl(float minScaleFactor, float widthScaleFactor, float heightScaleFactor)
		{
			Size = Utility.GetSized(Size, widthScaleFactor, heightScaleFactor);
		}

		public void FixCompensativeControl() {}

		public void ResizeCompensativeHorizontal() {}

		public void ResizeCompensativeVertical() {}

		public void ResizeCompensativeComplete() {}

		public void ResizeFontControl(float minScaleFactor) {}

		public List<Font> GetControlsFont()
		{
			return new List<Font> { Font };
		}

		public bool IsResized()
		{
			return is_resized;
		}

		public void SetResized(bool isResized)
		{
			is_resized = isResized;
		}

		public List<Control> GetControls()
		{
			return Utility.GetListControls(Controls);
		}

		public void MoveControlCompensativeHorizontal() {}

		public void MoveControlCompensativeVertical() {}

		public void MoveControlCompensativeComplete() {}

		public void MoveControl(Point newLocation, float minScaleFactor, float widthScaleFactor, float heightScaleFactor)
		{
			Location = Utility.GetMoved(newLocation, widthScaleFactor, heightScaleFactor);
		}

		public bool IsMoved()
		{
			return is_moved;
		}

		public void SetMoved(bool isMoved)
		{
			is_moved = isMoved;
		}

		#endregion

		#region IRestyleControl

		public void SetPropertyLayout(string attributeName, string attributeValue, string pathImages) {}

		public void SetControlAttributes(List<ControlAttribute> controlAttributes)
		{
			control_attributes = controlAttributes;
		}

		public void InsertPersonalStyleImageFromStyleFile(string attributeName, string attributeValue, string pathImages)
		{
			if (attributeName.StartsWith(PersonalStyleImage.PersonalStyleImageTag))
			{
				string fullPathImage = Path.IsPathRooted(attributeValue) ? attributeValue : Path.GetFullPath(Path.Combine(pathImages, attributeValue));
				AddPersonalStyleImage(new PersonalStyleImage(attributeName.Substring(PersonalStyleImage.PersonalStyleImageTag.Length), fullPathImage));
			}
		}

		public void AddPersonalStyleImage(PersonalStyleImage personalStyleImage)
		{
			personal_style_images.Add(personalStyleImage);
		}

		public PersonalStyleImage GetPersonalStyleImagePath(string imageName)
		{
			return personal_style_images.Find(p => p.ImageName == imageName);
		}

		public void SetRestyleInformation(bool isAxone, string pathImages)
		{
			is_axone = isAxone;
			path_images = pathImages;
		}

		#endregion

		#region ILocalizable

		public void SetRtlStyle(bool isRtl)
		{
			RightToLeft = isRtl ? RightToLeft.Yes : RightToLeft.No;
		}

		public void SetLang(string lang) {}

		#endregion

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Utility.DrawBorder(e.Graphics, ClientRectangle, BorderStyle, BorderColor);
		}
	}
}
