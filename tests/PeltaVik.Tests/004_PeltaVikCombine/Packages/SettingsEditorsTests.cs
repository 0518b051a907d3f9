using System;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using PeltaVik.Combine;
using PeltaVik.Configuration;
using PeltaVik.Packages;
using Xunit;

namespace PeltaVik.Tests.CombinePackages
{
	/// <summary>
	/// The options pages of the package area: each edits one settings object both ways.
	/// </summary>
	[Collection("Windows Forms")]
	public class SettingsEditorsTests
	{
		private static T Find<T>(Control control, string name) where T : Control
		{
			return (T)control.Controls.Find(name, true)[0];
		}

		private static void Pick(UltraComboEditor combo, object value)
		{
			foreach (ValueListItem item in combo.Items)
				if (value.Equals(item.DataValue))
					combo.SelectedItem = item;
		}

		[Fact]
		public void AutoSavePage_ShowsThePackageSettings_AndWritesTheUsersChangesBack()
		{
			TestHost.Ensure();
			var settings = new PackageSettings { AutoSaveResultDefaultPath = "/tmp/results", AutoSaveResultEnabled = AutoSaveResultEnabled.True };
			using (var page = new PackageSettingsAutoSaveControl { Settings = settings })
			{
				Assert.Equal("/tmp/results", Find<UltraTextEditor>(page, "defaultPathText").Text);
				Assert.Equal(AutoSaveResultEnabled.True, Find<UltraComboEditor>(page, "saveToFileCombo").SelectedItem.DataValue);

				Find<UltraTextEditor>(page, "defaultPathText").Text = "/var/results";
				Pick(Find<UltraComboEditor>(page, "saveToChangeHistoryCombo"), AutoSaveResultEnabled.False);
				Find<CheckBox>(page, "overwriteCheck").Checked = !settings.AutoSaveResultOverwriteExistingFile;

				Assert.Equal("/var/results", settings.AutoSaveResultDefaultPath);
				Assert.Equal(AutoSaveResultEnabled.False, settings.RepositoryAutoSaveResultEnabled);
				Assert.Equal(Find<CheckBox>(page, "overwriteCheck").Checked, settings.AutoSaveResultOverwriteExistingFile);

				settings.AutoSaveResultSaveOnCancel = !Find<CheckBox>(page, "saveOnCancelCheck").Checked;
				Assert.Equal(settings.AutoSaveResultSaveOnCancel, Find<CheckBox>(page, "saveOnCancelCheck").Checked);
			}
		}

		[Fact]
		public void AutoSavePage_GivenOtherSettings_KeepsItsControlsAndWritesNothing()
		{
			TestHost.Ensure();
			var settings = new PackageSettings { AutoSaveResultDefaultPath = "/tmp/results" };
			using (var page = new PackageSettingsAutoSaveControl { Settings = settings })
			{
				page.Settings = new SourceControlSettings();
				Assert.Null(page.Settings);

				Find<UltraTextEditor>(page, "defaultPathText").Text = "/elsewhere";
				Assert.Equal("/tmp/results", settings.AutoSaveResultDefaultPath);
			}
		}

		[Fact]
		public void SourceControlPage_IsOffWithoutAProvider_ShowsAldonOptionsOnlyForAldon_AndSavesTheUserName()
		{
			TestHost.Ensure();
			var settings = new SourceControlSettings { SelectedSCCProviderName = "None" };
			using (var form = new Form())
			using (var page = new SourceControlSettingsEnvironmentControl())
			{
				form.Controls.Add(page);
				form.Show();
				page.Settings = settings;
				Assert.False(Find<Control>(page, "mainGroupBox").Enabled);

				settings.SelectedSCCProviderName = "ALDON LM(e)";
				Assert.True(Find<Control>(page, "mainGroupBox").Enabled);
				Assert.True(Find<Control>(page, "aldonGroupBox").Visible);

				UltraTextEditor userName = Find<UltraTextEditor>(page, "userNameText");
				userName.Text = "builder";
				Find<CheckBox>(page, "keepCheckedOutCheck").Checked = !settings.LeaveCheckedOutWhenCheckingIn;
				Assert.Equal("builder", settings.UserName);
				Assert.Equal(Find<CheckBox>(page, "keepCheckedOutCheck").Checked, settings.LeaveCheckedOutWhenCheckingIn);
				Assert.True(userName.ButtonsRight["reset"].Enabled);

				userName.Text = string.Empty;
				Assert.False(userName.ButtonsRight["reset"].Enabled);

				settings.SelectedSCCProviderName = "Git";
				Assert.False(Find<Control>(page, "aldonGroupBox").Visible);
			}
		}

