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
			ListView list = Field<ListView>("listView");
			Assert.Equal(new[] { "Owner", "Schema" }, list.Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text).OrderBy(t => t).ToArray());
		}
	}
}
