/*
 * Five scaling modes for a control's size. Alias names share their numbers, so Relative, Parent
 * and SCALABLE compare equal to Proportional.
 */
namespace mivarex
{
    public enum DimensionType
    {
        Isotropic,
        Proportional,
        CompensativeHorizontal,
        CompensativeVertical,
        CompensativeComplete,
        // Other spellings of the members above
        NONE = Isotropic,
        SCALABLE = Proportional,
        Relative = Proportional,
        relative = Proportional,
        Parent = Proportional,
        Height = CompensativeVertical,
        BOTH = CompensativeComplete
    }
}
