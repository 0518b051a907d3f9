// Stand-in for a task of the Windows task scheduler (mstask's CTask: ITask, ITaskTrigger and IPersistFile): a task
// file of "name=value" lines holding the task's application, parameters, comment, creator, flags, account, idle wait,
// last run, exit code and triggers (the TASK_TRIGGER fields). Its status and next run time are computed from the
// triggers; Run starts the application with its parameters (a batch file through /bin/sh off Windows).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices.ComTypes;
using System.Text;
using PeltaVik.Scheduling;

namespace TaskSchedulerStandIn
{
	internal class WorkItem : ITask, IPersistFile
	{
		private const uint TASK_FLAG_DISABLED = 0x4;

		private readonly string path;
		internal string ApplicationName = string.Empty;
		internal string Parameters = string.Empty;
		internal string WorkingDirectory = string.Empty;
		internal string Comment = string.Empty;
		internal string Creator = string.Empty;
		internal string Account = string.Empty;
		internal uint Flags;
		internal uint TaskFlags;
		internal ushort IdleMinutes = 10;
		internal ushort DeadlineMinutes = 60;
		internal DateTime LastRun = DateTime.MinValue;
		internal uint ExitCode;
		internal int ProcessId;
		internal readonly List<TaskTriggerData> Triggers = new List<TaskTriggerData>();

		internal WorkItem(string path)
		{
			this.path = path;
		}

		internal static WorkItem Load(string path)
		{
			WorkItem task = new WorkItem(path);
			foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
			{
				int equals = line.IndexOf('=');
				if (equals < 0)
				{
					continue;
				}
				string value = Uri.UnescapeDataString(line.Substring(equals + 1));
				switch (line.Substring(0, equals))
				{
					case "ApplicationName": task.ApplicationName = value; break;
					case "Parameters": task.Parameters = value; break;
					case "WorkingDirectory": task.WorkingDirectory = value; break;
					case "Comment": task.Comment = value; break;
					case "Creator": task.Creator = value; break;
					case "Account": task.Account = value; break;
					case "Flags": task.Flags = uint.Parse(value); break;
					case "TaskFlags": task.TaskFlags = uint.Parse(value); break;
					case "IdleMinutes": task.IdleMinutes = ushort.Parse(value); break;
					case "DeadlineMinutes": task.DeadlineMinutes = ushort.Parse(value); break;
					case "LastRun": task.LastRun = DateTime.Parse(value, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind); break;
					case "ExitCode": task.ExitCode = uint.Parse(value); break;
					case "ProcessId": task.ProcessId = int.Parse(value); break;
					case "Trigger": task.Triggers.Add(ParseTrigger(value)); break;
				}
			}
			return task;
		}

		private void Write()
		{
			StringBuilder sb = new StringBuilder();
			// A comment may span lines: line breaks (and %) are written escaped.
			Action<string, object> add = (name, value) => sb.Append(name).Append('=').AppendLine(Convert.ToString(value, CultureInfo.InvariantCulture).Replace("%", "%25").Replace("\r", "%0D").Replace("\n", "%0A"));
			add("ApplicationName", ApplicationName);
			add("Parameters", Parameters);
			add("WorkingDirectory", WorkingDirectory);
			add("Comment", Comment);
			add("Creator", Creator);
			add("Account", Account);
			add("Flags", Flags);
			add("TaskFlags", TaskFlags);
			add("IdleMinutes", IdleMinutes);
			add("DeadlineMinutes", DeadlineMinutes);
			add("LastRun", LastRun.ToString("o", CultureInfo.InvariantCulture));
			add("ExitCode", ExitCode);
			add("ProcessId", ProcessId);
			foreach (TaskTriggerData trigger in Triggers)
			{
				add("Trigger", FormatTrigger(trigger));
			}
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllText(path, sb.ToString(), new UTF8Encoding(false));
		}

		/// <summary>
		/// The TASK_TRIGGER fields as "Name:value" pairs.
		/// </summary>
		private static string FormatTrigger(TaskTriggerData trigger)
		{
			List<string> fields = new List<string>();
			foreach (FieldInfo field in typeof(TaskTriggerData).GetFields())
			{
				fields.Add(field.Name + ":" + Convert.ToInt64(field.GetValue(trigger)));
			}
			return string.Join(" ", fields);
		}

