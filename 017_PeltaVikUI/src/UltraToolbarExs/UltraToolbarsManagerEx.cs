/*
 * Extends the Infragistics toolbars manager so that tool shortcuts fire only while focus is inside
 * the docking container. It also leaves Del, Ctrl+A, Ctrl+C, Ctrl+V and Ctrl+X to a focused text
 * or syntax editor. OnBeforeShortcutKeyProcessed cancels the shortcut in either case.
 * IsEditControl asks GetActiveControl for the innermost active control and tests its type. Both
 * constructors create the components container, and Dispose releases it.
 */
using System.ComponentModel;
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;
using ActiproSoftware.SyntaxEditor;

namespace PeltaVik.UI.UltraToolbarExs
{
	[ProvideProperty("ContextMenuUltra", typeof(Component))]
	[ToolboxItemFilter("System.Windows.Forms", ToolboxItemFilterType.Allow)]
	[DefaultEvent("ToolClick")]
	[DefaultProperty("DockWithinContainer")]
	[Designer(typeof(Infragistics.Win.UltraWinToolbars.Design.UltraToolbarsManagerDesigner))]
	public class UltraToolbarsManagerEx : UltraToolbarsManager
	{
		#region -- Fields --
		/// <summary>
		/// Set by InitializeComponent in both constructors; disposed only when Dispose runs with
		/// disposing true.
		/// </summary>
		private Container components = null;
		#endregion

		#region -- CTORs --
		public UltraToolbarsManagerEx()
		{
			this.InitializeComponent();
		}

		public UltraToolbarsManagerEx(IContainer container) : base(container)
		{
			this.InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				this.components?.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		#region -- Protected Methods --
		protected override void OnBeforeShortcutKeyProcessed(BeforeShortcutKeyProcessedEventArgs e)
		{
			base.OnBeforeShortcutKeyProcessed(e);

			// Acts only if the base handler did not already cancel; with no DockWithinContainer
			// set, no shortcut is cancelled here.
			if(!e.Cancel && this.DockWithinContainer != null && this.DockWithinContainer.ContainsFocus == false)
			{
				e.Cancel = true;
			}

			if(!e.Cancel && e.Tool != null)
			{
				switch(e.Tool.ShortcutResolved)
				{
					case Shortcut.Del:
					case Shortcut.CtrlA:
					case Shortcut.CtrlC:
					case Shortcut.CtrlV:
					case Shortcut.CtrlX:
						// Cancelling hands the keystroke to the editor, so for example Ctrl+C in a
						// TextBox copies its text instead of firing the toolbar tool.
						e.Cancel = this.IsEditControl();
						break;
				}
			}
		}

		/// <summary>
		/// The first loop climbs from DockWithinContainer through unfocused ancestors and stops
		/// just below the first focused one, or at the top-level control. The second loop follows
		/// ActiveControl links downward, for example form to split container to TextBox, and
		/// returns the innermost control. Returns null when DockWithinContainer is null.
		/// </summary>
		protected Control GetActiveControl()
		{
			Control active = this.DockWithinContainer;
			if(active != null)
			{
				Control parent = active;

				while(parent != null && !parent.Focused)
				{
					active = parent;
					parent = parent.Parent;
				}

				while(active is ContainerControl container && container.ActiveControl != null)
				{
					active = container.ActiveControl;
				}
			}

			return active;
		}
		#endregion

		#region -- Private Methods --
		private void InitializeComponent()
		{
			this.components = new Container();
		}

		/// <summary>
		/// The is-checks also match subclasses, so any TextBox-derived control counts. The method
		/// returns false when no control is active.
		/// </summary>
		private bool IsEditControl()
		{
			// don't mess up keystrokes hitting edit controls
			var active = this.GetActiveControl();
			if(active != null)
			{
				if(active is EmbeddableTextBoxWithUIPermissions)
				{
					return true;
				}
				else if(active is TextBox)
				{
					return true;
				}
				else if(active is SyntaxEditor)
				{
					return true;
				}
			}

			return false;
		}
		#endregion
	}
}
