using System;
using System.Data.SqlClient;
using System.Linq;
using PeltaVik.ConnectionProperties;
using PeltaVik.Containers;
using PeltaVik.Containers.Repository;
using Environment = PeltaVik.Containers.Environment;
using Xunit;

namespace PeltaVik.Tests.Containers
{
	[Collection("SqlServer")]
	public class ContainerRepositoryTests
	{
		private readonly SqlServerFixture server;

		public ContainerRepositoryTests(SqlServerFixture server)
		{
			TestHost.Ensure();
			this.server = server;
		}

		/// <summary>A new database with 005's repository script run in it.</summary>
		private string CreateRepository()
		{
			string database = "Repo" + Guid.NewGuid().ToString("N").Substring(0, 8);
			server.CreateDatabaseFromScript(database, "ContainerRepository.sql");
			return database;
		}

		private ContainerDatabaseStore LoadStore(string database)
		{
			var store = new ContainerDatabaseStore(new ContainerStoreManager())
			{
				ConnectionProperties = new SqlConnectionProperties(server.ConnectionString(database))
			};
			store.Load();
			return store;
		}

		[Fact]
		public void EnvironmentAddedToARepositoryStoreIsSavedAndLoadsBack()
		{
			string database = CreateRepository();
			ContainerDatabaseStore store = LoadStore(database);
			Assert.Empty(store.StoredObjectBase.Items);
			string errors = string.Empty;
			store.StoredObjectBase.SaveError += (sender, e) => errors += e.Message;

			// Built first and added whole, as the Add Environment wizard hands its environment to the store.
			var environment = new Environment { Name = "Prod", Description = "production" };
			environment.Variables.Add("Schema", "dbo", "default schema");
			environment.Variables.Add("Owner", "sa", string.Empty);
			var folder = new Folder { Name = "Europe" };
			environment.Items.Add(folder);
			var container = new Container { Name = "Sales" };
			folder.Items.Add(container);
			container.Items.Add(new MsSqlDatabaseInfo { DataSource = server.DataSource, DatabaseName = "SalesDb" });
			container.Items.Add(new MsSqlDatabaseInfo { DataSource = server.DataSource, DatabaseName = "SalesArchive" });
			var dynamic = new DynamicContainer { Name = "All" };
			dynamic.Query.Text = "SELECT name FROM sys.databases";
			folder.Items.Add(dynamic);
			store.StoredObjectBase.Items.Add(environment);
			Assert.Equal(string.Empty, errors);

			Environment loaded = LoadStore(database).StoredObjectBase.Items.Cast<Environment>().Single();
			Assert.Equal("Prod", loaded.Name);
			Assert.Equal("production", loaded.Description);
			Assert.Equal(environment.DatabaseVersion, loaded.DatabaseVersion);
			Assert.Equal(new[] { "Schema:dbo:default schema", "Owner:sa:" }, loaded.Variables.Select(v => v.Name + ":" + v.Value + ":" + v.Description));
			var loadedFolder = Assert.IsType<Folder>(Assert.Single(loaded.Items.Cast<object>()));
			Assert.Equal("Europe", loadedFolder.Name);
			var loadedContainer = Assert.IsType<Container>(loadedFolder.Items[0]);
			Assert.Equal("Sales", loadedContainer.Name);
			Assert.Equal(new[] { "SalesDb", "SalesArchive" }, loadedContainer.Items.Cast<MsSqlDatabaseInfo>().Select(d => d.DatabaseName));
			var loadedDynamic = Assert.IsType<DynamicContainer>(loadedFolder.Items[1]);
			Assert.Equal("SELECT name FROM sys.databases", loadedDynamic.Query.Text);
		}

		[Fact]
		public void CopyOfAnEnvironmentWithoutVariablesIsSavedWithItsFolder()
		{
			string database = CreateRepository();
			ContainerDatabaseStore store = LoadStore(database);
			string errors = string.Empty;
			store.StoredObjectBase.SaveError += (sender, e) => errors += e.Message;
			var source = new Environment { Name = "Prod", Variables = null };
			source.Items.Add(new Folder { Name = "Europe" });

			store.StoredObjectBase.Items.Add((Environment)source.Clone(true));

			Assert.Equal(string.Empty, errors);
			Environment loaded = LoadStore(database).StoredObjectBase.Items.Cast<Environment>().Single();
			Assert.Equal("Europe", Assert.IsType<Folder>(Assert.Single(loaded.Items.Cast<object>())).Name);
		}

		[Fact]
		public void ReadersGiveTheProcedureReturnValueOnceClosed()
		{
			string connectionString = server.ConnectionString(CreateRepository());
			var environments = new uspGetEnvironments(connectionString);
			var variables = new uspGetEnvironmentVariables(connectionString);
			var folders = new uspGetFolders(connectionString);
			var statics = new uspGetStaticContainers(connectionString);
			var databases = new uspGetDatabases(connectionString);
			var dynamics = new uspGetDynamicContainers(connectionString);
			// The shipped procedures all end with RETURN 1.
			environments.ExecuteReader().Close();
			variables.ExecuteReader().Close();
			folders.ExecuteReader().Close();
			statics.ExecuteReader().Close();
			databases.ExecuteReader().Close();
			dynamics.ExecuteReader().Close();
			Assert.Equal(new[] { 1, 1, 1, 1, 1, 1 }, new[] { environments.ReturnValue, variables.ReturnValue, folders.ReturnValue, statics.ReturnValue, databases.ReturnValue, dynamics.ReturnValue });
		}
	}
}
