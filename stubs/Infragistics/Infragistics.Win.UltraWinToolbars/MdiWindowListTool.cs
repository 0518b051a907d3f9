// Stands in for Infragistics.Win.UltraWinToolbars.MdiWindowListTool (Infragistics NetAdvantage): in a menu, the list of
// the MDI children of the DockWithinContainer form, the active one checked; clicking one activates it.
using System.Collections.Generic;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinToolbars
{
	public class MdiWindowListTool : ToolBase
	{
		public MdiWindowListTool(string key) : base(key)
		{
		}

		protected override ToolBase CreateInstanceCore()
		{
			return new MdiWindowListTool(this.Key);
		}

		/// <summary>One menu item per MDI child of the container form (none when it has none or is no MDI container).</summary>
		internal IList<ToolStripItem> CreateWindowItems()
		{
			List<ToolStripItem> items = new List<ToolStripItem>();
			Form parent = (this.ToolbarsManager?.DockWithinContainer as Form) ?? this.ToolbarsManager?.DockWithinContainer?.FindForm();
			if (null == parent || !parent.IsMdiContainer)
			{
				return items;
			}
			Form active = parent.ActiveMdiChild;
			int number = 1;
			foreach (Form child in parent.MdiChildren)
			{
				if (!child.Visible)
				{
					continue;
				}
				Form target = child;
				ToolStripMenuItem item = new ToolStripMenuItem((number < 10 ? "&" + number + " " : number + " ") + child.Text);
				item.Checked = child == active;
				item.Enabled = this.SharedProps.Enabled;
				item.Click += (sender, e) => target.Activate();
				items.Add(item);
				number++;
			}
			return items;
		}
	}
}
