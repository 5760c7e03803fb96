/*
 * Six grid column kinds with many alias names. String, Integer and the text spellings give
 * TextBoxColumn, image names give ImageColumn, date names give CalendarColumn, and Choice and
 * COMBOBOX give ComboBoxColumn. CheckBoxColumn and TextAndImageColumn have no aliases.
 */
namespace mivarex
{
    public enum TgrDataGridViewColumnType
    {
        TextBoxColumn,
        ImageColumn,
        CheckBoxColumn,
        TextAndImageColumn,
        ComboBoxColumn,
        CalendarColumn,
        // Other spellings of the members above
        Text = TextBoxColumn,
        TEXT = TextBoxColumn,
        TextBox = TextBoxColumn,
        TextColumn = TextBoxColumn,
        kTextBoxColumn = TextBoxColumn,
        String = TextBoxColumn,
        Integer = TextBoxColumn,
        NoneReadOnlyText = TextBoxColumn,
        Image = ImageColumn,
        ImageReadOnly = ImageColumn,
        ImageButton = ImageColumn,
        kImageButtonColumn = ImageColumn,
        Date = CalendarColumn,
        DATE = CalendarColumn,
        DateTime = CalendarColumn,
        NoneReadOnlyDateTime = CalendarColumn,
        Choice = ComboBoxColumn,
        COMBOBOX = ComboBoxColumn
    }
}
