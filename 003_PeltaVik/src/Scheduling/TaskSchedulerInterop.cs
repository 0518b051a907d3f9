using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

// The task scheduler's stand-in (stubs/TaskScheduler) implements these interfaces.
[assembly: InternalsVisibleTo("TaskScheduler")]

namespace PeltaVik.Scheduling
{
	/// <summary>
	/// The COM interfaces and structures of the Windows task scheduler (mstask) that the wrapper
	/// classes of this namespace call.
	/// </summary>
	internal static class TaskSchedulerInterop
	{
		public static readonly Guid CLSID_CTaskScheduler = new Guid("148BD52A-A2AB-11CE-B11F-00AA00530503");
		public static readonly Guid CLSID_CTask = new Guid("148BD520-A2AB-11CE-B11F-00AA00530503");
		public static readonly Guid IID_ITask = new Guid("148BD524-A2AB-11CE-B11F-00AA00530503");

		/// <summary>
		/// HRESULT_FROM_WIN32(ERROR_FILE_NOT_FOUND): the named task does not exist.
		/// </summary>
		public const int COR_E_FILENOTFOUND = unchecked((int)0x80070002);

		/// <summary>
		/// The setting naming the type (with its assembly) of a managed stand-in for the scheduler;
		/// unset, the scheduler's COM class is used.
		/// </summary>
		public const string StandInVariable = "PELTAVIK_TASKSCHEDULER";

		public static string StandInTypeName
		{
			get { return Environment.GetEnvironmentVariable(StandInVariable); }
		}

		/// <summary>
		/// Creates the scheduler of this machine, or the stand-in that the setting names.
		/// </summary>
		public static ITaskScheduler CreateTaskScheduler()
		{
			Type type = string.IsNullOrEmpty(StandInTypeName)
				? Type.GetTypeFromCLSID(CLSID_CTaskScheduler, true)
				: Type.GetType(StandInTypeName, true);
			return (ITaskScheduler)Activator.CreateInstance(type);
		}

		/// <summary>
		/// Releases a COM object; the stand-in's objects are managed and need no release.
		/// </summary>
		public static void Release(object o)
		{
			if (Marshal.IsComObject(o))
			{
				Marshal.ReleaseComObject(o);
			}
		}

		public static DateTime ToDateTime(SystemTime st)
		{
			// A zeroed SYSTEMTIME is how the scheduler says "no time".
			if (st.Year == 0)
			{
				return DateTime.MinValue;
			}
			return new DateTime(st.Year, st.Month, st.Day, st.Hour, st.Minute, st.Second, st.Milliseconds);
		}
	}

	[StructLayout(LayoutKind.Sequential)]
	internal struct SystemTime
	{
		public ushort Year;
		public ushort Month;
		public ushort DayOfWeek;
		public ushort Day;
		public ushort Hour;
		public ushort Minute;
		public ushort Second;
		public ushort Milliseconds;
	}

	internal enum TaskTriggerType
	{
		RunOnce = 0,
		Daily = 1,
		Weekly = 2,
		MonthlyDate = 3,
		MonthlyDOW = 4,
		OnIdle = 5,
		OnSystemStart = 6,
		OnLogon = 7,
	}

	[Flags]
	internal enum TaskTriggerFlags : uint
	{
		HasEndDate = 0x1,
		KillAtDurationEnd = 0x2,
		Disabled = 0x4,
	}

	/// <summary>
	/// TASK_TRIGGER. The union of the trigger kinds' data sits at Data0..Data2 (three WORDs) or
	/// Days (the DWORD of the monthly-date kind).
	/// </summary>
	[StructLayout(LayoutKind.Explicit, Size = 48)]
	internal struct TaskTriggerData
	{
		[FieldOffset(0)] public ushort TriggerSize;
		[FieldOffset(2)] public ushort Reserved1;
		[FieldOffset(4)] public ushort BeginYear;
		[FieldOffset(6)] public ushort BeginMonth;
		[FieldOffset(8)] public ushort BeginDay;
		[FieldOffset(10)] public ushort EndYear;
		[FieldOffset(12)] public ushort EndMonth;
		[FieldOffset(14)] public ushort EndDay;
		[FieldOffset(16)] public ushort StartHour;
		[FieldOffset(18)] public ushort StartMinute;
		[FieldOffset(20)] public uint MinutesDuration;
		[FieldOffset(24)] public uint MinutesInterval;
		[FieldOffset(28)] public TaskTriggerFlags Flags;
		[FieldOffset(32)] public TaskTriggerType TriggerType;
		[FieldOffset(36)] public ushort Data0;
		[FieldOffset(38)] public ushort Data1;
		[FieldOffset(40)] public ushort Data2;
		[FieldOffset(36)] public uint Days;
		[FieldOffset(44)] public ushort Reserved2;
		[FieldOffset(46)] public ushort RandomMinutesInterval;
	}

