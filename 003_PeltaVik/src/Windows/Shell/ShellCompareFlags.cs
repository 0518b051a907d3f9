using System;

namespace PeltaVik.Windows.Shell
{
    /// <summary>
    /// Contains values used by the IShellFolder.CompareIDs method.
    /// </summary>
    [Flags]
    public enum ShellCompareFlags : uint
    {
        /// <summary>
        /// Compare all fields.
        /// </summary>
        AllFields = 0x80000000,
        /// <summary>
        /// Compare the canonical names only.
        /// </summary>
        CanonicalOnly = 0x10000000
    }
}
