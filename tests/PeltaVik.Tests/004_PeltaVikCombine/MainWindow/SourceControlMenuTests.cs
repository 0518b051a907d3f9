using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Infragistics.Win.UltraWinToolbars;
using PeltaVik.CYDEBEX;
using PeltaVik.Combine;
using PeltaVik.Configuration;
using Xunit;

namespace PeltaVik.Tests.CombineMainWindow
{
	/// <summary>
	/// The main window's Source Control menu for a file of the Folder Mapping's local folder, with the source-control
	/// stand-in.
	/// </summary>
	[Collection("Windows Forms")]
	public class SourceControlMenuTests : IDisposable
	{
		/// <summary>
		/// A unique temp folder for each test, deleted with all its contents in Dispose.
		/// </summary>
		private readonly string dir = Path.Combine(Path.GetTempPath(), "pv004sccmenu-" + Guid.NewGuid().ToString("N"));

		public SourceControlMenuTests()
		{
			TestHost.Ensure();
			// "Work" under repository is the folder of project "$/Work".
			Directory.CreateDirectory(Path.Combine(dir, "repository", "Work"));
			Directory.CreateDirectory(Path.Combine(dir, "work"));
		}

		public void Dispose()
		{
			Directory.Delete(dir, true);
		}

		[Fact]
		public void AnOpenedFileCanBeCheckedInAfterItsConnectPromptIsCancelled()
		{
			WithOpenedMappedFile((form, toolbars) =>
			{
				Assert.True(toolbars.Tools["CheckIn"].SharedProps.Enabled);
				Assert.Equal("Check In a.sql", toolbars.Tools["CheckIn"].SharedProps.Caption);
			});
		}

		[Fact]
		public void ACheckedInFileCanBeCheckedOut()
		{
			WithOpenedMappedFile((form, toolbars) =>
			{
				form.OnFileSCCCheckIn(null);
				// Two seconds of pumping give the check-in and the menu refresh time to finish.
				// The wait is fixed, not tied to a condition.
				for (DateTime end = DateTime.Now.AddSeconds(2); DateTime.Now < end; )
					Application.DoEvents();

				Assert.True(toolbars.Tools["CheckOut"].SharedProps.Enabled);
				Assert.Equal("Check Out a.sql", toolbars.Tools["CheckOut"].SharedProps.Caption);
			});
		}

		private void WithOpenedMappedFile(Action<MainForm, UltraToolbarsManager> check)
		{
			string file = Path.Combine(dir, "work", "a.sql");
			File.WriteAllText(file, "select 1");
			SourceControlSettings settings = SourceControlSettings.Instance;
			// These four shared settings are restored in finally so that other tests see the
			// earlier mapping.
			string[] saved = { settings.SelectedSCCProviderName, settings.SelectedAnyFileMappingLocalFolder,
				settings.SelectedAnyFileMappingSCCServer, settings.SelectedAnyFileMappingSCCProject };
			settings.SelectedSCCProviderName = "Folder Repository";
			// Maps the work folder to "$/Work" in the repository folder, which makes a.sql a
			// mapped file.
			settings.SelectedAnyFileMappingLocalFolder = Path.Combine(dir, "work");
			settings.SelectedAnyFileMappingSCCServer = Path.Combine(dir, "repository");
			settings.SelectedAnyFileMappingSCCProject = "$/Work";
			try
			{
				MainWindowHost.Run(form =>
				{
					SFCCIManaged scc = form.PackageExplorer.SourceControlHandlerNonPackage;
					if (!scc.ProviderInitialized)
						Assert.True(scc.LoadProviderCCI(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SccProvider.so")), scc.LastError);

					form.OpenFile(file, null);
					for (DateTime end = DateTime.Now.AddSeconds(2); DateTime.Now < end; )
						Application.DoEvents();

					check(form, MainWindowHost.Toolbars(form));
				}, open =>
				{
					// The timer cancels the Connect prompt and confirms a check-in.
					if (open is ConnectDialog && open.Visible)
						open.BeginInvoke(new MethodInvoker(open.Close));
					else if (open is SourceControlDeleteItemForm && open.Visible)
					{
						// Here the delete-item form's OK is what confirms the check-in.
						var ok = (Button)typeof(SourceControlDeleteItemForm).GetField("okButton", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(open);
						open.BeginInvoke(new MethodInvoker(ok.PerformClick));
					}
					else
						return false;
					// Returning true stops this tick's loop over the other open forms.
					return true;
				});
			}
			finally
			{
				settings.SelectedSCCProviderName = saved[0];
				settings.SelectedAnyFileMappingLocalFolder = saved[1];
				settings.SelectedAnyFileMappingSCCServer = saved[2];
				settings.SelectedAnyFileMappingSCCProject = saved[3];
			}
		}
	}
}