	[ComImport, Guid("148BD527-A2AB-11CE-B11F-00AA00530503"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface ITaskScheduler
	{
		void SetTargetComputer([MarshalAs(UnmanagedType.LPWStr)] string computer);
		void GetTargetComputer([MarshalAs(UnmanagedType.LPWStr)] out string computer);
		void Enum(out IEnumWorkItems enumWorkItems);
		[PreserveSig]
		int Activate([MarshalAs(UnmanagedType.LPWStr)] string name, [In] ref Guid riid, [MarshalAs(UnmanagedType.IUnknown)] out object unknown);
		[PreserveSig]
		int Delete([MarshalAs(UnmanagedType.LPWStr)] string name);
		void NewWorkItem([MarshalAs(UnmanagedType.LPWStr)] string name, [In] ref Guid rclsid, [In] ref Guid riid, [MarshalAs(UnmanagedType.IUnknown)] out object unknown);
		void AddWorkItem([MarshalAs(UnmanagedType.LPWStr)] string name, [MarshalAs(UnmanagedType.IUnknown)] object workItem);
		void IsOfType([MarshalAs(UnmanagedType.LPWStr)] string name, [In] ref Guid riid);
	}

	[ComImport, Guid("148BD528-A2AB-11CE-B11F-00AA00530503"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IEnumWorkItems
	{
		/// <summary>
		/// Returns S_FALSE when fewer names than asked for are left.
		/// </summary>
		[PreserveSig]
		int Next(uint celt, out IntPtr names, out uint fetched);
		void Skip(uint celt);
		void Reset();
		void Clone(out IEnumWorkItems enumWorkItems);
	}

	[ComImport, Guid("148BD52B-A2AB-11CE-B11F-00AA00530503"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface ITaskTrigger
	{
		void SetTrigger([In] ref TaskTriggerData trigger);
		void GetTrigger(ref TaskTriggerData trigger);
		void GetTriggerString([MarshalAs(UnmanagedType.LPWStr)] out string trigger);
	}

	/// <summary>
	/// ITask, with the methods of IScheduledWorkItem that it derives from first.
	/// </summary>
	[ComImport, Guid("148BD524-A2AB-11CE-B11F-00AA00530503"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface ITask
	{
		// IScheduledWorkItem
		void CreateTrigger(out ushort newTrigger, out ITaskTrigger trigger);
		void DeleteTrigger(ushort trigger);
		void GetTriggerCount(out ushort count);
		void GetTrigger(ushort index, out ITaskTrigger trigger);
		void GetTriggerString(ushort index, [MarshalAs(UnmanagedType.LPWStr)] out string trigger);
		void GetRunTimes([In] ref SystemTime begin, [In] ref SystemTime end, ref ushort count, out IntPtr runTimes);
		void GetNextRunTime(ref SystemTime nextRun);
		void SetIdleWait(ushort idleMinutes, ushort deadlineMinutes);
		void GetIdleWait(out ushort idleMinutes, out ushort deadlineMinutes);
		void Run();
		void Terminate();
		[PreserveSig]
		int EditWorkItem(IntPtr parent, uint reserved);
		void GetMostRecentRunTime(ref SystemTime lastRun);
		void GetStatus(out int status);
		void GetExitCode(out uint exitCode);
		void SetComment([MarshalAs(UnmanagedType.LPWStr)] string comment);
		void GetComment([MarshalAs(UnmanagedType.LPWStr)] out string comment);
		void SetCreator([MarshalAs(UnmanagedType.LPWStr)] string creator);
		void GetCreator([MarshalAs(UnmanagedType.LPWStr)] out string creator);
		void SetWorkItemData(ushort count, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)] byte[] data);
		void GetWorkItemData(out ushort count, out IntPtr data);
		void SetErrorRetryCount(ushort retryCount);
		void GetErrorRetryCount(out ushort retryCount);
		void SetErrorRetryInterval(ushort retryInterval);
		void GetErrorRetryInterval(out ushort retryInterval);
		void SetFlags(uint flags);
		void GetFlags(out uint flags);
		void SetAccountInformation([MarshalAs(UnmanagedType.LPWStr)] string accountName, [MarshalAs(UnmanagedType.LPWStr)] string password);
		void GetAccountInformation([MarshalAs(UnmanagedType.LPWStr)] out string accountName);

		// ITask
		void SetApplicationName([MarshalAs(UnmanagedType.LPWStr)] string applicationName);
		void GetApplicationName([MarshalAs(UnmanagedType.LPWStr)] out string applicationName);
		void SetParameters([MarshalAs(UnmanagedType.LPWStr)] string parameters);
		void GetParameters([MarshalAs(UnmanagedType.LPWStr)] out string parameters);
		void SetWorkingDirectory([MarshalAs(UnmanagedType.LPWStr)] string workingDirectory);
		void GetWorkingDirectory([MarshalAs(UnmanagedType.LPWStr)] out string workingDirectory);
		void SetPriority(uint priority);
		void GetPriority(out uint priority);
		void SetTaskFlags(uint flags);
		void GetTaskFlags(out uint flags);
		void SetMaxRunTime(uint maxRunTimeMS);
		void GetMaxRunTime(out uint maxRunTimeMS);
	}
}
