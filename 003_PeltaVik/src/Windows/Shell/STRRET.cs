using System.Runtime.InteropServices;

namespace PeltaVik.Windows.Shell
{
    /// <summary>
    /// Contains strings returned from the IShellFolder interface methods.
    /// It is similar to the STRRET structure defined in the shlobj.h file.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct STRRET
    {
        /// <summary>
        /// Indicator specifying which union member to use, uOffset or pOleStr.
        /// </summary>
        [FieldOffset(0)]
        public ShellStringReturnTypes uType;

        /// <summary>
        /// An LPWSTR buffer that contains a string.
        /// </summary>
        [FieldOffset(4)]
        [MarshalAs(UnmanagedType.LPWStr)]
        public string pOleStr;

        /// <summary>
        /// An offset relative to the address of the id member of the SHITEMID 
        /// structure.
        /// </summary>
        [FieldOffset(4)]
        public uint uOffset;

        /// <summary>
        /// Buffer for cStr.
        /// </summary>
        [FieldOffset(4)]
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 260)]
        public char[] cStr;
    }
}
