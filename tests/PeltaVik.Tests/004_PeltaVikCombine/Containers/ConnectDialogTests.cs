using System.Reflection;
using System.Windows.Forms;
using PeltaVik.Combine;
using PeltaVik.ConnectionProperties;
using Xunit;

namespace PeltaVik.Tests.CombineContainers
{
	/// <summary>
	/// The connect dialog: a new connection, and the password a registered server lacks (Server.PasswordNeeded).
	/// </summary>
	[Collection("Windows Forms")]
	public class ConnectDialogTests
	{
		/// <summary>
		/// Reads a private control of the dialog by its field name; if the field is renamed,
		/// GetField returns null and the call fails with a NullReferenceException.
		/// </summary>
		private static T Field<T>(Form dialog, string name)
		{
			return (T)dialog.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog);
		}

		[Fact]
		public void TheMissingPasswordIsHandedBackOnACopyOfTheServersConnection()
		{
			TestHost.Ensure();
			var original = new SqlConnectionProperties { DataSource = "SRV1", IntegratedSecurity = false, UserID = "sa" };
			using (var dialog = new ConnectDialog(original))
			{
				dialog.Show();
				Assert.Equal("SRV1", Field<TextBox>(dialog, "serverText").Text);
				Assert.Equal("sa", Field<TextBox>(dialog, "loginText").Text);

				Field<TextBox>(dialog, "passwordText").Text = "secret";
				Field<Button>(dialog, "okButton").PerformClick();

				Assert.Equal(DialogResult.OK, dialog.DialogResult);
				Assert.Equal("secret", dialog.ConnectionProperties.Password);
				Assert.Equal("SRV1", dialog.ConnectionProperties.DataSource);
				// The dialog hands back a copy, so the password typed here never reaches the
				// server's own properties.
				Assert.NotEqual("secret", original.Password);
			}
		}

		[Fact]
		public void ConnectNeedsAServerAndForSqlServerAuthenticationALogin()
		{
			TestHost.Ensure();
			using (var dialog = new ConnectDialog(null)) // a script window not yet connected
			{
				dialog.Show();
				Button ok = Field<Button>(dialog, "okButton");
				// With no server named, OK stays disabled, and the login box is off for the
				// default authentication.
				Assert.False(ok.Enabled);
				Assert.False(Field<TextBox>(dialog, "loginText").Enabled);

				Field<TextBox>(dialog, "serverText").Text = "SRV2";
				Assert.True(ok.Enabled);

				// Index 1 is SQL Server authentication, which needs a login, so OK is disabled
				// again until one is typed.
				Field<ComboBox>(dialog, "authenticationCombo").SelectedIndex = 1;
				Assert.False(ok.Enabled);
				Field<TextBox>(dialog, "loginText").Text = "reader";
				Assert.True(ok.Enabled);

				ok.PerformClick();
				Assert.False(dialog.ConnectionProperties.IntegratedSecurity);
				Assert.Equal("reader", dialog.ConnectionProperties.UserID);
			}
		}
	}
}
