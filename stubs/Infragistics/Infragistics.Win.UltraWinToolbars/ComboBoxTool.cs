// Stands in for Infragistics.Win.UltraWinToolbars.ComboBoxTool (Infragistics NetAdvantage): a combo on a toolbar or in
// a menu (a ComboToolEditor: a text box and a button dropping down the items of its ValueList). The list, the picked item and the text are shared by
// all instances; a change of the pick or the text, by the user or in code, raises ToolValueChanged. BeforeToolDropdown
// is raised as the list drops down, AfterToolCloseup as it closes.
using System;
using System.Drawing;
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
			ComboToolEditor editor = new ComboToolEditor();
			ToolStripControlHost host = new ToolStripControlHost(editor);
			// An item never disposed must not dispose the editor from its finalizer: Mono's host does, and its button's
			// back buffer, finalized first, is then freed twice (NullReferenceException on the finalizer thread).
			GC.SuppressFinalize(host);
			host.AutoSize = false;
			host.Size = editor.Size;
			editor.DropButton.Click += (sender, e) => this.DropDownList(editor);
			editor.TextBox.MouseDown += (sender, e) =>
			{
				if (editor.TextBox.ReadOnly)
				{
					this.DropDownList(editor);
				}
			};
			editor.TextBox.KeyDown += (sender, e) =>
			{
				if (Keys.Down == e.KeyCode && e.Alt || Keys.F4 == e.KeyCode)
				{
					this.DropDownList(editor);
					e.Handled = true;
				}
			};
			editor.List.Closed += (sender, e) => this.ToolbarsManager?.RaiseAfterToolCloseup(this);
			editor.TextBox.TextChanged += (sender, e) =>
			{
				if (this.syncing || editor.TextBox.ReadOnly)
				{
					return;
				}
				ComboBoxTool root = this.RootCombo;
				string typed = editor.TextBox.Text;
				ValueListItem selected = this.SelectedItem;
				if (null != selected && typed != selected.DisplayText)
				{
					// Typed text replaces the picked item (dropping it raises ToolValueChanged).
					root.text = typed;
					root.syncing = true;
					try
					{
						this.SelectedItem = null;
					}
					finally
					{
						root.syncing = false;
					}
					return;
				}
				this.Text = typed;
			};
			editor.TextBox.Enter += (sender, e) => this.ToolbarsManager?.RaiseToolActivate(this);
			editor.TextBox.Leave += (sender, e) => this.ToolbarsManager?.OnToolDeactivated(this);
			return host;
		}

		/// <summary>BeforeToolDropdown, then (unless cancelled) the list of the ValueList's items below the editor.</summary>
		private void DropDownList(ComboToolEditor editor)
		{
			UltraToolbarsManager manager = this.ToolbarsManager;
			if (null == manager || !this.SharedProps.Enabled || manager.RaiseBeforeToolDropdown(this))
			{
				return;
			}
			editor.List.Items.Clear();
			ValueListItem selected = this.SelectedItem;
			int index = 0;
			foreach (ValueListItem listItem in this.ValueList.ValueListItems)
			{
				int itemIndex = index++;
				ToolStripMenuItem menuItem = new ToolStripMenuItem(listItem.DisplayText ?? string.Empty);
				menuItem.Checked = listItem == selected;
				menuItem.Click += (sender, e) =>
				{
					this.SelectedIndex = itemIndex;
					editor.TextBox.Focus();
					editor.TextBox.SelectAll();
				};
				editor.List.Items.Add(menuItem);
			}
			if (0 == editor.List.Items.Count)
			{
				editor.List.Items.Add(new ToolStripMenuItem(string.Empty) { Enabled = false });
			}
			editor.List.MinimumSize = new Size(editor.Width, 0);
			editor.List.Show(editor, new Point(0, editor.Height));
		}

		internal override void UpdateItem(ToolStripItem item)
		{
			ToolStripControlHost host = item as ToolStripControlHost;
			ComboToolEditor editor = host?.Control as ComboToolEditor;
			if (null == editor)
			{
				base.UpdateItem(item);
				return;
			}
			SharedProps props = this.SharedProps;
			host.Enabled = props.Enabled;
			host.ToolTipText = props.ToolTipText.Length > 0 ? props.ToolTipText : props.Caption.Replace("&", string.Empty);
			this.syncing = true;
			try
			{
				editor.TextBox.ReadOnly = Win.DropDownStyle.DropDownList == this.RootCombo.DropDownStyle;
				ValueListItem selected = this.SelectedItem;
				string text = null != selected ? selected.DisplayText ?? string.Empty : this.Text;
				if (editor.TextBox.Text != text)
				{
					editor.TextBox.Text = text;
				}
			}
			finally
			{
				this.syncing = false;
			}
		}
	}
}
