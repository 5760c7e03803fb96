/*
 * Contract through which a control receives the isAxone keyboard flag.
 */
namespace mivarex
{
    public interface IKeyboardControl
    {
        void SetKeyboardInformation(bool isAxone);
    }
}