		private static TaskTriggerData ParseTrigger(string text)
		{
			object trigger = new TaskTriggerData();
			foreach (string pair in text.Split(' '))
			{
				string[] parts = pair.Split(':');
				FieldInfo field = typeof(TaskTriggerData).GetField(parts[0]);
				long value = long.Parse(parts[1]);
				field.SetValue(trigger, field.FieldType.IsEnum ? Enum.ToObject(field.FieldType, value) : Convert.ChangeType(value, field.FieldType));
			}
			return (TaskTriggerData)trigger;
		}

		/// <summary>
		/// The earliest time after the given one at which a trigger fires; DateTime.MinValue when none will.
		/// </summary>
		internal DateTime GetNextRunTime(DateTime after)
		{
			DateTime next = DateTime.MinValue;
			if ((Flags & TASK_FLAG_DISABLED) != 0)
			{
				return next;
			}
			foreach (TaskTriggerData trigger in Triggers)
			{
				DateTime time = GetNextRunTime(trigger, after);
				if (time != DateTime.MinValue && (next == DateTime.MinValue || time < next))
				{
					next = time;
				}
			}
			return next;
		}

		private static DateTime GetNextRunTime(TaskTriggerData trigger, DateTime after)
		{
			if ((trigger.Flags & TaskTriggerFlags.Disabled) != 0 || trigger.TriggerType >= TaskTriggerType.OnIdle)
			{
				return DateTime.MinValue;
			}
			DateTime begin = new DateTime(trigger.BeginYear, trigger.BeginMonth, trigger.BeginDay);
			DateTime end = (trigger.Flags & TaskTriggerFlags.HasEndDate) != 0 ? new DateTime(trigger.EndYear, trigger.EndMonth, trigger.EndDay) : DateTime.MaxValue.Date;
			// A day before the one asked about may still be repeating into it.
			DateTime day = begin > after.Date.AddDays(-1) ? begin : after.Date.AddDays(-1);
			for (DateTime last = day.AddYears(5); day <= end && day < last; day = day.AddDays(1))
			{
				if (!Fires(trigger, begin, day))
				{
					continue;
				}
				DateTime start = day.AddHours(trigger.StartHour).AddMinutes(trigger.StartMinute);
				for (uint minutes = 0; minutes == 0 || (trigger.MinutesInterval != 0 && minutes < trigger.MinutesDuration); minutes += trigger.MinutesInterval)
				{
					if (start.AddMinutes(minutes) > after)
					{
						return start.AddMinutes(minutes);
					}
					if (trigger.MinutesInterval == 0)
					{
						break;
					}
				}
			}
			return DateTime.MinValue;
		}

		private static bool Fires(TaskTriggerData trigger, DateTime begin, DateTime day)
		{
			bool weekDay = (trigger.Data1 & (1 << (int)day.DayOfWeek)) != 0;
			bool month = (trigger.Data2 & (1 << (day.Month - 1))) != 0;
			switch (trigger.TriggerType)
			{
				case TaskTriggerType.RunOnce:
					return day == begin;
				case TaskTriggerType.Daily:
					return (day - begin).Days % Math.Max(1, (int)trigger.Data0) == 0;
				case TaskTriggerType.Weekly:
					// Weeks count from the Sunday of the begin date's week.
					return weekDay && ((day - begin.AddDays(-(int)begin.DayOfWeek)).Days / 7) % Math.Max(1, (int)trigger.Data0) == 0;
				case TaskTriggerType.MonthlyDate:
					return month && (trigger.Days & (1u << (day.Day - 1))) != 0;
				case TaskTriggerType.MonthlyDOW:
					return month && weekDay && (trigger.Data0 == 5 ? day.AddDays(7).Month != day.Month : (day.Day - 1) / 7 + 1 == trigger.Data0);
			}
			return false;
		}

		private bool IsRunning()
		{
			try
			{
				return ProcessId != 0 && !Process.GetProcessById(ProcessId).HasExited;
			}
			catch (Exception)
			{
				return false;
			}
		}

		private static void SetSystemTime(DateTime time, ref SystemTime st)
		{
			st = new SystemTime();
			if (time != DateTime.MinValue)
			{
				st.Year = (ushort)time.Year;
				st.Month = (ushort)time.Month;
				st.DayOfWeek = (ushort)time.DayOfWeek;
				st.Day = (ushort)time.Day;
				st.Hour = (ushort)time.Hour;
				st.Minute = (ushort)time.Minute;
				st.Second = (ushort)time.Second;
			}
		}

