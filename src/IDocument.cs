/*
 * Declares a COM-imported dual document interface with getter-only properties plus Save and Close,
 * and two covariant read-only collection contracts: one adding Take and Skip to enumeration, one
 * giving Count and indexed access.
 */
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security;

namespace alleBex
{
    /// <summary>
    /// Dual lets callers bind through the vtable or IDispatch; the Guid must match the COM
    /// interface ID.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("653758FB-7B9A-4F1E-A471-BEEB8E9B834E")]
    [SuppressUnmanagedCodeSecurity]
    [ComImport]
    [DefaultMember("InstanceGuid")]
    internal interface IDocument
    {
        string Title
        {
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        string Author
        {
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        string FilePath
        {
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        Stage Owner
        {
            get;
        }

        string Subject
        {
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        void Save();

        void Close();

        uint Revision
        {
            get;
        }

    }

    /// <summary>
    /// Covariant out T lets a sequence of a derived type stand in for one of its base type.
    /// </summary>
    internal interface ISequence<out T> : IEnumerable<T>, IEnumerable
    {
        IEnumerable<T> Take(int count);

        IEnumerable<T> Skip(int count);
    }

    internal interface IIndexedList<out T>
    {
        int Count
        {
            get;
        }

        T this[int index]
        {
            get;
        }

    }
}
