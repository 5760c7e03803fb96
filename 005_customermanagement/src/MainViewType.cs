/*
 * Numbers the main views from zero; Undefined sits apart at -1.
 */
namespace customermanagement
{
    public enum MainViewType
    {
        Undefined = -1,
        Search = 0,
        Tabs = 1,
        AddCustomer = 2,
        AddVehicle = 3
    }
}
