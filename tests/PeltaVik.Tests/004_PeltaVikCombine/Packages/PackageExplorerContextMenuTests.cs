using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinTree;
using PeltaVik.Combine;
using PeltaVik.Packages;
using Xunit;

namespace PeltaVik.Tests.CombinePackages
{
	/// <summary>
	/// The package explorer's tree context menu (its toolbars manager's contextMenuTree), right-clicked on the package
	/// and then on a folder, whose visible tools differ.
	/// </summary>
	[Collection("Windows Forms")]
	public class PackageExplorerContextMenuTests : IDisposable
	{
		private readonly string dir = Path.Combine(Path.GetTempPath(), "pv004m-" + Guid.NewGuid().ToString("N"));

		public PackageExplorerContextMenuTests()
		{
			TestHost.Ensure();
			Directory.CreateDirectory(dir);
		}

		public void Dispose()
		{
			Directory.Delete(dir, true);
		}

		[Fact]
		public void RightClickingANode_ShowsItsVisibleToolsAsMenuItems_EachLabelInItsOwnClickArea()
		{
			string fileName = Path.Combine(dir, "Build.cpa");
			var store = new PackageFileStore { FileName = fileName };
			store.StoredObjectBase.Items.Add(new Package { Name = "Build", Wrapped = true });
			Assert.True(store.Save());

			GeneralSettings.CreateInstance();
			GeneralSettings.Instance.ShowSplashScreen = false;
			// A first start opens Tools > Options; the timer closes it.
			var timer = new Timer { Interval = 100 };
			timer.Tick += (s, e) =>
			{
				foreach (Form open in Application.OpenForms)
				{
					if (open is OptionsDialog options && options.IsHandleCreated)
					{
						options.BeginInvoke(new MethodInvoker(options.Close));
						break;
					}
				}
			};
			timer.Start();
			UIManager.Instance.BeginUpdate();
			MainForm form = new MainForm(new string[0]);
			MainForm.Instance = form;
			try
			{
				form.Show();
				Application.DoEvents();
				PackageExplorerControl explorer = form.PackageExplorer;
				explorer.OpenPackage(fileName, null, false, false);
				var tree = (UltraTree)typeof(PackageExplorerControl).GetField("ultraTree", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(explorer);
				tree.ActiveNode = tree.Nodes[0];
				explorer.OnGeneralNewFolder(null);
				tree.ActiveNode.EndEdit(false);
				Assert.True(explorer.SavePackage());

				var shown = new List<string>();
				foreach (UltraTreeNode node in new[] { tree.Nodes[0], tree.Nodes[0].Nodes[0] })
				{
					tree.SelectedNodes.Clear();
					node.Selected = true;
					Application.DoEvents();
					ContextMenuStrip menu = tree.ContextMenuStrip;
					menu.Show(tree, new Point(10, 10));
					Application.DoEvents();
					string captions = string.Empty;
					int top = menu.Items[0].Bounds.Top;
					Assert.True(top >= 0);
					foreach (ToolStripItem item in menu.Items)
					{
						// Only visible tools are there, one below the other, and each item lays out its own caption.
						Assert.True(item.Available, item.Text);
						Assert.Equal(top, item.Bounds.Top);
						top = item.Bounds.Bottom;
						if (item.Tag is ToolBase tool)
						{
							Assert.True(tool.SharedProps.Visible, item.Text);
							Assert.Equal(ToolStripItemDisplayStyle.ImageAndText, item.DisplayStyle);
							captions += item.Text + ";";
						}
					}
					menu.Close();
					shown.Add(captions);
				}
				Assert.NotEqual(shown[0], shown[1]);
			}
			finally
			{
				timer.Dispose();
				form.Close();
				form.Dispose();
				MainForm.Instance = null;
			}
		}
	}
}
