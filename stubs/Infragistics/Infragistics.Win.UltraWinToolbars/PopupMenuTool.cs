// Stands in for Infragistics.Win.UltraWinToolbars.PopupMenuTool (Infragistics NetAdvantage): a menu of tools, shown as
// a ToolStripDropDownButton on a toolbar (a ToolStripSplitButton when segmented), a ToolStripMenuItem in a menu, or a
// ContextMenuStrip (ShowPopup and SetContextMenuUltra). Its items are built from its Tools each time it opens, after
// BeforeToolDropdown.
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinToolbars
{
	public class PopupMenuTool : ToolBase
	{
		private readonly ToolsCollection tools;
		private bool isChecked;

		public PopupMenuTool(string key) : base(key)
		{
			this.tools = new ToolsCollection(this);
		}

		/// <summary>The tools of the menu; every instance of the key shows the manager's tool's list.</summary>
		public ToolsCollection Tools
		{
			get
			{
				PopupMenuTool root = this.Root as PopupMenuTool;
				return null == root || (0 == root.tools.Count && 0 != this.tools.Count) ? this.tools : root.tools;
			}
		}

		public bool Checked
		{
			get { return ((PopupMenuTool)this.Root).isChecked; }
			set
			{
				PopupMenuTool root = (PopupMenuTool)this.Root;
				if (root.isChecked != value)
				{
					root.isChecked = value;
					this.RefreshItems();
				}
			}
		}

		public DropDownArrowStyle DropDownArrowStyle { get; set; } = DropDownArrowStyle.Default;

		protected override ToolBase CreateInstanceCore()
		{
			return new PopupMenuTool(this.Key) { DropDownArrowStyle = this.DropDownArrowStyle };
		}

		protected override ToolStripItem CreateItemCore(bool inMenu)
		{
			ToolStripDropDownItem item = inMenu ? new ToolStripMenuItem() : (DropDownArrowStyle.Segmented == this.DropDownArrowStyle) ? new ToolStripSplitButton() : (ToolStripDropDownItem)new ToolStripDropDownButton();
			if (item is ToolStripSplitButton splitButton)
			{
				// A segmented popup's button is the click of the tool; its arrow opens the menu.
				splitButton.ButtonClick += (sender, e) => this.ToolbarsManager?.RaiseToolClick(this);
			}
			if (item is ToolStripDropDownButton button)
			{
				button.ShowDropDownArrow = DropDownArrowStyle.None != this.DropDownArrowStyle;
			}
			// The real items are made as the menu opens; until then one placeholder lets it open.
			item.DropDownItems.Add(new ToolStripMenuItem(string.Empty) { Enabled = false });
			item.DropDown.Opening += (sender, e) =>
			{
				if (!this.PrepareDropDown(item.DropDown))
				{
					e.Cancel = true;
				}
			};
			item.DropDown.Closed += (sender, e) => this.ToolbarsManager?.RaiseAfterToolCloseup(this);
			return item;
		}

		internal override void UpdateItem(ToolStripItem item)
		{
			base.UpdateItem(item);
			ToolStripMenuItem menuItem = item as ToolStripMenuItem;
			if (null != menuItem)
			{
				menuItem.Checked = this.Checked;
			}
		}

		internal override void OnItemClick()
		{
			// Opening the menu is the click of a popup; BeforeToolDropdown is raised as it opens.
		}

		/// <summary>Raises BeforeToolDropdown and fills the drop-down from Tools; false when a handler cancels.</summary>
		internal bool PrepareDropDown(ToolStrip dropDown)
		{
			UltraToolbarsManager manager = this.ToolbarsManager;
			if (null == manager)
			{
				return false;
			}
			if (manager.RaiseBeforeToolDropdown(this))
			{
				return false;
			}
			manager.FillItems(dropDown.Items, this.Tools, true);
			if (0 == dropDown.Items.Count)
			{
				dropDown.Items.Add(new ToolStripMenuItem(string.Empty) { Enabled = false });
			}
			return true;
		}
	}
}
