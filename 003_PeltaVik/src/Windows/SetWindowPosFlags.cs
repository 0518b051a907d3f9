namespace PeltaVik.Windows
{
	/// <summary>
	/// Values match the Win32 SWP_ flags; DrawFrame and NoReposition are aliases.
	/// </summary>
	public enum SetWindowPosFlags
	{
		None = 0x0000,
		NoSize = 0x0001, //SWP_NOSIZE
		NoMove = 0x0002, //SWP_NOMOVE
		NoZOrder = 0x0004, //SWP_NOZORDER
		NoActivate = 0x0010, //SWP_NOACTIVATE
		FrameChanged = 0x0020, //SWP_FRAMECHANGED
		ShowWindow = 0x0040, //SWP_SHOWWINDOW
		HideWindow = 0x0080, //SWP_HIDEWINDOW
		NoOwnerZOrder = 0x200, //SWP_NOOWNERZORDER
		DrawFrame = FrameChanged,
		NoReposition = NoOwnerZOrder
	} // enum
} // namespace
