using System.Linq;
using Infragistics.Win.UltraWinTree;
using PeltaVik.ObjectBrowser;
using PeltaVik.ObjectBrowser.UI;
using Xunit;

namespace PeltaVik.Tests.ObjectBrowser
{
	[Collection("Windows Forms")]
	public class ObjectBrowserTreeExTests
	{
		[Fact]
		public void RegisteredServersShownAgainSortBetweenCombineAndNetworkServers()
		{
			TestHost.Ensure();
			// ObjectBrowserSettings.Instance is shared by every test, so the flag changed below is
			// put back in the finally block even when an assertion fails.
			var settings = ObjectBrowserSettings.Instance;
			using (var tree = new ObjectBrowserTreeEx())
			{
				// As the main window's object browser sets it up.
				tree.InvisibleTypes.Add(typeof(RootObjectBase));
				tree.RootItem = new RootObjectBase();
				var root = (RootObjectBase)tree.RootItem;
				try
				{
					settings.ShowRegisteredServers = false;
					// The root picks up the setting on its own Reload, and the tree then rebuilds
					// its nodes from that root.
					root.Reload();
					tree.Reload();
					Assert.Equal(new[] { "Combine Servers", "Detected Network Servers" }, Texts(tree));

					settings.ShowRegisteredServers = true;
					root.Reload();
					tree.Reload();
					Assert.Equal(new[] { "Combine Servers", "Registered Servers", "Detected Network Servers" }, Texts(tree));
				}
				finally
				{
					settings.ShowRegisteredServers = true;
				}
			}
		}

		private static string[] Texts(ObjectBrowserTreeEx tree)
		{
			// Only top-level node texts, in display order.
			return tree.Nodes.Cast<UltraTreeNode>().Select(n => n.Text).ToArray();
		}
	}
}
