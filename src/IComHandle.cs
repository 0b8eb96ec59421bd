/*
 * COM interface whose members follow the IUnknown methods in declared order in the vtable, so
 * reordering them breaks calls.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace alleBex
{
    [SuppressUnmanagedCodeSecurity]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("148BD528-A2AB-11CE-B11F-00AA00530503")]
    internal interface IComHandle
    {
        /// <summary>
        /// Returns the raw HRESULT rather than throwing, so callers must check it; the other
        /// methods throw on failure codes.
        /// </summary>
        [PreserveSig]
        int TryGetHandle([In] uint count, out IntPtr handle, out uint fetched);

        void Release([In] uint count);

        void Reset();

        [return: MarshalAs(UnmanagedType.Interface)]
        IComHandle Clone();
    }
}
