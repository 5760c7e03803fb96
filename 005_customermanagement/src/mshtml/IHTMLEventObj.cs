/*
 * A COM interface, matched to its type by the Guid, whose one property, returnValue, is read and
 * written as a VARIANT under dispatch ID 1007.
 */
using System;
using System.Runtime.InteropServices;

namespace mshtml
{
    [ComImport, TypeIdentifier, Guid("3050f32d-98b5-11cf-bb82-00aa00bdce0b")]
    public interface IHTMLEventObj
    {
        object returnValue {
            [DispId(1007)]
            [return: MarshalAs(UnmanagedType.Struct)]
            get;
            [DispId(1007)]
            [param: In]
            [param: MarshalAs(UnmanagedType.Struct)]
            set;
        }
    }
}
