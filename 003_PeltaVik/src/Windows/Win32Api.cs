using System;
using System.Runtime.InteropServices;
using System.Text;

namespace PeltaVik.Windows
{
	/// <summary>
	/// Declarations of the Win32 functions and structures that the library calls.
	/// </summary>
	public static class Win32Api
	{
		/// <summary>
		/// Data about a file found by FindFirstFile or a shell link (the ANSI layout).
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
		public struct WIN32_FIND_DATA
		{
			public uint dwFileAttributes;
			public System.Runtime.InteropServices.ComTypes.FILETIME ftCreationTime;
			public System.Runtime.InteropServices.ComTypes.FILETIME ftLastAccessTime;
			public System.Runtime.InteropServices.ComTypes.FILETIME ftLastWriteTime;
			public uint nFileSizeHigh;
			public uint nFileSizeLow;
			public uint dwReserved0;
			public uint dwReserved1;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = (int) Win32Defines.MaxPath)]
			public string cFileName;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 14)]
			public string cAlternateFileName;
		}

		/// <summary>
		/// Simplifies a path, removing "." and ".." entries; lpszDst must hold MAX_PATH characters.
		/// </summary>
		[DllImport("shlwapi.dll", CharSet = CharSet.Auto, SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool PathCanonicalize([Out] StringBuilder lpszDst, string lpszSrc);

		/// <summary>
		/// Gets the device context of a window, or of the screen for IntPtr.Zero.
		/// </summary>
		[DllImport("user32.dll")]
		public static extern IntPtr GetDC(IntPtr hWnd);

		[DllImport("user32.dll")]
		public static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

		[DllImport("gdi32.dll")]
		public static extern int GetDeviceCaps(IntPtr hdc, int nIndex);
	}
}
