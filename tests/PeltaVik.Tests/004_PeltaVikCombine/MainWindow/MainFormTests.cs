using System.Reflection;
using System.Windows.Forms;
using Infragistics.Win.UltraWinToolbars;
using PeltaVik.Combine;
using PeltaVik.Combine.Documents;
using Xunit;

namespace PeltaVik.Tests.CombineMainWindow
{
	/// <summary>
	/// The main window, built as Program.Main builds it behind the licence check.
	/// </summary>
	[Collection("Windows Forms")]
	public class MainFormTests
	{
		private const BindingFlags NonPublic = BindingFlags.Instance | BindingFlags.NonPublic;

		[Fact]
		public void TheMainWindowOpensAndItsNewFileToolOpensAScriptWindow()
		{
			TestHost.Ensure();
			GeneralSettings.CreateInstance();
			GeneralSettings.Instance.ShowSplashScreen = false;
			bool firstRun = FileAssociationSettings.Instance.SettingsFileMissing;

			// A first start opens Tools > Options at the file associations; the timer answers it.
			string optionsPage = null;
			var timer = new Timer { Interval = 100 };
			timer.Tick += (s, e) =>
			{
				foreach (Form open in Application.OpenForms)
				{
					if (open is OptionsDialog options)
					{
						optionsPage = ((TreeView)typeof(OptionsDialog).GetField("pagesTree", NonPublic).GetValue(options)).SelectedNode.Text;
						options.BeginInvoke(new MethodInvoker(options.Close));
						break;
					}
				}
			};
			timer.Start();

			UIManager.Instance.BeginUpdate();
			MainForm form = new MainForm(new string[0]);
			MainForm.Instance = form;
			try
			{
				form.Show();
				Application.DoEvents();
				Assert.Equal("Ready", form.MainStatusPanelText);
				if (firstRun)
					Assert.Equal("File Associations", optionsPage);

				var toolbars = (UltraToolbarsManager)typeof(MainForm).GetField("toolbarsManager", NonPublic).GetValue(form);
				Assert.True(toolbars.Toolbars["mainMenu"].IsMainMenuBar);
				typeof(UltraToolbarsManager).GetMethod("RaiseToolClick", NonPublic).Invoke(toolbars, new object[] { toolbars.Tools["fileNewFile"] });
				Application.DoEvents();

				SqlScriptChildForm script = Assert.IsType<SqlScriptChildForm>(form.ActiveMdiChild);
				Assert.IsType<FileOpenDocument>(script.Document);
				Assert.Same(script, DocumentManager.Instance.GetForm(script.Document));
			}
			finally
			{
				timer.Dispose();
				form.Close();
				form.Dispose();
				MainForm.Instance = null;
			}
		}
	}
}
