namespace PeltaVik.Windows
{
	/// <summary>
	/// Members are implicitly numbered 0 to 14 in declaration order, which matches the Win32 WH_
	/// hook ids; do not insert or reorder.
	/// </summary>
	public enum HookType
	{
		//Install a hook procedure that records input messages posted to...
		WH_JOURNALRECORD,
		//Install a hook procedure that posts messages previously recorded...
		WH_JOURNALPLAYBACK,
		//Install a hook procedure that monitors keystroke messages. For...
		WH_KEYBOARD,
		//Install a hook procedure that monitors messages posted to a...
		WH_GETMESSAGE,
		//Install a hook procedure that monitors messages before the system...
		WH_CALLWNDPROC,
		//Install a hook procedure that receives notifications useful to a...
		WH_CBT,
		//Install a hook procedure that monitors messages generated as a...
		WH_SYSMSGFILTER,
		//Install a hook procedure that monitors mouse messages. For more information...
		WH_MOUSE,
		//Undocumented
		WH_HARDWARE,
		//Install a hook procedure useful for debugging other hook procedures.
		WH_DEBUG,
		//Install a hook procedure that will be called when the shell is about...
		WH_SHELL,
		//Install a hook procedure that will be called when the application's...
		WH_FOREGROUNDIDLE,
		//Install a hook procedure that monitors messages after they have been...
		WH_CALLWNDPROCRET,
		//Install a hook procedure that monitors low-level keyboard  input events.
		WH_KEYBOARD_LL,
		//Install a hook procedure that monitors low-level mouse input events.
		WH_MOUSE_LL
	} // enum
} // namespace
