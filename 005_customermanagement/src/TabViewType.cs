/*
 * Numbers the tab views zero through seven in order; Undefined stays at -1, outside that range.
 */
namespace customermanagement
{
    public enum TabViewType
    {
        Undefined = -1,
        LoadData = 0,
        CustomerInfo = 1,
        VehicleInfo = 2,
        WorksInfo = 3,
        WorkDetails = 4,
        AddWork = 5,
        AddOperation = 6,
        OperationDetails = 7
    }
}
