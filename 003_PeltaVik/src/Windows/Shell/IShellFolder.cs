/*
 * Managed view of the Shell folder COM interface. It parses names into PIDLs, enumerates children,
 * binds to sub-folders, compares items, and reads or sets their display names. PIDLs cross the
 * boundary through ShellPidlMarshaler, window handles through HwndMarshaler, and enumerators
 * through EnumIDListMarshaler. With PreserveSig each call returns its HRESULT as an int, so the
 * result must be tested before any out value is used.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PeltaVik.Windows.Shell
{
    /// <summary>
    /// Exposes methods that either create or manipulate pointers to item 
    /// identifier lists (PIDLs). Also contains methods for working with the 
    /// Shell namespace.
    /// </summary>
    [ComImport(), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("000214E6-0000-0000-C000-000000000046")]
    public interface IShellFolder
    {
        /// <summary>
        /// pchEaten receives how many characters of pszDisplayName were parsed. pdwAttributes goes
        /// in as the ShellFolderAttributes to query and comes back with the ones the parsed item
        /// has. pdc may be IntPtr.Zero when no bind context is needed.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int ParseDisplayName(
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "PeltaVik.Windows.HwndMarshaler")] Hwnd hwnd,
            IntPtr pdc,
            [MarshalAs(UnmanagedType.BStr)] string pszDisplayName,
            out uint pchEaten,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "PeltaVik.Windows.Shell.ShellPidlMarshaler")] out ShellPidl ppidl,
            ref ShellFolderAttributes pdwAttributes);

        /// <summary>
        /// grfFlags combines ShellContainerFlags; for example, Folders | NonFolders = 0x0060 lists
        /// both folders and files, and adding IncludeHidden (0x0080) gives 0x00E0, which also
        /// includes hidden items.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int EnumObjects(
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "PeltaVik.Windows.HwndMarshaler")] Hwnd hwnd,
            ShellContainerFlags grfFlags,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "PeltaVik.Windows.Shell.EnumIDListMarshaler")] out IEnumIDList ppenumIDList);
        
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int BindToObject(
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "PeltaVik.Windows.Shell.ShellPidlMarshaler")] ShellPidl pidl,
            IntPtr pdc,
            Guid riid,
            [MarshalAs(UnmanagedType.IUnknown)] out object ppv);

        [MethodImpl(MethodImplOptions.PreserveSig)]
        int BindToStorage(
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "PeltaVik.Windows.Shell.ShellPidlMarshaler")] ShellPidl pidl,
            IntPtr pdc,
            Guid riid,
            [MarshalAs(UnmanagedType.IUnknown)] out object ppv);

        /// <summary>
        /// The low 16 bits of lParam pick the column to compare, and its high bits carry
        /// ShellCompareFlags. The low word of the result, read as a signed short, orders the items:
        /// for example, 0x0000FFFF gives -1, so pidl1 sorts before pidl2, and 0 means they are
        /// equal.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int CompareIDs(
            uint lParam,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "PeltaVik.Windows.Shell.ShellPidlMarshaler")] ShellPidl pidl1,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "PeltaVik.Windows.Shell.ShellPidlMarshaler")] ShellPidl pidl2);
        
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int CreateViewObject(
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "PeltaVik.Windows.HwndMarshaler")] Hwnd hwndOwner,
            Guid riid,
            [MarshalAs(UnmanagedType.IUnknown)] out object ppv);

        /// <summary>
        /// cidl counts the PIDLs in apidl. rgfInOut goes in as the attributes asked for and comes
        /// back with only those that every listed item has.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int GetAttributesOf(
            uint cidl,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "PeltaVik.Windows.Shell.ShellPidlMarshaler")] ShellPidl apidl,
            ref ShellFolderAttributes rgfInOut);

        [MethodImpl(MethodImplOptions.PreserveSig)]
        int GetUIObjectOf(
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "PeltaVik.Windows.HwndMarshaler")] Hwnd hwndOwner,
            uint cidl,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "PeltaVik.Windows.Shell.ShellPidlMarshaler")] ShellPidl apidl,
            Guid riid,
            ref uint rgfReserved,
            [MarshalAs(UnmanagedType.IUnknown)] out object ppv);

        /// <summary>
        /// pName comes back with uType telling which union member holds the name. uFlags values can
        /// be combined; for example, InFolder | ForParsing = 0x8001 asks for the parsing name
        /// relative to this folder.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int GetDisplayNameOf(
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "PeltaVik.Windows.Shell.ShellPidlMarshaler")] ShellPidl pidl,
            ShellDisplayNameTypes uFlags,
            ref STRRET pName);

        [MethodImpl(MethodImplOptions.PreserveSig)]
        int SetNameOf(
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "PeltaVik.Windows.HwndMarshaler")] Hwnd hwnd,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "PeltaVik.Windows.Shell.ShellPidlMarshaler")] ShellPidl pidl,
            [MarshalAs(UnmanagedType.BStr)] string pszName,
            ShellDisplayNameTypes uFlags,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "PeltaVik.Windows.Shell.ShellPidlMarshaler")] out ShellPidl ppidlOut);
    }
}
