namespace cmdatahandler
{
    public delegate void LoadCustomerDataHandler(CustomerData customerData);

    /// <summary>
    /// The payload is typed as object, so handlers must cast it themselves.
    /// </summary>
    public delegate void LoadDataHandler(object values_array);

    public delegate void LoadVehicleDataHandler(VehicleData vehicleData);

    public enum OperationType
    {
        /// <summary>
        /// Undefined is zero, so default or uninitialised OperationType values read as Undefined.
        /// </summary>
        Undefined,
        Idc4Test,
        DiaSession,
        Maintenance,
        MatrixSession,
        RECTxxSession,
        RECTxbeSession
    }

    public enum PrintType
    {
        Instant,
        SavedTest,
        Maintenance,
        GeneralSummary
    }
}