		[Fact]
		public void RepositoryPage_SwitchesBetweenWindowsAndSqlLogins_AndANewServerDropsTheDatabase()
		{
			TestHost.Ensure();
			var settings = new PackageSettings();
			settings.RepositoryConnectionProperties.DataSource = "127.0.0.1";
			settings.RepositoryConnectionProperties.InitialCatalog = "CombineRepository";
			using (var page = new PackageSettingsChangeHistoryControl { Settings = settings })
			{
				Assert.True(settings.RepositoryConnectionProperties.IntegratedSecurity);
				Assert.False(Find<TextBox>(page, "loginNameTextBox").Enabled);
				Assert.Equal("CombineRepository", Find<ComboBox>(page, "databaseCombo").Text);

				Find<ComboBox>(page, "authTypeComboBox").SelectedIndex = 1;
				Find<TextBox>(page, "loginNameTextBox").Text = "deployer";
				Find<TextBox>(page, "passwordTextBox").Text = "secret";
				Assert.False(settings.RepositoryConnectionProperties.IntegratedSecurity);
				Assert.True(Find<TextBox>(page, "loginNameTextBox").Enabled);
				Assert.Equal("deployer", settings.RepositoryConnectionProperties.UserID);
				Assert.Equal("secret", settings.RepositoryConnectionProperties.Password);

				Find<UltraComboEditor>(page, "serverCombo").Text = "127.0.0.1,1434";
				Assert.Equal("127.0.0.1,1434", settings.RepositoryConnectionProperties.DataSource);
				Assert.Equal(string.Empty, settings.RepositoryConnectionProperties.InitialCatalog);

				Find<ComboBox>(page, "authTypeComboBox").SelectedIndex = 0;
				Assert.True(settings.RepositoryConnectionProperties.IntegratedSecurity);
				Assert.Equal(string.Empty, settings.RepositoryConnectionProperties.UserID);
			}
		}

		[Fact]
		public void RepositoryPage_KeepsTheServerDatabaseAndSqlLoginChosenInTheAdvancedDialog()
		{
			TestHost.Ensure();
			var settings = new PackageSettings();
			settings.RepositoryConnectionProperties.DataSource = "127.0.0.1";
			using (var host = new Form())
			using (var page = new PackageSettingsChangeHistoryControl { Settings = settings })
			using (var timer = new Timer { Interval = 100 })
			{
				host.Controls.Add(page);
				host.Show();
				timer.Tick += (s, e) =>
				{
					foreach (Form open in Application.OpenForms)
						if (open is PeltaVik.UI.ConnectionPropertiesDialog<PeltaVik.ConnectionProperties.SqlConnectionProperties> dialog && dialog.Visible)
						{
							timer.Stop();
							dialog.ConnectionProperties.DataSource = "127.0.0.1,1434";
							dialog.ConnectionProperties.InitialCatalog = "CombineRepository";
							dialog.ConnectionProperties.IntegratedSecurity = false;
							dialog.ConnectionProperties.UserID = "deployer";
							dialog.ConnectionProperties.Password = "secret";
							dialog.DialogResult = DialogResult.OK;
							break;
						}
				};
				timer.Start();
				Find<Button>(page, "advancedButton").PerformClick();

				Assert.Equal("127.0.0.1,1434", settings.RepositoryConnectionProperties.DataSource);
				Assert.Equal("CombineRepository", settings.RepositoryConnectionProperties.InitialCatalog);
				Assert.False(settings.RepositoryConnectionProperties.IntegratedSecurity);
				Assert.Equal("deployer", settings.RepositoryConnectionProperties.UserID);
				Assert.Equal("secret", settings.RepositoryConnectionProperties.Password);
				Assert.Equal("deployer", Find<TextBox>(page, "loginNameTextBox").Text);
			}
		}
	}
}
