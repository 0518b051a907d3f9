using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using PeltaVik.Containers;
using PeltaVik.Containers.UI;
using Environment = PeltaVik.Containers.Environment;
using Xunit;

namespace PeltaVik.Tests.ContainersUI
{
	/// <summary>
	/// The variable editor's Copy: the copy-variables dialog lists the Environments of the stores in
	/// the container settings and hands back the checked one's variables.
	/// </summary>
	[Collection("Windows Forms")]
	public class CopyEnvironmentVariablesTests : IDisposable
	{
		private readonly ContainerFileStore store;
		private readonly Environment prod;
		private readonly EnvironmentVariableCollection original;

		public CopyEnvironmentVariablesTests()
		{
			TestHost.Ensure();
			prod = new Environment { Name = "Prod" };
			prod.Variables.Add("Schema", "sales", string.Empty);
			prod.Variables.Add("Owner", "sa", string.Empty);
			store = new ContainerFileStore { FileName = "CopyVariables.xml", StoredObjectBase = new StoredEnvironments { Name = "Environments" } };
			store.StoredObjectBase.Items.Add(prod);
			// The dialog lists the stores of ContainerSettings.Instance, so this store is added
			// there and removed again in Dispose so that later tests don't see it.
			ContainerSettings.Instance.StoreManager.Stores.Add(store);
			original = new EnvironmentVariableCollection();
			original.Add("Schema", "dbo", string.Empty);
		}

		public void Dispose()
		{
			ContainerSettings.Instance.StoreManager.Stores.Remove(store);
		}

		private static T Field<T>(object owner, string name)
		{
			return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
		}

		/// <summary>
		/// Runs the editor's Copy command; while its dialog is open, checks Prod, picks the option and presses OK.
		/// </summary>
		private EnvironmentVariableCollection CopyFromProd(bool copyAll)
		{
			using (var form = new Form())
			using (var timer = new Timer { Interval = 50 })
			{
				// The control edits its own collection; the original stays as built.
				var control = new EditEnvironmentVariableCollectionControl(original);
				form.Controls.Add(control);
				form.Show();
				// The dialog is modal and CopyVariables blocks until it closes, so this timer, run
				// by the dialog's message loop, fills it in; ticks before it is visible just try
				// again 50 ms later.
				timer.Tick += delegate
				{
					var dialog = Application.OpenForms.OfType<CopyEnvironmentVariablesDialog>().FirstOrDefault();
					if (dialog == null || !dialog.Visible)
						return;
					timer.Stop();
					Field<ContainerTreeEx>(dialog, "tree").GetNodeByKey(prod.Key.ToString()).CheckedState = CheckState.Checked;
					Field<RadioButton>(dialog, copyAll ? "copyAllRadio" : "copyMissingRadio").Checked = true;
					Field<Button>(dialog, "okButton").PerformClick();
				};
				timer.Start();
				// Private, so it is invoked through reflection.
				typeof(EditEnvironmentVariableCollectionControl).GetMethod("CopyVariables", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, null);
				return control.Variables;
			}
		}

		[Fact]
		public void CopyingMissingVariablesAddsOnlyThoseNotAlreadyThere()
		{
			EnvironmentVariableCollection variables = CopyFromProd(false);

			// Copy missing keeps Schema's own "dbo" and adds only Owner.
			Assert.Equal("dbo", variables.GetItem("Schema").Value);
			Assert.Equal("sa", variables.GetItem("Owner").Value);
		}

		[Fact]
		public void CopyingAllVariablesOverwritesExistingValuesWithCopies()
		{
			EnvironmentVariableCollection variables = CopyFromProd(true);

			Assert.Equal("sales", variables.GetItem("Schema").Value);
			// Copies are new objects, and the source environment keeps its two variables.
			Assert.NotSame(prod.Variables.GetItem("Owner"), variables.GetItem("Owner"));
			Assert.Equal(2, prod.Variables.Count);
		}
	}
}
