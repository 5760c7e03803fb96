namespace mivarex
{
    /// <summary>
    /// Marks dialogs: the Resizer scales them with one uniform factor.
    /// </summary>
    public interface ITgrFormDialog
    {
    }
}
