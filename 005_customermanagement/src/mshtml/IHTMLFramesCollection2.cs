using System.Runtime.InteropServices;

namespace mshtml
{
    /// <summary>
    /// Base of IHTMLWindow2; no member of it is called, so none is embedded.
    /// </summary>
    [ComImport, TypeIdentifier, Guid("332c4426-26cb-11d0-b483-00c04fd90119")]
    public interface IHTMLFramesCollection2
    {
    }
}
