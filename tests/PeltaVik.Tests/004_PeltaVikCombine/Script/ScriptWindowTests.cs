using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ActiproSoftware.SyntaxEditor;
using Infragistics.Win.UltraWinToolbars;
using PeltaVik.Combine;
using Xunit;

namespace PeltaVik.Tests.CombineScript
{
	/// <summary>
	/// A new script window of the main window, built as Program.Main builds it behind the licence check.
	/// </summary>
	[Collection("Windows Forms")]
	public class ScriptWindowTests
	{
		private const BindingFlags NonPublic = BindingFlags.Instance | BindingFlags.NonPublic;

		/// <summary>Opens the main window and a new script window in it, runs the test on them and closes them.</summary>
		private static void WithScriptWindow(Action<MainForm, UltraToolbarsManager, SqlScriptChildForm, SyntaxEditor> test, Predicate<Form> answer)
		{
			MainWindowHost.Run(form =>
			{
				MainWindowHost.Click(form, "fileNewFile");
				SqlScriptChildForm script = Assert.IsType<SqlScriptChildForm>(form.ActiveMdiChild);
				dynamic editor = typeof(SqlScriptChildForm).GetField("editor", NonPublic).GetValue(script);
				test(form, MainWindowHost.Toolbars(form), script, (SyntaxEditor)editor.SyntaxEditor);
			}, open =>
			{
				// The test's dialogs are closed.
				if (!answer(open) || !open.Visible)
					return false;
				open.BeginInvoke(new MethodInvoker(open.Close));
				return true;
			});
		}

		[Fact]
		public void AfterTheConnectDialogTheEditorHasTheFocusAndExecuteIsEnabled()
		{
			WithScriptWindow((form, toolbars, script, syntaxEditor) =>
			{
				// The window has the focus before Connect (the first start's Options dialog may hold it)
				for (DateTime focused = DateTime.Now.AddSeconds(10); !script.ContainsFocus && DateTime.Now < focused; Application.DoEvents())
					script.SelectEditorControl(true);
				typeof(UltraToolbarsManager).GetMethod("RaiseToolClick", NonPublic).Invoke(toolbars, new object[] { toolbars.Tools["queryConnect"] });
				for (DateTime end = DateTime.Now.AddSeconds(2); DateTime.Now < end; )
					Application.DoEvents();

				Assert.True(syntaxEditor.ContainsFocus);
				Assert.True(toolbars.Tools["queryExecute"].SharedProps.Enabled);
			}, open => open is ConnectDialog);
		}

		[Fact]
		public void AfterGoToLineIsCancelledTheEditorHasTheFocus()
		{
			WithScriptWindow((form, toolbars, script, syntaxEditor) =>
			{
				for (DateTime focused = DateTime.Now.AddSeconds(10); !script.ContainsFocus && DateTime.Now < focused; Application.DoEvents())
					script.SelectEditorControl(true);
				// The dialog is closed as Escape closes it (Cancel).
				MainWindowHost.Click(form, "editGoto");
				for (DateTime end = DateTime.Now.AddSeconds(2); DateTime.Now < end; )
					Application.DoEvents();

				Assert.True(syntaxEditor.ContainsFocus);
			}, open => open is GotoLineForm);
		}

		[Fact]
		public void ConfirmingTheCancelOfAScheduledRunWithoutAConnectionStopsTheSchedule()
		{
			// A run scheduled in ten minutes in a window that has no connection, as a container's run is; the prompt is
			// answered Yes
			MainWindowHost.Run(form =>
			{
				MainWindowHost.Click(form, "fileNewFile");
				SqlScriptChildForm script = Assert.IsType<SqlScriptChildForm>(form.ActiveMdiChild);
				Type window = typeof(SqlScriptChildForm);
				window.GetField("executeOptions", NonPublic).SetValue(script, new ExecuteOptions());
				window.GetMethod("StartDelayExecuteScript", NonPublic, null, new[] { typeof(PeltaVik.Harvest.Engine.DatabaseExecutionOptions), typeof(DateTime) }, null)
					.Invoke(script, new object[] { PeltaVik.Harvest.Engine.DatabaseExecutionOptions.Execute, DateTime.Now.AddMinutes(10) });

				bool cancelled = script.AskCancelExecutingQuery();
				bool scheduled = (bool)window.GetField("delayTimerEnabled", NonPublic).GetValue(script);
				window.GetMethod("CancelDelayExecuteScript", NonPublic).Invoke(script, null);

				Assert.True(cancelled);
				Assert.False(scheduled);
			}, open =>
			{
				if (open.GetType().Name == "MessageBoxForm" && open.Visible)
					open.BeginInvoke(new MethodInvoker(delegate { open.DialogResult = DialogResult.Yes; }));
				return false;
			});
		}

