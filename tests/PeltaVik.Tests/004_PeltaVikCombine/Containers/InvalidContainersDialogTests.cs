using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Infragistics.Win.UltraWinTree;
using PeltaVik.Combine;
using PeltaVik.Containers;
using Xunit;

namespace PeltaVik.Tests.CombineContainers
{
	/// <summary>
	/// The dialog the main window shows when a run meets containers it cannot use (MainForm.PackageExecution.cs).
	/// </summary>
	[Collection("Windows Forms")]
	public class InvalidContainersDialogTests
	{
		[Fact]
		public void ContainersAreListedUnderTheirFoldersAndAnEmptyCategoryIsLeftOut()
		{
			TestHost.Ensure();
			var environment = new PeltaVik.Containers.Environment { Name = "Prod" };
			var europe = new Folder { Name = "Europe" };
			environment.Items.Add(europe);
			var sales = new Container { Name = "Sales" };
			europe.Items.Add(sales);
			var hr = new Container { Name = "HR" };
			environment.Items.Add(hr);

			using (var dialog = new InvalidContainersDialog(new List<Container> { sales, hr }, new List<Container>()))
			{
				var tree = (UltraTree)typeof(InvalidContainersDialog).GetField("ultraTree1", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog);

				UltraTreeNode root = Assert.Single(tree.Nodes.Cast<UltraTreeNode>());
				Assert.Equal("nd", root.Key);
				Assert.Same(europe, root.Nodes.Cast<UltraTreeNode>().Single(n => n.Text == "Europe").Tag);
				Assert.Same(sales, tree.GetNodeByKey("nd" + europe.Key).Nodes.Cast<UltraTreeNode>().Single().Tag);
				Assert.Same(hr, root.Nodes.Cast<UltraTreeNode>().Single(n => n.Text == "HR").Tag);
				Assert.True(root.Selected);
			}
		}
	}
}
