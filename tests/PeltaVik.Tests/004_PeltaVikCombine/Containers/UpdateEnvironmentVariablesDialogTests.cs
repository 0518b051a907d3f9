using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Infragistics.Win.UltraWinEditors;
using PeltaVik.Collections.Generic;
using PeltaVik.Combine;
using PeltaVik.Containers;
using Xunit;

namespace PeltaVik.Tests.CombineContainers
{
	/// <summary>
	/// The dialog the main window shows when a run prompts for the environment's variables
	/// (MainForm.PackageExecution.cs): the missing and invalid ones are filled in, and GoodVariables goes back to the run.
	/// </summary>
	[Collection("Windows Forms")]
	public class UpdateEnvironmentVariablesDialogTests : System.IDisposable
	{
		private UpdateEnvironmentVariablesDialog dialog;

		private UpdateEnvironmentVariablesDialog Open(EnvironmentVariableCollection good, EnvironmentVariableCollection empty, EnvironmentVariableCollection missing, params string[] names)
		{
			TestHost.Ensure();
			var environment = new PeltaVik.Containers.Environment { Name = "Dev" };
			var variables = new Set<string>();
			variables.AddMany(names);
			var map = new Dictionary<ObjectBase, Set<string>> { { environment, variables } };
			dialog = new UpdateEnvironmentVariablesDialog(good, empty, missing, VariableType.Package, map);
			dialog.Show();
			return dialog;
		}

		public void Dispose()
		{
			dialog?.Dispose();
		}

		private T Field<T>(string name)
		{
			return (T)typeof(UpdateEnvironmentVariablesDialog).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog);
		}

		private void Enter(string name, string value)
		{
			UltraComboEditor nameCombo = Field<UltraComboEditor>("nameCombo");
			nameCombo.SelectedIndex = nameCombo.FindString(name);
			Field<UltraTextEditor>("valueText").Text = value;
			Field<Button>("updateButton").PerformClick();
		}

		private static EnvironmentVariableCollection Vars(params string[] nameValues)
		{
			var result = new EnvironmentVariableCollection();
			for (int i = 0; i < nameValues.Length; i += 2)
				result.Add(nameValues[i], nameValues[i + 1], null);
			return result;
		}

		[Fact]
		public void FillingTheMissingVariableEnablesOkAndHandsItBackWithTheGoodOnes()
		{
			Open(Vars("Db", "Sales"), Vars(), Vars("Server", null), "Db", "Server");
			Assert.False(Field<Button>("okButton").Enabled);
			Assert.Equal(new[] { "Db", "Server" }, Field<ListView>("listView").Items.Cast<ListViewItem>().Select(i => i.Text).OrderBy(t => t).ToArray());

			Enter("Server", "srv1");

			Assert.True(Field<Button>("okButton").Enabled);
			Assert.Equal("srv1", dialog.GoodVariables.GetItem("Server").Value);
			Assert.Equal("Sales", dialog.GoodVariables.GetItem("Db").Value);
		}

		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void AnEmptyValueCountsAsGoodOnlyWhereTheSettingsAllowIt(bool allow)
		{
			bool was = ContainerSettings.Instance.AllowEmptyEnvironmentVariables;
			ContainerSettings.Instance.AllowEmptyEnvironmentVariables = allow;
			try
			{
				Open(Vars(), Vars(), Vars("Path", null), "Path");
				Enter("Path", "");

				Assert.Equal(allow, Field<Button>("okButton").Enabled);
				Assert.Equal(allow, null != dialog.GoodVariables.GetItem("Path"));
			}
			finally
			{
				ContainerSettings.Instance.AllowEmptyEnvironmentVariables = was;
			}
		}
	}
}
