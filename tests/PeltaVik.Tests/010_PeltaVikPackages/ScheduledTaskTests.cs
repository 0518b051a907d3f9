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
			Environment.SetEnvironmentVariable("PELTAVIK_TASKSCHEDULER", "TaskSchedulerStandIn.TaskScheduler, TaskScheduler");
			Environment.SetEnvironmentVariable("PELTAVIK_TASKSCHEDULER_FOLDER", Path.Combine(dir, "Tasks"));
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
			var triggers = new List<Trigger> { new WeeklyTrigger(2, 30, DaysOfTheWeek.Monday | DaysOfTheWeek.Friday, 1) };
			string user = Environment.UserDomainName + @"\" + Environment.UserName;
			Assert.True(ScheduledTasks.CheckAccountInformation(user, "", true));

			ScheduledTask.Create("Nightly", "every week", user, "", true, new List<ScheduledPackage> { package }, triggers, 10);

			ScheduledTask task = ScheduledTask.GetScheduledTasks().Single();
			Assert.Equal("Nightly", task.ShortTaskName);
			Assert.Equal(triggers[0].ToString(), task.Schedule);
			Assert.StartsWith("At ", task.Schedule);
			DateTime next = DateTime.Parse(task.NextRunTime);
			Assert.True(next > DateTime.Now && (next.DayOfWeek == DayOfWeek.Monday || next.DayOfWeek == DayOfWeek.Friday));
			Assert.Equal(new TimeSpan(2, 30, 0), next.TimeOfDay);
			Assert.Equal(package.PackageFile, task.GetScheduledPackages().Single().PackageFile);
			Assert.Throws<ApplicationException>(() => ScheduledTask.Create("nightly", "", user, "", true, new List<ScheduledPackage> { package }, triggers, 10));
			// The name as typed, with spaces around it or with the prefix, is the same task: the existing one and its
			// batch file stay.
			Assert.Throws<ApplicationException>(() => ScheduledTask.Create(" Nightly ", "", user, "", true, new List<ScheduledPackage> { package }, triggers, 10));
			Assert.Throws<ApplicationException>(() => ScheduledTask.Create(ScheduledTask.GetLongTaskName("Nightly"), "", user, "", true, new List<ScheduledPackage> { package }, triggers, 10));
			Assert.Single(ScheduledTask.GetScheduledTasks());
			Assert.True(File.Exists(task.GetBatchFileName()));

			string batchFile = task.GetBatchFileName();
			task.Delete();
			Assert.Empty(ScheduledTask.GetScheduledTasks());
			Assert.False(File.Exists(batchFile));
		}

		/// <summary>
		/// A batch file left in the batch folder under a task's name blocks a new task of that name and is kept as it is.
		/// </summary>
		[Fact]
		public void LeftoverBatchFileBlocksANewTaskOfItsName()
		{
			string batchFile = Path.Combine(dir, ScheduledTask.GetLongTaskName("Weekly") + ".bat");
			File.WriteAllText(batchFile, "rem kept");
			var package = new ScheduledPackage { PackageFile = Path.Combine(dir, "Weekly.cpa"), EnvironmentPath = @"Store\Production" };
			string user = Environment.UserDomainName + @"\" + Environment.UserName;

			Assert.True(ScheduledTask.Exists("Weekly", false, true));
			Assert.Throws<ApplicationException>(() => ScheduledTask.Create("Weekly", "", user, "", true, new List<ScheduledPackage> { package }, new List<Trigger> { new DailyTrigger(3, 0, 1) }, 10));
			Assert.Empty(ScheduledTask.GetScheduledTasks());
			Assert.Equal("rem kept", File.ReadAllText(batchFile));
		}
	}
}
