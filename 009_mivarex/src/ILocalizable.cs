/*
 * Lets a control take a right-to-left layout and a language string.
 */
namespace mivarex
{
    public interface ILocalizable
    {
        void SetRtlStyle (bool isRtl);

        void SetLang (string lang);
    }
}
