using System.Linq;
using PeltaVik.Configuration;
using PeltaVik.Containers;
using PeltaVik.Containers.UI;
using Xunit;

namespace PeltaVik.Tests.ContainersUI
{
	public class ContainerUISettingsTests
	{
		[Fact]
		public void SavedWizardChoicesAndHistoryLoadBack()
		{
			TestHost.Ensure();
			var settings = new ContainerUISettings { LastAuthenticationType = AuthenticationType.SqlAuthentication, LastUserName = "deploy", ShowAddRepositoryWelcomePage = false };
			// History entries load back as strings, in order.
			settings.ExportEnvironmentFileHistory.Add("/tmp/Team.xml");

			Assert.True(settings.Save());
			var loaded = (ContainerUISettings)Settings.Load(settings.FileName, typeof(ContainerUISettings));

			Assert.Equal(AuthenticationType.SqlAuthentication, loaded.LastAuthenticationType);
			Assert.Equal("deploy", loaded.LastUserName);
			Assert.False(loaded.ShowAddRepositoryWelcomePage);
			// Never set before saving, so it loads back with its default, true.
			Assert.True(loaded.ShowExportEnvironmentWelcomePage);
			Assert.Equal(new[] { "/tmp/Team.xml" }, loaded.ExportEnvironmentFileHistory.Cast<string>());
		}
	}
}
