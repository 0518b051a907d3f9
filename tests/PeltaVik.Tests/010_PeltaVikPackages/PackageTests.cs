using System;
using System.IO;
using System.Linq;
using System.Threading;
using PeltaVik.Data;
using PeltaVik.Packages;
using PeltaVik.Packages.Find;
using PeltaVik.Text.Find;
using Xunit;

namespace PeltaVik.Tests.Packages
{
	public class PackageTests : IDisposable
	{
		/// <summary>
		/// A unique temp folder per test instance, which Dispose removes with everything in it.
		/// </summary>
		private readonly string dir = Path.Combine(Path.GetTempPath(), "pv010-" + Guid.NewGuid().ToString("N"));

		public PackageTests()
		{
			TestHost.Ensure();
			Directory.CreateDirectory(dir);
		}

		public void Dispose()
		{
			Directory.Delete(dir, true);
		}

		private static PackableSqlScript Script(string name, string text)
		{
			var script = new PackableSqlScript { Name = name };
			script.TextNotModified2 = text;
			return script;
		}

		// Builds: Setup\{01 Create, Data\02 Fill}, Check
		private static Package BuildPackage(string name, bool wrapped)
		{
			var package = new Package { Name = name, Wrapped = wrapped };
			var setup = new PackableFolder { Name = "Setup" };
			package.Items.Add(setup);
			setup.Items.Add(Script("01 Create", "create table T (i int)\ngo"));
			var data = new PackableFolder { Name = "Data" };
			setup.Items.Add(data);
			data.Items.Add(Script("02 Fill", "insert T values (1)\ninsert T values (2)"));
			package.Items.Add(Script("Check", "select count(*) from T"));
			return package;
		}

		// Saves the way cpabuild /Create does.
		private static void SaveNew(Package package, string fileName)
		{
			var store = new PackageFileStore { FileName = fileName };
			// The package goes into the store's root items, and the store writes the file.
			store.StoredObjectBase.Items.Add(package);
			Assert.True(store.Save());
		}

		[Fact]
		public void WrappedPackageWithFoldersAndScriptsIsSavedAndOpenedAgain()
		{
			string fileName = Path.Combine(dir, "Build.cpa");
			SaveNew(BuildPackage("Build", true), fileName);

			Package package = Package.LoadPackage(fileName);

			Assert.Equal("Build", package.Name);
			Assert.True(package.Wrapped);
			// PackageFileName is filled in from the path the package was loaded from.
			Assert.Equal(fileName, package.PackageFileName);
			Assert.Equal(new[] { "Setup", "Check" }, package.Items.Cast<ObjectBase>().Select(o => o.Name));
			var setup = Assert.IsType<PackableFolder>(package.Items[0]);
			var create = Assert.IsType<PackableSqlScript>(setup.Items[0]);
			Assert.Equal("01 Create", create.Name);
			Assert.Equal("create table T (i int)\ngo", create.Text);
			var data = Assert.IsType<PackableFolder>(setup.Items[1]);
			var fill = Assert.IsType<PackableSqlScript>(data.Items[0]);
			Assert.Equal("insert T values (1)\ninsert T values (2)", fill.Text);
			// A script two folders deep still points back to the package that owns it.
			Assert.Same(package, fill.Package);
			Assert.Equal("select count(*) from T", Assert.IsType<PackableSqlScript>(package.Items[1]).Text);
			// A package that has just been loaded is not marked modified.
			Assert.False(package.Modified);
		}

