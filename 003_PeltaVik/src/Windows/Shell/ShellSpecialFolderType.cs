/*
 * Flag values for SHGetFolderPath: the current path (0) or the default path (1).
 */
namespace PeltaVik.Windows.Shell
{
	public enum ShellSpecialFolderType : int
	{
		Current = 0,
		Default = 1
	}
}
