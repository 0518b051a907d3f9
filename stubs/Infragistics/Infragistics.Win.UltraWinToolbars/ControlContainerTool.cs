// Stands in for Infragistics.Win.UltraWinToolbars.ControlContainerTool (Infragistics NetAdvantage): a tool that shows a
// control of the form (named by ControlName or set as Control) on a toolbar, in a ToolStripControlHost.
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinToolbars
{
	public class ControlContainerTool : ToolBase
	{
		private Control control;
		private string controlName;

		public ControlContainerTool(string key) : base(key)
		{
		}

		/// <summary>The name of the control of DockWithinContainer to show.</summary>
		public string ControlName
		{
			get { return ((ControlContainerTool)this.Root).controlName ?? this.controlName; }
			set { this.controlName = value; this.OnStructureChanged(); }
		}

		/// <summary>The control shown; found by ControlName in DockWithinContainer when not set.</summary>
		public Control Control
		{
			get
			{
				ControlContainerTool root = (ControlContainerTool)this.Root;
				Control found = root.control ?? this.control;
				if (null == found)
				{
					// Kept once found: while a toolbar is rebuilt the control is out of the form.
					found = root.control = FindControl(this.ToolbarsManager, this.ControlName);
				}
				return found;
			}
			set { this.control = value; this.OnStructureChanged(); }
		}

		internal static Control FindControl(UltraToolbarsManager manager, string name)
		{
			Control container = manager?.DockWithinContainer;
			if (null == container || string.IsNullOrEmpty(name))
			{
				return null;
			}
			Control[] found = container.Controls.Find(name, true);
			return 0 == found.Length ? null : found[0];
		}

		protected override ToolBase CreateInstanceCore()
		{
			return new ControlContainerTool(this.Key) { controlName = this.controlName };
		}

		protected override ToolStripItem CreateItemCore(bool inMenu)
		{
			Control hosted = this.Control;
			if (null == hosted)
			{
				return base.CreateItemCore(inMenu);
			}
			// It keeps the font it has in the form, as in the toolbar's dock area; in the strip it would take the
			// strip's (the menu font) and scale its controls to it.
			hosted.Font = hosted.Font;
			hosted.Parent?.Controls.Remove(hosted);
			hosted.Visible = true;
			return new HostedControlItem(hosted);
		}

		internal override void UpdateItem(ToolStripItem item)
		{
			if (item is ToolStripControlHost)
			{
				item.Enabled = this.SharedProps.Enabled;
				item.ToolTipText = this.SharedProps.ToolTipText;
				return;
			}
			base.UpdateItem(item);
		}
	}
}
