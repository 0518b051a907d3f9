using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using PeltaVik.Containers;
using PeltaVik.Data;
using PeltaVik.Harvest.Engine;
using PeltaVik.Packages;
using Xunit;

namespace PeltaVik.Tests.HarvestEngine
{
	/// <summary>
	/// The engine against the SQL Server stand-in: two databases, each with its own rows.
	/// </summary>
	[Collection("SqlServer")]
	public class StandInRunTests
	{
		readonly SqlServerFixture server;
		readonly string[] databases = { "EngineA" + Suffix(), "EngineB" + Suffix() };

		static string Suffix() => Guid.NewGuid().ToString("N").Substring(0, 8);

		public StandInRunTests(SqlServerFixture server)
		{
			TestHost.Ensure();
			this.server = server;
			EngineTestPackage.CreateItemDatabases(server, databases);
		}

		/// <summary>
		/// Two scripts on two databases, the way the engine runs a package: one DBSetExecutioner a
		/// database running the scripts in order, one ScriptListItem a script gathering the sets.
		/// The connections are made without the server-limit check, which needs a licence.
		/// </summary>
		[Fact]
		public void TwoScriptsOnTwoDatabasesGatherBothResultSets()
		{
			var environment = EngineTestPackage.Environment(server.DataSource, databases);
			PackableSqlScript names = EngineTestPackage.Script("names", "SELECT Name FROM dbo.Item\r\nGO\r\nPRINT 'listed'");
			PackableSqlScript count = EngineTestPackage.Script("count", "SELECT COUNT(*) AS Items FROM dbo.Item");
			EngineTestPackage.Package(environment, names, count);
			var container = environment.FindItem<Container>(true, true);

			var dbSet = new DBSet(false);
			var items = new List<ScriptListItem>();
			foreach (PackableSqlScript script in new[] { names, count })
			{
				var item = new ScriptListItem(new ScriptDataGroupEx { ScriptName = script.Name }, script);
				items.Add(item);
				foreach (MsSqlDatabaseInfo info in container.Items.OfType<MsSqlDatabaseInfo>())
				{
					var executioner = new DatabaseExecutioner(ServerLimitCheck.None, null)
					{
						DatabaseInfo = new MsSqlDatabaseInfo { ConnectionProperties = info.ResolvedConnectionProperties.Clone() },
						ScriptText = script.Text,
						PackableScript = script,
						AddFakeColumns = true,
						AutoClose = true
					};
					dbSet.AddScript(info, executioner);
					item.AddDatabase(executioner);
				}
			}
			Assert.Equal(2, dbSet.DatabasesToExecute.Count);

			using (var done = new CountdownEvent(dbSet.DatabasesToExecute.Count))
			{
				foreach (ExecutionerBase set in dbSet.DatabasesToExecute)
				{
					set.AfterExecute += (sender, e) => done.Signal();
					set.BeginExecute();
				}
				Assert.True(done.Wait(TimeSpan.FromSeconds(60)));
			}
			foreach (ScriptListItem item in items)
				item.Aggregate();

			ScriptDataGroupEx nameGroup = items[0].ScriptDataGroup;
			Assert.Equal(2, nameGroup.Sets.Count);
			var rows = nameGroup.Sets.Cast<DataSetEx>().Select(set => Assert.Single(set.Tables.Cast<DataTableEx>()))
				.Select(table => $"{table.Rows[0][0]}@{((FakeDataColumnEx)table.Columns[2]).Data}").ToArray();
			Assert.Equal(databases.Select(d => d + "@" + d), rows);
			Assert.All(nameGroup.Sets.Cast<DataSetEx>(), set => Assert.Contains(set.Messages.Cast<DataMessageEx>(), m => m.Message == "listed"));
			Assert.All(nameGroup.Sets.Cast<DataSetEx>(), set => Assert.False(set.HasErrors));

			ScriptDataGroupEx countGroup = items[1].ScriptDataGroup;
			Assert.Equal(new[] { 1, 1 }, countGroup.Sets.Cast<DataSetEx>().Select(set => Convert.ToInt32(set.Tables[0].Rows[0][0])));
			Assert.Equal(databases, countGroup.Sets.Cast<DataSetEx>().Select(set => set.DatabaseName));
		}

