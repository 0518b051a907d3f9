using System;

namespace PeltaVik.Windows.Shell
{
	/// <summary>
	/// Recycle bin options.
	/// </summary>
	[Flags]
	public enum SHEmptyRecycleBinFlags : uint
	{
		/// <summary>
		/// Bits combine. With 0, confirmation, progress and sound all stay on.
		/// </summary>
		NoConfirmation = 0x00000001,
		NoProgressUI = 0x00000002,
		NoSound = 0x00000004
	}
}
