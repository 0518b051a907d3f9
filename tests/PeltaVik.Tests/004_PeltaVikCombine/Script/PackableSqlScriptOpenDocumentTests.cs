using System;
using System.IO;
using PeltaVik.Combine.Documents;
using PeltaVik.Packages;
using Xunit;

namespace PeltaVik.Tests.CombineScript
{
	/// <summary>
	/// A package's script opened in a script window: its document loads the script's text and saves the edited text
	/// back into the package.
	/// </summary>
	public class PackableSqlScriptOpenDocumentTests : IDisposable
	{
		private readonly string dir = Path.Combine(Path.GetTempPath(), "pv004s-" + Guid.NewGuid().ToString("N"));

		public PackableSqlScriptOpenDocumentTests()
		{
			TestHost.Ensure();
			Directory.CreateDirectory(dir);
		}

		public void Dispose()
		{
			Directory.Delete(dir, true);
		}

		[Fact]
		public void SavingTheEditedTextWritesItIntoTheWrappedPackageAndClearsTheModifiedMark()
		{
			string fileName = Path.Combine(dir, "Build.cpa");
			var package = new Package { Name = "Build", Wrapped = true };
			var script = new PackableSqlScript { Name = "01 Create" };
			script.TextNotModified2 = "create table T (i int)";
			package.Items.Add(script);
			var store = new PackageFileStore { FileName = fileName };
			store.StoredObjectBase.Items.Add(package);
			Assert.True(store.Save());

			// The document is built on a script loaded from the file, so Save has to write into
			// that file.
			Package opened = Package.LoadPackage(fileName);
			var document = new PackableSqlScriptOpenDocument((PackableSqlScript)opened.Items[0]);
			int modifiedChanges = 0;
			document.ModifiedChanged += delegate { modifiedChanges++; };
			Assert.Equal("create table T (i int)", document.Load());

			document.Modified = true;
			// A modified document shows " *" after the script's name.
			Assert.Equal("01 Create *", document.DisplayName);
			Assert.True(document.Save("create table T (i int, j int)"));

			Assert.False(document.Modified);
			Assert.Equal("01 Create", document.DisplayName);
			// There are at least two events: one when Modified is set and one when Save clears it.
			Assert.True(modifiedChanges >= 2);
			// Reloading from disk shows that the new text reached the package file.
			Package reopened = Package.LoadPackage(fileName);
			Assert.Equal("create table T (i int, j int)", ((PackableSqlScript)reopened.Items[0]).Text);
		}
	}
}
