using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using mivarex;
using Xunit;

namespace Tests.Mivarex
{
    public class DataGridViewTests
    {
        public sealed class Row
        {
            public string Plate { get; set; }
            public DateTime Date { get; set; }
            public string Status { get; set; }
            public Image Open { get; set; }
        }

        /// <summary>
        /// Presses and releases the left button over a cell, as a click on the screen does.
        /// </summary>
        private sealed class Grid : TgrDataGridView
        {
            public void ClickCell(int column, int row)
            {
                Rectangle cell = GetCellDisplayRectangle(column, row, false);
                var args = new MouseEventArgs(MouseButtons.Left, 1, cell.X + cell.Width / 2, cell.Y + cell.Height / 2, 0);
                OnMouseDown(args);
                OnMouseUp(args);
            }
        }

        [Fact]
        public void GridShowsTheColumnsOfTheTypesAskedAndRaisesRowSelectedOnAClick()
        {
            using (var form = new Form { ClientSize = new Size(790, 300) })
            {
                var grid = new Grid { Dock = DockStyle.Fill, AutoGenerateColumns = false };
                form.Controls.Add(grid);
                grid.AddColumn("PlateColumn", "Plate", "PLATE", TgrDataGridViewColumnType.kTextBoxColumn, true, 0.5f, 100);
                grid.AddColumn("DateColumn", "Date", "DATE", TgrDataGridViewColumnType.DateTime, true, 0.2f, 90, false, true, true, null, true);
                grid.AddColumn("StatusColumn", "Status", "STATUS", TgrDataGridViewColumnType.Choice, false, 0.2f, 80, false, true, true, null, true, "OPEN", "CLOSED");
                grid.AddColumn("OpenImageColumn", "Open", "", TgrDataGridViewColumnType.ImageButton, false, 0.1f, 40);
                form.Show();
                grid.DataSource = new List<Row>
                {
                    new Row { Plate = "AB123CD", Date = new DateTime(2020, 1, 2), Status = "OPEN" },
                    new Row { Plate = "EF456GH", Date = new DateTime(2021, 3, 4), Status = "CLOSED" },
                };
                Application.DoEvents();

                Assert.IsType<DataGridViewTextBoxColumn>(grid.Columns["PlateColumn"]);
                Assert.Equal("d", grid.Columns["DateColumn"].DefaultCellStyle.Format);
                Assert.Equal(new object[] { "OPEN", "CLOSED" }, ((DataGridViewComboBoxColumn)grid.Columns["StatusColumn"]).Items.Cast<object>().ToArray());
                Assert.IsType<DataGridViewImageColumn>(grid.Columns["OpenImageColumn"]);
                Assert.Equal("EF456GH", grid[0, 1].Value);

                var selected = new List<int>();
                var imageClicks = new List<string>();
                grid.RowSelected += (s, e) => selected.Add(e.SelectedRowIndex);
                grid.ImageButtonCellClick += (s, e) => imageClicks.Add(e.ColumnName + e.RowIndex);

                grid.ClickCell(0, 1);
                grid.ClickCell(3, 0);

                Assert.Equal(new[] { 1, 0 }, selected);
                Assert.Equal(new[] { "OpenImageColumn0" }, imageClicks);
            }
        }
    }
}
