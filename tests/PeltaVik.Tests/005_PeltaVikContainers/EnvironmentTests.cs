using System;
using System.IO;
using System.Linq;
using PeltaVik.Containers;
using PeltaVik.Containers.Variables;
using Environment = PeltaVik.Containers.Environment;
using Xunit;

namespace PeltaVik.Tests.Containers
{
	public class EnvironmentTests : IDisposable
	{
		private readonly string dir = Path.Combine(Path.GetTempPath(), "pv005-" + Guid.NewGuid().ToString("N"));

		public EnvironmentTests()
		{
			TestHost.Ensure();
			Directory.CreateDirectory(dir);
		}

		public void Dispose()
		{
			Directory.Delete(dir, true);
		}

		private static Environment BuildEnvironment()
		{
			var environment = new Environment { Name = "Prod", Description = "production" };
			environment.Variables.Add("Schema", "dbo", "default schema");
			environment.Variables.Add("Owner", "sa", string.Empty);

			var folder = new Folder { Name = "Europe" };
			environment.Items.Add(folder);
			var container = new Container { Name = "Sales" };
			folder.Items.Add(container);
			var database = new MsSqlDatabaseInfo { DataSource = @"SRV1\INST", DatabaseName = "SalesDb" };
			container.Items.Add(database);
			return environment;
		}

		[Fact]
		public void EnvironmentWithFoldersContainersAndVariablesRoundTripsThroughFileStore()
		{
			string fileName = Path.Combine(dir, "Team.xml");

			var manager = new ContainerStoreManager();
			var store = new ContainerFileStore { FileName = fileName };
			manager.Stores.Add(store);
			store.StoredObjectBase = new StoredEnvironments { Name = "Environments" };
			store.StoredObjectBase.Items.Add(BuildEnvironment());
			Assert.True(store.Save());

			// Saved the way the export wizard does, read back the way cpaexec finds an environment: "{store}\name".
			var manager2 = new ContainerStoreManager();
			manager2.Stores.Add(new ContainerFileStore { FileName = fileName });
			Environment environment = manager2.GetEnvironment(@"{Team.xml}\prod");

			Assert.NotNull(environment);
			Assert.Equal("Prod", environment.Name);
			Assert.Equal("production", environment.Description);
			Assert.Equal(new[] { "Schema", "Owner" }, environment.Variables.Select(v => v.Name));
			Assert.Equal("dbo", environment.Variables.GetItem("schema").Value);
			Assert.Same(environment, environment.Variables.GetItem("Owner").Environment);

			var folder = Assert.IsType<Folder>(environment.Items[0]);
			Assert.Equal("Europe", folder.Name);
			var container = Assert.IsType<Container>(folder.Items[0]);
			Assert.Equal("Sales", container.Name);
			Assert.Same(environment, container.Environment);
			var database = Assert.IsType<MsSqlDatabaseInfo>(container.Items[0]);
			Assert.Equal("SRV1", database.ServerName);
			Assert.Equal("INST", database.InstanceName);
			Assert.Equal("SalesDb", database.DatabaseName);
			Assert.Equal(1, container.DatabaseCount);
		}

		[Fact]
		public void UnknownEnvironmentNameGivesNull()
		{
			string fileName = Path.Combine(dir, "Team.xml");
			var manager = new ContainerStoreManager();
			var store = new ContainerFileStore { FileName = fileName };
			manager.Stores.Add(store);
			store.StoredObjectBase = new StoredEnvironments { Name = "Environments" };
			store.StoredObjectBase.Items.Add(BuildEnvironment());
			store.Save();

			Assert.Null(manager.GetEnvironment(@"{Team.xml}\Test"));
			Assert.Null(manager.GetEnvironment(@"{Other.xml}\Prod"));
		}

