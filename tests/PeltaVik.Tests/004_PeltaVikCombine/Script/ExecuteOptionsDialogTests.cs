using System;
using PeltaVik.Combine;
using Xunit;

namespace PeltaVik.Tests.CombineScript
{
	/// <summary>
	/// The schedule of a script window's repeated run (Query > Scheduled Execute > Custom): the dialog shows the options
	/// it is given and hands them back, and they give the first start and the end of the repeats.
	/// </summary>
	[Collection("Windows Forms")]
	public class ExecuteOptionsDialogTests
	{
		[Fact]
		public void AScheduleStartingAfterTenMinutesAndStoppingAfterFiveRunsComesBackAndEndsAtTheFifthRun()
		{
			TestHost.Ensure();
			var given = new ExecuteOptions(30, RepeatFrequencyOption.Seconds)
			{
				StartExecutionOption = StartExecutionOption.After,
				StartExecutionAfterValue = 10,
				StartExecutionAfterUnit = StartExecutionAfterUnit.Minutes,
				StopExecutionOption = StopExecutionOption.After,
				StopExecutionAfterValue = 5,
				StopExecutionAfterUnit = StopExecutionAfterUnit.Executions,
				StopExecutionOnError = false,
			};

			ExecuteOptions chosen;
			using (var dialog = new ExecuteOptionsDialog { ExecuteOptions = given })
			{
				chosen = dialog.ExecuteOptions;
			}

			Assert.NotSame(given, chosen);
			Assert.Equal(RepeatExecutionOption.Repeat, chosen.RepeatExecutionOption);
			Assert.Equal(30, chosen.RepeatFrequencyValue);
			Assert.Equal(RepeatFrequencyOption.Seconds, chosen.RepeatFrequencyOption);
			Assert.Equal(StartExecutionOption.After, chosen.StartExecutionOption);
			Assert.Equal(StopExecutionAfterUnit.Executions, chosen.StopExecutionAfterUnit);
			Assert.False(chosen.StopExecutionOnError);

			DateTime before = DateTime.Now;
			DateTime start = chosen.GetStartDateTime();
			Assert.InRange(start, before.AddMinutes(10), DateTime.Now.AddMinutes(10));
			Assert.Equal(DateTime.MaxValue, chosen.GetStopDateTime(start, 4));
			Assert.Equal(DateTime.MinValue, chosen.GetStopDateTime(start, 5));
		}

		[Fact]
		public void WithoutRepeatTheStopChoiceIsManualWhateverWasGiven()
		{
			TestHost.Ensure();
			var given = new ExecuteOptions
			{
				RepeatExecutionOption = RepeatExecutionOption.NoRepeat,
				StopExecutionOption = StopExecutionOption.After,
				StopExecutionAfterUnit = StopExecutionAfterUnit.Hours,
			};

			using (var dialog = new ExecuteOptionsDialog(given))
			{
				ExecuteOptions chosen = dialog.ExecuteOptions;
				Assert.Equal(RepeatExecutionOption.NoRepeat, chosen.RepeatExecutionOption);
				Assert.Equal(StopExecutionOption.Manual, chosen.StopExecutionOption);
				Assert.Equal(DateTime.MaxValue, chosen.GetStopDateTime(DateTime.Now, 100));
			}
		}

		[Fact]
		public void AScheduleGivenToTheConstructorKeepsItsStartAndStopTimes()
		{
			TestHost.Ensure();
			var startAt = new DateTime(2030, 5, 6, 7, 8, 0);
			var given = new ExecuteOptions(1, RepeatFrequencyOption.Hours)
			{
				StartExecutionOption = StartExecutionOption.At,
				StartExecutionAtDateTime = startAt,
				StopExecutionOption = StopExecutionOption.At,
				StopExecutionAtDateTime = startAt.AddDays(2),
			};

			using (var dialog = new ExecuteOptionsDialog(given))
			{
				ExecuteOptions chosen = dialog.ExecuteOptions;
				Assert.Equal(startAt, chosen.StartExecutionAtDateTime);
				Assert.Equal(startAt.AddDays(2), chosen.StopExecutionAtDateTime);
			}
		}
	}
}
