using System.Reflection;
using PeltaVik.Combine;
using Xunit;

namespace PeltaVik.Tests.CombineObjectBrowser
{
	/// <summary>
	/// Tools > Advanced Scripting's dialog saves its layout, the options grid's label ratio among it, when it closes
	/// (ScriptingDialog.SaveFormState) and restores it when it opens again.
	/// </summary>
	[Collection("Windows Forms")]
	public class ScriptingDialogTests
	{
		private static ScriptingOptionsControl Options(ScriptingDialog dialog) =>
			(ScriptingOptionsControl)typeof(ScriptingDialog).GetField("scriptingOptionsControl1", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog);

		[Fact]
		public void TheDialogClosesAndTheNextOneOpensWithTheOptionsGridLabelRatioItLeft()
		{
			TestHost.Ensure();
			using (var dialog = new ScriptingDialog())
			{
				dialog.Show();
				Options(dialog).PropertyWindowLabelRatio = 3;
				dialog.Close();
			}

			using (var dialog = new ScriptingDialog())
			{
				Assert.Equal(3, Options(dialog).PropertyWindowLabelRatio, 6);
			}
		}
	}
}
