using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace PeltaVik.Scheduling
{
	/// <summary>
	/// The scheduled tasks of this machine, through the Windows task scheduler.
	/// </summary>
	public class ScheduledTasks : IDisposable
	{
		private const int LOGON32_LOGON_BATCH = 4;
		private const int LOGON32_PROVIDER_DEFAULT = 0;

		private ITaskScheduler its;

		public ScheduledTasks()
		{
			its = TaskSchedulerInterop.CreateTaskScheduler();
		}

		/// <summary>
		/// Checks an account that a task is to run as: one that only runs while the user is
		/// logged on needs no password, so only the account's existence is checked; otherwise
		/// the account must be able to log on as a batch job with the password.
		/// </summary>
		public static bool CheckAccountInformation(string userName, string password, bool runOnlyIfLoggedOn)
		{
			if (string.IsNullOrEmpty(userName))
			{
				return false;
			}

			if (!string.IsNullOrEmpty(TaskSchedulerInterop.StandInTypeName))
			{
				// The stand-in runs its tasks as the running user, the one account it accepts.
				int slash = userName.IndexOf('\\');
				return string.Equals(userName.Substring(slash + 1), Environment.UserName, StringComparison.OrdinalIgnoreCase)
					&& (slash < 0 || string.Equals(userName.Substring(0, slash), Environment.UserDomainName, StringComparison.OrdinalIgnoreCase));
			}

			if (runOnlyIfLoggedOn)
			{
				int sidSize = 0;
				int domainSize = 0;
				int use;
				// The first call only asks for the buffer sizes; it fails with
				// ERROR_INSUFFICIENT_BUFFER for an account that exists.
				LookupAccountName(null, userName, null, ref sidSize, null, ref domainSize, out use);
				if (sidSize == 0)
				{
					return false;
				}
				byte[] sid = new byte[sidSize];
				System.Text.StringBuilder domain = new System.Text.StringBuilder(domainSize);
				return LookupAccountName(null, userName, sid, ref sidSize, domain, ref domainSize, out use);
			}

			string domainName = null;
			string accountName = userName;
			int separator = userName.IndexOf('\\');
			if (separator >= 0)
			{
				domainName = userName.Substring(0, separator);
				accountName = userName.Substring(separator + 1);
			}

			IntPtr token;
			if (!LogonUser(accountName, domainName, password, LOGON32_LOGON_BATCH, LOGON32_PROVIDER_DEFAULT, out token))
			{
				return false;
			}
			CloseHandle(token);
			return true;
		}

		/// <summary>
		/// Creates a new task, which the scheduler keeps once it is saved. An existing task of the
		/// name is deleted first when replaceExisting is set; otherwise creating it fails.
		/// </summary>
		public Task CreateTask(string name, bool replaceExisting)
		{
			name = StripJobExtension(name);
			if (replaceExisting)
			{
				DeleteTask(name);
			}

			Guid clsid = TaskSchedulerInterop.CLSID_CTask;
			Guid iid = TaskSchedulerInterop.IID_ITask;
			its.NewWorkItem(name, ref clsid, ref iid, out object unknown);
			return new Task((ITask)unknown);
		}

		/// <summary>
		/// True when the task was deleted, false when there was none of the name.
		/// </summary>
		public bool DeleteTask(string name)
		{
			int hr = its.Delete(StripJobExtension(name));
			if (hr == TaskSchedulerInterop.COR_E_FILENOTFOUND)
			{
				return false;
			}
			Marshal.ThrowExceptionForHR(hr);
			return true;
		}

		/// <summary>
		/// The names of the scheduler's tasks, each with the ".job" ending of its file.
		/// </summary>
		public string[] GetTaskNames()
		{
			List<string> names = new List<string>();
			its.Enum(out IEnumWorkItems enumWorkItems);
			try
			{
				IntPtr namesPtr;
				uint fetched;
				while (enumWorkItems.Next(1, out namesPtr, out fetched) >= 0 && fetched == 1)
				{
					IntPtr namePtr = Marshal.ReadIntPtr(namesPtr);
					names.Add(Marshal.PtrToStringUni(namePtr));
					Marshal.FreeCoTaskMem(namePtr);
					Marshal.FreeCoTaskMem(namesPtr);
				}
			}
			finally
			{
				TaskSchedulerInterop.Release(enumWorkItems);
			}
			return names.ToArray();
		}

		/// <summary>
		/// Opens the task of the name (with or without ".job"); null when there is none, unless
		/// createIfMissing makes a new one.
		/// </summary>
		public Task OpenTask(string name, bool createIfMissing = false)
		{
			name = StripJobExtension(name);
			Guid iid = TaskSchedulerInterop.IID_ITask;
			int hr = its.Activate(name, ref iid, out object unknown);
			if (hr == TaskSchedulerInterop.COR_E_FILENOTFOUND)
			{
				return createIfMissing ? CreateTask(name, false) : null;
			}
			Marshal.ThrowExceptionForHR(hr);
			return new Task((ITask)unknown);
		}

		public void Dispose()
		{
			if (its != null)
			{
				TaskSchedulerInterop.Release(its);
				its = null;
			}
		}

		private static string StripJobExtension(string name)
		{
			if (name != null && name.EndsWith(".job", StringComparison.OrdinalIgnoreCase))
			{
				return name.Substring(0, name.Length - 4);
			}
			return name;
		}

		[DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
		private static extern bool LogonUser(string userName, string domain, string password, int logonType, int logonProvider, out IntPtr token);

		[DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
		private static extern bool LookupAccountName(string systemName, string accountName, byte[] sid, ref int sidSize, System.Text.StringBuilder domainName, ref int domainNameSize, out int use);

		[DllImport("kernel32.dll", SetLastError = true)]
		private static extern bool CloseHandle(IntPtr handle);
	}
}
