using System;

namespace PeltaVik.Windows.Shell
{
    /// <summary>
    /// Values that specify whether to enumerate folders, nonfolder items, or 
    /// both.
    /// </summary>
    [Flags]
    public enum ShellContainerFlags : uint
    {
        /// <summary>
        /// Include items that are considered to be folders by the Shell. 
        /// This includes items such as directories, workgroups, and domains.
        /// </summary>
        Folders = 0x0020,
        /// <summary>
        /// Include items that are not considered to be folders by the Shell.
        /// </summary>
        NonFolders = 0x0040,
        /// <summary>
        /// Include hidden files.
        /// </summary>
        IncludeHidden = 0x0080,
        /// <summary>
        /// With InitializeOnFirstNext, EnumObjects may return before validating, so errors can
        /// surface from the first Next call instead.
        /// </summary>
        InitializeOnFirstNext = 0x0100,
        /// <summary>
        /// Hints that the caller is looking for printers.
        /// </summary>
        NetworkPrinterSearch = 0x0200,
        /// <summary>
        /// Include only shareable network resources. A shareable file is a 
        /// device, such as a disk drive or printer, that is made available 
        /// for sharing over the network.
        /// </summary>
        Shareable = 0x0400,
        /// <summary>
        /// Include items with accessible storage, such as a file system.
        /// </summary>
        Storage = 0x0800
    }
}
