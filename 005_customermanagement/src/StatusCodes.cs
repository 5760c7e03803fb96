namespace customermanagement
{
    /// <summary>
    /// Result codes the plate search writes into the status file (id_err) for the tool that
    /// started it. 0 and -3 are the numbers 002's MaintenanceInfo writes for success and failure;
    /// -1 stays the "no request" code the main window writes when it closes
    /// (FileStatusHelper.FileActivationStatus.Undefined).
    /// </summary>
    public enum SearchPlateStatus : sbyte
    {
        OperationSuccess = 0,
        NoRows = -2,
        GenericError = -3,
        OperationAborted = -4,
        NoModelSelected = -5
    }

    /// <summary>
    /// Result codes the session imports write into the status file (id_err), the same numbers
    /// as the plate search's.
    /// </summary>
    public enum DBError : sbyte
    {
        OperationSuccess = SearchPlateStatus.OperationSuccess,
        GenericError = SearchPlateStatus.GenericError
    }
}
