namespace SWVersion
{
    /// <summary>The software version of the product (only created, never read here).</summary>
    public class SWVersion
    {
    }
}