		[Fact]
		public void UnwrappedPackageLinksScriptsToSqlFilesBesideIt()
		{
			string fileName = Path.Combine(dir, "Linked.cpa");
			Package package = BuildPackage("Linked", false);
			package.PackageFileName = fileName;
			SaveNew(package, fileName);
			var fill = (PackableSqlScript)((PackableFolder)((PackableFolder)package.Items[0]).Items[1]).Items[0];
			// The script's own Save writes its text to a .sql file, under folders named after its
			// package folders.
			fill.Save(true);

			string fillFile = Path.Combine(dir, "Setup", "Data", "02 Fill.sql");
			Assert.Equal(fillFile, fill.FullPath);
			Assert.Equal("insert T values (1)\ninsert T values (2)", File.ReadAllText(fillFile));
			// The unwrapped package file holds links to its scripts, not their text.
			Assert.DoesNotContain("insert T", File.ReadAllText(fileName));

			// The linked file is edited outside the package, then the package is opened again.
			File.WriteAllText(fillFile, "insert T values (3)");
			Package reopened = Package.LoadPackage(fileName);
			var fill2 = (PackableSqlScript)((PackableFolder)((PackableFolder)reopened.Items[0]).Items[1]).Items[0];
			// Opening the package does not read the linked files, so the text stays empty until
			// Load.
			Assert.Equal(string.Empty, fill2.Text);
			reopened.Load();
			Assert.Equal("insert T values (3)", fill2.Text);

			// A script whose file is gone is skipped at execution.
			var check = (PackableSqlScript)reopened.Items[1];
			check.UpdateExecutionSkipType();
			Assert.Equal(ExecutionSkipType.SkipFileMissing, check.ExecutionSkipType);
			fill2.UpdateExecutionSkipType();
			Assert.Equal(ExecutionSkipType.DoNotSkip, fill2.ExecutionSkipType);
		}

		[Fact]
		public void FinderReportsEveryMatchingLineWithItsScriptPath()
		{
			Package package = BuildPackage("Find", true);
			var finder = new PackageFinder(package);
			finder.FindOptions.Text = "values";
			// The find runs in the background; the handler hands the results back, and the wait
			// caps the test at ten seconds.
			FindResults results = null;
			using (var done = new ManualResetEvent(false))
			{
				finder.FindCompleted += (s, e) => { results = e.Results; done.Set(); };
				finder.StartFind();
				Assert.True(done.WaitOne(10000));
			}

			// Three scripts are searched, and only 02 Fill contains "values", once on each of its
			// two lines.
			Assert.Equal(3, results.TotalFileCount);
			Assert.Equal(1, results.MatchedFileCount);
			Assert.Equal(2, results.MatchedLineCount);
			var items = results.Items.Cast<PackageFindItem>().ToList();
			Assert.Equal(2, items.Count);
			// FullPath joins the folder chain with backslashes and ends in the script name,
			// without .sql.
			Assert.All(items, i => Assert.EndsWith(@"Setup\Data\02 Fill", i.FullPath));
			// Line numbers start at 1.
			Assert.Equal(new[] { 1, 2 }, items.Select(i => i.Line));
			Assert.False(results.Stopped);
		}
	

		[Fact]
		public void NotificationDependsOnTheSettingTheErrorsAndWhetherScriptsRan()
		{
			// The shared settings are saved here and put back in the finally block.
			PackageSettings settings = PackageSettings.Instance;
			PackageNotificationEnabled enabled = settings.EmailNotificationEnabled;
			bool sendOnCancel = settings.EmailNotificationSendOnCancel;
			var clean = new DataGroupEx();
			var failed = new DataGroupEx { HasErrors = true };
			try
			{
				settings.EmailNotificationSendOnCancel = false;
				settings.EmailNotificationEnabled = PackageNotificationEnabled.Never;
				// With Never, nothing is sent, even for a run with errors.
				Assert.False(MailHelper.ShouldSendPackageNotification(null, failed, true));

				settings.EmailNotificationEnabled = PackageNotificationEnabled.OnError;
				Assert.False(MailHelper.ShouldSendPackageNotification(null, clean, true));
				Assert.True(MailHelper.ShouldSendPackageNotification(null, failed, true));
				// With false as the third argument and SendOnCancel off, even a failed run sends
				// nothing.
				Assert.False(MailHelper.ShouldSendPackageNotification(null, failed, false));

				settings.EmailNotificationEnabled = PackageNotificationEnabled.Always;
				Assert.True(MailHelper.ShouldSendPackageNotification(null, clean, true));
				settings.EmailNotificationSendOnCancel = true;
				// Turning SendOnCancel on lets a clean run with false as the third argument send a
				// notification.
				Assert.True(MailHelper.ShouldSendPackageNotification(null, clean, false));
			}
			finally
			{
				settings.EmailNotificationEnabled = enabled;
				settings.EmailNotificationSendOnCancel = sendOnCancel;
			}
		}
	}
}
