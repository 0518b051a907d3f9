using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using PeltaVik.Packages;
using PeltaVik.Packages.UI;
using Xunit;

namespace PeltaVik.Tests.PackagesUI
{
	[Collection("Windows Forms")]
	public class ImportFilesDlgTests : IDisposable
	{
		private readonly string dir = Path.Combine(Path.GetTempPath(), "pv011-" + Guid.NewGuid().ToString("N"));
		private readonly string source;

		public ImportFilesDlgTests()
		{
			TestHost.Ensure();
			source = Path.Combine(dir, "scripts");
			Directory.CreateDirectory(source);
			File.WriteAllText(Path.Combine(source, "01 Create.sql"), "create table T (i int)");
			File.WriteAllText(Path.Combine(source, "02 Fill.sql"), "insert T values (1)");
		}

		public void Dispose()
		{
			Directory.Delete(dir, true);
		}

		// Drops the files on the dialog's list, as from the file manager.
		private static void Drop(ImportFilesDlg dlg, params string[] files)
		{
			// _fileList and _OkButton are private fields read by reflection, so renaming them
			// breaks these tests.
			var list = (ListView)typeof(ImportFilesDlg).GetField("_fileList", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dlg);
			var data = new DataObject(DataFormats.FileDrop, files);
			// OnDragDrop is protected on Control, so it is invoked by reflection to feed the drop
			// without a real drag.
			typeof(Control).GetMethod("OnDragDrop", BindingFlags.Instance | BindingFlags.NonPublic)
				.Invoke(list, new object[] { new DragEventArgs(data, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy) });
		}

		// Runs the import the way the package explorer does: progress dialog shown while the dialog adds in the background.
		private static void Import(ImportFilesDlg dlg)
		{
			var progress = new ImportProgress(dlg);
			dlg.LaunchAddToPackage();
			progress.ShowDialog();
			// The background add can still be running after the progress dialog closes, so
			// messages are pumped until Done, for at most 20 seconds.
			DateTime end = DateTime.Now.AddSeconds(20);
			while (!dlg.Done && DateTime.Now < end)
				Application.DoEvents();
			Assert.True(dlg.Done);
		}

		// As the package explorer opens it: modal, files dropped, OK; the import runs after the dialog has closed.
		[Fact]
		public void DroppedFilesAreAddedToThePackageWithTheirTextOnceEach()
		{
			var package = new Package { Name = "Build", Wrapped = true };
			string a = Path.Combine(source, "01 Create.sql"), b = Path.Combine(source, "02 Fill.sql");
			using (var dlg = new ImportFilesDlg(package, Path.Combine(dir, "Build.cpa"), true, null))
			{
				var ok = (Button)typeof(ImportFilesDlg).GetField("_OkButton", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dlg);
				// Shown fires inside ShowDialog's modal loop. The file a is dropped twice, and the
				// scripts below show it is added once.
				dlg.Shown += (s, e) => { Drop(dlg, a, b, a); ok.PerformClick(); };
				Assert.Equal(DialogResult.OK, dlg.ShowDialog());
				Import(dlg);

				Assert.Equal(new[] { "01 Create", "02 Fill" }, dlg.AddedScripts.Select(s => s.Name).ToArray());
				var scripts = package.Items.Cast<PackableSqlScript>().ToArray();
				Assert.Equal(new[] { "01 Create", "02 Fill" }, scripts.Select(s => s.Name).ToArray());
				Assert.Equal(new[] { "create table T (i int)", "insert T values (1)" }, scripts.Select(s => s.Text).ToArray());
			}
		}

		[Fact]
		public void UnwrappedImportCopiesEachFileBesideThePackageUnderANameNotYetTakenOnDisk()
		{
			string packageFile = Path.Combine(dir, "Build.cpa");
			// A 01 Create.sql already beside the package pushes the copy to the next free name, 01
			// Create 1.sql, and leaves the older file as it was.
			File.WriteAllText(Path.Combine(dir, "01 Create.sql"), "older");
			var package = new Package { Name = "Build", Wrapped = false, PackageFileName = packageFile };
			using (var dlg = new ImportFilesDlg(package, packageFile, false, null))
			{
				// The dialog is shown modeless here, so the drop and the import run without a
				// modal loop.
				dlg.Show();
				Drop(dlg, Path.Combine(source, "01 Create.sql"));
				Import(dlg);

				PackableSqlScript script = package.Items.Cast<PackableSqlScript>().Single();
				Assert.Equal("01 Create 1", script.Name);
				Assert.Equal("create table T (i int)", File.ReadAllText(Path.Combine(dir, "01 Create 1.sql")));
				Assert.Equal("older", File.ReadAllText(Path.Combine(dir, "01 Create.sql")));
			}
		}
	}
}
