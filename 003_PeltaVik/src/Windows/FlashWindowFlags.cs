using System;

namespace PeltaVik.Windows
{
	/// <summary>
	/// Flags to control how the window is flashed.
	/// </summary>
	[Flags]
	public enum FlashWindowFlags : uint
	{
		/// <summary>
		/// Stop flashing.
		/// </summary>
		Stop = 0,
		/// <summary>
		/// Flash the title bar.
		/// </summary>
		Caption = 1,
		/// <summary>
		/// Flash the button.
		/// </summary>
		Tray = 2,
		/// <summary>
		/// Flash the title bar and the button.
		/// </summary>
		All = 3,
		/// <summary>
		/// Restart flashing until your program stops it.
		/// </summary>
		Timer = 4,
		/// <summary>
		/// Equals Timer plus 8, combining Timer with a flag that has no member of its own.
		/// </summary>
		TimerNoForeGround = 12
	} // enum
} // namespace
