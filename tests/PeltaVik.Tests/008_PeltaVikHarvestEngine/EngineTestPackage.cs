using System;
using System.Data.SqlClient;
using System.Threading;
using PeltaVik.Containers;
using PeltaVik.Harvest.Engine;
using PeltaVik.Packages;
using Xunit;
using Environment = PeltaVik.Containers.Environment;

namespace PeltaVik.Tests.HarvestEngine
{
	/// <summary>
	/// A wrapped package whose scripts reference containers of its environment, run the way the
	/// main window and cpaexec run one: a PackageExecutioner started on its pool, waited for
	/// through AfterExecute.
	/// </summary>
	internal static class EngineTestPackage
	{
		/// <summary>Makes each database on the stand-in with a dbo.Item table holding one row named after it.</summary>
		public static void CreateItemDatabases(SqlServerFixture server, params string[] databases)
		{
			// Each database's single row holds its own name, so a result row can be traced to the
			// database it came from.
			using (var connection = new SqlConnection(server.ConnectionString("master")))
			{
				connection.Open();
				foreach (string database in databases)
				{
					new SqlCommand("CREATE DATABASE [" + database + "]", connection).ExecuteNonQuery();
					connection.ChangeDatabase(database);
					new SqlCommand("CREATE TABLE dbo.Item (Id INT IDENTITY(1,1), Name NVARCHAR(50))\r\n" +
						"INSERT INTO dbo.Item (Name) VALUES (N'" + database + "')", connection).ExecuteNonQuery();
					connection.ChangeDatabase("master");
				}
			}
		}

		public static Environment Environment(string dataSource, params string[] databases)
		{
			var environment = new Environment { Name = "Test" };
			// The login is set on the environment only. A test that blanks it leaves its databases
			// with no login.
			environment.ConnectionProperties.UserID = "sa";
			environment.ConnectionProperties.Password = "sa";
			var container = new Container { Name = "Targets" };
			environment.Items.Add(container);
			foreach (string database in databases)
			{
				container.Items.Add(new MsSqlDatabaseInfo { DataSource = dataSource, DatabaseName = database });
			}
			return environment;
		}

		public static Package Package(Environment environment, params PackableSqlScript[] scripts)
		{
			var package = new Package { Name = "Deploy", Wrapped = true, Environment = environment };
			foreach (PackableSqlScript script in scripts)
			{
				package.Items.Add(script);
				// Every script targets the environment's first container. The skip type is worked
				// out after both Container and Text are set, which is how an empty script ends up
				// as SkipNoCode.
				script.Container = environment.FindItem<Container>(true, true);
				script.UpdateExecutionSkipType();
			}
			return package;
		}

		public static PackableSqlScript Script(string name, string text) => new PackableSqlScript { Name = name, Text = text };

		/// <summary>
		/// The handler is attached before BeginExecute so that an early end isn't missed. The wait
		/// is bounded at 60 seconds.
		/// </summary>
		public static AfterExecuteEventArgs Run(PackageExecutioner executioner)
		{
			AfterExecuteEventArgs after = null;
			using (var done = new ManualResetEvent(false))
			{
				executioner.AfterExecute += (sender, e) => { after = e; done.Set(); };
				executioner.BeginExecute();
				Assert.True(done.WaitOne(TimeSpan.FromSeconds(60)), "the run did not end");
			}
			return after;
		}
	}
}
