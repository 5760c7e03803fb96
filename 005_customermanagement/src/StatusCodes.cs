namespace customermanagement
{
    /// <summary>
    /// Result codes the plate search writes into the status file (id_err) for the tool that
    /// started it.
    /// </summary>
    public enum SearchPlateStatus : sbyte
    {
        GenericError = -1,
        OperationSuccess = 0,
        NoRows = 1,
        OperationAborted = 2,
        NoModelSelected = 3
    }

    /// <summary>
    /// Result codes the session imports write into the status file (id_err).
    /// </summary>
    public enum DBError : sbyte
    {
        GenericError = -1,
        OperationSuccess = 0
    }
}
