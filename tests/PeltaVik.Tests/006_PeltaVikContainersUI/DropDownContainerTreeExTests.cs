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
	public class DropDownContainerTreeExTests
	{
		[Fact]
		public void OnlyContainersCanBeSelectedAndEnterReportsTheChoice()
		{
			TestHost.Ensure();
			var prod = new Environment { Name = "Prod" };
			var europe = new Folder { Name = "Europe" };
			var sales = new Container { Name = "Sales" };
			var database = new MsSqlDatabaseInfo { DataSource = "SRV1", DatabaseName = "SalesDb" };
			prod.Items.Add(europe);
			europe.Items.Add(sales);
			sales.Items.Add(database);

			using (var form = new Form())
			{
				// Without the store manager, the tree shows only the subtree under RootItem.
				var tree = new DropDownContainerTreeEx { UseStoreManager = false, RootItem = prod };
				form.Controls.Add(tree);
				form.Show();
				int changes = 0;
				tree.SelectedContainerChanged += delegate { changes++; };

				// Databases get no node, so only folders and containers show.
				Assert.Null(tree.GetNodeByKey(database.Key.ToString()));
				tree.SelectedContainer = sales;
				tree.GetNodeByKey(europe.Key.ToString()).Selected = true;
				// OnKeyDown is protected and is invoked through reflection; Enter on a folder
				// leaves the choice at sales.
				typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(tree, new object[] { new KeyEventArgs(Keys.Return) });

				Assert.Same(sales, tree.SelectedContainer);
				// Only setting sales raised the event; Enter on a non-container raised none.
				Assert.Equal(1, changes);
			}
		}
	}
}
