namespace PeltaVik.Windows.Shell
{
    /// <summary>
    /// Contains values that indicate how to add a document to the Shell's list
    /// of recently used documents.
    /// </summary>
    public enum SHAddToRecentDocsFlags : uint
    {
        Pidl = 0x00000001,
        /// <summary>
        /// Path expects a Unicode string. The values are alternatives, not bits.
        /// </summary>
        Path = 0x00000003
    }
}
