using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace mivarex
{
	/// <summary>
	/// Data grid whose columns are added by type (AddColumn), with widths given as a share of the
	/// grid and a minimum. A click on a row raises RowSelected, a double click RowDoubleClick and a
	/// click on a clickable image cell ImageButtonCellClick; an edit by the user sets IsEdited.
	/// It rescales with the window and takes its cell colours from a style file.
	/// </summary>
	public class TgrDataGridView : DataGridView, ISizedControl, IRestyleControl, ILocalizable, INotifyPropertyChanged
	{
		private bool is_moved;
		private bool is_resized;
		private bool is_axone;
		private bool is_edited;
		private readonly List<float> start_size_fonts = new List<float>();
		private readonly List<PersonalStyleImage> personal_style_images = new List<PersonalStyleImage>();
		private readonly List<string> clickable_columns = new List<string>();
		private List<ControlAttribute> control_attributes = new List<ControlAttribute>();
		private string path_images = string.Empty;

		public TgrDataGridView()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
			// The header colours below apply only without the visual styles of the system.
			EnableHeadersVisualStyles = false;
			Selectable = true;
			CellImgPadding = new Padding(0);
		}

		#region Properties

		/// <summary>
		/// False keeps every row and cell unselected.
		/// </summary>
		[Browsable(true)]
		[Category("[Custom]")]
		[DefaultValue(true)]
		public bool Selectable { get; set; }

		/// <summary>
		/// Set when the user changes a cell; a change raises PropertyChanged("IsEdited").
		/// </summary>
		[Browsable(true)]
		[Category("[Custom]")]
		public bool IsEdited
		{
			get { return is_edited; }
			set
			{
				if (is_edited == value)
				{
					return;
				}

				is_edited = value;
				RaisePropertyChanged("IsEdited");
			}
		}

		[Browsable(true)]
		[Category("[Custom]")]
		public string KeyColumnName { get; set; }

		[Browsable(true)]
		[Category("[Custom]")]
		public bool RefreshImageColumns { get; set; }

		[Browsable(true)]
		[Category("[Custom]")]
		public Size Size_800x600 { get; set; }

		[Browsable(true)]
		[Category("[Custom]")]
		public Size Size_600x800 { get; set; }

		[Browsable(true)]
		[Category("[Custom]")]
		public Color CellBackColor
		{
			get { return DefaultCellStyle.BackColor; }
			set { DefaultCellStyle.BackColor = value; }
		}

		[Browsable(true)]
		[Category("[Custom]")]
		public Color CellForeColor
		{
			get { return DefaultCellStyle.ForeColor; }
			set { DefaultCellStyle.ForeColor = value; }
		}

		[Browsable(true)]
		[Category("[Custom]")]
		public Color CellAlternateBackColor
		{
			get { return AlternatingRowsDefaultCellStyle.BackColor; }
			set { AlternatingRowsDefaultCellStyle.BackColor = value; }
		}

		[Browsable(true)]
		[Category("[Custom]")]
		public Color CellAlternateForeColor
		{
			get { return AlternatingRowsDefaultCellStyle.ForeColor; }
			set { AlternatingRowsDefaultCellStyle.ForeColor = value; }
		}

		[Browsable(true)]
		[Category("[Custom]")]
		public Color ColumnHeaderBackColor
		{
			get { return ColumnHeadersDefaultCellStyle.BackColor; }
			set { ColumnHeadersDefaultCellStyle.BackColor = value; }
		}

		[Browsable(true)]
		[Category("[Custom]")]
		public Color ColumnHeaderForeColor
		{
			get { return ColumnHeadersDefaultCellStyle.ForeColor; }
			set { ColumnHeadersDefaultCellStyle.ForeColor = value; }
		}

		[Browsable(true)]
		[Category("[Custom]")]
		public Padding CellPadding
		{
			get { return DefaultCellStyle.Padding; }
			set { DefaultCellStyle.Padding = value; }
		}

		/// <summary>
		/// Padding of the cells of the image columns added afterwards.
		/// </summary>
		[Browsable(true)]
		[Category("[Custom]")]
		public Padding CellImgPadding { get; set; }

		#endregion

		#region Columns

		public void ClearColumns()
		{
			Columns.Clear();
			clickable_columns.Clear();
		}

		/// <summary>
		/// Adds a column of the given type bound to dataProperty. It takes widthRatio of the grid
		/// width and never less than minWidth; a clickable image column raises
		/// ImageButtonCellClick; a choice column offers the given choices.
		/// </summary>
		public void AddColumn(string name, string dataProperty, string header, TgrDataGridViewColumnType type, bool sortable, float widthRatio, int minWidth,
			bool wrapText = false, bool headerVisible = true, bool visible = true, Image image = null, bool clickable = true, params string[] choices)
		{
			DataGridViewColumn column;
			switch (type)
			{
				case TgrDataGridViewColumnType.ImageColumn:
					column = new DataGridViewImageColumn { Image = image, ImageLayout = DataGridViewImageCellLayout.Zoom };
					column.DefaultCellStyle.Padding = CellImgPadding;
					// Rows without an image show none rather than the missing-image mark.
					column.DefaultCellStyle.NullValue = null;
					break;
				case TgrDataGridViewColumnType.CheckBoxColumn:
					column = new DataGridViewCheckBoxColumn();
					break;
				case TgrDataGridViewColumnType.TextAndImageColumn:
					column = new DataGridViewTextAndImageColumn { Image = image };
					break;
				case TgrDataGridViewColumnType.ComboBoxColumn:
					DataGridViewComboBoxColumn combo = new DataGridViewComboBoxColumn();
					combo.Items.AddRange(choices ?? new string[0]);
					column = combo;
					break;
				case TgrDataGridViewColumnType.CalendarColumn:
					column = new DataGridViewTextBoxColumn();
					column.DefaultCellStyle.Format = "d";
					break;
				default:
					column = new DataGridViewTextBoxColumn();
					break;
			}

			column.Name = name;
			column.DataPropertyName = dataProperty;
			column.HeaderText = header;
			column.SortMode = sortable ? DataGridViewColumnSortMode.Automatic : DataGridViewColumnSortMode.NotSortable;
			column.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			column.FillWeight = Math.Max(widthRatio * 100F, 1F);
			column.MinimumWidth = Math.Max(minWidth, 2);
			column.Visible = visible;
			if (wrapText)
			{
				column.DefaultCellStyle.WrapMode = DataGridViewTriState.True;
			}

			ColumnHeadersVisible = headerVisible;
			if (clickable && type == TgrDataGridViewColumnType.ImageColumn)
			{
				clickable_columns.Add(name);
			}

			Columns.Add(column);
		}

		#endregion

		#region Events

		public event EventHandler<TgrDataGridViewCellEventArgs> RowDoubleClick;

		public event EventHandler<TgrDataGridViewCellEventArgs> ImageButtonCellClick;

		public event EventHandler<TgrDataGridViewRowSelectedEventArgs> RowSelected;

		public event PropertyChangedEventHandler PropertyChanged;

		private void RaisePropertyChanged(string propertyName)
		{
			PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
		}

		private TgrDataGridViewCellEventArgs CellArgs(DataGridViewCellEventArgs e)
		{
			return new TgrDataGridViewCellEventArgs(e.ColumnIndex, e.RowIndex, e.ColumnIndex >= 0 ? Columns[e.ColumnIndex].Name : string.Empty);
		}

		protected override void OnCellClick(DataGridViewCellEventArgs e)
		{
			base.OnCellClick(e);
			// Header clicks (row -1) select nothing.
			if (e.RowIndex < 0)
			{
				return;
			}

			if (Selectable)
			{
				EventHandler<TgrDataGridViewRowSelectedEventArgs> selected = RowSelected;
				if (selected != null) selected(this, new TgrDataGridViewRowSelectedEventArgs(e.RowIndex));
			}

			if (e.ColumnIndex >= 0 && clickable_columns.Contains(Columns[e.ColumnIndex].Name))
			{
				EventHandler<TgrDataGridViewCellEventArgs> handler = ImageButtonCellClick;
				if (handler != null) handler(this, CellArgs(e));
			}
		}

		protected override void OnCellDoubleClick(DataGridViewCellEventArgs e)
		{
			base.OnCellDoubleClick(e);
			EventHandler<TgrDataGridViewCellEventArgs> handler = RowDoubleClick;
			if (e.RowIndex >= 0 && handler != null) handler(this, CellArgs(e));
		}

		protected override void OnCellValueChanged(DataGridViewCellEventArgs e)
		{
			base.OnCellValueChanged(e);
			// Only an edit of a cell counts, not the binding of new rows.
			if (e.RowIndex >= 0 && IsCurrentCellInEditMode)
			{
				IsEdited = true;
			}
		}

		protected override void OnSelectionChanged(EventArgs e)
		{
			if (!Selectable && SelectedCells.Count > 0)
			{
				ClearSelection();
			}

			base.OnSelectionChanged(e);
		}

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

		public void ResizeFontControl(float minScaleFactor)
		{
			// The first font size seen is the base of every later scale.
			if (start_size_fonts.Count == 0)
			{
				start_size_fonts.Add(Font.SizeInPoints);
			}

			Font = new Font(Font.FontFamily, start_size_fonts[0] * minScaleFactor, Font.Style);
		}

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
			return new List<Control>();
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

		public void SetPropertyLayout(string attributeName, string attributeValue, string pathImages)
		{
			switch (attributeName)
			{
				case "backcolor":
					CellBackColor = Utility.StringToColor(attributeValue);
					break;
				case "forecolor":
					CellForeColor = Utility.StringToColor(attributeValue);
					break;
				case "backcolor-selected":
					DefaultCellStyle.SelectionBackColor = Utility.StringToColor(attributeValue);
					break;
				case "forecolor-selected":
					DefaultCellStyle.SelectionForeColor = Utility.StringToColor(attributeValue);
					break;
			}
		}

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
	}
}
