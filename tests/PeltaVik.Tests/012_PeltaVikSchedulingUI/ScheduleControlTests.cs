using System;
using PeltaVik.Scheduling;
using PeltaVik.Scheduling.UI;
using Xunit;

namespace PeltaVik.Tests.Scheduling
{
	[Collection("Windows Forms")]
	public class ScheduleControlTests
	{
		private static T Field<T>(object owner, string name)
		{
			return (T)owner.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(owner);
		}

		// The repetition runs from the start time to the until time of the same day, with or without an end date.
		[Fact]
		public void RepetitionUntilATimeLastsFromTheStartTimeToThatTimeOfTheDay()
		{
			using (var dialog = new ScheduleAdvancedDialog())
			{
				dialog.AdvancedOptions = new TriggerAdvancedOptions { BeginDate = new DateTime(2027, 3, 1), StartTime = new DateTime(2027, 3, 1, 9, 0, 0), HasEndDate = true, EndDate = new DateTime(2027, 3, 31), IntervalMinutes = 30, DurationMinutes = 60 };
				Field<System.Windows.Forms.RadioButton>(dialog, "untilTimeRadio").Checked = true;
				Field<System.Windows.Forms.DateTimePicker>(dialog, "untilTime").Value = DateTime.Today.AddHours(17);

				Assert.Equal(480, dialog.AdvancedOptions.DurationMinutes);
				Field<System.Windows.Forms.CheckBox>(dialog, "endCheck").Checked = false;
				Assert.Equal(480, dialog.AdvancedOptions.DurationMinutes);
			}
		}

		[Fact]
		public void WeeklyScheduleReadsBackWithItsDaysWeeksAndRepetition()
		{
			using (var control = new ScheduleControl())
			{
				var weekly = new WeeklyTrigger(9, 30, DaysOfTheWeek.Monday | DaysOfTheWeek.Friday, 2);
				weekly.BeginDate = new DateTime(2027, 3, 1);
				weekly.EndDate = new DateTime(2027, 6, 30);
				weekly.IntervalMinutes = 30;
				weekly.DurationMinutes = 120;
				control.SetTrigger(weekly, 15);

				var read = Assert.IsType<WeeklyTrigger>(control.GetTrigger());
				Assert.Equal(DaysOfTheWeek.Monday | DaysOfTheWeek.Friday, read.WeekDays);
				Assert.Equal(2, read.WeeksInterval);
				Assert.Equal(new DateTime(2027, 3, 1, 9, 30, 0), read.StartTime);
				Assert.Equal(new DateTime(2027, 6, 30), read.EndDate);
				Assert.Equal(30, read.IntervalMinutes);
				Assert.Equal(120, read.DurationMinutes);
				Assert.Equal(15, control.GetIdleWaitMinutes());
			}
		}

		[Fact]
		public void WeeklyScheduleWithoutMondayReadsBackWithoutMonday()
		{
			using (var control = new ScheduleControl())
			{
				control.SetTrigger(new WeeklyTrigger(8, 0, DaysOfTheWeek.Tuesday, 1), 10);

				Assert.Equal(DaysOfTheWeek.Tuesday, Assert.IsType<WeeklyTrigger>(control.GetTrigger()).WeekDays);
			}
		}

		[Fact]
		public void MonthlyDayOfWeekScheduleKeepsItsWeekDayAndMonths()
		{
			using (var control = new ScheduleControl())
			{
				control.SetTrigger(new MonthlyDOWTrigger(22, 5, DaysOfTheWeek.Sunday, WhichWeek.LastWeek, MonthsOfTheYear.March | MonthsOfTheYear.September), 10);

				var read = Assert.IsType<MonthlyDOWTrigger>(control.GetTrigger());
				Assert.Equal(WhichWeek.LastWeek, read.WhichWeeks);
				Assert.Equal(DaysOfTheWeek.Sunday, read.WeekDays);
				Assert.Equal(MonthsOfTheYear.March | MonthsOfTheYear.September, read.Months);
				Assert.Equal(22, read.StartTime.Hour);
			}
		}

		[Fact]
		public void MonthlyScheduleEditsOneDayAndKeepsAMonth()
		{
			using (var control = new ScheduleControl())
			{
				control.SetTrigger(new MonthlyTrigger(6, 0, new[] { 15, 28 }, MonthsOfTheYear.None), 10);

				var read = Assert.IsType<MonthlyTrigger>(control.GetTrigger());
				Assert.Equal(new[] { 15 }, read.Days);
				// The last month left checked can't be cleared.
				Assert.Equal(MonthsOfTheYear.December, read.Months);
			}
		}

		[Fact]
		public void RunOnceAndEventSchedulesReadBackAsTheirKind()
		{
			using (var control = new ScheduleControl())
			{
				control.SetTrigger(new RunOnceTrigger(new DateTime(2027, 1, 5, 14, 30, 45)), 10);
				var once = Assert.IsType<RunOnceTrigger>(control.GetTrigger());
				Assert.Equal(new DateTime(2027, 1, 5, 14, 30, 0), once.StartTime);

				control.SetTrigger(new OnIdleTrigger(), 25);
				Assert.IsType<OnIdleTrigger>(control.GetTrigger());
				Assert.Equal(25, control.GetIdleWaitMinutes());

				control.SetTrigger(new OnLogonTrigger(), 10);
				Assert.IsType<OnLogonTrigger>(control.GetTrigger());
			}
		}

		[Fact]
		public void NoTriggerStartsAsADailySchedule()
		{
			using (var control = new ScheduleControl())
			{
				control.SetTrigger(null, 10);

				var daily = Assert.IsType<DailyTrigger>(control.GetTrigger());
				Assert.Equal(1, daily.DaysInterval);
				Assert.Equal(DateTime.MinValue, daily.EndDate);
				Assert.Equal(0, daily.IntervalMinutes);
			}
		}
	}

	[Collection("Windows Forms")]
	public class ScheduledTaskControlTests
	{
		[Fact]
		public void KeepsTheTaskSchedulesAndStartsANewTaskWithOne()
		{
			using (var control = new ScheduledTaskControl())
			{
				var daily = Assert.Single(control.GetTriggers());
				Assert.IsType<DailyTrigger>(daily);

				control.SetTriggers(new Trigger[] { new WeeklyTrigger(8, 0, DaysOfTheWeek.Tuesday, 1), new OnSystemStartTrigger() }, 20);

				var triggers = control.GetTriggers();
				Assert.Equal(2, triggers.Count);
				Assert.Equal(DaysOfTheWeek.Tuesday, Assert.IsType<WeeklyTrigger>(triggers[0]).WeekDays);
				Assert.IsType<OnSystemStartTrigger>(triggers[1]);
				Assert.Equal(20, control.GetIdleWaitMinutes());
			}
		}
	}
}
