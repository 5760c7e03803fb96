/*
 * Extends the standard list view so that the same outside code that rescales, restyles and
 * localizes controls can drive it. Size and location come from Utility helpers using the given
 * scale factors. The font is always scaled from the size captured on the first call. Restyling
 * sets the background and foreground colors directly, and keeps the image folder, the attribute
 * list and a list of named style images for later lookup.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace mivarex
{
	public sealed class TgrListView : ListView, ISizedControl, IRestyleControl, ILocalizable
	{
		private bool isMoved;
		private bool isResized;
		private bool isAxone;

		/// <summary>
		/// Records the size before the first resize of either overload; later resizes leave it
		/// unchanged.
		/// </summary>
		private Size startSize = Size.Empty;
		/// <summary>
		/// Filled on the first ResizeFontControl call so that every later scale works from the
		/// original point size.
		/// </summary>
		private List<float> startSizeFonts = new List<float>();
		private readonly List<PersonalStyleImage> personalStyleImages = new List<PersonalStyleImage>();

		// Attributi relativi agli stili aggiuntivi e alla stilizzazione per proprietà
		private List<ControlAttribute> controlAttributes = new List<ControlAttribute>();
		/// <summary>
		/// Overwritten by each SetPropertyLayout and SetRestyleInformation call, so the most recent
		/// folder wins.
		/// </summary>
		private string pathImages = string.Empty;
		#region Constructor
		public TgrListView()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
		}

		#endregion

		#region Proprietà

		public List<float> StartSizeFonts
		{
			get
			{
				return startSizeFonts;
			}
		}

		#endregion

		#region InterfaceHandler

		#region ISizedControl
		public void FixCompensativeControl()
		{
		}

		public List<Control> GetControls()
		{
			// Child controls of the list view are collected through Utility.GetListControls.
			return Utility.GetListControls(Controls);
		}

		public List<Font> GetControlsFont()
		{
			return new List<Font>
			{
				Font
			};
		}

		public bool IsMoved()
		{
			return isMoved;
		}

		public bool IsResized()
		{
			return isResized;
		}

		public void MoveControl(Point newLocation, float minScaleFactor, float widthScaleFactor, float heightScaleFactor)
		{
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
			Size oldSize = Size;
			float widthScaleFactor = Utility.GetWidthFactor(Size, oldSize);
			float heightScaleFactor = Utility.GetHeightFactor(Size, oldSize);
			float minScaleFactor = Utility.GetMinFactor(widthScaleFactor, heightScaleFactor);

			// Captured before newSize is applied, so startSize holds the size from before any
			// resizing.
			if (startSize == Size.Empty)
			{
				startSize = Size;
			}

			Size = newSize;
		}

		public void ResizeControl(float minScaleFactor, float widthScaleFactor, float heightScaleFactor)
		{
			if (startSize == Size.Empty)
			{
				startSize = Size;
			}

			Size = Utility.GetSized(Size, widthScaleFactor, heightScaleFactor);
		}

		public void ResizeFontControl(float minScaleFactor)
		{
			// Example: a starting size of 9pt with a factor of 1.5 gives 13.5pt, and a later
			// factor of 1.0 gives 9pt again.
			if (startSizeFonts.Count == 0)
			{
				var controlsFont = GetControlsFont();

				foreach (Font font in controlsFont)
				{
					startSizeFonts.Add(font.SizeInPoints);
				}
			}

			Font = new Font(Font.FontFamily, startSizeFonts[0] * minScaleFactor, Font.Style);
		}

		public void SetMoved(bool isMoved)
		{
			this.isMoved = isMoved;
		}

		public void SetResized(bool isResized)
		{
			this.isResized = isResized;
		}
		#endregion

		#region IRestyleControl
		public void AddPersonalStyleImage(PersonalStyleImage personalStyleImage)
		{
			personalStyleImages.Add(personalStyleImage);
		}

		public PersonalStyleImage GetPersonalStyleImagePath(string imageName)
		{
			// Returns the first image with that name, or null when none exists.
			return personalStyleImages.Find(p => p.ImageName == imageName);
		}

		public void InsertPersonalStyleImageFromStyleFile(string attributeName, string attributeValue, string pathImages)
		{
			if (attributeName.StartsWith("styleimage_"))
			{
				// Path.Combine returns attributeValue unchanged when it is rooted, so absolute
				// paths work here too. Only names with the case-sensitive "styleimage_" prefix are
				// stored.
				AddPersonalStyleImage(new PersonalStyleImage(attributeName.Substring("styleimage_".Length), Path.GetFullPath(Path.Combine(pathImages, attributeValue))));
			}
		}

		public void SetControlAttributes(List<ControlAttribute> controlAttributes)
		{
			// Stores the caller's list itself, so later changes to that list are visible here.
			this.controlAttributes = controlAttributes;
		}

		public void SetPropertyLayout(string attributeName, string attributeValue, string pathImages)
		{
			this.pathImages = pathImages;

			// Matching is exact and case-sensitive: only lower-case "backcolor" and "forecolor"
			// take effect, and the colors apply at once.
			switch (attributeName)
			{
				case "backcolor":
					BackColor = Utility.StringToColor(attributeValue);
					break;
				case "forecolor":
					ForeColor = Utility.StringToColor(attributeValue);
					break;
			}
		}

		public void SetRestyleInformation(bool isAxone, string pathImages)
		{
			// Both values are only stored here.
			this.isAxone = isAxone;
			this.pathImages = pathImages;
		}
		#endregion

		#region ILocalizable

		public void SetLang(string lang)
		{
		}

		public void SetRtlStyle(bool isRtl)
		{
			RightToLeft = isRtl ? RightToLeft.Yes : RightToLeft.No;
		}
		#endregion
		#endregion
	}
}
