using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Infragistics.Win.UltraWinToolbars;
using PeltaVik.Combine;
using PeltaVik.Containers;
using PeltaVik.Containers.UI;
using PeltaVik.Data;
using PeltaVik.Harvest.Engine;
using Xunit;
using Environment = PeltaVik.Containers.Environment;

namespace PeltaVik.Tests.CombineScript
{
	/// <summary>
	/// A script window's script run against a container of two stand-in databases, picked in the
	/// main window's Query toolbar.
	/// </summary>
	[Collection("Windows Forms")]
	public class ContainerScriptRunTests : IClassFixture<SqlServerFixture>
	{
		private const BindingFlags NonPublic = BindingFlags.Instance | BindingFlags.NonPublic;

		readonly SqlServerFixture server;
		readonly string[] databases = { "ShopA" + Suffix(), "ShopB" + Suffix() };

		static string Suffix() => Guid.NewGuid().ToString("N").Substring(0, 8);

		public ContainerScriptRunTests(SqlServerFixture server)
		{
			TestHost.Ensure();
			this.server = server;
			HarvestEngine.EngineTestPackage.CreateItemDatabases(server, databases);
		}

		[Fact]
		public void TheContainerPickedInTheQueryToolbarRunsTheScriptOnItsTwoDatabases()
		{
			ExecutionEngineSettings.Instance.PromptBeforeExecutionScript = false;
			var environment = new Environment { Name = "Shops" + Suffix() };
			environment.ConnectionProperties.UserID = "sa";
			environment.ConnectionProperties.Password = "sa";
			var container = new Container { Name = "Shops" };
			environment.Items.Add(container);
			foreach (string database in databases)
				container.Items.Add(new MsSqlDatabaseInfo { DataSource = server.DataSource, DatabaseName = database });
			var store = new ContainerFileStore { FileName = Path.Combine(Path.GetTempPath(), environment.Name + ".xml"), StoredObjectBase = new StoredEnvironments { Name = "Environments" } };
			store.StoredObjectBase.Items.Add(environment);
			Assert.True(store.Save());
			ContainerSettings.Instance.StoreManager.Stores.Add(store);

			// The timer answers the run's Validate Databases prompt with OK, keeping the databases it lists, and closes
			// the server-limit box.
			string[] listed = null;
			try
			{
				MainWindowHost.Run(form =>
				{
					// The main window loads the stores at start, on a thread of their own.
					for (DateTime loaded = DateTime.Now.AddSeconds(30); (store.IsLoading || null == store.StoredObjectBase.FindItem<Container>(true, true)) && DateTime.Now < loaded; )
						Application.DoEvents();
					var toolbars = MainWindowHost.Toolbars(form);
					MainWindowHost.Click(form, "fileNewFile");
					SqlScriptChildForm script = Assert.IsType<SqlScriptChildForm>(form.ActiveMdiChild);

					// The picker's drop-down opens the popup, whose Opening hands the tree the stores.
					typeof(UltraToolbarsManager).GetMethod("RaiseBeforeToolDropdown", NonPublic).Invoke(toolbars, new object[] { toolbars.Tools["queryContainersCombo"] });
					Application.DoEvents();
					var tree = (DropDownContainerTreeEx)typeof(MainForm).GetField("containerTree", NonPublic).GetValue(form);
					tree.SelectedContainer = container;
					Assert.Equal(container.Key, tree.SelectedContainer?.Key);
					typeof(Control).GetMethod("OnKeyDown", NonPublic).Invoke(tree, new object[] { new KeyEventArgs(Keys.Return) });
					Assert.Equal(container.Key, script.SelectedContainer?.Key);

					dynamic editor = typeof(SqlScriptChildForm).GetField("editor", NonPublic).GetValue(script);
					editor.SyntaxEditor.Document.Text = "SELECT Name FROM dbo.Item";
					// Execute runs only in the window with the focus (the first start's Options dialog
					// may still hold it).
					for (DateTime focused = DateTime.Now.AddSeconds(10); !script.ContainsFocus && DateTime.Now < focused; Application.DoEvents())
						script.SelectEditorControl(true);
					MainWindowHost.Click(form, "queryExecute");
					DateTime end = DateTime.Now.AddSeconds(60);
					while (null != typeof(SqlScriptChildForm).GetField("executioner", NonPublic).GetValue(script) && DateTime.Now < end)
						Application.DoEvents();

					// Without a licence the run stops at the server limit once connected: the picked
					// container's two databases were listed, and the run returns to the window.
					Assert.Equal(databases, listed);
					var results = typeof(SqlScriptChildForm).GetField("resultControl", NonPublic).GetValue(script);
					var group = Assert.IsAssignableFrom<DataGroupEx>(results.GetType().GetProperty("DataSource", NonPublic).GetValue(results));
					Assert.True(group.WasCancelled);
					Assert.True(group.HasErrors);
				}, open =>
				{
					if (open is SelectDatabasesDialog prompt && prompt.Visible && null == listed)
					{
						listed = prompt.ContainerKeyToDatabasesHash.Values.SelectMany(list => list).Select(info => info.DatabaseName).ToArray();
						prompt.BeginInvoke(new MethodInvoker(delegate { prompt.DialogResult = DialogResult.OK; }));
					}
					else if (open.GetType().Name == "MessageBoxForm" && open.Visible)
						open.BeginInvoke(new MethodInvoker(open.Close));
					return false;
				});
			}
			finally
			{
				ContainerSettings.Instance.StoreManager.Stores.Remove(store);
				File.Delete(store.FileName);
			}
		}
	}
}
