/*
 * Names which sides of a rectangle to draw. NONE shares None's number, and FixedSingle, FlatFixed
 * and SINGLE_LINE share All's number.
 */
namespace mivarex
{
    public enum BorderType
    {
        None,
        Left,
        Top,
        Right,
        Bottom,
        TopBottom,
        LeftRight,
        BottomRight,
        BottomLeft,
        TopRight,
        TopLeft,
        TopRightLeft,
        BottomRightLeft,
        All,
        // Other spellings of the members above
        NONE = None,
        FixedSingle = All,
        FlatFixed = All,
        SINGLE_LINE = All
    }
}
