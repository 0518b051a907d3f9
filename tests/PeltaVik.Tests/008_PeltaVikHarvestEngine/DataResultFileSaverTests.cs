using System;
using System.IO;
using System.Linq;
using System.Threading;
using PeltaVik.Data;
using PeltaVik.DataResult;
using Xunit;

namespace PeltaVik.Tests.HarvestEngine
{
	public class DataResultFileSaverTests : IDisposable
	{
		/// <summary>
		/// A fresh GUID-named folder per test instance keeps runs apart, and Dispose deletes it
		/// with everything written inside.
		/// </summary>
		readonly string folder = Path.Combine(Path.GetTempPath(), "pv008-" + Guid.NewGuid().ToString("N"));

		public DataResultFileSaverTests()
		{
			TestHost.Ensure();
			Directory.CreateDirectory(folder);
		}

		public void Dispose()
		{
			Directory.Delete(folder, true);
		}

		/// <summary>
		/// A package result as the engine gathers it (a script group holding one database's set
		/// with a table and a message), saved on the saver's own thread and read back from the
		/// file.
		/// </summary>
		static DataGroupEx GatheredResult()
		{
			var table = new DataTableEx();
			table.Columns.Add(new DataColumnEx("Name", 0, 50, typeof(string)));
			table.Columns.Add(new DataColumnEx("Price", 1, 8, typeof(decimal)));
			table.Rows.Add(new object[] { "bolt", 1.25m });
			table.Rows.Add(new object[] { "nut", 0.5m });
			var set = new ScriptDataSetEx { ServerName = "127.0.0.1", DatabaseName = "Sales", Text = "SELECT Name, Price FROM dbo.Item" };
			set.Tables.Add(table);
			set.Messages.Add(new DataMessageEx("(2 row(s) affected)"));
			var script = new ScriptDataGroupEx { Name = "items", ScriptName = "items", Text = set.Text };
			script.Sets.Add(set);
			var group = new DataGroupEx { Name = "Deploy", DeploymentID = "d-1", IsPackageResults = true };
			group.SubGroups.Add(script);
			// Aggregate runs last, once every subgroup, set, table and message is in place.
			group.Aggregate();
			return group;
		}

		[Fact]
		public void SavedResultReadsBackFromTheFile()
		{
			string file = Path.Combine(folder, "results.cre");
			var saver = new DataResultFileSaver(file, GatheredResult(), null, false);
			// The error starts non-null, so the null check passes only if AfterExecute ran and
			// reported no exception.
			Exception error = new Exception("not saved");
			using (var done = new ManualResetEvent(false))
			{
				saver.AfterExecute += (sender, e) => { error = e.Exception; done.Set(); };
				saver.StartSave();
				// StartSave returns before the save ends. The wait is bounded so that a save which
				// never reports fails the test instead of hanging it.
				Assert.True(done.WaitOne(TimeSpan.FromSeconds(30)));
			}
			Assert.Null(error);

			var read = Assert.IsType<DataGroupEx>(DataResultEx.Load(file).Item);
			Assert.Equal("Deploy", read.Name);
			Assert.Equal("d-1", read.DeploymentID);
			var script = Assert.IsType<ScriptDataGroupEx>(Assert.Single(read.SubGroups.Cast<DataGroupEx>()));
			Assert.Equal("items", script.ScriptName);
			var set = Assert.IsType<ScriptDataSetEx>(Assert.Single(script.Sets.Cast<DataSetEx>()));
			Assert.Equal("Sales", set.DatabaseName);
			Assert.Equal("SELECT Name, Price FROM dbo.Item", set.Text);
			DataTableEx table = Assert.Single(set.Tables.Cast<DataTableEx>());
			Assert.Equal(new[] { "Name", "Price" }, table.Columns.Cast<DataColumnEx>().Select(c => c.Name));
			Assert.Equal("nut", table.Rows[1][0]);
			// Convert.ToDecimal accepts the price whatever numeric type it comes back as.
			Assert.Equal(0.5m, Convert.ToDecimal(table.Rows[1][1]));
			Assert.Equal("(2 row(s) affected)", Assert.Single(set.Messages.Cast<DataMessageEx>()).Message);
		}

		[Fact]
		public void FailedSaveReportsItsErrorThroughAfterExecute()
		{
			// The "missing" subfolder is never created, so the write cannot succeed.
			string file = Path.Combine(folder, "missing", "results.cre");
			var saver = new DataResultFileSaver(file, GatheredResult(), null, false);
			// The error starts null here, so the check below proves the handler passed an
			// exception on. A failed save reports through the event instead of throwing.
			Exception error = null;
			using (var done = new ManualResetEvent(false))
			{
				saver.AfterExecute += (sender, e) => { error = e.Exception; done.Set(); };
				saver.StartSave();
				Assert.True(done.WaitOne(TimeSpan.FromSeconds(30)));
			}
			Assert.NotNull(error);
			Assert.False(File.Exists(file));
		}
	}
}
