namespace PeltaVik.Windows.Shell
{
    /// <summary>
    /// Specifies how a Shell shortcut target is looked for when resolving.
    /// </summary>
    public enum ShellShortcutResolveType : ushort
    {
        /// <summary>
        /// These are ShellShortcutResolveFlags masks, e.g. None = NoSearch | NoTrack | NoLinkInfo
        /// (0x70).
        /// </summary>
        None = 0x0070,
        Search = 0x0060,
        Track = 0x0010,
        Both = 0x0000
    }
}
