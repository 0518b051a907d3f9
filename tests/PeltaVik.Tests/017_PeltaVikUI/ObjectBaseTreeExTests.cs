using System.Collections.Generic;
using System.Linq;
using Infragistics.Win.UltraWinTree;
using PeltaVik.Containers;
using PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs;
using Xunit;

namespace PeltaVik.Tests.UI
{
	[Collection("Windows Forms")]
	public class ObjectBaseTreeExTests
	{
		private readonly Folder root;
		private readonly Folder europe;
		private readonly Container sales;
		private readonly ObjectBaseTreeEx tree = new ObjectBaseTreeEx();

		public ObjectBaseTreeExTests()
		{
			TestHost.Ensure();
			root = new Folder { Name = "Servers" };
			europe = new Folder { Name = "Europe" };
			sales = new Container { Name = "Sales" };
			root.Items.Add(europe);
			europe.Items.Add(sales);
			tree.RootItem = root;
		}

		private static string[] Texts(TreeNodesCollection nodes)
		{
			return nodes.Cast<UltraTreeNode>().Select(n => n.Text).ToArray();
		}

		private ObjectBaseTreeNodeEx Node(ObjectBase item)
		{
			return (ObjectBaseTreeNodeEx)tree.GetNodeByKey(item.Key.ToString());
		}

		[Fact]
		public void ShowsTheRootItemAndItsDescendantsAsNodesKeyedByTheirItems()
		{
			Assert.Equal(new[] { "Servers" }, Texts(tree.Nodes));
			ObjectBaseTreeNodeEx rootNode = (ObjectBaseTreeNodeEx)tree.Nodes[0];
			Assert.Same(root, rootNode.ObjectBase);
			Assert.Equal(new[] { "Europe" }, Texts(rootNode.Nodes));
			Assert.Same(sales, Node(sales).ObjectBase);
			Assert.Same(Node(europe), Node(sales).Parent);
		}

		[Fact]
		public void RenamingAnItemRenamesItsNode()
		{
			europe.Name = "Asia";

			Assert.Equal("Asia", Node(europe).Text);
		}

		[Fact]
		public void PartialReloadAddsNodesForNewItemsAndDropsNodesOfRemovedOnes()
		{
			Folder america = new Folder { Name = "America" };
			root.Items.Add(america);
			europe.Remove();

			tree.Reload(Node(root), false);

			Assert.Equal(new[] { "America" }, Texts(Node(root).Nodes));
			Assert.Null(tree.GetNodeByKey(sales.Key.ToString()));
		}

		[Fact]
		public void APathFindsItsNodeUnderTheRootWhosePathItStartsWith()
		{
			ContainerStoreManager manager = new ContainerStoreManager();
			foreach (string name in new[] { "Env", "Env2" })
			{
				ContainerFileStore store = new ContainerFileStore { FileName = name };
				manager.Stores.Add(store);
				store.StoredObjectBase = new StoredEnvironments();
				store.StoredObjectBase.Items.Add(new PeltaVik.Containers.Environment { Name = "X" + name });
			}
			ObjectBaseTreeEx storeTree = new ObjectBaseTreeEx { StoreManager = manager };

			Assert.Equal("XEnv", storeTree.GetNodeFromPath(@"Env\XEnv").Text);
			Assert.Equal("XEnv2", storeTree.GetNodeFromPath(@"Env2\XEnv2").Text);
		}

		[Fact]
		public void DeletingNodesRemovesTheirItemsAndRebuildsTheTree()
		{
			tree.DeleteObjectBases(new List<ObjectBaseTreeNodeEx> { Node(sales) });

			Assert.Empty(europe.Items);
			Assert.Empty(Node(europe).Nodes);
			Assert.Null(tree.GetNodeByKey(sales.Key.ToString()));
		}
			[Fact]
		public void CopiedNodesPasteAsCopiesOfTheirItemsUnderTheActiveNode()
		{
			tree.SelectedNodes.Clear();
			Node(sales).Selected = true;
			tree.CopySelectedObjectBases();

			tree.ActiveNode = Node(root);
			tree.PasteObjectBases();

			ObjectBase copy = root.Items.Cast<ObjectBase>().Single(i => i.Name == "Sales");
			Assert.IsType<Container>(copy);
			Assert.NotEqual(sales.Key, copy.Key);
			Assert.Same(europe, sales.Parent);
			Assert.Equal(new[] { "Europe", "Sales" }, Texts(Node(root).Nodes).OrderBy(t => t).ToArray());
		}
			[Fact]
		public void AFullReloadKeepsWhichNodesWereExpandedAndSelected()
		{
			Node(root).Expanded = true;
			Node(europe).Expanded = true;
			tree.SelectedNodes.Clear();
			Node(sales).Selected = true;

			tree.Reload();

			Assert.True(Node(europe).Expanded);
			Assert.True(Node(sales).Selected);
			Assert.False(Node(europe).Selected);
		}
	}
}