		// ITask (with IScheduledWorkItem)

		public void CreateTrigger(out ushort newTrigger, out ITaskTrigger trigger)
		{
			TaskTriggerData data = new TaskTriggerData();
			data.TriggerSize = 48;
			data.BeginYear = (ushort)DateTime.Today.Year;
			data.BeginMonth = (ushort)DateTime.Today.Month;
			data.BeginDay = (ushort)DateTime.Today.Day;
			data.TriggerType = TaskTriggerType.RunOnce;
			Triggers.Add(data);
			newTrigger = (ushort)(Triggers.Count - 1);
			trigger = new TaskTrigger(this, newTrigger);
		}

		public void DeleteTrigger(ushort trigger)
		{
			Triggers.RemoveAt(trigger);
		}

		public void GetTriggerCount(out ushort count)
		{
			count = (ushort)Triggers.Count;
		}

		public void GetTrigger(ushort index, out ITaskTrigger trigger)
		{
			if (index >= Triggers.Count)
			{
				throw new ArgumentOutOfRangeException("index");
			}
			trigger = new TaskTrigger(this, index);
		}

		public void GetTriggerString(ushort index, out string trigger)
		{
			new TaskTrigger(this, index).GetTriggerString(out trigger);
		}

		/// <summary>
		/// When no run is to come, this stub leaves a zeroed time and gives no status, whereas the
		/// scheduler also returns a status such as SCHED_S_TASK_NO_MORE_RUNS.
		/// </summary>
		public void GetNextRunTime(ref SystemTime nextRun)
		{
			SetSystemTime(GetNextRunTime(DateTime.Now), ref nextRun);
		}

		public void SetIdleWait(ushort idleMinutes, ushort deadlineMinutes)
		{
			IdleMinutes = idleMinutes;
			DeadlineMinutes = deadlineMinutes;
		}

		public void GetIdleWait(out ushort idleMinutes, out ushort deadlineMinutes)
		{
			idleMinutes = IdleMinutes;
			deadlineMinutes = DeadlineMinutes;
		}

		/// <summary>
		/// Starts the application with its parameters now and keeps the run's time, and its exit code once it ends.
		/// </summary>
		public void Run()
		{
			ProcessStartInfo info = new ProcessStartInfo(ApplicationName, Parameters);
			info.UseShellExecute = false;
			info.WorkingDirectory = WorkingDirectory;
			string extension = Path.GetExtension(ApplicationName).ToLowerInvariant();
			if (Path.DirectorySeparatorChar == '/' && (extension == ".bat" || extension == ".cmd"))
			{
				// Off Windows a batch file has no interpreter of its own: the system's shell runs it.
				info.FileName = "/bin/sh";
				info.Arguments = "\"" + ApplicationName + "\" " + Parameters;
			}
			Process process = new Process();
			process.StartInfo = info;
			process.EnableRaisingEvents = true;
			process.Exited += delegate
			{
				lock (this)
				{
					try
					{
						WorkItem task = Load(path);
						task.ExitCode = (uint)process.ExitCode;
						task.ProcessId = 0;
						task.Write();
					}
					catch (Exception)
					{
						// The task was deleted meanwhile.
					}
				}
			};
			lock (this)
			{
				process.Start();
				LastRun = DateTime.Now;
				ProcessId = process.Id;
				Write();
			}
		}

		public void GetMostRecentRunTime(ref SystemTime lastRun)
		{
			SetSystemTime(LastRun, ref lastRun);
		}

		public void GetStatus(out int status)
		{
			if (IsRunning())
				status = (int)TaskStatus.TaskRunning;
			else if ((Flags & TASK_FLAG_DISABLED) != 0)
				status = (int)TaskStatus.TaskDisabled;
			else if (Triggers.Count == 0)
				status = (int)TaskStatus.TaskNotScheduled;
			else if (GetNextRunTime(DateTime.Now) == DateTime.MinValue && Triggers.TrueForAll(t => t.TriggerType < TaskTriggerType.OnIdle))
				status = (int)TaskStatus.TaskNoMoreRuns;
			else
				status = (int)(LastRun == DateTime.MinValue ? TaskStatus.TaskNeverRun : TaskStatus.TaskReady);
		}

		public void GetExitCode(out uint exitCode)
		{
			exitCode = ExitCode;
		}

