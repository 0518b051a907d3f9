using System;

namespace PeltaVik.Scheduling.UI
{
	/// <summary>
	/// The settings of a time-based trigger that the advanced schedule dialog edits: its date
	/// range and its repetition.
	/// </summary>
	public class TriggerAdvancedOptions
	{
		/// <summary>
		/// Date only; a new trigger begins today.
		/// </summary>
		public DateTime BeginDate { get; set; } = DateTime.Today;

		/// <summary>
		/// Read only when HasEndDate is set.
		/// </summary>
		public DateTime EndDate { get; set; } = DateTime.Today;

		public bool HasEndDate { get; set; }

		/// <summary>
		/// Minutes during which the task is repeated; 0 when it is not repeated.
		/// </summary>
		public int DurationMinutes { get; set; }

		/// <summary>
		/// Minutes between repetitions; 0 when the task is not repeated.
		/// </summary>
		public int IntervalMinutes { get; set; }

		public bool KillAtDurationEnd { get; set; }

		/// <summary>
		/// The trigger's start, read by the dialog to measure a repetition that lasts until a
		/// time; the trigger's own start comes from the schedule control.
		/// </summary>
		public DateTime StartTime { get; set; } = DateTime.Today;
	}

	/// <summary>
	/// Moves the advanced options between a trigger and the dialog's TriggerAdvancedOptions.
	/// </summary>
	public static class TriggerAdvancedOptionsEx
	{
		public static TriggerAdvancedOptions GetAdvancedOptions(this Trigger trigger)
		{
			TriggerAdvancedOptions options = new TriggerAdvancedOptions();
			options.BeginDate = trigger.BeginDate;
			options.HasEndDate = (trigger.EndDate != DateTime.MinValue);
			if (options.HasEndDate)
			{
				options.EndDate = trigger.EndDate;
			}
			options.DurationMinutes = trigger.DurationMinutes;
			options.IntervalMinutes = trigger.IntervalMinutes;
			options.KillAtDurationEnd = trigger.KillAtDurationEnd;
			options.StartTime = trigger.StartTime;
			return options;
		}

		/// <summary>
		/// The trigger keeps its own start hour and minute.
		/// </summary>
		public static void SetAdvancedOptions(this Trigger trigger, TriggerAdvancedOptions options)
		{
			trigger.BeginDate = options.BeginDate;
			trigger.EndDate = options.HasEndDate ? options.EndDate : DateTime.MinValue;
			trigger.DurationMinutes = options.DurationMinutes;
			trigger.IntervalMinutes = options.IntervalMinutes;
			trigger.KillAtDurationEnd = options.KillAtDurationEnd;
		}
	}
}
