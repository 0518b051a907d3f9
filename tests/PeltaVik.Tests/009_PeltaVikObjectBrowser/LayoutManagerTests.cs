using System;
using System.IO;
using System.Linq;
using System.Text;
using PeltaVik.ObjectBrowser;
using PeltaVik.ObjectBrowser.MsSql;
using PeltaVik.Xml.Serialization;
using Xunit;

namespace PeltaVik.Tests.ObjectBrowser
{
	public class LayoutManagerTests
	{
		static MemoryStream Save(LayoutGroup group)
		{
			var stream = new MemoryStream();
			new XmlSerializerEx(typeof(LayoutGroup)).Serialize(stream, group);
			// The stream is rewound so that the loader reads from the start.
			stream.Position = 0;
			return stream;
		}

		/// <summary>
		/// Database is listed before UserDatabase. Lookup by base type depends on that order.
		/// </summary>
		static LayoutGroup ServerLayout(string name, string firstFolder)
		{
			var server = new LayoutItem { Type = typeof(Server) };
			server.Folders.Add(new LayoutFolder { Name = firstFolder, Type = typeof(UserDatabase), SortOrder = 1 });
			var security = new LayoutFolder { Name = "Security", Type = typeof(Login), MinVersion = 9, MaxVersion = 12 };
			security.Folders.Add(new LayoutFolder { Name = "Server Roles", Type = typeof(ServerRole) });
			server.Folders.Add(security);
			var group = new LayoutGroup { Name = name };
			group.Items.Add(server);
			group.Items.Add(new LayoutItem { Type = typeof(Database) });
			group.Items.Add(new LayoutItem { Type = typeof(UserDatabase), SortOrder = 3 });
			return group;
		}

		[Fact]
		public void SavedLayoutLoadsBackWithItsFoldersAndVersionRanges()
		{
			var manager = new LayoutManager();
			manager.LoadGroupFromStream(Save(ServerLayout("MsSql", "Databases")));

			// The group was saved as "MsSql", so group names match regardless of case.
			var server = manager.FindItem("mssql", typeof(Server));
			Assert.NotNull(server);
			Assert.Equal(new[] { "Databases", "Security" }, server.Folders.Select(f => f.Name));
			Assert.Equal(typeof(UserDatabase), server.Folders[0].Type);
			Assert.Equal(1, server.Folders[0].SortOrder);
			var security = server.Folders[1];
			Assert.Equal(9, security.MinVersion);
			Assert.Equal(12, security.MaxVersion);
			Assert.Equal(typeof(ServerRole), security.Folders.Single().Type);
			// A SortOrder left unset reads back as int.MaxValue.
			Assert.Equal(int.MaxValue, security.Folders.Single().SortOrder);
			Assert.Null(manager.FindItem("Other", typeof(Server)));
		}

		[Fact]
		public void TypeFindsTheFirstRuleForItselfOrABaseType()
		{
			var manager = new LayoutManager();
			manager.LoadGroupFromStream(Save(ServerLayout("MsSql", "Databases")));

			// UserDatabase derives from Database, whose rule stands first.
			Assert.Same(manager.FindItem("MsSql", typeof(Database)), manager.FindItem("MsSql", typeof(UserDatabase)));
			// Login appears only as a folder type, never as an item, so it has no rule of its own.
			Assert.Null(manager.FindItem("MsSql", typeof(Login)));
		}

		[Fact]
		public void GroupLoadedAgainUnderTheSameNameReplacesTheOlder()
		{
			var manager = new LayoutManager();
			manager.LoadGroupFromStream(Save(ServerLayout("MsSql", "Databases")));
			// The second load differs from the first only in case, yet it replaces it and leaves
			// one group.
			manager.LoadGroupFromStream(Save(ServerLayout("MSSQL", "All Databases")));

			Assert.Single(manager.Groups);
			Assert.Equal("All Databases", manager.FindItem("MsSql", typeof(Server)).Folders[0].Name);
		}

		[Fact]
		public void LayoutNamingAnUnknownTypeDoesNotLoad()
		{
			// The type name does not resolve, so the load throws and leaves no group behind.
			var xml = "<LayoutGroup Name=\"MsSql\"><Items><LayoutItem Type=\"PeltaVik.NoSuchSource, PeltaVik\" /></Items></LayoutGroup>";
			var manager = new LayoutManager();

			Assert.ThrowsAny<Exception>(() => manager.LoadGroupFromStream(new MemoryStream(Encoding.UTF8.GetBytes(xml))));
			Assert.Empty(manager.Groups);
		}

		[Fact]
		public void BuiltInLayoutsLoadFromTheAssembly()
		{
			// These managers, like LayoutManager.Instance, load from layouts built into the
			// assembly.
			LayoutManager script = SourceObjectBase.LayoutManagerScript;
			LayoutManager select = SourceObjectBase.LayoutManagerDatabaseSelect;

			// The browser's own layout shows a database's objects below their folders, a table's columns among them.
			var database = LayoutManager.Instance.FindItem("MsSql", typeof(UserDatabase));
			Assert.Contains("Tables", database.Folders.Select(f => f.Name));
			Assert.Equal(typeof(Column), LayoutManager.Instance.FindItem("MsSql", typeof(UserTable)).Folders.First().Type);
			// The script dialog's layout lists scriptable objects only, the database selection no objects at all.
			Assert.Null(script.FindItem("MsSql", typeof(UserTable)));
			Assert.Equal(typeof(UserTable), script.FindItem("MsSql", typeof(SystemDatabase)).Folders.First().Type);
			Assert.Equal(new[] { "Databases" }, select.FindItem("MsSql", typeof(Server)).Folders.Select(f => f.Name));
			Assert.Null(select.FindItem("MsSql", typeof(Database)));
		}
	}
}
