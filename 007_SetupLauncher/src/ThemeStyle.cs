namespace SetupLauncher
{
    /// <summary>
    /// Look of the launcher; the start button's text depends on it.
    /// </summary>
    enum ThemeStyle
    {
        IDC3,
        IDC4
    }
}
