using System;

namespace PeltaVik.Windows.Shell
{
    /// <summary>
    /// Options used when resolving a Shell shortcut.
    /// </summary>
    [Flags]
    public enum ShellShortcutResolveFlags : ushort
    {
        NoUI = 0x0001,
        AnyMatch = 0x0002,
        Update = 0x0004,
        NoUpdate = 0x0008,
        NoSearch = 0x0010,
        NoTrack = 0x0020,
        NoLinkInfo = 0x0040,
        InvokeMsi = 0x0080,
        /// <summary>
        /// NoUIWithMsgPump contains the NoUI bit (0x0101 = 0x0100 | NoUI).
        /// </summary>
        NoUIWithMsgPump = 0x0101
    }
}
