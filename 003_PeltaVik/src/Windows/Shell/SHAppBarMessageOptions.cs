using System;

namespace PeltaVik.Windows.Shell
{
	/// <summary>
	/// Message passed to the SHAppBarMessage function to retrieve 
	/// autohide bar information.
	/// </summary>
	[Flags]
	public enum SHAppBarMessageState : uint
	{
		/// <summary>
		/// GetTaskBarState returns a combination of these bits. Zero means neither is set.
		/// </summary>
		AutoHide = 0x0000001,
		AlwaysOnTop = 0x0000002
	}

	/// <summary>
	/// Specifies the type of information to get or set.
	/// </summary>
	public enum SHAppBarMessageType : uint
	{
		/// <summary>
		/// These are exclusive message codes sent one at a time, not bits.
		/// </summary>
		RegisterAppBar = 0x00000000,
		UnregisterAppBar = 0x00000001,
		GetAppBarPosition = 0x00000002,
		SetAppBarPosition = 0x00000003,
		GetTaskBarState = 0x00000004,
		GetTaskBarPosition = 0x00000005,
		ActivateAppBar = 0x00000006,
		GetAppBarAutoHide = 0x00000007,
		SetAppBarAutoHide = 0x00000008,
		AppBarWindowPositionChanged = 0x00000009,
		SetTaskBarState = 0x0000000A
	}
}
