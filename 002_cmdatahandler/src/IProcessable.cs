/*
 * Declares one internal contract whose Process call reports its outcome as a bool.
 */
namespace cmdatahandler
{
    internal interface IProcessable
    {
        bool Process();
    }
}
