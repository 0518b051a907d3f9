using System;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using Infragistics.Win.UltraWinGrid;
using PeltaVik.Combine;
using PeltaVik.Combine.Documents;
using PeltaVik.Tests.CombineScript;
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

		[Fact]
		public void TheDebugPagesExportsOfAssembliesAndThreadsHandTheirFailureToTheCallersErrorBox()
		{
			TestHost.Ensure();
			string fileName = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "list.txt");
			using (var page = new DebugSettingsControl())
			{
				Assert.ThrowsAny<IOException>(() => page.SaveAssemblies(fileName));
				Assert.ThrowsAny<IOException>(() => page.SaveThreads(fileName));
			}
		}

		[Fact]
		public void TheChangeHistoryWindowExportsTextWithCommasQuotesAndMarkupAsOneCsvFieldAndAsReadableXml()
		{
			TestHost.Ensure();
			var table = new DataTable();
			table.Columns.Add("Package Name");
			table.Columns.Add("SQL");
			table.Rows.Add("Nightly, full", "UPDATE t SET a = \"x\" WHERE b < 2 & c = 1");
			string csv = Path.GetTempFileName(), xml = Path.GetTempFileName();
			Type window = typeof(ChangeHistoryChildForm), data = window.GetNestedType("ExportToFileData", BindingFlags.NonPublic);
			using (var history = new ChangeHistoryChildForm())
			{
				var grid = (UltraGrid)window.GetField("deploymentGrid", NonPublic).GetValue(history);
				grid.DataSource = table;
				foreach (var export in new[] { Tuple.Create("ExportToCSV", csv), Tuple.Create("ExportToXML", xml) })
				{
					window.GetField("exportRowCount", NonPublic).SetValue(history, 1);
					window.GetField("progressDialog", NonPublic).SetValue(history, new ExportProgressDialog());
					object file = Activator.CreateInstance(data, true);
					data.GetProperty("Grid").SetValue(file, grid);
					data.GetProperty("FileName").SetValue(file, export.Item2);
					window.GetMethod(export.Item1, NonPublic).Invoke(history, new[] { file });
				}
			}

			Assert.Equal(new[] { "Package Name,SQL", "\"Nightly, full\",\"UPDATE t SET a = \"\"x\"\" WHERE b < 2 & c = 1\"" }, File.ReadAllLines(csv));
			XElement row = XDocument.Load(xml).Descendants("Row").Single();
			Assert.Equal("Nightly, full", (string)row.Element(System.Xml.XmlConvert.EncodeLocalName("Package Name")));
			Assert.Equal("UPDATE t SET a = \"x\" WHERE b < 2 & c = 1", (string)row.Element("SQL"));
			File.Delete(csv);
			File.Delete(xml);
		}

		[Fact]
		public void TheChangeHistoryWindowsCsvExportToolReadsItsGridOnTheWindowsThread()
		{
			string fileName = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".csv");
			MainWindowHost.Run(form =>
			{
				using (var history = new ChangeHistoryChildForm())
				{
					history.Show();
					var grid = (UltraGrid)typeof(ChangeHistoryChildForm).GetField("deploymentGrid", NonPublic).GetValue(history);
					ResultDataControlTests.Part.WindowsThread = Thread.CurrentThread.ManagedThreadId;
					ResultDataControlTests.Part.ReadElsewhere = false;
					grid.DataSource = new BindingList<ResultDataControlTests.Part> { new ResultDataControlTests.Part() };
					grid.Focus();
					history.OnFileExportToCSV(null);
				}
			}, MainWindowHost.SaveAs(fileName));
			Assert.Equal(new[] { "Name", "bolt" }, File.ReadAllLines(fileName));
			Assert.False(ResultDataControlTests.Part.ReadElsewhere);
			File.Delete(fileName);
		}
	}
}
