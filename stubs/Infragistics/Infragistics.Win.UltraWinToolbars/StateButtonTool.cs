// Stands in for Infragistics.Win.UltraWinToolbars.StateButtonTool (Infragistics NetAdvantage): a button that keeps a
// checked state shared by all its instances, optionally one of an OptionSet (radio group). A click toggles it and then
// raises ToolClick; setting Checked in code raises ToolClick as well.
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinToolbars
{
	public class StateButtonTool : ToolBase
	{
		private bool isChecked;
		private bool checkedSetUnattached;
		private string optionSetKey;

		public StateButtonTool(string key) : base(key)
		{
		}

		public StateButtonTool(string key, string optionSetKey) : base(key)
		{
			this.optionSetKey = string.IsNullOrEmpty(optionSetKey) ? null : optionSetKey;
		}

		public StateButtonMenuDisplayStyle MenuDisplayStyle { get; set; } = StateButtonMenuDisplayStyle.DisplayCheckmark;

		/// <summary>The key of the manager's OptionSet this button belongs to.</summary>
		public string OptionSetKey
		{
			get { return ((StateButtonTool)this.Root).optionSetKey ?? this.optionSetKey; }
			set { this.optionSetKey = string.IsNullOrEmpty(value) ? null : value; }
		}

		public OptionSet OptionSet
		{
			get
			{
				string setKey = this.OptionSetKey;
				UltraToolbarsManager manager = this.ToolbarsManager;
				return null == setKey || null == manager ? null : manager.OptionSets.GetOrNull(setKey);
			}
		}

		public bool Checked
		{
			get { return ((StateButtonTool)this.Root).isChecked; }
			set { this.SetChecked(value, true); }
		}

		private void SetChecked(bool value, bool raiseToolClick)
		{
			StateButtonTool root = (StateButtonTool)this.Root;
			if (root == this && !this.OwnerIsToolbarsManager)
			{
				// Set on a toolbar or menu tool before its manager's tool exists: handed on once it does.
				this.checkedSetUnattached = true;
			}
			if (root.isChecked == value)
			{
				return;
			}
			root.isChecked = value;
			if (value)
			{
				this.UncheckOthersInOptionSet();
			}
			this.RefreshItems();
			UltraToolbarsManager manager = this.ToolbarsManager;
			if (raiseToolClick && null != manager && !manager.IsInitializing)
			{
				manager.RaiseToolClick(this);
			}
		}

		private void UncheckOthersInOptionSet()
		{
			string setKey = this.OptionSetKey;
			UltraToolbarsManager manager = this.ToolbarsManager;
			if (null == setKey || null == manager)
			{
				return;
			}
			foreach (ToolBase tool in manager.Tools)
			{
				StateButtonTool other = tool as StateButtonTool;
				if (null != other && other.Key != this.Key && setKey == other.OptionSetKey && other.isChecked)
				{
					other.isChecked = false;
					other.RefreshItems();
				}
			}
		}

		internal override void MergeInto(ToolBase root)
		{
			if (this.checkedSetUnattached)
			{
				this.checkedSetUnattached = false;
				((StateButtonTool)root).SetChecked(this.isChecked, false);
			}
		}

		internal override void OnItemClick()
		{
			OptionSet set = this.OptionSet;
			// A checked member of an option set that may not be all up stays checked.
			bool newValue = !this.Checked;
			if (!newValue && null != set && !set.AllowAllUp)
			{
				newValue = true;
			}
			if (newValue != this.Checked)
			{
				this.SetChecked(newValue, false);
			}
			base.OnItemClick();
		}

		protected override ToolBase CreateInstanceCore()
		{
			return new StateButtonTool(this.Key, this.optionSetKey) { MenuDisplayStyle = this.MenuDisplayStyle };
		}

		internal override void UpdateItem(ToolStripItem item)
		{
			base.UpdateItem(item);
			bool isChecked = this.Checked;
			ToolStripButton button = item as ToolStripButton;
			if (null != button)
			{
				button.Checked = isChecked;
			}
			ToolStripMenuItem menuItem = item as ToolStripMenuItem;
			if (null != menuItem)
			{
				StateButtonMenuDisplayStyle style = this.MenuDisplayStyle;
				// DisplayToolImage marks the checked state on the image (a checked image box); otherwise a check mark.
				menuItem.Checked = isChecked;
				if (StateButtonMenuDisplayStyle.DisplayCheckmark == style && isChecked)
				{
					menuItem.Image = null;
				}
			}
		}
	}
}
