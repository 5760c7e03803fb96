namespace mivarex
{
    /// <summary>
    /// Marks MDI child forms: the Resizer rotates them with their MDI parent.
    /// </summary>
    public interface ITgrFormChild
    {
    }
}
