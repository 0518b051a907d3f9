using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using PeltaVik.Net.Mail;
using PeltaVik.UI.Net.Mail;
using Xunit;

namespace PeltaVik.Tests.UI
{
	/// <summary>
	/// The mail address editor: one address a line, and OK refused on an address that is not valid.
	/// </summary>
	[Collection("Windows Forms")]
	public class EditMailAddressExCollectionDialogTests
	{
		/// <summary>
		/// OnClosing is protected, so it is called by reflection with OK as the result. A set
		/// Cancel means OK was refused.
		/// </summary>
		private static bool OkIsRefused(EditMailAddressExCollectionDialog dialog)
		{
			dialog.DialogResult = DialogResult.OK;
			var e = new CancelEventArgs();
			typeof(EditMailAddressExCollectionDialog).GetMethod("OnClosing", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(dialog, new object[] { e });
			return e.Cancel;
		}

		[Fact]
		public void TheLinesBecomeTheAddressesAndAnInvalidOneKeepsTheDialogOpen()
		{
			TestHost.Ensure();
			var source = new MailAddressExCollection();
			source.Add(new MailAddressEx("a@example.com"));
			using (var dialog = new EditMailAddressExCollectionDialog(source))
			using (var timer = new Timer { Interval = 50 })
			{
				// Closes the error box that the refused OK shows.
				timer.Tick += (sender, e) => Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && f.Modal)?.Close();
				timer.Start();
				// The address text box is a private field.
				var text = (TextBox)dialog.GetType().GetField("addressesText", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog);
				Assert.Equal(new[] { "a@example.com" }, dialog.MailAddresses.Select(a => a.Address));

				// Each line is trimmed and empty lines are dropped.
				text.Text = " b@example.com \r\n\r\nc@example.com";
				Assert.Equal(new[] { "b@example.com", "c@example.com" }, dialog.MailAddresses.Select(a => a.Address));
				Assert.False(OkIsRefused(dialog));
				// The source collection keeps its one address, so the dialog works on a list of
				// its own.
				Assert.Equal(1, source.Count);

				// A single invalid line is enough to refuse OK.
				text.Text = "b@example.com\r\nnot an address";
				Assert.True(OkIsRefused(dialog));
			}
		}
	}
}
