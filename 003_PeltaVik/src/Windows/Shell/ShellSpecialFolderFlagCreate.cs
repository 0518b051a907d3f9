/*
 * A CSIDL flag ORed into a folder number to create missing folders.
 */
namespace PeltaVik.Windows.Shell
{
    public enum ShellSpecialFolderFlagCreate : int
    {
        FlagCreate = 0x8000
    }
}
