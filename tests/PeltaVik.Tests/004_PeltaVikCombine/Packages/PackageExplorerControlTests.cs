using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTree;
using PeltaVik.Combine;
using PeltaVik.Packages;
using Xunit;

namespace PeltaVik.Tests.CombinePackages
{
	/// <summary>
	/// The main window's package explorer: a package file opened into the tree, a folder and a new script added
	/// through their tools' handlers, and the package saved back to its file.
	/// </summary>
	[Collection("Windows Forms")]
	public class PackageExplorerControlTests : IDisposable
	{
		private readonly string dir = Path.Combine(Path.GetTempPath(), "pv004p-" + Guid.NewGuid().ToString("N"));

		public PackageExplorerControlTests()
		{
			TestHost.Ensure();
			Directory.CreateDirectory(dir);
		}

		public void Dispose()
		{
			Directory.Delete(dir, true);
		}

		[Fact]
		public void OpeningAPackageFile_ThenAddingAFolderAndAScriptIntoIt_SavesBothIntoThePackage()
		{
			string fileName = Path.Combine(dir, "Build.cpa");
			var store = new PackageFileStore { FileName = fileName };
			store.StoredObjectBase.Items.Add(new Package { Name = "Build", Wrapped = true });
			Assert.True(store.Save());

			MainWindowHost.Run(form =>
			{
				PackageExplorerControl explorer = form.PackageExplorer;
				explorer.OpenPackage(fileName, null, false, false);
				Assert.Equal("Build", explorer.Package.Name);

				var tree = (UltraTree)typeof(PackageExplorerControl).GetField("ultraTree", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(explorer);
				tree.ActiveNode = tree.Nodes[0];
				explorer.OnGeneralNewFolder(null);
				tree.ActiveNode.EndEdit(false);
				PackableFolder folder = Assert.IsType<PackableFolder>(Assert.Single(explorer.Package.Items));
				explorer.OnPackageAddSQLScriptNew(null);
				tree.ActiveNode.EndEdit(false);
				Assert.IsType<PackableSqlScript>(Assert.Single(folder.Items));
				Assert.True(explorer.SavePackage());
			});

			Package reopened = Package.LoadPackage(fileName);
			PackableFolder saved = Assert.IsType<PackableFolder>(Assert.Single(reopened.Items));
			Assert.IsType<PackableSqlScript>(Assert.Single(saved.Items));
		}

		[Fact]
		public void ANewScriptNamedOnlyWithSpaces_StaysInEdit_AndIsWrittenUnderTheNextName()
		{
			string fileName = Path.Combine(dir, "Build.cpa");
			var store = new PackageFileStore { FileName = fileName };
			store.StoredObjectBase.Items.Add(new Package { Name = "Build", Wrapped = false });
			Assert.True(store.Save());

			bool editing = false;
			string name = null;
			MainWindowHost.Run(form =>
			{
				PackageExplorerControl explorer = form.PackageExplorer;
				explorer.OpenPackage(fileName, null, false, false);
				var tree = (UltraTree)typeof(PackageExplorerControl).GetField("ultraTree", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(explorer);
				tree.ActiveNode = tree.Nodes[0];
				explorer.OnPackageAddSQLScriptNew(null);
				UltraTreeNode node = tree.ActiveNode;
				void Type(string text)
				{
					tree.Controls.OfType<TextBox>().Single().Text = text;
					node.EndEdit(false);
					Application.DoEvents();
				}

				// The trimmed name is empty, which the script itself rejects.
				Type("   ");
				editing = node.IsEditing;
				Type("Orders");
				name = explorer.Package.Items[0].Name;
				explorer.Package.Modified = false;
			}, open =>
			{
				if (open.GetType().Name == "MessageBoxForm" && open.Visible)
					open.BeginInvoke(new MethodInvoker(open.Close));
				return false;
			});

			Assert.True(editing);
			Assert.Equal("Orders", name);
			Assert.True(File.Exists(Path.Combine(dir, "Orders.sql")));
		}
	}
}
