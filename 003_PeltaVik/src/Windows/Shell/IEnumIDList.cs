/*
 * Enumerates the items of a Shell folder one PIDL at a time, as returned by
 * IShellFolder.EnumObjects. Every method keeps PreserveSig, so each HRESULT comes back as an int
 * instead of an exception.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PeltaVik.Windows.Shell
{
    /// <summary>
    /// Enables a client to enumerate items in a Shell folder.
    /// </summary>
    [ComImport(), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("000214F2-0000-0000-C000-000000000046")]
    public interface IEnumIDList
    {
        /// <summary>
        /// Returns 0 (S_OK) when celt items were fetched and 1 (S_FALSE) when fewer were left.
        /// rgelt holds a single ShellPidl, so one item per call fits it.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int Next(uint celt,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "PeltaVik.Windows.Shell.ShellPidlMarshaler")] out ShellPidl rgelt,
            out uint pceltFetched);

        [MethodImpl(MethodImplOptions.PreserveSig)]
        int Skip(uint celt);

        [MethodImpl(MethodImplOptions.PreserveSig)]
        int Reset();

        [MethodImpl(MethodImplOptions.PreserveSig)]
        int Clone(
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "PeltaVik.Windows.Shell.EnumIDListMarshaler")] out IEnumIDList ppenum);
    }
}
