using System.Reflection;
using System.Windows.Forms;
using PeltaVik.Containers;
using PeltaVik.Containers.UI;
using Container = PeltaVik.Containers.Container;
using Environment = PeltaVik.Containers.Environment;
using Xunit;

namespace PeltaVik.Tests.ContainersUI
{
	[Collection("Windows Forms")]
	public class SelectEnvironmentDialogTests
	{
		[Fact]
		public void TheStoresShowDownToTheEnvironmentsAndTheCheckedOneIsSelected()
		{
			TestHost.Ensure();
			var store = new ContainerFileStore { FileName = "Select.xml", StoredObjectBase = new StoredEnvironments { Name = "Environments" } };
			var europe = new Folder { Name = "Europe" };
			var prod = new Environment { Name = "Prod" };
			var sales = new Container { Name = "Sales" };
			store.StoredObjectBase.Items.Add(prod);
			prod.Items.Add(europe);
			europe.Items.Add(sales);
			var manager = new ContainerStoreManager();
			manager.Stores.Clear();
			manager.Stores.Add(store);
			// The store manager belongs to a process-wide settings instance, so the previous one
			// is put back in finally for the tests that follow.
			ContainerStoreManager old = ContainerSettings.Instance.StoreManager;
			ContainerSettings.Instance.StoreManager = manager;
			try
			{
				using (var dialog = new SelectEnvironmentDialog())
				{
					var tree = (ContainerTreeEx)typeof(SelectEnvironmentDialog).GetField("tree", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog);
					Assert.Null(dialog.SelectedEnvironment);
					// The tree stops above containers, and a folder is shown without a checkbox.
					// Only environments can be checked.
					Assert.Null(tree.GetNodeByKey(sales.Key.ToString()));
					Assert.False(tree.IsCheckableNode(tree.GetNodeByKey(europe.Key.ToString())));
					Assert.True(tree.CheckBoxes);

					// Checking the environment's node is what sets SelectedEnvironment.
					tree.GetNodeByKey(prod.Key.ToString()).CheckedState = CheckState.Checked;
					Assert.Same(prod, dialog.SelectedEnvironment);
				}
			}
			finally
			{
				ContainerSettings.Instance.StoreManager = old;
			}
		}
	}
}