		/// <summary>
		/// Execute with Include Actual Execution Plan, as a script window asks it of its executioner: the result rows
		/// come back, and the plan that follows them is an actual one, with the rows the statement gave.
		/// </summary>
		[Fact]
		public void ActualExecutionPlanFollowsTheResultRows()
		{
			var info = EngineTestPackage.Environment(server.DataSource, databases[0]).FindItem<MsSqlDatabaseInfo>(true, true);
			var executioner = new DatabaseExecutioner(ServerLimitCheck.None, null)
			{
				DatabaseInfo = new MsSqlDatabaseInfo { ConnectionProperties = info.ResolvedConnectionProperties.Clone() },
				ScriptText = "SELECT Name FROM dbo.Item",
				ExecutionOptions = DatabaseExecutionOptions.Execute | DatabaseExecutionOptions.TestExecution | DatabaseExecutionOptions.ExecutionPlan,
				AutoClose = true
			};
			using (var done = new ManualResetEvent(false))
			{
				executioner.AfterExecute += (sender, e) => done.Set();
				executioner.BeginExecute();
				Assert.True(done.WaitOne(TimeSpan.FromSeconds(60)));
			}

			Assert.Equal(databases[0], Assert.Single(executioner.DataSet.Tables.Cast<DataTableEx>()).Rows[0][0]);
			DataTableEx plan = Assert.Single(executioner.DataSet.ExecutionPlan.Tables.Cast<DataTableEx>());
			Assert.True(executioner.DataSet.ExecutionPlan.HasActualExecutionPlanColumns);
			Assert.Contains(plan.Rows.Cast<DataRowEx>(), r => Equals("Table Scan", r["PhysicalOp"]) && (int)r["Rows"] == 1);
		}

		/// <summary>
		/// A package run checks the server limit on each connection; with no licence checked that
		/// is an error, which is reported and cancels the run.
		/// </summary>
		[Fact]
		public void PackageRunStopsAtTheServerLimitWithoutALicence()
		{
			ExecutionEngineSettings.Instance.AutoSaveEnabled = false;
			var environment = EngineTestPackage.Environment(server.DataSource, databases);
			var executioner = new PackageExecutioner(
				EngineTestPackage.Package(environment, EngineTestPackage.Script("names", "SELECT Name FROM dbo.Item")),
				ExecutionType.Package, DatabaseExecutionOptions.Execute, PackageTestConnectivityType.ForceTest);
			var violations = new List<ServerLimitViolationEventArgs>();
			var tested = new List<ConnectivityTestResult>();
			executioner.ServerLimitViolation += (sender, e) => { lock (violations) violations.Add(e); };
			executioner.PromptForDatabases += (sender, e) => tested.AddRange(e.ContainerKeyToDatabasesHash.Values.SelectMany(l => l).Select(i => (ConnectivityTestResult)i.Tag));

			AfterExecuteEventArgs after = EngineTestPackage.Run(executioner);

			Assert.Equal(2, tested.Count);
			Assert.All(tested, result => Assert.True(result.Succeeded, result.ErrorMessage));
			Assert.NotEmpty(violations);
			Assert.True(violations[0].IsError);
			Assert.True(after.Cancelled);
			Assert.True(executioner.DataGroup.WasCancelled);
			Assert.True(executioner.DataGroup.HasErrors);
			Assert.Equal(0, executioner.DataGroup.GetTotalRowCount());
		}

		/// <summary>
		/// A container whose environment holds no login prompts for one; the answer is the
		/// container's own connection properties, so the databases are reached with it.
		/// </summary>
		[Fact]
		public void TheCredentialsPromptsAnswerIsTheLoginTheDatabasesAreReachedWith()
		{
			ExecutionEngineSettings.Instance.AutoSaveEnabled = false;
			var environment = EngineTestPackage.Environment(server.DataSource, databases);
			environment.ConnectionProperties.UserID = string.Empty;
			environment.ConnectionProperties.Password = string.Empty;
			var executioner = new PackageExecutioner(
				EngineTestPackage.Package(environment, EngineTestPackage.Script("names", "SELECT Name FROM dbo.Item")),
				ExecutionType.Package, DatabaseExecutionOptions.Execute, PackageTestConnectivityType.ForceTest);
			var tested = new List<ConnectivityTestResult>();
			executioner.PromptForCredentials += (sender, e) => e.ConnectionPropertiesHash = e.Items.Cast<Container>().ToDictionary(c => c.Key, c =>
			{
				var properties = c.ResolvedConnectionProperties.Clone();
				properties.UserID = "sa";
				properties.Password = "sa";
				return properties;
			});
			executioner.PromptForDatabases += (sender, e) => tested.AddRange(e.ContainerKeyToDatabasesHash.Values.SelectMany(l => l).Select(i => (ConnectivityTestResult)i.Tag));

			EngineTestPackage.Run(executioner);

			Assert.Equal(2, tested.Count);
			Assert.All(tested, result => Assert.True(result.Succeeded, result.ErrorMessage));
		}
	}
}
