namespace mivarex
{
    /// <summary>
    /// Members number from 0 in order; reordering changes any stored integer.
    /// </summary>
    public enum ConcatDirection
    {
        Vertical,
        Horizontal,
        HorizontalR,
        // Not concatenated (appended, so the stored numbers above stay)
        None,
        // Other spellings of the members above
        NONE = None,
        none = None,
        VERTICAL = Vertical
    }
}
