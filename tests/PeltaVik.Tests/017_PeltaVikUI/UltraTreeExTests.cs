using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTree;
using PeltaVik.UI.UltraTreeExs;
using Xunit;

namespace PeltaVik.Tests.UI
{
	[Collection("Windows Forms")]
	public class UltraTreeExTests
	{
		private class ClickableTree : UltraTreeEx
		{
			public void DoubleClick(UltraTreeNode node)
			{
				Rectangle bounds = node.Bounds;
				OnMouseDown(new MouseEventArgs(MouseButtons.Left, 2, bounds.Left + bounds.Width / 2, bounds.Top + bounds.Height / 2, 0));
			}
		}

		[Theory]
		[InlineData(NodeDoubleClickActionEx.ToggleExpansion, true)]
		[InlineData(NodeDoubleClickActionEx.NodeActivated, false)]
		public void ADoubleClickRaisesNodeDoubleClickedOnlyWhenTheOverrideAsksForIt(NodeDoubleClickActionEx action, bool raised)
		{
			using (Form form = new Form())
			using (ClickableTree tree = new ClickableTree { Dock = DockStyle.Fill })
			{
				form.Controls.Add(tree);
				UltraTreeNode folder = tree.Nodes.Add(new UltraTreeNodeEx { Key = "folder", Text = "Folder" });
				folder.Nodes.Add(new UltraTreeNodeEx { Key = "script", Text = "Script" });
				tree.OverrideEx.NodeDoubleClickActionEx = action;
				UltraTreeNode clicked = null;
				tree.NodeDoubleClicked += (sender, e) => clicked = e.Node;
				form.Show();
				Application.DoEvents();

				tree.DoubleClick(folder);

				Assert.Equal(raised ? folder : null, clicked);
			}
		}

		[Fact]
		public void CloningANodeLeavesTheSourceNodeFollowingItsOwnTree()
		{
			using (Form form = new Form())
			using (ClickableTree tree = new ClickableTree { Dock = DockStyle.Fill })
			{
				form.Controls.Add(tree);
				UltraTreeNodeEx folder = (UltraTreeNodeEx)tree.Nodes.Add(new UltraTreeNodeEx { Key = "folder", Text = "Folder" });
				tree.OverrideEx.NodeDoubleClickActionEx = NodeDoubleClickActionEx.FireNodeDoubleClickedEvent;
				UltraTreeNode clicked = null;
				tree.NodeDoubleClicked += (sender, e) => clicked = e.Node;
				form.Show();
				Application.DoEvents();

				folder.Clone(true);
				tree.DoubleClick(folder);

				Assert.Equal(folder, clicked);
			}
		}

		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void RefreshBeforeExpandSurvivesTheDesignersRoundTrip(bool value)
		{
			UltraTreeNodeEx node = new UltraTreeNodeEx { RefreshBeforeExpand = value };
			PropertyDescriptor property = TypeDescriptor.GetProperties(node)["RefreshBeforeExpand"];

			UltraTreeNodeEx recreated = new UltraTreeNodeEx();
			if (property.ShouldSerializeValue(node))
				property.SetValue(recreated, property.GetValue(node));

			Assert.Equal(value, recreated.RefreshBeforeExpand);
		}

		[Fact]
		public void CheckAllUncheckAllAndCopyUIPropertiesReachPlainNodes()
		{
			UltraTreeNodeEx folder = new UltraTreeNodeEx("folder", "Folder");
			UltraTreeNode plain = folder.Nodes.Add(new UltraTreeNode("plain", "Plain"));
			UltraTreeNode kept = folder.Nodes.Add(new UltraTreeNode("kept", "Kept"));

			folder.CheckAll();
			Assert.Equal(CheckState.Checked, plain.CheckedState);

			folder.UncheckAll(kept);
			Assert.Equal(new[] { CheckState.Unchecked, CheckState.Unchecked, CheckState.Checked }, new[] { folder.CheckedState, plain.CheckedState, kept.CheckedState });

			UltraTreeNodeEx source = new UltraTreeNodeEx("folder", "Folder");
			source.Nodes.Add(new UltraTreeNode("plain", "Plain")).Nodes.Add("child", "Child");
			plain.Nodes.Add("child", "Child");
			source.Nodes["plain"].Expanded = true;
			folder.CopyUIProperties(source, true);
			Assert.True(plain.Expanded);

			using (UltraTreeEx tree = new UltraTreeEx())
			{
				UltraTreeNode root = tree.Nodes.Add(new UltraTreeNode("root", "Root"));
				tree.CheckAll();
				Assert.Equal(CheckState.Checked, root.CheckedState);
				tree.UncheckAll(null);
				Assert.Equal(CheckState.Unchecked, root.CheckedState);
			}
		}
	}
}
