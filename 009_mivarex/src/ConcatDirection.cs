namespace mivarex
{
    /// <summary>
    /// Members number from 0 in order; reordering changes any stored integer.
    /// </summary>
    public enum ConcatDirection
    {
        Vertical,
        Horizontal,
        HorizontalR
    }
}
