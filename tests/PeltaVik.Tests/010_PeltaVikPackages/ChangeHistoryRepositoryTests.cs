using System;
using System.Collections.Concurrent;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using PeltaVik.ConnectionProperties;
using PeltaVik.Data;
using PeltaVik.Packages;
using PeltaVik.Packages.Repository;
using Xunit;

namespace PeltaVik.Tests.Packages
{
	/// <summary>
	/// The change-history repository made by 010's schema script on the SQL Server stand-in.
	/// </summary>
	[Collection("SqlServer")]
	public class ChangeHistoryRepositoryTests
	{
		readonly SqlServerFixture server;
		/// <summary>
		/// Each test instance gets its own database, named with 8 hex characters of a new GUID, so
		/// runs on the shared server don't collide.
		/// </summary>
		readonly string database = "ChangeHistory" + Guid.NewGuid().ToString("N").Substring(0, 8);

		public ChangeHistoryRepositoryTests(SqlServerFixture server)
		{
			TestHost.Ensure();
			this.server = server;
			server.CreateDatabaseFromScript(database, "ChangeHistoryRepository.sql");
		}

		/// <summary>
		/// A package run recorded as the program records it (its start, each database's details, its end with the
		/// package and results compressed) is listed with every detail and its end and hands its package back.
		/// </summary>
		[Fact]
		public void RecordedRunIsListedWithItsDetails()
		{
			// The repository connection is a shared setting, and it is pointed at this test's
			// database before anything is saved.
			PackageSettings.Instance.RepositoryConnectionProperties = new SqlConnectionProperties { ConnectionString = server.ConnectionString(database) };
			RepositoryManager.TestConnectivity();

			var start = new DateTime(2026, 3, 1, 10, 0, 0);
			var group = new DataGroupEx
			{
				DeploymentID = Guid.NewGuid().ToString(),
				ExecutionInfo = new ExecutionInfo { EnvironmentName = "Test", StartTime = start, EndTime = start.AddMinutes(1) },
				MachineInfo = new MachineInfo(),
				PackageInfo = new PackageInfo { Name = "Release", FileName = "release.cpa", Version = "2", Stream = "<Package Name=\"Release\" />" },
			};
			// The run's start is recorded before any detail, because details are saved under its
			// DeploymentID.
			RepositoryManager.SavePhaseInsert(group.DeploymentID, group.ExecutionInfo, group.MachineInfo, group.PackageInfo, false);
			// Each database records its scripts' details on its own thread at the same time, as its executioner does.
			var failures = new ConcurrentQueue<Exception>();
			Thread[] threads = new[] { "SalesA", "SalesB" }.Select(db => new Thread(() =>
			{
				try
				{
					for (int n = 1; n <= 3; n++)
					{
						var script = new ScriptDataGroupEx { ScriptName = "0" + n + " Create", Text = "CREATE TABLE T (A INT)" };
						var set = new ScriptDataSetEx { ServerName = "127.0.0.1", DatabaseName = db, AuthenticationType = "SQL", UserOrLoginName = "sa", ExecutionInfo = group.ExecutionInfo };
						// The insert hands the new row's ID back through ref, and the end call for
						// the same script uses it.
						int detailID = -1;
						RepositoryManager.SaveDataGroupExPhaseInsert(group.DeploymentID, set, script, ref detailID);
						RepositoryManager.SaveDataGroupExPhaseEnd(detailID, set, script);
					}
				}
				catch (Exception e)
				{
					failures.Enqueue(e);
				}
			})).ToArray();
			Array.ForEach(threads, t => t.Start());
			Array.ForEach(threads, t => t.Join());
			Assert.Empty(failures);
			// The end is saved only after every detail thread has joined.
			RepositoryManager.SavePhaseEnd(group, true);

			using (var connection = new SqlConnection(server.ConnectionString(database)))
			{
				connection.Open();
				// The wide date range and the '%Rel%' pattern match the package named Release, and
				// getDetails = 1 adds a second result set.
				var list = new uspGetPackageDeployments(connection) { topCount = 10, startDate = new DateTime(2000, 1, 1), endDate = new DateTime(2999, 1, 1), packageName = "%Rel%", getDetails = 1 };
				var result = new DataSet();
				using (SqlDataReader reader = list.ExecuteReader())
					result.Load(reader, LoadOption.OverwriteChanges, "Deployments", "Details");
				DataRow deployment = Assert.Single(result.Tables["Deployments"].Rows.Cast<DataRow>());
				Assert.Equal(group.DeploymentID, deployment[RepositoryManager.DeploymentID]);
				Assert.Equal(start, deployment["Start Time"]);
				// The names are sorted because the two threads interleave their inserts: 3 rows
				// per database, 6 in all.
				Assert.Equal(new[] { "SalesA", "SalesA", "SalesA", "SalesB", "SalesB", "SalesB" }, result.Tables["Details"].Rows.Cast<DataRow>().Select(r => (string)r["Database Name"]).OrderBy(n => n));
				Assert.All(result.Tables["Details"].Rows.Cast<DataRow>(), r => Assert.Equal("CREATE TABLE T (A INT)", r[RepositoryManager.ScriptText]));
				// Every detail shares group.ExecutionInfo, so each end time is the run's end, one
				// minute after its start.
				Assert.All(result.Tables["Details"].Rows.Cast<DataRow>(), r => Assert.Equal(start.AddMinutes(1), r["End Time"]));

				var package = new uspGetPackageByDeploymentID(connection) { deploymentID = group.DeploymentID }.Execute();
				Assert.Equal(group.PackageInfo.Stream, Assert.Single(package).CombinePackageStream.Value);
			}
		}
	}
}
