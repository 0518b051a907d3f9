using System.Linq;
using System.Reflection;
using System.Windows.Forms;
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
			bool firstRun = FileAssociationSettings.Instance.SettingsFileMissing;

			// A first start opens Tools > Options at the file associations.
			string optionsPage = null;
			MainWindowHost.Run(form =>
			{
				Assert.Equal("Ready", form.MainStatusPanelText);
				if (firstRun)
					Assert.Equal("File Associations", optionsPage);

				Assert.True(MainWindowHost.Toolbars(form).Toolbars["mainMenu"].IsMainMenuBar);
				MainWindowHost.Click(form, "fileNewFile");

				SqlScriptChildForm script = Assert.IsType<SqlScriptChildForm>(form.ActiveMdiChild);
				Assert.IsType<FileOpenDocument>(script.Document);
				Assert.Same(script, DocumentManager.Instance.GetForm(script.Document));
				// It fills the MDI area, so its results tabs and status bar show.
				Assert.Equal(form.Controls.OfType<MdiClient>().Single().ClientSize, script.ClientSize);
			}, open =>
			{
				if (open is OptionsDialog options && options.IsHandleCreated && null == optionsPage)
					optionsPage = ((TreeView)typeof(OptionsDialog).GetField("pagesTree", NonPublic).GetValue(options)).SelectedNode.Text;
				return false;
			});
		}
	}
}
