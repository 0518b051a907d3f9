// Stands in for Infragistics.Win.UltraWinToolbars.ComboBoxTool (Infragistics NetAdvantage): a combo on a toolbar or in
// a menu (a ToolStripComboBox) listing the items of its ValueList. The list, the picked item and the text are shared by
// all instances; a change of the pick or the text, by the user or in code, raises ToolValueChanged. BeforeToolDropdown
// is raised as the list drops down, AfterToolCloseup as it closes.
using System;
using System.Linq;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinToolbars
{
	public class ComboBoxTool : ToolBase
	{
		private ValueList valueList;
		private string text = string.Empty;
		private bool syncing;

		public ComboBoxTool(string key) : base(key)
		{
		}

		private ComboBoxTool RootCombo
		{
			get { return (ComboBoxTool)this.Root; }
		}

		public ValueList ValueList
		{
			get
			{
				ComboBoxTool root = this.RootCombo;
				if (null == root.valueList)
				{
					root.AttachValueList(new ValueList());
				}
				return root.valueList;
			}
			set
			{
				this.RootCombo.AttachValueList(value ?? new ValueList());
			}
		}

		public DropDownStyle DropDownStyle { get; set; } = DropDownStyle.Default;

		/// <summary>The picked item of the ValueList, null for none.</summary>
		public ValueListItem SelectedItem
		{
			get { return this.ValueList.SelectedItem; }
			set { this.ValueList.SelectedItem = value; }
		}

		public int SelectedIndex
		{
			get { return this.ValueList.SelectedIndex; }
			set { this.ValueList.SelectedIndex = value; }
		}

		/// <summary>The picked item's DataValue, else the typed text; setting it picks the item with that DataValue.</summary>
		public object Value
		{
			get
			{
				ValueListItem item = this.SelectedItem;
				if (null != item)
				{
					return item.DataValue;
				}
				string current = this.Text;
				return 0 == current.Length ? null : current;
			}
			set
			{
				ValueListItem item = null == value ? null : this.ValueList.FindByDataValue(value);
				if (null != item)
				{
					this.SelectedItem = item;
				}
				else
				{
					this.SelectedItem = null;
					this.Text = null == value ? string.Empty : value.ToString();
				}
			}
		}

		/// <summary>The text in the combo's edit portion.</summary>
		public string Text
		{
			get { return this.RootCombo.text; }
			set
			{
				ComboBoxTool root = this.RootCombo;
				value = value ?? string.Empty;
				if (root.text != value)
				{
					root.text = value;
					this.RefreshItems();
					this.ToolbarsManager?.RaiseToolValueChanged(this);
				}
			}
		}

		private void AttachValueList(ValueList list)
		{
			if (this.valueList == list)
			{
				return;
			}
			if (null != this.valueList)
			{
				this.valueList.ItemsChanged -= this.OnValueListItemsChanged;
				this.valueList.SelectionChanged -= this.OnValueListSelectionChanged;
			}
			this.valueList = list;
			list.ItemsChanged += this.OnValueListItemsChanged;
			list.SelectionChanged += this.OnValueListSelectionChanged;
			this.RefreshItems();
		}

		private void OnValueListItemsChanged(object sender, EventArgs e)
		{
			this.RefreshItems();
		}

		private void OnValueListSelectionChanged(object sender, EventArgs e)
		{
			ValueListItem item = this.valueList.SelectedItem;
			if (null != item)
			{
				this.text = item.DisplayText ?? string.Empty;
			}
			this.RefreshItems();
			this.ToolbarsManager?.RaiseToolValueChanged(this);
		}

		protected override ToolBase CreateInstanceCore()
		{
			return new ComboBoxTool(this.Key) { DropDownStyle = this.DropDownStyle };
		}

		protected override ToolStripItem CreateItemCore(bool inMenu)
		{
			ToolStripComboBox combo = new ToolStripComboBox();
			combo.DropDownStyle = Win.DropDownStyle.DropDownList == this.RootCombo.DropDownStyle ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown;
			combo.DropDown += (sender, e) =>
			{
				UltraToolbarsManager manager = this.ToolbarsManager;
				if (null != manager && manager.RaiseBeforeToolDropdown(this))
				{
					combo.ComboBox.BeginInvoke(new MethodInvoker(() => combo.DroppedDown = false));
				}
			};
			combo.DropDownClosed += (sender, e) => this.ToolbarsManager?.RaiseAfterToolCloseup(this);
			combo.SelectedIndexChanged += (sender, e) =>
			{
				if (!this.syncing && !this.RootCombo.syncing && combo.SelectedIndex >= 0 && combo.SelectedIndex < this.ValueList.ValueListItems.Count)
				{
					this.SelectedIndex = combo.SelectedIndex;
				}
			};
			combo.TextChanged += (sender, e) =>
			{
				if (!this.syncing && !this.RootCombo.syncing && ComboBoxStyle.DropDownList != combo.DropDownStyle && combo.SelectedIndex < 0)
				{
					if (null != this.SelectedItem && combo.Text != this.SelectedItem.DisplayText)
					{
						this.RootCombo.syncing = true;
						try
						{
							this.SelectedItem = null;
						}
						finally
						{
							this.RootCombo.syncing = false;
						}
					}
					this.Text = combo.Text;
				}
			};
			combo.Enter += (sender, e) => this.ToolbarsManager?.RaiseToolActivate(this);
			combo.Leave += (sender, e) => this.ToolbarsManager?.OnToolDeactivated(this);
			return combo;
		}

		internal override void UpdateItem(ToolStripItem item)
		{
			ToolStripComboBox combo = item as ToolStripComboBox;
			if (null == combo)
			{
				base.UpdateItem(item);
				return;
			}
			SharedProps props = this.SharedProps;
			combo.Enabled = props.Enabled;
			combo.ToolTipText = props.ToolTipText.Length > 0 ? props.ToolTipText : props.Caption.Replace("&", string.Empty);
			this.syncing = true;
			try
			{
				ValueListItem[] items = this.ValueList.ValueListItems.Cast<ValueListItem>().ToArray();
				string[] texts = items.Select(i => i.DisplayText ?? string.Empty).ToArray();
				if (!combo.Items.Cast<object>().Select(o => o.ToString()).SequenceEqual(texts))
				{
					combo.Items.Clear();
					combo.Items.AddRange(texts);
				}
				int index = this.SelectedIndex;
				if (combo.SelectedIndex != index)
				{
					combo.SelectedIndex = index;
				}
				if (index < 0 && combo.Text != this.Text)
				{
					combo.Text = this.Text;
				}
			}
			finally
			{
				this.syncing = false;
			}
		}
	}
}
