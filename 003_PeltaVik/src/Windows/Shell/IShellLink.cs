/*
 * Reads and writes the properties of a Shell shortcut: its target path or PIDL, arguments, working
 * directory, description, icon, hotkey and show command. Its IID is that of the ANSI variant of
 * the interface, which matches the LPStr marshaling on every string parameter. Each call returns
 * its HRESULT as an int through PreserveSig.
 */
using System;
using System.Text;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PeltaVik.Windows.Shell
{
    /// <summary>
    /// Exposes methods that create, modify, and resolve Shell links.
    /// </summary>
    [ComImport(), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("000214EE-0000-0000-C000-000000000046")]
    public interface IShellLink
    {
        /// <summary>
        /// pszFile must have a capacity of at least cch characters, for example new
        /// StringBuilder(260) with cch 260. pfd receives the find data of the target, and fFlags
        /// picks the short, UNC or raw form of the path.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int GetPath([MarshalAs(UnmanagedType.LPStr)] StringBuilder pszFile,
            int cch,
            ref Win32Api.WIN32_FIND_DATA pfd,
            ShellLinkGetPathTypes fFlags);

        [MethodImpl(MethodImplOptions.PreserveSig)]
        int GetIDList([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "PeltaVik.Windows.Shell.ShellPidlMarshaler")] out ShellPidl ppidl);

        [MethodImpl(MethodImplOptions.PreserveSig)]
        int SetIDList([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "PeltaVik.Windows.Shell.ShellPidlMarshaler")] ShellPidl pidl);

        [MethodImpl(MethodImplOptions.PreserveSig)]
        int GetDescription([MarshalAs(UnmanagedType.LPStr)] StringBuilder pszName, int cch);

        [MethodImpl(MethodImplOptions.PreserveSig)]
        int SetDescription([MarshalAs(UnmanagedType.LPStr)] string pszName);

        [MethodImpl(MethodImplOptions.PreserveSig)]
        int GetWorkingDirectory([MarshalAs(UnmanagedType.LPStr)] StringBuilder pszDir, int cch);

        [MethodImpl(MethodImplOptions.PreserveSig)]
        int SetWorkingDirectory([MarshalAs(UnmanagedType.LPStr)] string pszDir);

        [MethodImpl(MethodImplOptions.PreserveSig)]
        int GetArguments([MarshalAs(UnmanagedType.LPStr)] StringBuilder pszArgs, int cch);

        [MethodImpl(MethodImplOptions.PreserveSig)]
        int SetArguments([MarshalAs(UnmanagedType.LPStr)] string pszArgs);

        /// <summary>
        /// The hotkey packs the virtual-key code in the low byte and the modifier keys in the high
        /// byte.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int GetHotkey(out ShellShortcutHotKey pwHotkey);

        [MethodImpl(MethodImplOptions.PreserveSig)]
        int SetHotkey(ShellShortcutHotKey wHotkey);

        [MethodImpl(MethodImplOptions.PreserveSig)]
        int GetShowCmd(out ShowWindowTypes piShowCmd);

        [MethodImpl(MethodImplOptions.PreserveSig)]
        int SetShowCmd(ShowWindowTypes iShowCmd);

        [MethodImpl(MethodImplOptions.PreserveSig)]
        int GetIconLocation([MarshalAs(UnmanagedType.LPStr)] StringBuilder pszIconPath,
            int cch,
            out int piIcon);

        [MethodImpl(MethodImplOptions.PreserveSig)]
        int SetIconLocation([MarshalAs(UnmanagedType.LPStr)] string pszIconPath, int iIcon);

        [MethodImpl(MethodImplOptions.PreserveSig)]
        int SetRelativePath([MarshalAs(UnmanagedType.LPStr)] string pszPathRel, uint dwReserved);

        /// <summary>
        /// fFlags takes ShellShortcutResolveFlags. When NoUI is set, the high word holds a timeout
        /// in milliseconds; for example, 3000 ms gives (3000 &lt;&lt; 16) | 0x0001 = 0x0BB80001.
        /// hwnd is the parent of any dialog that is shown.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int Resolve(IntPtr hwnd, uint fFlags);

        [MethodImpl(MethodImplOptions.PreserveSig)]
        int SetPath([MarshalAs(UnmanagedType.LPStr)] string pszFile);
    }
}
