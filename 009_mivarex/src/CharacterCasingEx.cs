/*
 * Casing modes for text. Aliases such as NONE, UPPER, lower and TITLE share their main members'
 * numbers.
 */
namespace mivarex
{
    public enum CharacterCasingEx
    {
        Normal,
        ToLower,
        ToUpper,
        ToCamel,
        // Other spellings of the members above
        NONE = Normal,
        none = Normal,
        NORMAL = Normal,
        UPPER = ToUpper,
        Upper = ToUpper,
        lower = ToLower,
        TITLE = ToCamel
    }
}
