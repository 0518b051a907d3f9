namespace PeltaVik.Windows.Shell
{
	/// <summary>
	/// Flag values that pertain to the SHCNF_FLUSH flag in ShellChangeNotifyFlags.
	/// </summary>
	public enum ShellChangeNotifyExtendedEvents : uint
	{
		/// <summary>
		/// These are exclusive codes, not bits. MsiUninstall (5) is not MsiChange plus another
		/// flag.
		/// </summary>
		OrderChanged = 0x00000002,
		MsiChange = 0x00000004,
		MsiUninstall = 0x00000005,
	}
}
