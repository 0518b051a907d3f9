namespace PeltaVik.Windows
{
	/// <summary>
	/// Values follow the Win32 SW_ commands; ShowMaximized and Maximize share 3.
	/// </summary>
	public enum ShowWindowTypes
	{
		/// <summary>
		/// Hides the window and activates another window.
		/// </summary>
		Hide = 0,
		/// <summary>
		/// Restores a minimized window to its original size and position (if it is minimized or maximized). Activates the window and displays its current size and position.
		/// </summary>
		ShowNormal = 1,
		/// <summary>
		/// Minimizes a window, even if the thread that owns the window is not responding.
		/// </summary>
		ShowMinimized = 2,
		/// <summary>
		/// Maximizes the specified window.
		/// </summary>
		ShowMaximized = 3,
		/// <summary>
		/// Maximizes the specified window.
		/// </summary>
		Maximize = 3,
		/// <summary>
		/// Restores a window to its original size and position (if it is minimized or maximized) without activating the window.
		/// </summary>
		ShowNoActivate = 4,
		/// <summary>
		/// Activates the window and displays it in its current size and position.
		/// </summary>
		Show = 5,
		/// <summary>
		/// Minimizes the specified window and activates the next top-level window in the Z order.
		/// </summary>
		Minimize = 6,
		/// <summary>
		/// Minimizes the specified window and leaves it inactive.
		/// </summary>
		ShowMinimizeNoActive = 7,
		/// <summary>
		/// Shows the window in its current state without activating it.
		/// </summary>
		ShowNA = 8,
		/// <summary>
		/// Activates and displays the window. If the window is minimized or maximized, the system restores it to its original size and position. An application should specify this flag when restoring a minimized window.
		/// </summary>
		Restore = 9,
		/// <summary>
		/// Uses the show state the starting program specified.
		/// </summary>
		ShowDefault = 10,
		/// <summary>
		/// Minimizes a window, even if the thread that owns the window is not responding. This flag should only be used when minimizing windows from a different thread.
		/// </summary>
		ForceMinimize = 11
	} // enum
} // namespace
