#region Using Directives
#endregion

namespace PeltaVik.Combine.CpaBuild
{
    /// <summary>
    /// Defines the various package types for Combine packages.
    /// </summary>
    public enum PackageType : int
    {
        /// <summary>
        /// Indicates the package is a "wrapped" package which means the various items within
        /// it are stored as internal resources.
        /// </summary>
        Wrapped,

        /// <summary>
        /// Indicates the package is an "unwrapped" package which means the various items within
        /// it are stored physically in folders and files on disk.
        /// </summary>
        Unwrapped
    }
}