		public void SetComment(string comment) { Comment = comment ?? string.Empty; }
		public void GetComment(out string comment) { comment = Comment; }
		public void GetCreator(out string creator) { creator = Creator; }
		public void SetCreator(string creator) { Creator = creator ?? string.Empty; }
		public void SetFlags(uint flags) { Flags = flags; }
		public void GetFlags(out uint flags) { flags = Flags; }

		/// <summary>
		/// The stand-in keeps the account's name only; its tasks run as the running user.
		/// </summary>
		public void SetAccountInformation(string accountName, string password) { Account = accountName ?? string.Empty; }
		public void GetAccountInformation(out string accountName) { accountName = Account; }
		public void SetApplicationName(string applicationName) { ApplicationName = applicationName ?? string.Empty; }
		public void GetApplicationName(out string applicationName) { applicationName = ApplicationName; }
		public void SetParameters(string parameters) { Parameters = parameters ?? string.Empty; }
		public void GetParameters(out string parameters) { parameters = Parameters; }
		public void SetWorkingDirectory(string workingDirectory) { WorkingDirectory = workingDirectory ?? string.Empty; }
		public void GetWorkingDirectory(out string workingDirectory) { workingDirectory = WorkingDirectory; }
		public void SetTaskFlags(uint flags) { TaskFlags = flags; }
		public void GetTaskFlags(out uint flags) { flags = TaskFlags; }

		/// <summary>
		/// The scheduler's own property sheet of the task, which the stand-in does not have.
		/// </summary>
		public int EditWorkItem(IntPtr parent, uint reserved)
		{
			throw new NotSupportedException("The task scheduler's stand-in has no property sheet; edit the task in Combine.");
		}

		public void GetRunTimes(ref SystemTime begin, ref SystemTime end, ref ushort count, out IntPtr runTimes) => throw new NotImplementedException();
		/// <summary>
		/// Terminate throws in this stub, whereas the scheduler's Terminate ends the task's running
		/// instance.
		/// </summary>
		public void Terminate() => throw new NotImplementedException();
		public void SetWorkItemData(ushort count, byte[] data) => throw new NotImplementedException();
		public void GetWorkItemData(out ushort count, out IntPtr data) => throw new NotImplementedException();
		public void SetErrorRetryCount(ushort retryCount) => throw new NotImplementedException();
		public void GetErrorRetryCount(out ushort retryCount) => throw new NotImplementedException();
		public void SetErrorRetryInterval(ushort retryInterval) => throw new NotImplementedException();
		public void GetErrorRetryInterval(out ushort retryInterval) => throw new NotImplementedException();
		public void SetPriority(uint priority) => throw new NotImplementedException();
		public void GetPriority(out uint priority) => throw new NotImplementedException();
		public void SetMaxRunTime(uint maxRunTimeMS) => throw new NotImplementedException();
		public void GetMaxRunTime(out uint maxRunTimeMS) => throw new NotImplementedException();

		// IPersistFile: Save(null, true) writes the task's file.

		public void Save(string fileName, bool remember)
		{
			Write();
		}

		public void GetClassID(out Guid classID) { classID = TaskSchedulerInterop.CLSID_CTask; }
		public int IsDirty() => throw new NotImplementedException();
		/// <summary>
		/// IPersistFile.Load throws here, so tasks are read only through Activate.
		/// </summary>
		public void Load(string fileName, int mode) => throw new NotImplementedException();
		public void SaveCompleted(string fileName) => throw new NotImplementedException();
		public void GetCurFile(out string fileName) => throw new NotImplementedException();
	}

	/// <summary>
	/// One trigger of a task, changed in the task until the task is saved.
	/// </summary>
	internal class TaskTrigger : ITaskTrigger
	{
		private readonly WorkItem task;
		private readonly int index;

		internal TaskTrigger(WorkItem task, int index)
		{
			this.task = task;
			this.index = index;
		}

		public void SetTrigger(ref TaskTriggerData trigger)
		{
			task.Triggers[index] = trigger;
		}

		public void GetTrigger(ref TaskTriggerData trigger)
		{
			trigger = task.Triggers[index];
		}

		/// <summary>
		/// The scheduler's text for the trigger, in the wrapper's words for a trigger of these fields.
		/// </summary>
		public void GetTriggerString(out string trigger)
		{
			trigger = Trigger.Create(task.Triggers[index], null).ToString();
		}
	}
}
