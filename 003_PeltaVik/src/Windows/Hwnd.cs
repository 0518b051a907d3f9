using System;

namespace PeltaVik.Windows
{
	/// <summary>
	/// A window handle, as the shell interfaces take it through HwndMarshaler.
	/// </summary>
	public class Hwnd
	{
		public Hwnd(IntPtr handle)
		{
			Handle = handle;
		}

		public IntPtr Handle { get; private set; }
	}
}
