namespace mivarex
{
    /// <summary>
    /// Marks container (MDI parent) forms: the Resizer gives them the whole current size.
    /// </summary>
    public interface ITgrFormContainer
    {
    }
}
