using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Infragistics.Win.UltraWinToolbars;
using PeltaVik.Combine;
using PeltaVik.Containers;
using PeltaVik.Containers.UI;
using Environment = PeltaVik.Containers.Environment;
using Xunit;

namespace PeltaVik.Tests.CombineContainers
{
	/// <summary>
	/// The main window's container manager: an environment added through its wizard lands in the active-environment
	/// combo and is saved to the store's file; a renamed one is shown anew.
	/// </summary>
	[Collection("Windows Forms")]
	public class ContainerManagerControlTests
	{
		private const BindingFlags NonPublic = BindingFlags.Instance | BindingFlags.NonPublic;

		private static T Field<T>(object owner, string name)
		{
			return (T)owner.GetType().GetField(name, NonPublic).GetValue(owner);
		}

		/// <summary>Shows the Container Manager and waits for the main window to load the application-data store.</summary>
		private static ContainerAppDataFileStore ShowContainerManager(MainForm form)
		{
			form.OnViewContainerManager(null);
			var store = ContainerSettings.Instance.StoreManager.Stores.OfType<ContainerAppDataFileStore>().Single();
			for (int wait = 0; wait < 100 && store.IsLoading; wait++)
			{
				Application.DoEvents();
				System.Threading.Thread.Sleep(50);
			}
			return store;
		}

		[Fact]
		public void AnEnvironmentAddedThroughTheWizardIsOfferedInTheComboAndSaved()
		{
			string name = "Dev " + Guid.NewGuid().ToString("N");

			// The wizard the timer fills in and finishes.
			MainWindowHost.Run(form =>
			{
				var store = ShowContainerManager(form);
				var tree = Field<ContainerTreeEx>(form.ContainerManager, "ultraTree1");
				tree.ActiveNode = tree.GetNodeByKey(store.StoredObjectBase.Key.ToString());
				form.ContainerManager.OnContainerAddEnvironment(null);

				var combo = (ComboBoxTool)MainWindowHost.Toolbars(form).Tools["containerActiveEnvironmentCombo"];
				Assert.Contains(name, combo.ValueList.ValueListItems.Cast<Infragistics.Win.ValueListItem>().Select(i => i.DisplayText));
			}, open =>
			{
				if (open is AddEnvironmentWizard wizard && wizard.IsHandleCreated && wizard.DialogResult == DialogResult.None)
				{
					Field<TextBox>(wizard, "nameTextBox").Text = name;
					EnvironmentVariableCollection variables = Field<EditEnvironmentVariableCollectionControl>(wizard, "variablesControl").Variables;
					variables.Add("Schema", "dbo", string.Empty);
					variables.Add("Server", "127.0.0.1", string.Empty);
					wizard.DialogResult = DialogResult.OK;
					return true;
				}
				return false;
			});

			var saved = new ContainerAppDataFileStore();
			saved.Load();
			Environment environment = saved.StoredObjectBase.Items.Cast<ObjectBase>().OfType<Environment>().Single(o => o.Name == name);
			Assert.Equal(2, environment.Variables.Count);
		}

		[Fact]
		public void ARenamedEnvironmentIsShownUnderItsNewNameInTheComboAndTheProperties()
		{
			string name = "Old " + Guid.NewGuid().ToString("N"), newName = "New " + Guid.NewGuid().ToString("N");
			// As at a start, this main window's Properties window is the one shown (not an earlier test's).
			typeof(PeltaVik.UI.PropertyMgr).GetField("instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
			MainWindowHost.Run(form =>
			{
				var store = ShowContainerManager(form);
				var environment = new Environment { Name = name };
				store.StoredObjectBase.Items.Add(environment);
				var tree = Field<ContainerTreeEx>(form.ContainerManager, "ultraTree1");
				tree.Reload();
				tree.GetNodeByKey(store.StoredObjectBase.Key.ToString()).Expanded = true;
				tree.ActiveNode = tree.GetNodeByKey(environment.Key.ToString());
				tree.ActiveNode.Selected = true;
				form.ContainerManager.UpdatePropertyWindow(false);
				var grid = Field<PropertyGrid>(PeltaVik.UI.PropertyMgr.Instance, "propertyGrid");
				grid.SelectedGridItem = grid.SelectedGridItem.Parent.Parent.GridItems.Cast<GridItem>().SelectMany(c => c.GridItems.Cast<GridItem>()).Single(i => i.Label == "(Name)");

				// As the tree's label edit does.
				environment.Name = newName;
				Application.DoEvents();

				var combo = (ComboBoxTool)MainWindowHost.Toolbars(form).Tools["containerActiveEnvironmentCombo"];
				Assert.Contains(newName, combo.ValueList.ValueListItems.Cast<Infragistics.Win.ValueListItem>().Select(i => i.DisplayText));
				Assert.DoesNotContain(name, combo.ValueList.ValueListItems.Cast<Infragistics.Win.ValueListItem>().Select(i => i.DisplayText));
				// The value the Properties window shows in its (Name) row.
				Func<Control, Control> shown = null;
				shown = c => c.GetType().Name == "PGTextBox" ? c : c.Controls.Cast<Control>().Select(shown).FirstOrDefault(f => null != f);
				Assert.Equal(newName, shown(grid).Text);
			});
		}
	}
}
