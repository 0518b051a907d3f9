using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Infragistics.Win.UltraWinEditors;
using PeltaVik.Containers;
using PeltaVik.Containers.UI;
using Xunit;

namespace PeltaVik.Tests.ContainersUI
{
	[Collection("Windows Forms")]
	public class EditEnvironmentVariableCollectionControlTests
	{
		private readonly EnvironmentVariableCollection original;
		private readonly EditEnvironmentVariableCollectionControl control;

		public EditEnvironmentVariableCollectionControlTests()
		{
			TestHost.Ensure();
			original = new EnvironmentVariableCollection();
			original.Add("Schema", "dbo", "default schema");
			// The control edits a copy; the tests check that the original stays unchanged.
			control = new EditEnvironmentVariableCollectionControl(original);
		}

		private T Field<T>(string name)
		{
			return (T)typeof(EditEnvironmentVariableCollectionControl).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(control);
		}

		private void Enter(string name, string value, string description)
		{
			Field<UltraComboEditor>("nameCombo").Text = name;
			Field<UltraTextEditor>("valueText").Text = value;
			Field<UltraTextEditor>("descriptionText").Text = description;
			Field<Button>("updateButton").PerformClick();
		}

		[Fact]
		public void VariablesEnteredInTheBoxesAreAddedToTheEditedCollectionOnly()
		{
			Enter("Owner", "sa", "login");

			EnvironmentVariable owner = control.Variables.GetItem("Owner");
			Assert.Equal("sa", owner.Value);
			Assert.Equal("login", owner.Description);
			Assert.Equal("dbo", control.Variables.GetItem("Schema").Value);
			Assert.False(original.Contains("Owner"));
			Assert.Equal(new[] { "Owner", "Schema" }, Names());
		}

		private string[] Names()
		{
			// Column 1 holds the name, 2 the value and 3 the description; names are sorted, since
			// row order is not under test.
			return Field<ListView>("listView").Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text).OrderBy(t => t).ToArray();
		}

		[Fact]
		public void ANameDifferingOnlyInCaseUpdatesThatVariableAndItsRowAndRevertBringsBackTheOriginal()
		{
			// "SCHEMA" matches "Schema" ignoring case, so the existing variable is updated and
			// keeps its name.
			Enter("SCHEMA", "sales", "per team");

			Assert.Equal(1, control.Variables.Count);
			Assert.Equal("sales", control.Variables.GetItem("Schema").Value);
			ListViewItem row = Field<ListView>("listView").Items.Cast<ListViewItem>().Single();
			Assert.Equal(new[] { "sales", "per team" }, new[] { row.SubItems[2].Text, row.SubItems[3].Text });

			// Reverting copies the original collection back into the control.
			control.RevertChanges();

			Assert.Equal("dbo", control.Variables.GetItem("Schema").Value);
			Assert.Equal(new[] { "Schema" }, Names());
		}

		[Fact]
		public void DeletingTheSelectedRowsRemovesTheirVariables()
		{
			Enter("Owner", "sa", "login");
			ListView list = Field<ListView>("listView");
			_ = list.Handle; // the list keeps selections once its native list exists
			list.Items.Cast<ListViewItem>().Single(i => i.SubItems[1].Text == "Schema").Selected = true;

			// The private Delete-key handler is called directly with the list as sender.
			typeof(EditEnvironmentVariableCollectionControl).GetMethod("listView_KeyDown", BindingFlags.Instance | BindingFlags.NonPublic)
				.Invoke(control, new object[] { list, new KeyEventArgs(Keys.Delete) });

			Assert.False(control.Variables.Contains("Schema"));
			Assert.Equal(new[] { "Owner" }, Names());
			Assert.True(original.Contains("Schema"));
		}
	}
}
