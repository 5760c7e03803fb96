namespace customermanagement
{
    /// <summary>
    /// What PrintService prints. Default is the instant print of "-t:5"; the others print a saved
    /// operation through the typed Run: Info a saved test, Check a programming check, Report the
    /// document as it is.
    /// </summary>
    public enum PrintType
    {
        Default,
        Info,
        Check,
        Report,
        ALL_EXCEPT_LAST,
        RegularPrint = Info,
        AdvancedPrint = Check
    }
}
