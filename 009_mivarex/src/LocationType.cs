/*
 * Five modes for placing a control as its container scales. Aliases such as absolute, Y and BOTH
 * share their main members' numbers.
 */
namespace mivarex
{
    public enum LocationType
    {
        Isotropic,
        Proportional,
        CompensativeHorizontal,
        CompensativeVertical,
        CompensativeComplete,
        // Other spellings of the members above
        NONE = Isotropic,
        absolute = Isotropic,
        SCALABLE = Proportional,
        Relative = Proportional,
        Parent = Proportional,
        Y = CompensativeVertical,
        BOTH = CompensativeComplete
    }
}
