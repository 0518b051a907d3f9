using System;
using PeltaVik.Scheduling;
using Xunit;

namespace PeltaVik.Tests.Scheduling
{
	public class TriggerTests
	{
		[Fact]
		public void MonthlyDaysAreKeptAsTheSchedulerDayMaskInOrder()
		{
			// Days are sorted with duplicates dropped, so {31, 1, 15, 1} becomes {1, 15, 31}; 32
			// is out of range.
			var monthly = new MonthlyTrigger(0, 0, new[] { 31, 1, 15, 1 }, MonthsOfTheYear.January);

			Assert.Equal(new[] { 1, 15, 31 }, monthly.Days);
			Assert.Throws<ArgumentOutOfRangeException>(() => new MonthlyTrigger(0, 0, new[] { 32 }, MonthsOfTheYear.January));
		}

		[Fact]
		public void EndDateAndStopAtDurationEndCanBeSetAndCleared()
		{
			var daily = new DailyTrigger(7, 45, 3);
			daily.EndDate = new DateTime(2027, 12, 31);
			daily.KillAtDurationEnd = true;
			// MinValue clears the end date and leaves KillAtDurationEnd set.
			daily.EndDate = DateTime.MinValue;

			Assert.Equal(DateTime.MinValue, daily.EndDate);
			Assert.True(daily.KillAtDurationEnd);
			// Without a begin date, StartTime is today at the given hour and minute.
			Assert.Equal(DateTime.Today.AddHours(7).AddMinutes(45), daily.StartTime);
		}
	}
}
