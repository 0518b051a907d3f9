/*
 * Loads and saves an object, such as a Shell link, to a file through COM. Every method returns its
 * HRESULT as an int because of PreserveSig.
 */
using System;
using System.Text;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PeltaVik.Windows.Shell
{
    /// <summary>
    /// Enables a Shell link object to maintain a persistent copy of its data.
    /// </summary>
    [ComImport(), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("0000010b-0000-0000-C000-000000000046")]
    public interface IPersistFile
    {
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int GetClassID(out Guid pClassID);

        /// <summary>
        /// Returns 0 (S_OK) when the object has changed since its last save, and 1 (S_FALSE) when
        /// it has not.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int IsDirty();

        [MethodImpl(MethodImplOptions.PreserveSig)]
        int Load([MarshalAs(UnmanagedType.BStr)] string pszFileName, uint dwMode);

        /// <summary>
        /// When fRemember is true, the saved file becomes the object's current file.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int Save([MarshalAs(UnmanagedType.BStr)] string pszFileName, bool fRemember);
        
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int SaveCompleted([MarshalAs(UnmanagedType.BStr)] string pszFileName);
        
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int GetCurFile([MarshalAs(UnmanagedType.LPWStr)] out StringBuilder ppszFileName);
    }
}
