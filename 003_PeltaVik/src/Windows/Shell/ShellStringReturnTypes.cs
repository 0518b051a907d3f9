namespace PeltaVik.Windows.Shell
{
    /// <summary>
    /// Specifies how data is presented in the STRRET structure.
    /// </summary>
    public enum ShellStringReturnTypes : uint
    {
        /// <summary>
        /// Use pOleStr of the STRRET structure.
        /// </summary>
        WideString = 0x0000,
        /// <summary>
        /// Use uOffset of the STRRET structure.
        /// </summary>
        Offset = 0x0001,
        /// <summary>
        /// Use cStr of the STRRET structure.
        /// </summary>
        CString = 0x0002
    }
}
