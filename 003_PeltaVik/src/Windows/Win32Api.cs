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
		/// Simplifies a path as shlwapi's PathCanonicalize does, removing "." entries and ".."
		/// entries with the entry before them (never the root), and writes it to lpszDst. Written
		/// here in managed code, so it works where there is no shlwapi (Mono on Linux); the path
		/// keeps its separator ('\\' or, where it has none, '/'). Returns false for no path or a
		/// result longer than MAX_PATH.
		/// </summary>
		public static bool PathCanonicalize(StringBuilder lpszDst, string lpszSrc)
		{
			if (null == lpszDst || null == lpszSrc)
			{
				return false;
			}

			char separator = (lpszSrc.IndexOf('\\') >= 0 || lpszSrc.IndexOf('/') < 0) ? '\\' : '/';
			string[] parts = lpszSrc.Split(separator);
			var result = new System.Collections.Generic.List<string>();
			// The first entry is the root ("C:", "" for a leading separator) or a relative name.
			int rootCount = (parts.Length > 1 && (parts[0].Length == 0 || parts[0].EndsWith(":"))) ? 1 : 0;
			for (int i = 0; i < parts.Length; i++)
			{
				string part = parts[i];
				if (i >= rootCount && "." == part)
				{
					continue;
				}
				if (i >= rootCount && ".." == part)
				{
					if (result.Count > rootCount)
					{
						result.RemoveAt(result.Count - 1);
					}
					continue;
				}
				result.Add(part);
			}

			string path = string.Join(separator.ToString(), result.ToArray());
			if (1 == result.Count && 1 == rootCount)
			{
				path += separator;
			}
			if (path.Length >= (int) Win32Defines.MaxPath)
			{
				return false;
			}

			lpszDst.Length = 0;
			lpszDst.Append(path);
			return true;
		}

		/// <summary>
		/// Gets the device context of a window, or of the screen for IntPtr.Zero.
		/// </summary>
		[DllImport("user32.dll")]
		public static extern IntPtr GetDC(IntPtr hWnd);

		[DllImport("user32.dll")]
		public static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

		[DllImport("gdi32.dll")]
		public static extern int GetDeviceCaps(IntPtr hdc, int nIndex);

		/// <summary>
		/// The window procedure (and common dialog hook) signature.
		/// </summary>
		public delegate IntPtr WndProc(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

		/// <summary>
		/// A null window handle for the HandleRef parameters.
		/// </summary>
		public static readonly HandleRef NullHandleRef = new HandleRef(null, IntPtr.Zero);

		/// <summary>
		/// Common dialog flag: ask before creating a file that does not exist.
		/// </summary>
		public const int OFN_CREATEPROMPT = 0x00002000;

		/// <summary>
		/// Common dialog flag: ask before overwriting a file that exists.
		/// </summary>
		public const int OFN_OVERWRITEPROMPT = 0x00000002;

		/// <summary>
		/// CommDlgExtendedError: the file name is not valid.
		/// </summary>
		public const int FNERR_INVALIDFILENAME = 0x3002;

		/// <summary>
		/// The settings of an open or save file dialog (OPENFILENAME, wide characters).
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		public class OPENFILENAME_I
		{
			public int lStructSize = Marshal.SizeOf(typeof(OPENFILENAME_I));
			public IntPtr hwndOwner;
			public IntPtr hInstance;
			public string lpstrFilter;
			public IntPtr lpstrCustomFilter = IntPtr.Zero;
			public int nMaxCustFilter;
			public int nFilterIndex;
			public IntPtr lpstrFile;
			public int nMaxFile = (int) Win32Defines.MaxPath;
			public IntPtr lpstrFileTitle = IntPtr.Zero;
			public int nMaxFileTitle = (int) Win32Defines.MaxPath;
			public string lpstrInitialDir;
			public string lpstrTitle;
			public int Flags;
			public short nFileOffset;
			public short nFileExtension;
			public string lpstrDefExt;
			public IntPtr lCustData = IntPtr.Zero;
			public WndProc lpfnHook;
			public string lpTemplateName;
			public IntPtr pvReserved = IntPtr.Zero;
			public int dwReserved;
			public int FlagsEx;
		}

		/// <summary>
		/// The notification a file dialog sends its hook with WM_NOTIFY.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		public struct OFNOTIFY
		{
			public IntPtr hdr_hwndFrom;
			public IntPtr hdr_idFrom;
			public int hdr_code;
			public IntPtr lpOFN;
			public IntPtr pszFile;
		}

		[StructLayout(LayoutKind.Sequential)]
		public struct RECT
		{
			public int left;
			public int top;
			public int right;
			public int bottom;
		}

		/// <summary>
		/// A point, a class so that the functions that change it give it back.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		public class POINT
		{
			public int x;
			public int y;
		}

		[DllImport("comdlg32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool GetOpenFileName([In, Out] OPENFILENAME_I ofn);

		[DllImport("comdlg32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool GetSaveFileName([In, Out] OPENFILENAME_I ofn);

		/// <summary>
		/// Gets the error of the last common dialog call (0 where it was cancelled).
		/// </summary>
		[DllImport("comdlg32.dll")]
		public static extern int CommDlgExtendedError();

		[DllImport("user32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern IntPtr CreateWindowEx(int dwExStyle, string lpszClassName, string lpszWindowName, WindowStyles style, int x, int y, int width, int height, HandleRef hWndParent, HandleRef hMenu, HandleRef hInst, [MarshalAs(UnmanagedType.AsAny)] object pvParam);

		[DllImport("user32.dll", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool DestroyWindow(IntPtr hWnd);

		[DllImport("user32.dll")]
		public static extern IntPtr GetDlgItem(IntPtr hDlg, int nIDDlgItem);

		[DllImport("user32.dll")]
		public static extern IntPtr GetParent(HandleRef hWnd);

		[DllImport("user32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool GetWindowRect(HandleRef hWnd, ref RECT rect);

		[DllImport("user32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool ScreenToClient(HandleRef hWnd, [In, Out] POINT pt);

		[DllImport("user32.dll", CharSet = CharSet.Unicode)]
		public static extern IntPtr SendMessage(HandleRef hWnd, WindowMessages msg, IntPtr wParam, IntPtr lParam);

		[DllImport("user32.dll", CharSet = CharSet.Unicode)]
		public static extern IntPtr SendMessage(HandleRef hWnd, WindowMessages msg, IntPtr wParam, string lParam);

		[DllImport("user32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool SetForegroundWindow(HandleRef hWnd);

		[DllImport("user32.dll", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool SetWindowPos(HandleRef hWnd, HandleRef hWndInsertAfter, int x, int y, int cx, int cy, SetWindowPosFlags flags);

		[DllImport("user32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool SetWindowText(IntPtr hWnd, string lpString);
	}
}
