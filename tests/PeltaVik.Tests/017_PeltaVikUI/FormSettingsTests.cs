using System.Drawing;
using System.Windows.Forms;
using PeltaVik.UI.FormExs;
using Xunit;

namespace PeltaVik.Tests.UI
{
	[Collection("Windows Forms")]
	public class FormSettingsTests
	{
		private class SplitForm : Form, IPersistFormState
		{
			public int SplitterDistance = 100;

			public void RestoreFormState(FormState state)
			{
				string value = state.GetValue("Splitter");
				// An empty value means nothing was saved, so the default stays.
				if (value.Length > 0)
					SplitterDistance = int.Parse(value);
			}

			public void SaveFormState(FormState state)
			{
				state.AddValue("Splitter", SplitterDistance.ToString());
			}
		}

		public FormSettingsTests()
		{
			TestHost.Ensure();
		}

		[Fact]
		public void AFormGetsBackItsSavedBoundsAndValuesButNotMinimized()
		{
			using (SplitForm saved = new SplitForm())
			{
				saved.StartPosition = FormStartPosition.Manual;
				saved.Bounds = new Rectangle(40, 30, 420, 310);
				saved.SplitterDistance = 175;
				FormSettings.Instance.SaveState(saved, true);
			}
			// Reads the file back to check that the state was written, stored under the form's
			// full type name.
			FormSettings fromFile = (FormSettings)PeltaVik.Configuration.Settings.Load("FormSettings.xml", typeof(FormSettings));
			Assert.Equal("175", fromFile.FormStates.Find(s => s.Name == typeof(SplitForm).FullName).GetValue("Splitter"));

			// The form starts minimized, and the restore brings it back as Normal.
			using (SplitForm restored = new SplitForm { WindowState = FormWindowState.Minimized })
			{
				FormSettings.Instance.RestoreState(restored, true);

				Assert.Equal(new Rectangle(40, 30, 420, 310), restored.Bounds);
				Assert.Equal(175, restored.SplitterDistance);
				Assert.Equal(FormWindowState.Normal, restored.WindowState);
			}
		}

		[Fact]
		public void ASavedPositionLeftOfEveryScreenKeepsTheFormsOwnBounds()
		{
			using (SplitForm saved = new SplitForm())
			{
				saved.StartPosition = FormStartPosition.Manual;
				// x = -5000 lies to the left of every screen.
				saved.Bounds = new Rectangle(-5000, 30, 420, 310);
				FormSettings.Instance.SaveState(saved, true);
			}

			// The form keeps its own size and is not moved to the saved left edge.
			using (SplitForm restored = new SplitForm { Size = new Size(300, 200) })
			{
				FormSettings.Instance.RestoreState(restored, true);

				Assert.Equal(new Size(300, 200), restored.Size);
				Assert.NotEqual(-5000, restored.Left);
			}
		}
	}
}
