// Stands in for Infragistics.Win.UltraWinToolbars.PopupControlContainerTool (Infragistics NetAdvantage): a drop-down
// (ToolStripDropDownButton or menu item) whose drop-down shows a control of the form, named by ControlName.
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinToolbars
{
	public class PopupControlContainerTool : ToolBase
	{
		private Control control;
		private string controlName;

		public PopupControlContainerTool(string key) : base(key)
		{
		}

		public string ControlName
		{
			get { return ((PopupControlContainerTool)this.Root).controlName ?? this.controlName; }
			set { this.controlName = value; }
		}

		public Control Control
		{
			get
			{
				PopupControlContainerTool root = (PopupControlContainerTool)this.Root;
				Control found = root.control ?? this.control;
				if (null == found)
				{
					// Kept once found: between drop-downs the control is out of the form.
					found = root.control = ControlContainerTool.FindControl(this.ToolbarsManager, this.ControlName);
				}
				return found;
			}
			set { this.control = value; }
		}

		/// <summary>Whether the drop-down may be torn off into a window of its own.</summary>
		public bool AllowTearaway { get; set; }

		public DropDownArrowStyle DropDownArrowStyle { get; set; } = DropDownArrowStyle.Default;

		protected override ToolBase CreateInstanceCore()
		{
			return new PopupControlContainerTool(this.Key) { controlName = this.controlName, DropDownArrowStyle = this.DropDownArrowStyle };
		}

		protected override ToolStripItem CreateItemCore(bool inMenu)
		{
			ToolStripDropDownItem item = inMenu ? (ToolStripDropDownItem)new ToolStripMenuItem() : new ToolStripDropDownButton();
			ToolStripDropDown dropDown = new ToolStripDropDown();
			dropDown.Items.Add(new ToolStripMenuItem(string.Empty) { Enabled = false });
			dropDown.Opening += (sender, e) =>
			{
				UltraToolbarsManager manager = this.ToolbarsManager;
				Control hosted = this.Control;
				if (null == manager || null == hosted || manager.RaiseBeforeToolDropdown(this))
				{
					e.Cancel = true;
					return;
				}
				UltraToolbarsManager.ReleaseItems(dropDown.Items);
				hosted.Parent?.Controls.Remove(hosted);
				hosted.Visible = true;
				dropDown.Items.Add(new HostedControlItem(hosted) { AutoSize = false, Size = hosted.Size });
			};
			dropDown.Closed += (sender, e) => this.ToolbarsManager?.RaiseAfterToolCloseup(this);
			item.DropDown = dropDown;
			return item;
		}
	}
}
