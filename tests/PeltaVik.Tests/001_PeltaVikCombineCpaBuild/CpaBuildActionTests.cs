using System;
using System.IO;
using PeltaVik.Combine.CpaBuild;
using PeltaVik.Packages;
using Xunit;

namespace PeltaVik.Tests.CpaBuild
{
	/// <summary>
	/// Each cpabuild action run as Program.Main runs it behind the licence check: its Run with the
	/// parsed command line, on a package in a temporary folder that is then opened again.
	/// </summary>
	public class CpaBuildActionTests : IDisposable
	{
		/// <summary>
		/// Each test instance gets its own folder, so tests never share a package or script files;
		/// Dispose deletes the folder with its contents.
		/// </summary>
		readonly string folder = Path.Combine(Path.GetTempPath(), "cpabuild-" + Guid.NewGuid().ToString("N"));
		readonly string package;

		public CpaBuildActionTests()
		{
			TestHost.Ensure();
			Directory.CreateDirectory(folder);
			package = Path.Combine(folder, "Deploy.cpa");
			// The asserts compare script text with these contents: one.sql gives "SELECT 1",
			// two.sql gives "SELECT 2".
			File.WriteAllText(Path.Combine(folder, "one.sql"), "SELECT 1");
			File.WriteAllText(Path.Combine(folder, "two.sql"), "SELECT 2");
		}

		public void Dispose()
		{
			Directory.Delete(folder, true);
		}

		/// <summary>
		/// Returns the action's exit code. In these tests 0 means success and 1 means a refused
		/// command line or package.
		/// </summary>
		static int Run(Func<CommandLineParser, int> action, params string[] args)
		{
			var cl = new CommandLineParser();
			cl.Parse(args);
			return action(cl);
		}

		string FileIn(string name) => Path.Combine(folder, name);

		/// <summary>
		/// Reads the package back from the file through a new store, so the asserts check what the
		/// action wrote to disk and not an object in memory.
		/// </summary>
		Package Open()
		{
			var store = new PackageFileStore { FileName = package };
			new PackageStoreManager().Stores.Add(store);
			store.Load();
			// The package is the first item under the store's root.
			var opened = (Package)store.StoredObjectBase.Items[0];
			opened.PackageFileName = package;
			return opened;
		}

		void Create(string type = "Wrapped") => Assert.Equal(0, Run(CreateCommandLineAction.Run, "/p:" + package, "/t:" + type));

		void AddFolderAndScript()
		{
			Create();
			Assert.Equal(0, Run(AddFolderCommandLineAction.Run, "/p:" + package, "/n:Tables"));
			Assert.Equal(0, Run(AddScriptCommandLineAction.Run, "/p:" + package, "/l:" + FileIn("one.sql"), "/r:Tables", "/n:First"));
		}

		[Fact]
		public void CreateWritesAPackageOfTheTypeWithItsProperties()
		{
			// The path has no ".cpa", yet Open reads Deploy.cpa, so create adds the extension. The
			// package name is the file name without it.
			Assert.Equal(0, Run(CreateCommandLineAction.Run, "/p:" + Path.Combine(folder, "Deploy"), "/t:Unwrapped", "/s:Description=nightly"));
			Package opened = Open();
			Assert.Equal("Deploy", opened.Name);
			Assert.False(opened.Wrapped);
			Assert.Equal("nightly", opened.Description);
			// With the package file now present and no /t given, create returns 1.
			Assert.Equal(1, Run(CreateCommandLineAction.Run, "/p:" + package));
		}

		[Fact]
		public void AddFolderAddsAFolderUnderTheParent()
		{
			Create();
			Assert.Equal(0, Run(AddFolderCommandLineAction.Run, "/p:" + package, "/n:Tables", "/s:Description=ddl"));
			var added = Assert.IsType<PackableFolder>(Open().GetItem("Tables"));
			Assert.Equal("ddl", added.Description);
		}

		[Fact]
		public void AddScriptStoresTheFileTextUnderTheParentFolder()
		{
			AddFolderAndScript();
			// Item paths use "\" between folder and item on any file system.
			var script = Assert.IsType<PackableSqlScript>(Open().GetItem(@"Tables\First"));
			Assert.Equal("SELECT 1", script.Text);
		}

		[Fact]
		public void UpdateScriptReloadsItsText()
		{
			AddFolderAndScript();
			Assert.Equal(0, Run(UpdateScriptCommandLineAction.Run, "/p:" + package, @"/i:Tables\First", "/l:" + FileIn("two.sql")));
			Assert.Equal("SELECT 2", ((PackableSqlScript)Open().GetItem(@"Tables\First")).Text);
		}

		[Fact]
		public void UpdateFolderAndUpdatePackageSetProperties()
		{
			AddFolderAndScript();
			Assert.Equal(0, Run(UpdateFolderCommandLineAction.Run, "/p:" + package, "/i:Tables", "/s:Description=schema"));
			Assert.Equal(0, Run(UpdatePackageCommandLineAction.Run, "/p:" + package, "/s:Description=release"));
			Package opened = Open();
			Assert.Equal("schema", ((PackBase)opened.GetItem("Tables")).Description);
			Assert.Equal("release", opened.Description);
		}

		[Fact]
		public void DeleteScriptAndDeleteFolderRemoveTheItems()
		{
			AddFolderAndScript();
			Assert.Equal(0, Run(DeleteScriptCommandLineAction.Run, "/p:" + package, @"/i:Tables\First"));
			Assert.Null(Open().GetItem(@"Tables\First"));
			Assert.Equal(0, Run(DeleteFolderCommandLineAction.Run, "/p:" + package, "/i:Tables"));
			Assert.Null(Open().GetItem("Tables"));
		}

		[Fact]
		public void LinkScriptAndLinkFolderReferenceFilesOfAnUnwrappedPackage()
		{
			Create("Unwrapped");
			Directory.CreateDirectory(FileIn("Views"));
			File.WriteAllText(FileIn(@"Views/v1.sql"), "SELECT 3");
			Assert.Equal(0, Run(LinkScriptCommandLineAction.Run, "/p:" + package, "/l:" + FileIn("one.sql")));
			Assert.Equal(0, Run(LinkFolderCommandLineAction.Run, "/p:" + package, "/l:" + FileIn("Views"), "/r"));
			Package opened = Open();
			// The scripts here are linked, not stored, so the opened package is loaded before
			// their text is compared.
			opened.Load();
			// A linked item is named after its file without ".sql". A linked folder keeps its
			// folder name.
			Assert.Equal("SELECT 1", Assert.IsType<PackableSqlScript>(opened.GetItem("one")).Text);
			Assert.Equal("SELECT 3", Assert.IsType<PackableSqlScript>(opened.GetItem(@"Views\v1")).Text);
		}

		[Fact]
		public void ActionsRefuseAMissingPackageOrSwitch()
		{
			// Adding to a package that was never created fails and creates no file.
			Assert.Equal(1, Run(AddScriptCommandLineAction.Run, "/p:" + package, "/l:" + FileIn("one.sql")));
			Assert.False(File.Exists(package));
			Create();
			// AddFolder without /n fails, and so does an unknown switch even when all required
			// ones are given.
			Assert.Equal(1, Run(AddFolderCommandLineAction.Run, "/p:" + package));
			Assert.Equal(1, Run(AddScriptCommandLineAction.Run, "/p:" + package, "/l:" + FileIn("one.sql"), "/bogus"));
		}
	}
}
