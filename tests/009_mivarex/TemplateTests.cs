using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using mivarex;
using Xunit;

namespace Tests.Mivarex
{
    public class TemplateTests
    {
        private sealed class MainForm : FormParentTemplate
        {
            public void PressClose() { btnClose.PerformClick(); }
        }

        [Fact]
        public void CloseButtonClosesTheMainFormUnlessAHandlerCancels()
        {
            using (var form = new MainForm())
            {
                form.Show();
                bool cancel = true;
                form.CloseButtonClick += (s, e) => e.Cancel = cancel;

                form.PressClose();
                Assert.True(form.Visible);

                cancel = false;
                form.PressClose();
                Assert.False(form.Visible);
            }
        }

        [Fact]
        public void VehicleGridIsEditedOnlyByTheUser()
        {
            using (var grid = new VehicleDataGrid())
            {
                var changes = new List<string>();
                grid.PropertyChanged += (s, e) => changes.Add(e.PropertyName);

                grid.PlateValue = "AB123CD";
                grid.RegistrationDateValue = new DateTime(2015, 2, 16);
                Assert.False(grid.IsEdited);

                // The plate box, as the user types in it.
                TextBox plate = grid.Controls[0].Controls.OfType<TextBox>().First(b => b.Text == "AB123CD");
                plate.Text = "AB123CE";

                Assert.True(grid.IsEdited);
                Assert.Equal(new[] { "IsEdited" }, changes);
                Assert.Equal("AB123CE", grid.PlateValue);
            }
        }

        [Fact]
        public void ComboBoxDrawsItsItemsItself()
        {
            using (var form = new Form())
            {
                var combo = new TgrComboBox();
                form.Controls.Add(combo);
                combo.Items.Add(new ComboPair(1, "Diesel", "D"));
                combo.Items.Add(new ComboPair(2, "Petrol", "P"));
                int drawn = 0;
                combo.DrawItem += (s, e) => drawn++;
                form.Show();

                combo.DroppedDown = true;
                for (int i = 0; i < 10 && drawn == 0; i++)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(20);
                }
                combo.DroppedDown = false;

                Assert.True(drawn > 0);
            }
        }
    }
}
