/*
 * Declares the advapi32 service control manager calls. CheckPermissions opens the manager on the
 * given machine with enumerate access and reports whether a handle came back. It closes any handle
 * it opens.
 */
using System;
using System.Runtime.InteropServices;

namespace PeltaVik.ServiceProcess
{
	public class SCManagerUtil
	{
		public const int SC_MANAGER_ENUMERATE_SERVICE = 0x0004;

		[DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "CloseServiceHandle")]
		public static extern bool CloseServiceHandle(IntPtr handle);

		[DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "OpenSCManager")]
		public static extern IntPtr OpenSCManager(string machineName, string databaseName, int access);

		public static bool CheckPermissions(string machineName)
		{
			IntPtr handle = OpenSCManager(machineName, null, SC_MANAGER_ENUMERATE_SERVICE);
			if (handle == IntPtr.Zero)
			{
				return false;
			}

			CloseServiceHandle(handle);
			return true;
		}
	}
}
