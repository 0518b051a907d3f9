using System;
using System.Runtime.InteropServices;

namespace PeltaVik.Windows.Shell
{
    /// <summary>
    /// Contains strings returned from the IShellFolder interface methods.
    /// It is similar to the STRRET structure defined in the shlobj.h file.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct STRRET
    {
        /// <summary>
        /// Indicator specifying which union member to use, uOffset or pOleStr.
        /// </summary>
        public ShellStringReturnTypes uType;

        /// <summary>
        /// The union of pOleStr, uOffset and cStr. It holds a pointer, so it starts at the next
        /// pointer boundary after uType: offset 4 on 32-bit, 8 on 64-bit, as in shlobj.h.
        /// </summary>
        public Union union;

        [StructLayout(LayoutKind.Explicit)]
        public unsafe struct Union
        {
            /// <summary>
            /// An LPWSTR buffer that contains a string. The callee allocates it with CoTaskMemAlloc;
            /// read it with Marshal.PtrToStringUni and free it with Marshal.FreeCoTaskMem.
            /// </summary>
            [FieldOffset(0)]
            public IntPtr pOleStr;

            /// <summary>
            /// An offset relative to the address of the id member of the SHITEMID 
            /// structure.
            /// </summary>
            [FieldOffset(0)]
            public uint uOffset;

            /// <summary>
            /// Buffer for cStr, an ANSI string.
            /// </summary>
            [FieldOffset(0)]
            public fixed byte cStr[260];
        }
    }
}
