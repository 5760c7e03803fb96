namespace mivarex
{
    /// <summary>
    /// Members number from 0 in order; reordering changes any stored integer.
    /// </summary>
    public enum CharacterCasingEx
    {
        Normal,
        ToLower,
        ToUpper,
        ToCamel
    }
}
