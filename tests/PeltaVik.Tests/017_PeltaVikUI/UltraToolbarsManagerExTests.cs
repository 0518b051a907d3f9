using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Infragistics.Win.UltraWinToolbars;
using PeltaVik.UI.UltraToolbarExs;
using Xunit;

namespace PeltaVik.Tests.UI
{
	[Collection("Windows Forms")]
	public class UltraToolbarsManagerExTests
	{
		/// <summary>
		/// A window with tool handlers, routing ToolClick the way the program's windows do: to the
		/// public method whose UltraToolHandler key is the tool's key.
		/// </summary>
		private class ToolWindow : Form
		{
			public readonly UltraToolbarsManagerEx Manager = new UltraToolbarsManagerEx();
			public string Clicked;

			public ToolWindow()
			{
				Manager.DockWithinContainer = this;
				Manager.Tools.Add(new ButtonTool("editCopy"));
				Manager.Tools.Add(new ButtonTool("editPaste"));
				UltraToolbar toolbar = Manager.Toolbars.Add("Standard");
				toolbar.Tools.AddTool("editCopy");
				toolbar.Tools.AddTool("editPaste");
				Manager.ToolClick += (sender, e) =>
				{
					// The handler is found on every click by its attribute key. With no matching
					// method the click does nothing.
					MethodInfo handler = GetType().GetMethods().FirstOrDefault(m =>
						m.GetCustomAttributes(typeof(UltraToolHandlerAttribute), false)
							.Cast<UltraToolHandlerAttribute>().Any(a => a.Key == e.Tool.Key));
					handler?.Invoke(this, new object[] { e });
				};
			}

			[UltraToolHandler("editCopy")]
			public void OnEditCopy(ToolClickEventArgs e)
			{
				Clicked = "copy:" + e.Tool.Key;
			}

			[UltraToolHandler("editPaste")]
			public void OnEditPaste(ToolClickEventArgs e)
			{
				Clicked = "paste:" + e.Tool.Key;
			}

			public ToolStripItem ItemOf(string key)
			{
				// A tool's ToolStripItem carries the ToolBase in its Tag.
				return TestHost.Descendants(this).OfType<ToolStrip>().SelectMany(s => s.Items.Cast<ToolStripItem>())
					.First(i => (i.Tag as ToolBase)?.Key == key);
			}
		}

		[Fact]
		public void ClickingAToolbarButtonRunsTheMethodMarkedWithItsToolKey()
		{
			using (ToolWindow window = new ToolWindow())
			{
				// Paste is clicked before copy so that each check of Clicked shows a separate
				// routing.
				window.ItemOf("editPaste").PerformClick();
				Assert.Equal("paste:editPaste", window.Clicked);

				window.ItemOf("editCopy").PerformClick();
				Assert.Equal("copy:editCopy", window.Clicked);
			}
		}
	
		/// <summary>
		/// Subclassed to reach the protected OnBeforeShortcutKeyProcessed. A set Cancel means the
		/// manager leaves the key alone.
		/// </summary>
		private class ShortcutManager : UltraToolbarsManagerEx
		{
			public bool Offer(ToolBase tool)
			{
				BeforeShortcutKeyProcessedEventArgs e = new BeforeShortcutKeyProcessedEventArgs(tool);
				OnBeforeShortcutKeyProcessed(e);
				return e.Cancel;
			}
		}

		[Fact]
		public void EditingShortcutsAreLeftToAFocusedTextBoxAndOtherShortcutsAreNot()
		{
			using (Form form = new Form())
			using (ShortcutManager manager = new ShortcutManager())
			{
				TextBox textBox = new TextBox();
				Button button = new Button { Top = 40 };
				form.Controls.Add(textBox);
				form.Controls.Add(button);
				manager.DockWithinContainer = form;
				ButtonTool copy = new ButtonTool("editCopy");
				copy.SharedProps.Shortcut = Shortcut.CtrlC;
				ButtonTool run = new ButtonTool("queryExecute");
				run.SharedProps.Shortcut = Shortcut.F5;
				manager.Tools.AddRange(new ToolBase[] { copy, run });
				form.Show();
				// Lets the form finish showing so that ActiveControl can move focus.
				Application.DoEvents();

				form.ActiveControl = textBox;
				// With the text box focused, Ctrl+C is left to the text box, while F5 still goes
				// to its tool.
				Assert.True(manager.Offer(copy));
				Assert.False(manager.Offer(run));

				form.ActiveControl = button;
				// With a button focused, Ctrl+C goes to the tool.
				Assert.False(manager.Offer(copy));
			}
		}
	}
}
