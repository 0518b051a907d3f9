using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PeltaVik.Packages;
using PeltaVik.Scheduling;
using Xunit;

namespace PeltaVik.Tests.Packages
{
	/// <summary>
	/// Scheduled packages on the task scheduler's stand-in (stubs/TaskScheduler), its tasks in a folder of their own.
	/// </summary>
	public class ScheduledTaskTests : IDisposable
	{
		private readonly string dir = Path.Combine(Path.GetTempPath(), "pv010-tasks-" + Guid.NewGuid().ToString("N"));

		public ScheduledTaskTests()
		{
			TestHost.Ensure();
			Directory.CreateDirectory(dir);
			// These process-wide variables choose the task scheduler type and its task folder, and
			// Dispose clears them.
			Environment.SetEnvironmentVariable("PELTAVIK_TASKSCHEDULER", "TaskSchedulerStandIn.TaskScheduler, TaskScheduler");
			Environment.SetEnvironmentVariable("PELTAVIK_TASKSCHEDULER_FOLDER", Path.Combine(dir, "Tasks"));
			// Batch files are written into the temp folder, so Dispose removes them too.
			ScheduledTaskSettings.Instance.BatchFilePath = dir;
		}

		public void Dispose()
		{
			Environment.SetEnvironmentVariable("PELTAVIK_TASKSCHEDULER", null);
			Environment.SetEnvironmentVariable("PELTAVIK_TASKSCHEDULER_FOLDER", null);
			Directory.Delete(dir, true);
		}

		[Fact]
		public void TaskIsCreatedListedWithItsScheduleAndDeletedWithItsBatchFile()
		{
			var package = new ScheduledPackage { PackageFile = Path.Combine(dir, "Nightly.cpa"), EnvironmentPath = @"Store\Production" };
			// Runs at 02:30 every week, on Monday and Friday.
			var triggers = new List<Trigger> { new WeeklyTrigger(2, 30, DaysOfTheWeek.Monday | DaysOfTheWeek.Friday, 1) };
			string user = Environment.UserDomainName + @"\" + Environment.UserName;
			Assert.True(ScheduledTasks.CheckAccountInformation(user, "", true));

			ScheduledTask.Create("Nightly", "every week", user, "", true, new List<ScheduledPackage> { package }, triggers, 10);

			ScheduledTask task = ScheduledTask.GetScheduledTasks().Single();
			Assert.Equal("Nightly", task.ShortTaskName);
			Assert.Equal(triggers[0].ToString(), task.Schedule);
			Assert.StartsWith("At ", task.Schedule);
			DateTime next = DateTime.Parse(task.NextRunTime);
			// The next run is in the future, on one of the two chosen days, at 02:30.
			Assert.True(next > DateTime.Now && (next.DayOfWeek == DayOfWeek.Monday || next.DayOfWeek == DayOfWeek.Friday));
			Assert.Equal(new TimeSpan(2, 30, 0), next.TimeOfDay);
			Assert.Equal(package.PackageFile, task.GetScheduledPackages().Single().PackageFile);
			// Task names are compared without case, so "nightly" clashes with "Nightly".
			Assert.Throws<ApplicationException>(() => ScheduledTask.Create("nightly", "", user, "", true, new List<ScheduledPackage> { package }, triggers, 10));

			// The batch file name is read before Delete, since Delete removes that file as well.
			string batchFile = task.GetBatchFileName();
			task.Delete();
			Assert.Empty(ScheduledTask.GetScheduledTasks());
			Assert.False(File.Exists(batchFile));
		}
	}
}
