using System;

namespace PeltaVik.Windows.Shell
{
	/// <summary>
	/// Contains values that specify how to monitor events and how to interpret 
	/// the pidl and hdrop members of the SHChangeNotifyStruct structure.
	/// </summary>
	[Flags]
	public enum ShellChangeNotifySourceFlags : uint
	{
		/// <summary>
		/// NewDelivery makes notifications carry a shared memory handle that must be locked before
		/// reading.
		/// </summary>
		InterruptLevel = 0x0001,
		ShellLevel = 0x0002,
		RecursiveInterruptLevel = 0x1000,
		NewDelivery = 0x8000,
	}
}
