namespace PeltaVik.Windows.Shell
{
    /// <summary>
    /// Contains values used by the IShellLink::GetPath method.
    /// </summary>
    public enum ShellLinkGetPathTypes : uint
    {
        /// <summary>
        /// Retrieves the standard short (8.3 format) file name.
        /// </summary>
        Short = 0x0001,
        /// <summary>
        /// Retrieves the Universal Naming Convention (UNC) path name of the 
        /// file. If the link contains a drive letter path that doesn't exist
        /// in the system, the link is resolved to the correct UNC path, and 
        /// the function returns to the UNC name instead of an empty string.
        /// If a UNC name is not found, retrieves normal path via the 
        /// Windows.API FindFirstFile method.
        /// </summary>
        UncPriority = 0x0002,
        /// <summary>
        /// Retrieves the raw path name.
        /// </summary>
        Raw = 0x0004
    }
}
