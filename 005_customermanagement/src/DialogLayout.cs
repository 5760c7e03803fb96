namespace customermanagement
{
    using System.Drawing;
    using System.Windows.Forms;
    using mivarex;

    /// <summary>
    /// The header, footer, file row, label and check box of the service menu's database dialogs
    /// (FormCreateDb, FormRenameDb), with the look of FormBackupDb.
    /// </summary>
    internal static class DialogLayout
    {
        private static readonly Color Dark = Color.FromArgb(0x33, 0x33, 0x33);
        private static readonly Color Yellow = Color.FromArgb(250, 0xc6, 0x1c);

        public static void Header(TgrPanel panel, TgrLabel title)
        {
            panel.BorderStyle = BorderType.None;
            panel.Controls.Add(title);
            panel.DimensionType = DimensionType.Height;
            panel.Dock = DockStyle.Top;
            panel.LocationType = LocationType.Y;
            panel.Size = new Size(0x182, 0x23);
            title.AutoEllipsis = true;
            title.BackColor = Dark;
            title.BorderStyle = BorderType.None;
            title.CharacterCasing = CharacterCasingEx.Normal;
            title.DimensionType = DimensionType.Height;
            title.Dock = DockStyle.Fill;
            title.Font = new Font("Verdana", 14f, FontStyle.Bold, GraphicsUnit.Point, 0);
            title.ForeColor = Color.White;
            title.LocationType = LocationType.Y;
            title.Padding = new Padding(5);
        }

        public static void Footer(TgrPanel panel, TgrButton ok, TgrButton cancel)
        {
            panel.BackColor = Dark;
            panel.BorderStyle = BorderType.None;
            panel.Controls.Add(ok);
            panel.Controls.Add(cancel);
            panel.DimensionType = DimensionType.Height;
            panel.Dock = DockStyle.Bottom;
            panel.LocationType = LocationType.Y;
            panel.Size = new Size(0x182, 40);
            Button(ok, 150, 40);
            Button(cancel, 150, 40);
            ok.BorderStyle = cancel.BorderStyle = BorderType.FixedSingle;
            ok.CharacterCasing = cancel.CharacterCasing = CharacterCasingEx.Upper;
            ok.Font = cancel.Font = new Font("Verdana", 9f, FontStyle.Bold, GraphicsUnit.Point, 0);
        }

        /// <summary>
        /// A text box, with a button on its right when one is given, docked at the top of its panel.
        /// </summary>
        public static void Row(TgrPanel panel, TextBox text, TgrButton button)
        {
            panel.BorderStyle = BorderType.None;
            panel.Controls.Add(text);
            panel.DimensionType = DimensionType.Height;
            panel.Dock = DockStyle.Top;
            panel.LocationType = LocationType.Y;
            panel.Size = new Size(0x182, 30);
            text.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            text.Dock = DockStyle.Fill;
            text.Font = new Font("Verdana", 11f, FontStyle.Regular, GraphicsUnit.Point, 0);
            if (button == null)
                return;
            panel.Controls.Add(button);
            Button(button, 0x4b, 30);
        }

        public static void Label(TgrLabel label)
        {
            label.AutoEllipsis = true;
            label.AutoSize = true;
            label.BorderStyle = BorderType.None;
            label.CharacterCasing = CharacterCasingEx.Normal;
            label.DimensionType = DimensionType.Height;
            label.Dock = DockStyle.Top;
            label.Font = new Font("Verdana", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            label.LocationType = LocationType.Y;
            label.Padding = new Padding(0, 2, 0, 2);
        }

        public static void CheckBox(TgrPanel panel, TgrCheckBox check)
        {
            panel.BorderStyle = BorderType.None;
            panel.Controls.Add(check);
            panel.DimensionType = DimensionType.Height;
            panel.Dock = DockStyle.Bottom;
            panel.LocationType = LocationType.Y;
            panel.Size = new Size(0x182, 30);
            check.BackColor = Color.FromArgb(0xe9, 0xe9, 0xe9);
            check.BackColorDefault = check.BackColorDisabled = check.BackColorFocused = Color.White;
            check.Dock = DockStyle.Fill;
            check.Font = new Font("Verdana", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            check.ForeColor = check.ForeColorDefault = check.ForeColorFocused = Dark;
            check.ForeColorDisabled = Color.FromArgb(0x90, 0x90, 0x90);
            check.Padding = new Padding(5, 0, 5, 0);
            check.UseVisualStyleBackColor = false;
        }

        private static void Button(TgrButton button, int width, int height)
        {
            button.AutoEllipsis = true;
            button.BackColor = button.BackColorDefault = Dark;
            button.BackColorSelected = Yellow;
            button.BorderColor = Color.White;
            button.BorderStyle = BorderType.None;
            button.CharacterCasing = CharacterCasingEx.Normal;
            button.Cursor = Cursors.Hand;
            button.Dock = DockStyle.Right;
            button.FlatAppearance.BorderColor = Color.White;
            button.FlatAppearance.MouseDownBackColor = button.FlatAppearance.MouseOverBackColor = Yellow;
            button.FlatStyle = FlatStyle.Flat;
            button.ForeColor = button.ForeColorDefault = Color.White;
            button.ForeColorSelected = Dark;
            button.Size = new Size(width, height);
            button.TextAlign = ContentAlignment.MiddleLeft;
            button.UseVisualStyleBackColor = false;
            button.VerticalAlignment = StringAlignment.Center;
        }
    }
}
