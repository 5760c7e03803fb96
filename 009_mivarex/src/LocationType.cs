namespace mivarex
{
    /// <summary>
    /// Declares the same members in the same order as DimensionType.
    /// </summary>
    public enum LocationType
    {
        Isotropic,
        Proportional,
        CompensativeHorizontal,
        CompensativeVertical,
        CompensativeComplete
    }
}
