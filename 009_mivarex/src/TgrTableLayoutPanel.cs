/*
 * A double-buffered TableLayoutPanel that takes part in the program's scaling, restyling and
 * dragging schemes, with many interface members left empty. Resizing sets a new panel size and
 * multiplies only Absolute column widths by one shared factor. Dragging needs
 * SetMovableInformation first, since OnMouseMove does nothing while form_container is null. A
 * left-button drag either hands the move to Windows as a title-bar drag or, when the keyboard
 * reports Open and that drag is not allowed, runs its own message loop that moves the container
 * form vertically.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using WindowMessagingHandler;

namespace mivarex
{
	public class TgrTableLayoutPanel : TableLayoutPanel, ISizedControl, IRestyleControl, ILocalizable, IMovableControl
	{
		#region Local fields definition
		/// <summary>
		/// Right-button-down message number, used as a second way to end the vertical drag loop.
		/// </summary>
		private const int WM_RBUTTONDOWN = 0x0204;

		private bool is_moved;
		private bool is_resized;
		private bool is_axone;
		private Form form_container;
		private bool is_embedded;
		private bool is_full_screen;
		private bool movable_state;
		private readonly List<PersonalStyleImage> personal_style_images = new List<PersonalStyleImage>();
		private List<ControlAttribute> control_attributes = new List<ControlAttribute>();
		private string path_images = string.Empty;
		#endregion Local fields definition

		#region Constructor
		public TgrTableLayoutPanel()
		{
			// Double-buffered user painting reduces flicker while the panel is resized or moved.
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
		}
		#endregion Constructor

		#region ISizedControl interface
		public List<float> StartSizeFonts
		{
		    // A new empty list is built on each read, so this panel keeps no starting font sizes.
		    get { return new List<float>(); }
		}

		public void ResizeControl(Size newSize)
		{
			// The old size must be read before Size is assigned below, or both factors would
			// compare newSize with itself.
			Size previousSize = Size;
			float widthScaleFactor = Utility.GetWidthFactor(newSize, previousSize);
			float heightScaleFactor = Utility.GetHeightFactor(newSize, previousSize);
			float minScaleFactor = Utility.GetMinFactor(widthScaleFactor, heightScaleFactor);

			Size = newSize;
			// Resize ColumnStyles.
			int columnStylesCount = ColumnStyles.Count;
			for (int i = 0; i < columnStylesCount; i++)
			{
				if (ColumnStyles[i].SizeType == SizeType.Absolute)
				{
					// Example: a 100 px Absolute column with factor 1.5 becomes 150 px; Percent
					// and AutoSize columns and all rows are left to the layout engine.
					ColumnStyles[i].Width = ColumnStyles[i].Width * minScaleFactor;
				}
			}
		}

		/// <summary>
		/// Same column rule, but the caller supplies factors already computed, typically shared
		/// across many controls.
		/// </summary>
		public void ResizeControl(float minScaleFactor, float widthScaleFactor, float heightScaleFactor)
		{
			// género el tamaño nuevo.
			Size = Utility.GetSized(Size, widthScaleFactor, heightScaleFactor);
			// Resize ColumnStyles.
			int columnStylesCount = ColumnStyles.Count;
			for (int i = 0; i < columnStylesCount; i++)
			{
				if (ColumnStyles[i].SizeType == SizeType.Absolute)
				{
					ColumnStyles[i].Width = ColumnStyles[i].Width * minScaleFactor;
				}
			}
		}

		public void FixCompensativeControl()
		{
		}

		public void ResizeCompensativeHorizontal()
		{
		}

		public void ResizeCompensativeVertical()
		{
		}

		public void ResizeCompensativeComplete()
		{
		}

		public void MoveControlCompensativeHorizontal()
		{
		}

		public void MoveControlCompensativeVertical()
		{
		}

		public void MoveControlCompensativeComplete()
		{
		}

		public void ResizeFontControl(float minScaleFactor)
		{
		}

		public List<Font> GetControlsFont()
		{
			// Only the panel's own font is returned, not the fonts of its children.
			var listFonts = new List<Font> { Font };
			return listFonts;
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

		#endregion ISizedControl interface

		#region IMovableControl interface
		public bool IsMoved()
		{
			return is_moved;
		}

		public void SetMoved(bool isMoved)
		{
			is_moved = isMoved;
		}

		public void MoveControl(Point newLocation, float minScaleFactor, float widthScaleFactor, float heightScaleFactor)
		{
			// Genero la location nueva.
			Location = Utility.GetMoved(newLocation, widthScaleFactor, heightScaleFactor);
		}
		#endregion IMovableControl interface

		#region Restyling interface
		public void SetMovableInformation(Form formContainer, bool isAxone, bool isEmbedded, bool isFullScreen)
		{
			form_container = formContainer;
			is_axone = isAxone;
			is_embedded = isEmbedded;
			is_full_screen = isFullScreen;
		}

		public void SetMovableElement(bool movableState)
		{
			movable_state = movableState;
		}
		public void SetPropertyLayout(string attributeName, string attributeValue, string pathImages)
		{
		}

		public void SetControlAttributes(List<ControlAttribute> controlAttributes)
		{
			control_attributes = controlAttributes;
		}

		public void InsertPersonalStyleImageFromStyleFile(string attributeName, string attributeValue, string pathImages)
		{
			// The full path is built before the prefix test. Example: "styleimage_close" with
			// "x.png" and pathImages "C:\img" stores name "close" with path "C:\img\x.png"; rooted
			// values are kept as given.
			string fullPathImage = (Path.IsPathRooted(attributeValue) ? attributeValue : Path.GetFullPath(Path.Combine(pathImages, attributeValue)));
			if (attributeName.StartsWith("styleimage_"))
			{
				AddPersonalStyleImage(new PersonalStyleImage(attributeName.Substring("styleimage_".Length), fullPathImage));
			}
		}

		public void AddPersonalStyleImage(PersonalStyleImage personalStyleImage)
		{
			// Duplicate names are not rejected.
			personal_style_images.Add(personalStyleImage);
		}

		public PersonalStyleImage GetPersonalStyleImagePath(string imageName)
		{
			// List.Find returns the earliest match, or null when no name matches.
			return personal_style_images.Find(p => p.ImageName == imageName);
		}

		public void SetRestyleInformation(bool isAxone, string pathImages)
		{
			is_axone = isAxone;
			path_images = pathImages;
		}

		public void SetRtlStyle(bool isRtl)
		{
			RightToLeft = isRtl ? RightToLeft.Yes : RightToLeft.No;
		}

		public void SetLang(string lang)
		{
		}
		#endregion Restyling interface

		#region Form events
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);

			// Clicks is 0 on a move with the left button held, so this fires on dragging, not on
			// the click itself.
			if ((e.Button == MouseButtons.Left) && (e.Clicks == 0) && form_container != null)
			{
				if (Win32.AX4_KeyboardIsVisible(is_axone) == Win32.AX4KeyboardStatus.Open)
				{
					if (movable_state && !(is_full_screen) && !(is_embedded)) // está permitido mover el teclado.
					{
						Win32.ReleaseCapture();
						// WM_NCLBUTTONDOWN with HT_CAPTION makes Windows treat the drag as a
						// title-bar drag, so the system moves the container form; capture is
						// released first so that message takes effect.
						Win32.SendMessage(form_container.Handle, Win32.WM_NCLBUTTONDOWN, Win32.HT_CAPTION, 0);
					}
					else
					{
						// Avoid form moving and call dispatch message in order to move the keyboard through the axone
						// in the whole screen.
						
						// set capture to the window which should receive the mouse events
                        Win32.SetCapture(form_container.Handle);

						// Get the size of the axone keyboard size.
						Size keyboardSize = Axone4Keyboard.GetSize();
						// This loop takes over message handling until the drag ends, so the call
						// does not return while the button is held.
						bool keepScrolling = true;
						while (keepScrolling)
						{
							Message msg;
						    // Messages other than mouse moves and the ending ones are dispatched
						    // below, so other windows keep working during the drag.
						    Win32.GetMessage(out msg, IntPtr.Zero, 0, 0);
							switch (msg.Msg)
							{
								case Win32.WM_MOUSEMOVE:
									// The high word of LParam is the cursor's Y in the capturing
									// form's client coordinates.
									int parameterY = Win32.HiWord((int)msg.LParam);
									int computedMove = parameterY + form_container.Location.Y - PointToScreen(e.Location).Y;
									int newPositionY = form_container.Location.Y + computedMove;
									int minPositionY = keyboardSize.Height * -1;
									// Y is kept between minus the keyboard height and 0. Example:
									// height 300, new Y -350 gives -300; new Y 20 gives 0.
									if (newPositionY < minPositionY)
									{
										form_container.Location = new Point(form_container.Location.X, minPositionY);
									}
									else if (newPositionY > 0)
									{
										form_container.Location = new Point(form_container.Location.X, 0);
									}
									else
									{
										form_container.Location = new Point(form_container.Location.X, newPositionY);
									}
									break;
								case Win32.WM_LBUTTONUP:
								// Releasing the left button or pressing the right one ends the
								// loop, after which capture is released.
								case WM_RBUTTONDOWN:
									keepScrolling = false;
									break;
								default:
									Win32.DispatchMessage(ref msg);
									break;
							}
						}
						Win32.ReleaseCapture();
					}
				}
				else
				{
					// When the keyboard is not Open there is no vertical loop; only the title-bar
					// drag can happen.
					if (movable_state && !(is_full_screen) && !(is_embedded)) // está permitido mover el teclado.
					{
						Win32.ReleaseCapture();
						Win32.SendMessage(form_container.Handle, Win32.WM_NCLBUTTONDOWN, Win32.HT_CAPTION, 0);
					}
				}
			}
		}

		#endregion Form events
	}
}
