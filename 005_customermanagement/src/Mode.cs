/*
 * Names Normal and four save modes from zero; Undefined is -1.
 */
namespace customermanagement
{
    public enum Mode
    {
        Undefined = -1,
        Normal = 0,
        SaveTest = 1,
        SaveDiaSession = 2,
        SaveMaintenance = 3,
        SaveMatrixSession = 4
    }
}