		[Fact]
		public void BookmarksStayOnTheirLinesAfterReplaceAllAndOneUndoTakesItBack()
		{
			WithScriptWindow((form, toolbars, script, syntaxEditor) =>
			{
				const string Text = "SELECT 1\nSELECT a FROM t\n\n\n\nSELECT b FROM t\nGO";
				const string Replaced = "SELECT 1\nSELECT a FROM dbo.Item\n\n\n\nSELECT b FROM dbo.Item\nGO";
				Func<int[]> bookmarks = () => Enumerable.Range(0, syntaxEditor.Document.Lines.Count).Where(line => syntaxEditor.Document.Lines[line].LineIndicators.Contains(BookmarkLineIndicator.DefaultName)).ToArray();
				syntaxEditor.Document.Text = Text;
				syntaxEditor.Document.LineIndicators.Add(new BookmarkLineIndicator(), 1);
				syntaxEditor.Document.LineIndicators.Add(new BookmarkLineIndicator(), 5);
				FindReplaceManager.Instance.FindText.Value = "FROM t";
				FindReplaceManager.Instance.ReplaceText.Value = "FROM dbo.Item";

				script.ReplaceAll();

				Assert.Equal(Replaced, syntaxEditor.Document.Text);
				Assert.Equal(new[] { 1, 5 }, bookmarks());

				// The toolbar's Multi Level Undo and Redo buttons (they act while the editor has the focus; their arrows open
				// the levels) take back and make again the whole Replace All
				Func<string, ToolStripSplitButton> button = key => TestHost.Descendants(form).OfType<ToolStrip>().SelectMany(strip => strip.Items.OfType<ToolStripSplitButton>()).First(item => (item.Tag as ToolBase)?.Key == key);
				for (DateTime focused = DateTime.Now.AddSeconds(10); !button("editMultiLevelUndoPopup").Enabled && DateTime.Now < focused; Application.DoEvents())
					script.SelectEditorControl(true);
				Assert.True(toolbars.Tools["editUndoLevel2"].SharedProps.Enabled);
				button("editMultiLevelUndoPopup").PerformButtonClick();
				Assert.Equal(Text, syntaxEditor.Document.Text);
				Assert.Equal(new[] { 1, 5 }, bookmarks());
				for (DateTime enabled = DateTime.Now.AddSeconds(10); !button("editMultiLevelRedoPopup").Enabled && DateTime.Now < enabled; )
					Application.DoEvents();
				button("editMultiLevelRedoPopup").PerformButtonClick();
				Assert.Equal(Replaced, syntaxEditor.Document.Text);
			}, open => false);
		}

		[Fact]
		public void OutputOfACategoryNotShownWaitsInThatCategoryAndUnlistedOutputShows()
		{
			TestHost.Ensure();
			using (var output = new OutputControl())
			{
				output.Categories.Add("Script Execution");
				output.Categories.Add("Debug");
				output.SetCategory("Debug", true);
				var editor = (SyntaxEditor)typeof(OutputControl).GetField("editor", NonPublic).GetValue(output);

				output.AppendMessage("Script Execution", "(1 row affected)");
				output.AppendMessage("Source Control", "Checked in.");
				Assert.Equal("Checked in.", editor.Text);

				output.SetCategory("Script Execution", false);
				Assert.Equal("(1 row affected)", editor.Text);
			}
		}
	}
}
