using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace PeltaVik.Scheduling
{
	[Flags]
	public enum DaysOfTheWeek : short
	{
		None = 0,
		Sunday = 0x01,
		Monday = 0x02,
		Tuesday = 0x04,
		Wednesday = 0x08,
		Thursday = 0x10,
		Friday = 0x20,
		Saturday = 0x40,
	}

	[Flags]
	public enum MonthsOfTheYear : short
	{
		None = 0,
		January = 0x001,
		February = 0x002,
		March = 0x004,
		April = 0x008,
		May = 0x010,
		June = 0x020,
		July = 0x040,
		August = 0x080,
		September = 0x100,
		October = 0x200,
		November = 0x400,
		December = 0x800,
	}

	/// <summary>
	/// The week of the month of a MonthlyDOWTrigger.
	/// </summary>
	public enum WhichWeek : short
	{
		FirstWeek = 1,
		SecondWeek = 2,
		ThirdWeek = 3,
		FourthWeek = 4,
		LastWeek = 5,
	}

	/// <summary>
	/// When a scheduled task runs: the scheduler's TASK_TRIGGER, held here until it is added to a
	/// task. A trigger read from a task also keeps the scheduler's description of it.
	/// </summary>
	public abstract class Trigger
	{
		internal TaskTriggerData data;

		/// <summary>
		/// The scheduler's text for a trigger read from a task; null for a new trigger.
		/// </summary>
		private string description;

		internal Trigger(TaskTriggerType triggerType)
		{
			data.TriggerSize = (ushort)Marshal.SizeOf(typeof(TaskTriggerData));
			data.TriggerType = triggerType;
			BeginDate = DateTime.Today;
		}

		internal Trigger(TaskTriggerData data, string description)
		{
			this.data = data;
			this.description = description;
		}

		/// <summary>
		/// The first day on which the trigger fires.
		/// </summary>
		public DateTime BeginDate
		{
			get { return new DateTime(data.BeginYear, data.BeginMonth, data.BeginDay); }
			set
			{
				data.BeginYear = (ushort)value.Year;
				data.BeginMonth = (ushort)value.Month;
				data.BeginDay = (ushort)value.Day;
			}
		}

		/// <summary>
		/// The last day on which the trigger fires; DateTime.MinValue when it has no end.
		/// </summary>
		public DateTime EndDate
		{
			get
			{
				if ((data.Flags & TaskTriggerFlags.HasEndDate) == 0)
				{
					return DateTime.MinValue;
				}
				return new DateTime(data.EndYear, data.EndMonth, data.EndDay);
			}
			set
			{
				if (value == DateTime.MinValue)
				{
					data.Flags &= ~TaskTriggerFlags.HasEndDate;
					data.EndYear = data.EndMonth = data.EndDay = 0;
				}
				else
				{
					data.Flags |= TaskTriggerFlags.HasEndDate;
					data.EndYear = (ushort)value.Year;
					data.EndMonth = (ushort)value.Month;
					data.EndDay = (ushort)value.Day;
				}
			}
		}

		/// <summary>
		/// The minutes after each start during which the task is repeated.
		/// </summary>
		public int DurationMinutes
		{
			get { return (int)data.MinutesDuration; }
			set { data.MinutesDuration = (uint)value; }
		}

		/// <summary>
		/// The minutes between repetitions; 0 when the task is not repeated.
		/// </summary>
		public int IntervalMinutes
		{
			get { return (int)data.MinutesInterval; }
			set { data.MinutesInterval = (uint)value; }
		}

		/// <summary>
		/// Whether a still running task is stopped at the end of the duration.
		/// </summary>
		public bool KillAtDurationEnd
		{
			get { return (data.Flags & TaskTriggerFlags.KillAtDurationEnd) != 0; }
			set
			{
				if (value)
					data.Flags |= TaskTriggerFlags.KillAtDurationEnd;
				else
					data.Flags &= ~TaskTriggerFlags.KillAtDurationEnd;
			}
		}

		/// <summary>
		/// The begin date at the hour and minute the trigger fires.
		/// </summary>
		public DateTime StartTime
		{
			get { return new DateTime(data.BeginYear, data.BeginMonth, data.BeginDay, data.StartHour, data.StartMinute, 0); }
		}

		internal void SetStart(short hour, short minutes)
		{
			data.StartHour = (ushort)hour;
			data.StartMinute = (ushort)minutes;
		}

		/// <summary>
		/// Makes the trigger of the kind that the scheduler's data names.
		/// </summary>
		internal static Trigger Create(TaskTriggerData data, string description)
		{
			switch (data.TriggerType)
			{
				case TaskTriggerType.RunOnce:
					return new RunOnceTrigger(data, description);
				case TaskTriggerType.Daily:
					return new DailyTrigger(data, description);
				case TaskTriggerType.Weekly:
					return new WeeklyTrigger(data, description);
				case TaskTriggerType.MonthlyDate:
					return new MonthlyTrigger(data, description);
				case TaskTriggerType.MonthlyDOW:
					return new MonthlyDOWTrigger(data, description);
				case TaskTriggerType.OnIdle:
					return new OnIdleTrigger(data, description);
				case TaskTriggerType.OnSystemStart:
					return new OnSystemStartTrigger(data, description);
				case TaskTriggerType.OnLogon:
					return new OnLogonTrigger(data, description);
			}
			throw new NotSupportedException("Unknown trigger type " + data.TriggerType);
		}

		/// <summary>
		/// The scheduler's text for a trigger read from a task; a new trigger is described from
		/// its own fields in the same words.
		/// </summary>
		public override string ToString()
		{
			return description ?? Describe();
		}

		private string Describe()
		{
			string at = "At " + StartTime.ToShortTimeString();
			string text;
			switch (data.TriggerType)
			{
				case TaskTriggerType.RunOnce:
					return at + " on " + BeginDate.ToShortDateString();
				case TaskTriggerType.Daily:
					text = at + (data.Data0 == 1 ? " every day" : " every " + data.Data0 + " days");
					break;
				case TaskTriggerType.Weekly:
					text = at + " every " + DayNames((DaysOfTheWeek)data.Data1) + " of " + (data.Data0 == 1 ? "every week" : "every " + data.Data0 + " weeks");
					break;
				case TaskTriggerType.MonthlyDate:
					text = at + " on day " + string.Join(", ", ((MonthlyTrigger)this).Days) + " of " + MonthNames((MonthsOfTheYear)data.Data2);
					break;
				case TaskTriggerType.MonthlyDOW:
					string[] weeks = { "first", "second", "third", "fourth", "last" };
					text = at + " on the " + weeks[Math.Max(1, Math.Min(5, (int)data.Data0)) - 1] + " " + DayNames((DaysOfTheWeek)data.Data1) + " of " + MonthNames((MonthsOfTheYear)data.Data2);
					break;
				case TaskTriggerType.OnIdle:
					return "Run when idle";
				case TaskTriggerType.OnSystemStart:
					return "Run at system startup";
				default:
					return "Run at user logon";
			}
			text += ", starting " + BeginDate.ToShortDateString();
			if ((data.Flags & TaskTriggerFlags.HasEndDate) != 0)
			{
				text += ", ending " + EndDate.ToShortDateString();
			}
			if (data.MinutesInterval != 0)
			{
				text += ", every " + data.MinutesInterval + " minute(s) for " + data.MinutesDuration + " minute(s)";
			}
			return text;
		}

		private static string DayNames(DaysOfTheWeek days)
		{
			List<string> names = new List<string>();
			for (int day = 0; day < 7; day++)
			{
				if (((int)days & (1 << day)) != 0)
				{
					names.Add(System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.AbbreviatedDayNames[day]);
				}
			}
			return string.Join(", ", names);
		}

		private static string MonthNames(MonthsOfTheYear months)
		{
			if ((int)months == 0xFFF)
			{
				return "every month";
			}
			List<string> names = new List<string>();
			for (int month = 0; month < 12; month++)
			{
				if (((int)months & (1 << month)) != 0)
				{
					names.Add(System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.AbbreviatedMonthNames[month]);
				}
			}
			return string.Join(", ", names);
		}
	}

	/// <summary>
	/// Fires once, at the given date and time.
	/// </summary>
	public class RunOnceTrigger : Trigger
	{
		public RunOnceTrigger(DateTime runDateTime) : base(TaskTriggerType.RunOnce)
		{
			BeginDate = runDateTime;
			SetStart((short)runDateTime.Hour, (short)runDateTime.Minute);
		}

		internal RunOnceTrigger(TaskTriggerData data, string description) : base(data, description)
		{
		}
	}

	/// <summary>
	/// Fires every so many days.
	/// </summary>
	public class DailyTrigger : Trigger
	{
		public DailyTrigger(short hour, short minutes, short daysInterval) : base(TaskTriggerType.Daily)
		{
			SetStart(hour, minutes);
			data.Data0 = (ushort)daysInterval;
		}

		internal DailyTrigger(TaskTriggerData data, string description) : base(data, description)
		{
		}

		public short DaysInterval
		{
			get { return (short)data.Data0; }
		}
	}

	/// <summary>
	/// Fires on the given days of every so many weeks.
	/// </summary>
	public class WeeklyTrigger : Trigger
	{
		public WeeklyTrigger(short hour, short minutes, DaysOfTheWeek weekDays, short weeksInterval) : base(TaskTriggerType.Weekly)
		{
			SetStart(hour, minutes);
			data.Data0 = (ushort)weeksInterval;
			data.Data1 = (ushort)weekDays;
		}

		internal WeeklyTrigger(TaskTriggerData data, string description) : base(data, description)
		{
		}

		public short WeeksInterval
		{
			get { return (short)data.Data0; }
		}

		public DaysOfTheWeek WeekDays
		{
			get { return (DaysOfTheWeek)data.Data1; }
		}
	}

	/// <summary>
	/// Fires on the given days (1 to 31) of the given months.
	/// </summary>
	public class MonthlyTrigger : Trigger
	{
		public MonthlyTrigger(short hour, short minutes, int[] days, MonthsOfTheYear months) : base(TaskTriggerType.MonthlyDate)
		{
			SetStart(hour, minutes);
			// Day n is bit n - 1 of the scheduler's mask.
			uint mask = 0;
			foreach (int day in days)
			{
				if (day < 1 || day > 31)
				{
					throw new ArgumentOutOfRangeException("days", day, "A day of the month is from 1 to 31");
				}
				mask |= 1u << (day - 1);
			}
			data.Days = mask;
			data.Data2 = (ushort)months;
		}

		internal MonthlyTrigger(TaskTriggerData data, string description) : base(data, description)
		{
		}

		/// <summary>
		/// The days of the month, in ascending order.
		/// </summary>
		public int[] Days
		{
			get
			{
				List<int> days = new List<int>();
				for (int day = 1; day <= 31; day++)
				{
					if ((data.Days & (1u << (day - 1))) != 0)
					{
						days.Add(day);
					}
				}
				return days.ToArray();
			}
		}

		public MonthsOfTheYear Months
		{
			get { return (MonthsOfTheYear)data.Data2; }
		}
	}

	/// <summary>
	/// Fires on the given days of the given week of the given months.
	/// </summary>
	public class MonthlyDOWTrigger : Trigger
	{
		public MonthlyDOWTrigger(short hour, short minutes, DaysOfTheWeek weekDays, WhichWeek whichWeeks, MonthsOfTheYear months) : base(TaskTriggerType.MonthlyDOW)
		{
			SetStart(hour, minutes);
			data.Data0 = (ushort)whichWeeks;
			data.Data1 = (ushort)weekDays;
			data.Data2 = (ushort)months;
		}

		internal MonthlyDOWTrigger(TaskTriggerData data, string description) : base(data, description)
		{
		}

		public WhichWeek WhichWeeks
		{
			get { return (WhichWeek)data.Data0; }
		}

		public DaysOfTheWeek WeekDays
		{
			get { return (DaysOfTheWeek)data.Data1; }
		}

		public MonthsOfTheYear Months
		{
			get { return (MonthsOfTheYear)data.Data2; }
		}
	}

	/// <summary>
	/// Fires when the machine has been idle for the task's idle wait.
	/// </summary>
	public class OnIdleTrigger : Trigger
	{
		public OnIdleTrigger() : base(TaskTriggerType.OnIdle)
		{
		}

		internal OnIdleTrigger(TaskTriggerData data, string description) : base(data, description)
		{
		}
	}

	/// <summary>
	/// Fires when the machine starts.
	/// </summary>
	public class OnSystemStartTrigger : Trigger
	{
		public OnSystemStartTrigger() : base(TaskTriggerType.OnSystemStart)
		{
		}

		internal OnSystemStartTrigger(TaskTriggerData data, string description) : base(data, description)
		{
		}
	}

	/// <summary>
	/// Fires when a user logs on.
	/// </summary>
	public class OnLogonTrigger : Trigger
	{
		public OnLogonTrigger() : base(TaskTriggerType.OnLogon)
		{
		}

		internal OnLogonTrigger(TaskTriggerData data, string description) : base(data, description)
		{
		}
	}

	/// <summary>
	/// The triggers of a task, read from and written to the scheduler.
	/// </summary>
	public class TriggerList : IEnumerable<Trigger>
	{
		private readonly ITask iTask;

		internal TriggerList(ITask iTask)
		{
			this.iTask = iTask;
		}

		public int Count
		{
			get
			{
				iTask.GetTriggerCount(out ushort count);
				return count;
			}
		}

		public Trigger this[int index]
		{
			get
			{
				iTask.GetTrigger((ushort)index, out ITaskTrigger iTrigger);
				try
				{
					TaskTriggerData data = new TaskTriggerData();
					data.TriggerSize = (ushort)Marshal.SizeOf(typeof(TaskTriggerData));
					iTrigger.GetTrigger(ref data);
					iTrigger.GetTriggerString(out string description);
					return Trigger.Create(data, description);
				}
				finally
				{
					TaskSchedulerInterop.Release(iTrigger);
				}
			}
		}

		/// <summary>
		/// Adds a new trigger of the task with the given trigger's settings.
		/// </summary>
		public void Add(Trigger trigger)
		{
			if (trigger == null) { throw new ArgumentNullException("trigger"); }

			iTask.CreateTrigger(out ushort index, out ITaskTrigger iTrigger);
			try
			{
				iTrigger.SetTrigger(ref trigger.data);
			}
			finally
			{
				TaskSchedulerInterop.Release(iTrigger);
			}
		}

		/// <summary>
		/// Deletes every trigger of the task.
		/// </summary>
		public void Clear()
		{
			// The scheduler renumbers the triggers after a delete, so they go from the last one.
			for (int index = Count - 1; index >= 0; index--)
			{
				iTask.DeleteTrigger((ushort)index);
			}
		}

		public IEnumerator<Trigger> GetEnumerator()
		{
			int count = Count;
			for (int index = 0; index < count; index++)
			{
				yield return this[index];
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
