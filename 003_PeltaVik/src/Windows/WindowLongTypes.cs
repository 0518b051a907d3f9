namespace PeltaVik.Windows
{
	/// <summary>
	/// Negative values are GWL_ indexes and non-negative ones are DWL_ offsets; the two groups
	/// apply to different windows.
	/// </summary>
	public enum WindowLongTypes
	{
		WindowProcedure = -4, //GWL_WNDPROC
		Hinstance = -6, //GWL_HINSTANCE
		HwndParent = -8, //GWL_HWNDPARENT
		Style = -16, //GWL_STYLE
		ExtraStyle = -20, //GWL_EXSTYLE
		UserData = -21, //GWL_USERDATA
		ID = -12, //GWL_ID

		MessageResult = 0, //DWL_MSGRESULT
		DialogProcedure = 4, //DWL_DLGPROC
		User = 8 //DWL_USER
	} // enum
} // namespace
