using System;

namespace PeltaVik.Windows.Shell
{
    /// <summary>
    /// Flags describing the meaning of the second and third event parameters.
    /// </summary>
    [Flags]
    public enum ShellChangeNotifyFlags : uint
    {
        IDList = 0x00000000, // dwItem1 and dwItem2 are both PIDLs;
        Path = 0x00000001, // dwItem1 and dwItem2 are both ANSI paths;
        Printer = 0x00000002, // dwItem1 and dwItem2 are both printer friendly names;
        Dword = 0x00000003, // dwItem1 and dwItem2 are both UINTs;
        PathUnicode = 0x00000005, // dwItem1 and dwItem2 are both Unicode paths;
        PrinterUnicode = 0x00000006, // dwItem1 and dwItem2 are both Unicode printer friendly names;
        /// <summary>
        /// Type masks the low byte, which holds one item kind. Compare (value &amp; Type) with a
        /// kind, because Dword (3) also contains the Path and Printer bits.
        /// </summary>
        Type = 0x000000FF,
        Flush = 0x00001000,
        FlushNoWait = 0x00002000,
    }
}
