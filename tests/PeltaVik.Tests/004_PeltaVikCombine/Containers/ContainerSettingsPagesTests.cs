using System.Reflection;
using System.Windows.Forms;
using Infragistics.Win.UltraWinEditors;
using PeltaVik.Combine;
using PeltaVik.Containers;
using Xunit;

namespace PeltaVik.Tests.CombineContainers
{
	/// <summary>
	/// The container settings pages show a ContainerSettings and write each change of their boxes back to it.
	/// </summary>
	[Collection("Windows Forms")]
	public class ContainerSettingsPagesTests
	{
		/// <summary>
		/// Reads a private control of the page by its field name.
		/// </summary>
		private static T Field<T>(Control page, string name)
		{
			return (T)page.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(page);
		}

		[Fact]
		public void TheEnvironmentsPageChoosesBetweenTheActiveEnvironmentAndAPrompt()
		{
			TestHost.Ensure();
			var settings = new ContainerSettings { UseActiveEnvironmentForExecution = true };
			using (var page = new ContainerSettingsEnvironmentsControl { Settings = settings })
			{
				Assert.True(Field<RadioButton>(page, "useActiveEnvRadio").Checked);

				// Checking the other button writes the choice to the settings at once, with no OK
				// step.
				Field<RadioButton>(page, "promptForEnvRadio").Checked = true;
				Assert.False(settings.UseActiveEnvironmentForExecution);

				// Binding runs both ways: a change made to the settings moves the page's
				// selection.
				settings.UseActiveEnvironmentForExecution = true;
				Assert.True(Field<RadioButton>(page, "useActiveEnvRadio").Checked);
			}
		}

		[Fact]
		public void TheVariablesPageSetsWhetherEmptyValuesAreAllowed()
		{
			TestHost.Ensure();
			var settings = new ContainerSettings { AllowEmptyEnvironmentVariables = false, UseMarkersWhenPreviewing = true };
			using (var page = new ContainerSettingsEnvironmentVariablesControl { Settings = settings })
			{
				Field<UltraCheckEditor>(page, "emptyCheck").Checked = true;

				Assert.True(settings.AllowEmptyEnvironmentVariables);
				// Only the changed box is written back, so the untouched setting keeps its value.
				Assert.True(settings.UseMarkersWhenPreviewing);
			}
		}

		[Fact]
		public void TheRepositoryPageSetsTheReloadBeforeAPackageRun()
		{
			TestHost.Ensure();
			var settings = new ContainerSettings { ReloadRepositoriesBeforeExecutionPackage = false, ReloadRepositoriesBeforeExecutionScript = true };
			using (var page = new ContainerSettingsRepositoryControl { Settings = settings })
			{
				Field<UltraCheckEditor>(page, "reloadPackageCheck").Checked = true;

				Assert.True(settings.ReloadRepositoriesBeforeExecutionPackage);
				// The script reload setting is not touched by the package box.
				Assert.True(settings.ReloadRepositoriesBeforeExecutionScript);
			}
		}
	}
}
