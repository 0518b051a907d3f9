using System;
using System.IO;
using PeltaVik.CYDEBEX;
using PeltaVik.Combine;
using PeltaVik.Configuration;
using PeltaVik.Packages;
using Xunit;

namespace PeltaVik.Tests.CombineMainWindow
{
	/// <summary>
	/// A checked-in script of a package bound to the source-control stand-in: the main window's save hook checks it out
	/// before the script window writes it.
	/// </summary>
	[Collection("Windows Forms")]
	public class CheckoutForSaveTests : IDisposable
	{
		private readonly string dir = Path.Combine(Path.GetTempPath(), "pv004scc-" + Guid.NewGuid().ToString("N"));

		public CheckoutForSaveTests()
		{
			TestHost.Ensure();
			Directory.CreateDirectory(Path.Combine(dir, "repository", "ProjA"));
			Directory.CreateDirectory(Path.Combine(dir, "work", "ProjA"));
		}

		public void Dispose()
		{
			Directory.Delete(dir, true);
		}

		[Fact]
		public void SavingACheckedInPackageScriptChecksItOutFirst()
		{
			string work = Path.Combine(dir, "work", "ProjA"), repository = Path.Combine(dir, "repository");
			string packageFile = Path.Combine(work, "ProjA.cpa");
			var package = new Package { Name = "ProjA", Wrapped = false, PackageFileName = packageFile };
			var script = new PackableSqlScript { Name = "a", TextNotModified2 = "select 1" };
			package.Items.Add(script);
			var store = new PackageFileStore { FileName = packageFile };
			store.StoredObjectBase.Items.Add(package);
			Assert.True(store.Save());
			File.WriteAllText(script.FullPath, "select 1");

			string provider = SourceControlSettings.Instance.SelectedSCCProviderName;
			SourceControlSettings.Instance.SelectedSCCProviderName = "Folder Repository";
			try
			{
				MainWindowHost.Run(form =>
				{
					SFCCIManaged scc = form.PackageExplorer.SourceControlHandler;
					// Registration would let the handler find the stand-in by its name; here it is loaded from beside the tests.
					if (!scc.ProviderInitialized)
						Assert.True(scc.LoadProviderCCI(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SccProvider.so")), scc.LastError);
					Assert.True(form.PackageExplorer.WritePackageSCCFile(packageFile, repository, "$/ProjA", work));

					form.PackageExplorer.OpenPackage(packageFile, form.OnSaveChildScriptFormDoc);
					string scriptFile = script.FullPath;
					bool changed = false;
					Assert.True(scc.SccAddManaged(new[] { scriptFile }, "new", false, false, false, ref changed, form.Handle), scc.LastError);

					Assert.True(form.OnSaveChildScriptFormDoc(scriptFile, true, false, false));

					// Checked out, and the package handler knows it.
					Assert.True(scc.ControlledFiles[scriptFile.ToUpper()].IsCheckedOutByMe);
					Assert.True(File.Exists(Path.Combine(repository, "ProjA", ".scc", Path.GetFileName(scriptFile) + ".out")));
				});
			}
			finally
			{
				SourceControlSettings.Instance.SelectedSCCProviderName = provider;
			}
		}
	}
}
