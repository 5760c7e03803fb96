namespace mivarex
{
    /// <summary>
    /// Declares the same members in the same order as LocationType.
    /// </summary>
    public enum DimensionType
    {
        Isotropic,
        Proportional,
        CompensativeHorizontal,
        CompensativeVertical,
        CompensativeComplete
    }
}
