namespace SetupLauncher
{
    /// <summary>
    /// State suffix of a skin image's file name (see Theme.GetPathImage).
    /// </summary>
    public enum FLAG_IMAGE { D, A, AX };
}
