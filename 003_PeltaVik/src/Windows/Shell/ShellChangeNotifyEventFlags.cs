/*
 * Bit flags for the Shell change events that a notification watches or reports.
 */
using System;

namespace PeltaVik.Windows.Shell
{
    /// <summary>
    /// Contains values that specify the events to be monitored.
    /// </summary>
    [Flags]
    public enum ShellChangeNotifyEventFlags : uint
    {
        RenameItem = 0x00000001,
        Create = 0x00000002,
        Delete = 0x00000004,
        MakeDirectory = 0x00000008,
        RemoveDirectory = 0x00000010,
        MediaInserted = 0x00000020,
        MediaRemoved = 0x00000040,
        DriverRemoved = 0x00000080,
        DriveAdded = 0x00000100,
        NetShare = 0x00000200,
        NetUnshare = 0x00000400,
        Attributes = 0x00000800,
        UpdateDirectory = 0x00001000,
        UpdateItem = 0x00002000,
        ServerDisconnect = 0x00004000,
        UpdateImage = 0x00008000,
        DriveAddGUI = 0x00010000,
        RenameFolder = 0x00020000,
        FreeSpace = 0x00040000,
        ExtendedEvent = 0x04000000,
        AssociationChanged = 0x08000000,
        /// <summary>
        /// Combines the file-system bits: 0x1F | Attributes 0x800 | UpdateDirectory 0x1000 |
        /// UpdateItem 0x2000 | RenameFolder 0x20000 = 0x2381F.
        /// </summary>
        DiskEvents = 0x0002381F,
        /// <summary>
        /// Combines the media, drive, image, free-space, extended and association bits: 0x0C000000
        /// | 0x50000 | 0x8000 | 0x1E0.
        /// </summary>
        GlobalEvents = 0x0C0581E0,
        /// <summary>
        /// Sets every bit except Interrupt, which is the top bit, 0x80000000.
        /// </summary>
        AllEvents = 0x7FFFFFFF,
        Interrupt = 0x80000000
    }
}
