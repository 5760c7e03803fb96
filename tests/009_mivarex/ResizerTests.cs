using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using mivarex;
using Xunit;

namespace Tests.Mivarex
{
    /// <summary>
    /// The Resizer as 003 builds it: the 10-argument constructor over a style XML and a layout XML
    /// in a temporary folder (the layout file serves the four orientations).
    /// </summary>
    public sealed class ResizerTests : IDisposable
    {
        private readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "mivarex_" + Guid.NewGuid().ToString("N"))).FullName;

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        private Resizer NewResizer(string style, string layout)
        {
            string styleFile = Path.Combine(dir, "style.xml");
            string layoutFile = Path.Combine(dir, "layout.xml");
            File.WriteAllText(styleFile, style);
            File.WriteAllText(layoutFile, layout);
            return new Resizer(styleFile, 800, 600, layoutFile, layoutFile, layoutFile, layoutFile, dir, false, "en-GB");
        }

        private sealed class MessageForm : FormMessageTemplate
        {
            public MessageForm(Resizer resizer, string message = "Message") : base(resizer, "Title", message, "OK", "") { }
            public TgrButton Ok { get { return btnOk; } }
            public TgrLabel MessageLabel { get { return lblMessage; } }
        }

        private sealed class DialogForm : FormDialogTemplate
        {
            public DialogForm(Resizer resizer, string image) : base(resizer, "Title", "OK", "Cancel", image) { }
            public Image Picture { get { return pnlImage.BackgroundImage; } }
        }

        [Fact]
        public void MessageFormTakesTheStyleAndLayoutOfControlsNestedInPanels()
        {
            Resizer resizer = NewResizer(
                "<Style><Controls><TgrButton fontsize=\"12.5\"/></Controls>" +
                "<FormMessageTemplate><lblMessage font=\"255;0;0\" color=\"0;0;255\"/></FormMessageTemplate></Style>",
                "<Layout><TgrFormDialog><btnOk dimension=\"120;*\"/></TgrFormDialog></Layout>");

            using (var form = new MessageForm(resizer))
            {
                form.Show();
                Application.DoEvents();

                // lblMessage sits in pnlContainer in pnlBody, btnOk in pnlFooter.
                Assert.Equal(Color.FromArgb(255, 0, 0).ToArgb(), form.MessageLabel.ForeColor.ToArgb());
                Assert.Equal(Color.FromArgb(0, 0, 255).ToArgb(), form.MessageLabel.BackColor.ToArgb());
                Assert.Equal(12.5f, form.Ok.Font.SizeInPoints, 2);
                Assert.Equal(120, form.Ok.Width);
            }
        }

        [Fact]
        public void APlainControlPlacedByTheLayoutKeepsItsPlace()
        {
            Resizer resizer = NewResizer("<Style/>", "<Layout><Plain><lblNote location=\"40;30\"/></Plain></Layout>");
            using (var form = new Form { Name = "Plain" })
            {
                var label = new Label { Name = "lblNote", Location = new Point(5, 5) };
                form.Controls.Add(label);

                resizer.ResizeAllComponents(form);

                Assert.Equal(new Point(40, 30), label.Location);
            }
        }

        [Fact]
        public void MessageFormGrowsToFitALongMessage()
        {
            Resizer resizer = NewResizer("<Style/>", "<Layout/>");
            using (var shortForm = new MessageForm(resizer))
            using (var longForm = new MessageForm(resizer, string.Join(" ", System.Linq.Enumerable.Repeat("A long message that wraps.", 40))))
            {
                Assert.True(longForm.Height > shortForm.Height);
            }
        }

        [Fact]
        public void DialogShowsTheImageItIsGiven()
        {
            string image = Path.Combine(dir, "image.png");
            using (var bitmap = new Bitmap(8, 8))
            {
                bitmap.Save(image, System.Drawing.Imaging.ImageFormat.Png);
            }

            using (var form = new DialogForm(NewResizer("<Style/>", "<Layout/>"), image))
            {
                Assert.NotNull(form.Picture);
            }
        }

        [Fact]
        public void HorizontalButtonGroupWrapsToTheNextRow()
        {
            using (var form = new Form())
            {
                var panel = new TgrPanel { Size = new Size(250, 80) };
                form.Controls.Add(panel);
                for (int i = 0; i < 3; i++)
                {
                    panel.Controls.Add(new TgrButton { Name = "b" + i, Size = new Size(100 + 10 * i, 40), ConcatLabel = "g", ConcatOrder = i, ConcatDirection = ConcatDirection.Horizontal });
                }

                NewResizer("<Style/>", "<Layout/>").ReorderButtonConcat(form, true);

                Assert.Equal(new Point(0, 0), panel.Controls["b0"].Location);
                Assert.Equal(new Point(100, 0), panel.Controls["b1"].Location);
                Assert.Equal(new Point(0, 40), panel.Controls["b2"].Location);
            }
        }
    }
}
