namespace PeltaVik.Windows.Shell
{
    /// <summary>
    /// Contains values used by the IShellFolder.GetDisplayNameOf and 
    /// IShellFolder.SetNameOf methods to request the type of display name
    /// to retrieve.
    /// </summary>
    public enum ShellDisplayNameTypes : uint
    {
        /// <summary>
        /// Retrieve the name in a form suitable to use in an EditBox user 
        /// interface element.
        /// </summary>
        Normal = 0x00000000,
        /// <summary>
        /// Retrieve the name relative to the parent folder.
        /// </summary>
        InFolder = 0x00000001,
        /// <summary>
        /// ForEditing, ForAddressBar and ForParsing are modifiers OR-ed onto Normal or InFolder,
        /// e.g. InFolder | ForParsing = 0x8001. The enum lacks [Flags], so such combinations print
        /// as numbers.
        /// </summary>
        ForEditing = 0x00001000,
        ForAddressBar = 0x00004000,
        /// <summary>
        /// Retrieve the parsing name for ParseDisplayName that identifies a 
        /// component sub item relative to the parent folder.
        /// </summary>
        ForParsing = 0x00008000
    }
}
