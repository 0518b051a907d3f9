using System;

namespace PeltaVik.Windows.Shell
{
	/// <summary>
	/// The attributes of shell items (SFGAO_*) that IShellFolder.GetAttributesOf and
	/// ParseDisplayName ask for and give.
	/// </summary>
	[Flags]
	public enum ShellFolderAttributes : uint
	{
		CanCopy = 0x00000001,
		CanMove = 0x00000002,
		CanLink = 0x00000004,
		Storage = 0x00000008,
		CanRename = 0x00000010,
		CanDelete = 0x00000020,
		HasPropSheet = 0x00000040,
		DropTarget = 0x00000100,
		Encrypted = 0x00002000,
		IsSlow = 0x00004000,
		Ghosted = 0x00008000,
		Link = 0x00010000,
		Share = 0x00020000,
		ReadOnly = 0x00040000,
		Hidden = 0x00080000,
		FileSysAncestor = 0x10000000,
		Folder = 0x20000000,
		FileSystem = 0x40000000,
		HasSubfolder = 0x80000000,
	}
}
