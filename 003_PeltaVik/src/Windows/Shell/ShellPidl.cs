using System;

namespace PeltaVik.Windows.Shell
{
	/// <summary>
	/// A pointer to a shell item ID list (PIDL), as the shell interfaces take and give it through
	/// ShellPidlMarshaler.
	/// </summary>
	public class ShellPidl
	{
		public ShellPidl(IntPtr pidl)
		{
			Pidl = pidl;
		}

		public IntPtr Pidl { get; private set; }
	}
}
