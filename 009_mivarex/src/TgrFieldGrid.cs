using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace mivarex
{
	/// <summary>
	/// Panel of captioned input fields in two columns (caption, value), under section headers. A
	/// change the user types sets IsEdited, which raises PropertyChanged("IsEdited"); ReadOnly locks
	/// every field.
	/// </summary>
	public abstract class TgrFieldGrid : TgrPanel, INotifyPropertyChanged
	{
		private readonly TableLayoutPanel table = new TableLayoutPanel();
		private bool is_edited;
		private bool read_only;
		private bool setting_value;

		protected TgrFieldGrid()
		{
			table.Dock = DockStyle.Fill;
			table.AutoScroll = true;
			table.ColumnCount = 2;
			table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 35F));
			table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 65F));
			table.Name = "tblFields";
			Controls.Add(table);
		}

		public event PropertyChangedEventHandler PropertyChanged;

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
				PropertyChangedEventHandler handler = PropertyChanged;
				if (handler != null) handler(this, new PropertyChangedEventArgs("IsEdited"));
			}
		}

		[Browsable(true)]
		[Category("[Custom]")]
		public bool ReadOnly
		{
			get { return read_only; }
			set
			{
				read_only = value;
				foreach (Control control in table.Controls)
				{
					if (control is TextBox)
						((TextBox)control).ReadOnly = value;
					else if (control is DateTimePicker)
						control.Enabled = !value;
				}
			}
		}

		/// <summary>
		/// A section title over both columns.
		/// </summary>
		protected Label AddHeader(string text)
		{
			Label header = new Label { Text = text, AutoSize = true, Font = new Font(Font, FontStyle.Bold), Margin = new Padding(3, 8, 3, 3) };
			table.Controls.Add(header, 0, table.RowCount);
			table.SetColumnSpan(header, 2);
			table.RowCount++;
			return header;
		}

		/// <summary>
		/// A text field with its caption.
		/// </summary>
		protected TextBox AddField(string caption, out Label captionLabel, bool multiline = false)
		{
			TextBox box = new TextBox { Dock = DockStyle.Fill, Multiline = multiline, ReadOnly = read_only };
			if (multiline)
			{
				box.Height = box.Height * 3;
			}

			box.TextChanged += (sender, e) => MarkEdited();
			captionLabel = AddRow(caption, box);
			return box;
		}

		/// <summary>
		/// A date field with its caption.
		/// </summary>
		protected DateTimePicker AddDateField(string caption, out Label captionLabel)
		{
			DateTimePicker picker = new DateTimePicker { Dock = DockStyle.Fill, Format = DateTimePickerFormat.Short, Enabled = !read_only };
			picker.ValueChanged += (sender, e) => MarkEdited();
			captionLabel = AddRow(caption, picker);
			return picker;
		}

		/// <summary>
		/// Sets a field from code; only a change the user makes marks the grid edited.
		/// </summary>
		protected void SetValue(Action set)
		{
			setting_value = true;
			try
			{
				set();
			}
			finally
			{
				setting_value = false;
			}
		}

		private void MarkEdited()
		{
			if (!setting_value)
			{
				IsEdited = true;
			}
		}

		private Label AddRow(string caption, Control field)
		{
			Label captionLabel = new Label { Text = caption, AutoSize = true, Anchor = AnchorStyles.Left };
			table.Controls.Add(captionLabel, 0, table.RowCount);
			table.Controls.Add(field, 1, table.RowCount);
			table.RowCount++;
			return captionLabel;
		}
	}
}
