using System;
using System.Linq;
using System.Windows.Forms;
using PeltaVik.UI.MessageBoxExs;
using Xunit;

namespace PeltaVik.Tests.UI
{
	[Collection("Windows Forms")]
	public class MessageBoxExTests
	{
		/// <summary>
		/// Runs show while a timer waits for the box to open and then acts on it, as a user would.
		/// </summary>
		private static string Answer(Func<string> show, Action<Form> act)
		{
			// The timer ticks on the UI thread while the modal box runs its message loop. show
			// blocks until act closes the box.
			using (Timer timer = new Timer { Interval = 50 })
			{
				timer.Tick += (sender, e) =>
				{
					Form box = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && f.Modal);
					if (box != null)
					{
						// Stopping before acting keeps a later tick from acting on another box.
						timer.Stop();
						act(box);
					}
				};
				timer.Start();
				return show();
			}
		}

		private static void Click(Form box, string text)
		{
			// The button text includes the & mnemonic.
			TestHost.Descendants(box).OfType<Button>().Single(b => b.Text == text).PerformClick();
		}

		[Fact]
		public void TheQuestionReturnsTheValueOfTheButtonClickedAndEscapeGivesCancel()
		{
			// Show returns the clicked button's text without the &.
			Assert.Equal("No to All", Answer(() => MessageBoxExManager.ShowYesNoQuestionDialog(null, "Overwrite?", "Combine", true, true, true),
				box => Click(box, "No to A&ll")));

			// The box's CancelButton, which Escape triggers, returns "Cancel".
			Assert.Equal("Cancel", Answer(() => MessageBoxExManager.ShowYesNoQuestionDialog(null, "Overwrite?", "Combine", true, true, true),
				box => ((Button)box.CancelButton).PerformClick()));
		}

		[Fact]
		public void ASavedAnswerOfANamedBoxIsGivenWithoutShowingItAgain()
		{
			MessageBoxEx first = MessageBoxExManager.CreateMessageBox("SavedAnswerTest");
			first.AllowSaveResponse = true;
			first.AddButtons(MessageBoxButtons.YesNo);
			string answer = Answer(() => first.Show(), box =>
			{
				TestHost.Descendants(box).OfType<CheckBox>().Single().Checked = true;
				Click(box, "&No");
			});
			// Deleted before the asserts so that a failure leaves no box of this name for later
			// tests.
			MessageBoxExManager.DeleteMessageBox("SavedAnswerTest");
			Assert.Equal("No", answer);
			Assert.True(first.SavedResponseValue);

			// The saved answer outlives DeleteMessageBox: a new box with the same name returns it
			// without showing.
			MessageBoxEx second = MessageBoxExManager.CreateMessageBox("SavedAnswerTest");
			second.AddButtons(MessageBoxButtons.YesNo);
			Assert.Equal("No", second.Show());
			MessageBoxExManager.DeleteMessageBox("SavedAnswerTest");
		}
	}
}