		[Fact]
		public void FileStoreListedInTheContainerSettingsIsFoundAfterTheSettingsAreReadBack()
		{
			string fileName = Path.Combine(dir, "Team.xml");
			var store = new ContainerFileStore { FileName = fileName };
			new ContainerStoreManager().Stores.Add(store);
			store.StoredObjectBase = new StoredEnvironments { Name = "Environments" };
			store.StoredObjectBase.Items.Add(BuildEnvironment());
			store.Save();

			// cpaexec looks the environment up in the stores of the saved container settings.
			var settings = new ContainerSettings();
			settings.StoreManager.Stores.Add(new ContainerFileStore { FileName = fileName });
			string settingsFile = Guid.NewGuid().ToString("N") + ".xml";
			Assert.True(PeltaVik.Configuration.Settings.Save(settingsFile, settings, null));
			var loaded = (ContainerSettings)PeltaVik.Configuration.Settings.Load(settingsFile, typeof(ContainerSettings));

			Assert.Contains(loaded.StoreManager.Stores.Cast<PeltaVik.Stores.StoreBase>(), s => s is ContainerFileStore && ((ContainerFileStore)s).FileName == fileName);
			Assert.Equal("SalesDb", loaded.StoreManager.GetEnvironment(@"{Team.xml}\Prod").FindItem<MsSqlDatabaseInfo>(true, true).DatabaseName);
		}

		[Fact]
		public void ReplaceVariablesSubstitutesEveryMarkerAndRecordsLocations()
		{
			Environment environment = BuildEnvironment();

			VariableReplacementResult result = environment.ReplaceVariables("select * from <$Schema$>.T where o = '<$ owner $>' -- <$schema$>");

			Assert.Equal("select * from dbo.T where o = 'sa' -- dbo", result.Text);
			Assert.Empty(result.MissingVariables);
			ReplacedVariable schema = result.ReplacedVariables.GetItem("Schema");
			Assert.Equal("dbo", schema.Value);
			Assert.Equal(new[] { 14, 54 }, schema.Locations.Select(l => l.NameOffset));
			Assert.Equal(new[] { 14, 38 }, schema.Locations.Select(l => l.ValueOffset));
		}

		[Fact]
		public void MissingVariableIsLeftInTextAndReported()
		{
			Environment environment = BuildEnvironment();

			VariableReplacementResult result = environment.ReplaceVariables("use <$Db$>; select '<$Schema$>', '<$Db$>'");

			Assert.Equal("use <$Db$>; select 'dbo', '<$Db$>'", result.Text);
			MissingVariable missing = Assert.Single(result.MissingVariables);
			Assert.Equal("Db", missing.Name);
			Assert.Equal(new[] { 4, 27 }, missing.Locations.Select(l => l.Offset));
			Assert.Equal("dbo", Assert.Single(result.ReplacedVariables).Value);
		}

		[Fact]
		public void EmptyValueCountsAsMissingUnlessTheSettingsAllowIt()
		{
			Environment environment = BuildEnvironment();
			environment.Variables.Add("Empty", string.Empty, string.Empty);
			bool allow = ContainerSettings.Instance.AllowEmptyEnvironmentVariables;
			try
			{
				ContainerSettings.Instance.AllowEmptyEnvironmentVariables = false;
				VariableReplacementResult refused = environment.ReplaceVariables("x<$Empty$>y");
				Assert.Equal("x<$Empty$>y", refused.Text);
				Assert.Equal("Empty", Assert.Single(refused.MissingVariables).Name);

				ContainerSettings.Instance.AllowEmptyEnvironmentVariables = true;
				VariableReplacementResult allowed = environment.ReplaceVariables("x<$Empty$>y");
				Assert.Equal("xy", allowed.Text);
				Assert.Empty(allowed.MissingVariables);
			}
			finally
			{
				ContainerSettings.Instance.AllowEmptyEnvironmentVariables = allow;
			}
		}

		[Fact]
		public void FindVariablesNormalisesNamesAndIgnoresCase()
		{
			var found = EnvironmentVariable.FindVariables("<$a$b$> <$ Name $> <$NAME$> <$x=y$>");

			Assert.Equal(new[] { "a_b", "Name", "x_y" }, found.OrderBy(n => n));
			Assert.Null(EnvironmentVariable.FindVariables(string.Empty));
		}

		[Fact]
		public void SystemVariableInAnotherCaseIsReplacedAndNotReportedInvalid()
		{
			const string text = "use [<%container_databasename%>]";
			var database = new MsSqlDatabaseInfo { DataSource = @"SRV1\INST", DatabaseName = "SalesDb" };

			Assert.Equal("use [SalesDb]", SystemVariable.ReplaceVariables(text, database, null, null).Text);
			Assert.Empty(SystemVariable.FindVariables(text, true));
		}
	}
}
