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
        RECTxbeSession,
        /// <summary>
        /// Estimates are filed as maintenance operations and printed with AdvancedPrint.
        /// </summary>
        Estimate = Maintenance
    }

    /// <summary>
    /// Print kinds. The aliases are the names the main program uses for the same kinds.
    /// </summary>
    public enum PrintType
    {
        Instant,
        SavedTest,
        Maintenance,
        GeneralSummary,
        Default = Instant,
        Info = SavedTest,
        RegularPrint = SavedTest,
        Check = Maintenance,
        AdvancedPrint = Maintenance,
        Report = GeneralSummary,
        ALL = GeneralSummary,
        ALL_EXCEPT_LAST = GeneralSummary
    }
}
