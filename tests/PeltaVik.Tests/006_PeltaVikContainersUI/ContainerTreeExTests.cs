using PeltaVik.Containers;
using PeltaVik.Containers.UI;
using Container = PeltaVik.Containers.Container;
using Environment = PeltaVik.Containers.Environment;
using Xunit;

namespace PeltaVik.Tests.ContainersUI
{
	[Collection("Windows Forms")]
	public class ContainerTreeExTests
	{
		[Fact]
		public void CopyCutAndDeleteAreOffAWhileAStoreIsAmongTheSelectedNodes()
		{
			TestHost.Ensure();
			var store = new ContainerFileStore { FileName = "Tree.xml", StoredObjectBase = new StoredEnvironments { Name = "Environments" } };
			var prod = new Environment { Name = "Prod" };
			prod.Items.Add(new Container { Name = "Sales" });
			store.StoredObjectBase.Items.Add(prod);
			var manager = new ContainerStoreManager();
			// The manager's own stores are cleared so the tree shows only this store.
			manager.Stores.Clear();
			manager.Stores.Add(store);
			var tree = new ContainerTreeEx { StoreManager = manager };

			tree.GetNodeByKey(prod.Key.ToString()).Selected = true;
			Assert.True(tree.CanCopy && tree.CanCut && tree.CanDelete);

			tree.SelectedNodes.Clear();
			// Selecting the store's root node alone turns all three commands off.
			tree.GetNodeByKey(store.StoredObjectBase.Key.ToString()).Selected = true;
			Assert.False(tree.CanCopy || tree.CanCut || tree.CanDelete);
		}
	}
}
