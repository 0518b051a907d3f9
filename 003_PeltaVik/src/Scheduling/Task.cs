using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Windows.Forms;

namespace PeltaVik.Scheduling
{
	/// <summary>
	/// The status of a scheduled task, as the scheduler reports it (its SCHED_S_TASK_* codes).
	/// </summary>
	public enum TaskStatus
	{
		[Description("Ready")]
		TaskReady = 0x00041300,
		[Description("Running")]
		TaskRunning = 0x00041301,
		[Description("Disabled")]
		TaskDisabled = 0x00041302,
		[Description("Never run")]
		TaskNeverRun = 0x00041303,
		[Description("No more runs")]
		TaskNoMoreRuns = 0x00041304,
		[Description("Not scheduled")]
		TaskNotScheduled = 0x00041305,
		[Description("Terminated")]
		TaskTerminated = 0x00041306,
		[Description("No valid triggers")]
		TaskNoValidTriggers = 0x00041307,
		[Description("Event trigger")]
		TaskEventTrigger = 0x00041308,

		// The names the scheduled packages window reads these two by.
		[Description("No more runs")]
		NoMoreRuns = TaskNoMoreRuns,
		[Description("Not scheduled")]
		NotScheduled = TaskNotScheduled,
	}

	/// <summary>
	/// Flags of a scheduled task (its TASK_FLAG_* values).
	/// </summary>
	[Flags]
	public enum TaskFlags
	{
		RunOnlyIfLoggedOn = 0x2000,
	}

	/// <summary>
	/// One scheduled task of the scheduler. The caller closes it with Close.
	/// </summary>
	public class Task
	{
		private ITask iTask;

		internal Task(ITask iTask)
		{
			this.iTask = iTask;
			Triggers = new TriggerList(iTask);
		}

		public string AccountName
		{
			get
			{
				iTask.GetAccountInformation(out string accountName);
				return accountName;
			}
		}

		public string ApplicationName
		{
			get
			{
				iTask.GetApplicationName(out string applicationName);
				return applicationName;
			}
			set { iTask.SetApplicationName(value); }
		}

		public string Comment
		{
			get
			{
				iTask.GetComment(out string comment);
				return comment;
			}
			set { iTask.SetComment(value); }
		}

		public string Creator
		{
			get
			{
				iTask.GetCreator(out string creator);
				return creator;
			}
		}

		public int ExitCode
		{
			get
			{
				iTask.GetExitCode(out uint exitCode);
				return unchecked((int)exitCode);
			}
		}

		public TaskFlags Flags
		{
			get
			{
				iTask.GetFlags(out uint flags);
				return (TaskFlags)flags;
			}
			set { iTask.SetFlags((uint)value); }
		}

		/// <summary>
		/// The minutes the machine must be idle before an on-idle trigger runs the task; the
		/// deadline the scheduler keeps with it is left as it is.
		/// </summary>
		public short IdleWaitMinutes
		{
			get
			{
				iTask.GetIdleWait(out ushort idleMinutes, out ushort deadlineMinutes);
				return (short)idleMinutes;
			}
			set
			{
				iTask.GetIdleWait(out ushort idleMinutes, out ushort deadlineMinutes);
				iTask.SetIdleWait((ushort)value, deadlineMinutes);
			}
		}

		/// <summary>
		/// DateTime.MinValue when the task has never run.
		/// </summary>
		public DateTime MostRecentRunTime
		{
			get
			{
				SystemTime st = new SystemTime();
				iTask.GetMostRecentRunTime(ref st);
				return TaskSchedulerInterop.ToDateTime(st);
			}
		}

		/// <summary>
		/// DateTime.MinValue when no run is due (no trigger, or the task is disabled).
		/// </summary>
		public DateTime NextRunTime
		{
			get
			{
				SystemTime st = new SystemTime();
				iTask.GetNextRunTime(ref st);
				return TaskSchedulerInterop.ToDateTime(st);
			}
		}

		public TaskStatus Status
		{
			get
			{
				iTask.GetStatus(out int status);
				return (TaskStatus)status;
			}
		}

		public TriggerList Triggers { get; }

		/// <summary>
		/// Releases the task; the object can't be used afterwards.
		/// </summary>
		public void Close()
		{
			if (iTask != null)
			{
				TaskSchedulerInterop.Release(iTask);
				iTask = null;
			}
		}

		/// <summary>
		/// Shows the scheduler's own property sheet of the task; true when the user accepted it.
		/// </summary>
		public bool DisplayPropertySheet(IWin32Window owner)
		{
			return 0 == iTask.EditWorkItem(owner == null ? IntPtr.Zero : owner.Handle, 0);
		}

		public void Save()
		{
			((IPersistFile)iTask).Save(null, true);
		}

		/// <summary>
		/// A null password is for a task that only runs while the user is logged on.
		/// </summary>
		public void SetAccountInformation(string accountName, string password)
		{
			iTask.SetAccountInformation(accountName, password);
		}
	}
}
