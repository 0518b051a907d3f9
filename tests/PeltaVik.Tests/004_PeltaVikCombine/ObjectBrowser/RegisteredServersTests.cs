using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinTree;
using PeltaVik.Combine;
using PeltaVik.ObjectBrowser.UI;
using PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs;
using Xunit;

namespace PeltaVik.Tests.CombineObjectBrowser
{
	/// <summary>
	/// The main window's object browser: New Folder in Database Engine Server Group makes a group that, not expanded,
	/// offers New Folder and New Server and takes a subgroup and a server, each shown once.
	/// </summary>
	[Collection("Windows Forms")]
	public class RegisteredServersTests
	{
		private const BindingFlags NonPublic = BindingFlags.Instance | BindingFlags.NonPublic;

		[Fact]
		public void ANewGroupTakesAFolderAndAServerWithoutBeingExpanded()
		{
			// The timer answers New Folder's and New Server's dialogs.
			string answer = null;
			MainWindowHost.Run(form =>
			{
				ObjectBrowserControl browser = form.ObjectBrowser;
				var tree = (ObjectBrowserTreeEx)typeof(ObjectBrowserControl).GetField("ultraTree1", NonPublic).GetValue(browser);
				var tools = (UltraToolbarsManager)typeof(ObjectBrowserControl).GetField("toolbarsManager", NonPublic).GetValue(browser);
				var registered = (ObjectBaseTreeNodeEx)tree.Nodes.Cast<UltraTreeNode>().Single(n => n.Text == "Registered Servers");
				// Loading the items and reloading the node brings up Database Engine Server Group
				// without expanding anything.
				registered.ObjectBase.LoadDynamicItems();
				tree.Reload(registered);
				UltraTreeNode engine = registered.Nodes.Cast<UltraTreeNode>().Single(n => n.Text == "Database Engine Server Group");

				engine.Selected = true;
				// Each command sets answer first. The timer types it into the dialog and clears
				// it, so each value is used only once.
				answer = "Team A";
				browser.OnGeneralNewFolder(null);
				UltraTreeNode team = Assert.Single(engine.Nodes.Cast<UltraTreeNode>(), n => n.Text == "Team A");
				Assert.True(team.Selected);
				browser.UpdateTools();
				Assert.True(tools.Tools["generalNewFolder"].SharedProps.Enabled);
				Assert.True(tools.Tools["objectBrowserNewServer"].SharedProps.Enabled);

				answer = "Sub 1";
				browser.OnGeneralNewFolder(null);
				// Leaves Team A as the only selected node, so New Server adds under Team A.
				tree.SelectedNodes.Clear();
				team.Selected = true;
				// A server address with its port after the comma.
				answer = "127.0.0.1,14500";
				browser.OnObjectBrowserNewServer(null);
				Application.DoEvents();
				// Each name appears exactly once, so the group took both children without
				// duplicates.
				Assert.Equal(new[] { "127.0.0.1,14500", "Sub 1" }, team.Nodes.Cast<UltraTreeNode>().Select(n => n.Text).OrderBy(t => t).ToArray());
			}, open =>
			{
				// Acts only on a created dialog, and only while an answer is waiting.
				if (!(open is NewServerGroupDialog || open is MultiConnectDialog) || !open.IsHandleCreated || null == answer)
					return false;
				// Find searches nested controls too. [0] throws if no control has that name.
				open.Controls.Find(open is NewServerGroupDialog ? "nameText" : "serversText", true)[0].Text = answer;
				answer = null;
				((Button)open.Controls.Find("okButton", true)[0]).PerformClick();
				return true;
			});
		}
	}
}
