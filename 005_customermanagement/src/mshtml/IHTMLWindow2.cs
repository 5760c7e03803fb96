/*
 * A COM window interface, matched by its Guid and extending IHTMLFramesCollection2, whose
 * read-only event property returns an IHTMLEventObj under dispatch ID 1152.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;

namespace mshtml
{
    [DefaultMember("item")]
    [ComImport, TypeIdentifier, Guid("332c4427-26cb-11d0-b483-00c04fd90119")]
    public interface IHTMLWindow2 : IHTMLFramesCollection2
    {
        IHTMLEventObj @event {
            [return: MarshalAs(UnmanagedType.Interface)]
            [DispId(1152)]
            get;
        }
    }
}
