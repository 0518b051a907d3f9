using System;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using PeltaVik.Combine.CpaExec;
using PeltaVik.Containers;
using PeltaVik.Data;
using PeltaVik.Packages;
using Xunit;
using Environment = PeltaVik.Containers.Environment;

namespace PeltaVik.Tests.CpaExec
{
	/// <summary>
	/// cpaexec's action run as Program.Main runs it behind the licence check: Run with the parsed
	/// command line, on a package file and an environment store ("{Team.xml}\Prod") in a
	/// temporary folder.
	/// </summary>
	[Collection("SqlServer")]
	public class CpaExecActionTests : IDisposable
	{
		readonly string folder = Path.Combine(Path.GetTempPath(), "cpaexec-" + Guid.NewGuid().ToString("N"));
		readonly ContainerFileStore store;

		readonly SqlServerFixture server;

		public CpaExecActionTests(SqlServerFixture server)
		{
			this.server = server;
			TestHost.Ensure();
			Directory.CreateDirectory(folder);
			store = new ContainerFileStore { FileName = FileIn("Team.xml") };
		}

		public void Dispose()
		{
			if (ContainerSettings.Instance.StoreManager.Stores.Contains(store))
				ContainerSettings.Instance.StoreManager.Stores.Remove(store);
			Directory.Delete(folder, true);
		}

		string FileIn(string name) => Path.Combine(folder, name);

		static ReturnValue Run(params string[] args)
		{
			var cl = new CommandLineParser();
			cl.Parse(args);
			return ExecuteCommandLineAction.Run(cl);
		}

		/// <summary>
		/// Saves the environment "Prod" (one container, "Targets", with the given databases) in the
		/// store, and a package whose scripts use that container.
		/// </summary>
		string Prepare(string dataSource, bool wrapped, string[] databases, params string[] scripts)
		{
			var environment = new Environment { Name = "Prod" };
			environment.ConnectionProperties.UserID = "sa";
			environment.ConnectionProperties.Password = "sa";
			var container = new Container { Name = "Targets" };
			environment.Items.Add(container);
			foreach (string database in databases)
				container.Items.Add(new MsSqlDatabaseInfo { DataSource = dataSource, DatabaseName = database });
			store.StoredObjectBase = new StoredEnvironments { Name = "Environments" };
			store.StoredObjectBase.Items.Add(environment);
			Assert.True(store.Save());
			ContainerSettings.Instance.StoreManager.Stores.Add(store);

			string packageFile = FileIn("Deploy.cpa");
			var package = new Package { Name = "Deploy", Wrapped = wrapped, Environment = environment, PackageFileName = packageFile };
			for (int i = 0; i < scripts.Length; i++)
			{
				var script = new PackableSqlScript { Name = "s" + i, TextNotModified2 = scripts[i] };
				package.Items.Add(script);
				script.Container = container;
			}
			var packageStore = new PackageFileStore { FileName = packageFile };
			packageStore.StoredObjectBase.Items.Add(package);
			Assert.True(packageStore.Save());
			return packageFile;
		}

		[Theory]
		[InlineData("/e:Team.xml\\Prod")]
		[InlineData("/p:Deploy.cpa")]
		[InlineData("/p:Deploy.cpa", "/e:Team.xml\\Prod", "/bogus")]
		public void MissingRequiredOrUnknownSwitchIsInvalid(params string[] args)
		{
			Assert.Equal(ReturnValue.InvalidCommandLineArguments, Run(args));
		}

		[Fact]
		public void UnknownEnvironmentIsNotLocated()
		{
			string package = Prepare("127.0.0.1,1", true, new[] { "Sales" }, "SELECT 1");
			Assert.Equal(ReturnValue.UnableToLocateEnvironment, Run("/p:" + package, "/e:{Team.xml}\\Test"));
		}

		[Fact]
		public void FileThatIsNoPackageCannotBeOpened()
		{
			Prepare("127.0.0.1,1", true, new[] { "Sales" }, "SELECT 1");
			File.WriteAllText(FileIn("broken.cpa"), "this is not a package");
			Assert.Equal(ReturnValue.UnableToOpenPackage, Run("/p:" + FileIn("broken.cpa"), "/e:{Team.xml}\\Prod"));
		}

		[Fact]
		public void LinkedScriptWithoutItsFileStopsTheRun()
		{
			// An unwrapped package keeps its scripts in .sql files beside it; none was written.
			string package = Prepare("127.0.0.1,1", false, new[] { "Sales" }, "SELECT 1");
			Assert.Equal(ReturnValue.PackageContainsMissingScripts, Run("/p:" + package, "/e:{Team.xml}\\Prod", "/t:Off"));
		}

		[Fact]
		public void VariableTheEnvironmentLacksStopsTheRunUnlessGivenOnTheCommandLine()
		{
			string package = Prepare("127.0.0.1,1", true, new string[0], "SELECT '<$Region$>'");
			Assert.Equal(ReturnValue.MissingEnvironmentVariables, Run("/p:" + package, "/e:{Team.xml}\\Prod", "/t:Off"));

			// Given with /ev the variable is found; the container has no databases, which is
			// what is reported then.
			Assert.Equal(ReturnValue.ContainerInvalidOrMissing, Run("/p:" + package, "/e:{Team.xml}\\Prod", "/t:Off", "/ev:Region=EU"));
		}

		/// <summary>
		/// Against the SQL Server stand-in: the databases pass the connectivity test, and with no
		/// licence checked the first connection of the run stops it at the server limit; the
		/// cancelled result is still written to the output file.
		/// </summary>
		[Fact]
		public void RunOnTheStandInStopsAtTheServerLimitAndSavesTheResult()
		{
			string database = "CpaExec" + Guid.NewGuid().ToString("N").Substring(0, 8);
			using (var connection = new SqlConnection(server.ConnectionString("master")))
			{
				connection.Open();
				new SqlCommand("CREATE DATABASE [" + database + "]", connection).ExecuteNonQuery();
			}
			string package = Prepare(server.DataSource, true, new[] { database }, "SELECT 1 AS One");

			ReturnValue result = Run("/p:" + package, "/e:{Team.xml}\\Prod", "/o:" + FileIn("out"));

			var saved = Assert.IsType<DataGroupEx>(DataResultEx.Load(FileIn("out.cre")).Item);
			Assert.True(saved.WasCancelled);
			Assert.Equal(0, saved.GetTotalRowCount());
			Assert.Equal(ReturnValue.PackageExecutionError, result);
		}
	}
}
