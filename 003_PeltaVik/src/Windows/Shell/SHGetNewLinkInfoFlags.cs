using System;

namespace PeltaVik.Windows.Shell
{
	/// <summary>
	/// Specifies how the pszName parameter of the SHGetNewLinkInfo function 
	/// calculates the new link name.
	/// </summary>
	[Flags]
	public enum SHGetNewLinkInfoFlags : uint
	{
		/// <summary>
		/// None keeps the defaults: a path target and a unique name.
		/// </summary>
		None = 0x00000000,
		/// <summary>
		/// The link target is an item identifier list (PIDL).
		/// </summary>
		Pidl = 0x00000001,
		/// <summary>
		/// Prefix the link name with the Shortcut to string.
		/// </summary>
		PrefixName = 0x00000002,
		/// <summary>
		/// Do not test for unique names.
		/// </summary>
		NoUnique = 0x00000004,
		/// <summary>
		/// NoLnk leaves the .lnk extension off the generated name.
		/// </summary>
		NoLnk = 0x00000008
	}
}
