// Stands in for Infragistics.Win.UltraWinToolbars.ToolBase (Infragistics NetAdvantage): a command keyed by a string.
// The tool added to UltraToolbarsManager.Tools is the root; tools of the same key on toolbars and popup menus are its
// instances and share its SharedProps (and its Checked, Value... state). Each instance shows as ToolStrip items.
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinToolbars
{
	public abstract class ToolBase
	{
		private SharedProps sharedProps;
		private object tag;
		internal ToolsCollection ParentCollection;
		internal readonly List<ToolStripItem> Items = new List<ToolStripItem>();
		private UltraToolbarsManager shownBy;

		protected ToolBase(string key)
		{
			this.Key = key;
			this.InstanceProps = new InstanceProps(this);
		}

		public string Key { get; }

		public SharedProps SharedProps
		{
			get { return this.Root.OwnSharedProps; }
		}

		public SharedProps SharedPropsInternal
		{
			get { return this.SharedProps; }
		}

		public InstanceProps InstanceProps { get; }

		public object Tag
		{
			get { return this.Root.tag; }
			set { this.Root.tag = value; }
		}

		public UltraToolbarsManager ToolbarsManager
		{
			get { return this.ParentCollection?.Manager; }
		}

		public bool OwnerIsToolbarsManager
		{
			get { return this.ParentCollection?.Owner is UltraToolbarsManager; }
		}

		public bool OwnerIsMenu
		{
			get { return this.ParentCollection?.Owner is PopupMenuTool; }
		}

		public bool OwnerIsToolbar
		{
			get { return this.ParentCollection?.Owner is UltraToolbar; }
		}

		public UltraToolbar OwningToolbar
		{
			get { return this.ParentCollection?.Owner as UltraToolbar; }
		}

		public PopupMenuTool OwningMenu
		{
			get { return this.ParentCollection?.Owner as PopupMenuTool; }
		}

		public bool EnabledResolved
		{
			get { return this.SharedProps.Enabled; }
		}

		/// <summary>Shown where it is placed: shared and instance visibility, and a visible toolbar for a toolbar tool.</summary>
		public bool VisibleResolved
		{
			get
			{
				if (!this.SharedProps.Visible || DefaultableBoolean.False == this.InstanceProps.Visible)
				{
					return false;
				}
				UltraToolbar toolbar = this.OwningToolbar;
				return null == toolbar || toolbar.Visible;
			}
		}

		public Shortcut ShortcutResolved
		{
			get { return this.SharedProps.Shortcut; }
		}

		public string CaptionResolved
		{
			get { return this.SharedProps.Caption; }
		}

		/// <summary>Whether the tool is the manager's ActiveTool (its editor has the focus).</summary>
		public bool IsInEditMode
		{
			get
			{
				ToolBase active = this.ToolbarsManager?.ActiveTool;
				return null != active && active.Key == this.Key;
			}
		}

		/// <summary>
		/// The element drawing the tool now: the bounds of this instance's visible item in its form (for the manager's
		/// tool, of the first shown instance), or null.
		/// </summary>
		public UIElement UIElement
		{
			get
			{
				IEnumerable<ToolStripItem> items = this.Items;
				UltraToolbarsManager manager = this.ToolbarsManager;
				if (0 == this.Items.Count && this.OwnerIsToolbarsManager && null != manager)
				{
					items = manager.GetShownInstances(this.Key).SelectMany(t => t.Items).ToArray();
				}
				foreach (ToolStripItem item in items)
				{
					ToolStrip strip = item.Owner;
					if (null != strip && item.Visible && strip.IsHandleCreated)
					{
						Control top = strip.FindForm() ?? strip.TopLevelControl;
						Rectangle bounds = item.Bounds;
						if (null != top)
						{
							bounds.Location = top.PointToClient(strip.PointToScreen(bounds.Location));
						}
						return new ToolUIElement(this, bounds);
					}
				}
				return null;
			}
		}

		internal SharedProps OwnSharedProps
		{
			get { return this.sharedProps ?? (this.sharedProps = new SharedProps(this)); }
		}

		/// <summary>The manager's tool of this key, whose shared state every instance uses; the tool itself while it has none.</summary>
		internal ToolBase Root
		{
			get
			{
				if (this.OwnerIsToolbarsManager)
				{
					return this;
				}
				UltraToolbarsManager manager = this.ToolbarsManager;
				ToolBase root;
				if (null != manager && manager.Tools.TryGetTool(this.Key, out root))
				{
					return root;
				}
				return this;
			}
		}

		/// <summary>A new tool of the same type and key, placed on a toolbar or menu by AddTool/InsertTool.</summary>
		internal ToolBase CreateInstance()
		{
			return this.CreateInstanceCore();
		}

		protected abstract ToolBase CreateInstanceCore();

		/// <summary>Hands state set on this toolbar or menu tool before its manager's tool existed on to that tool.</summary>
		internal virtual void MergeInto(ToolBase root)
		{
		}

		internal IEnumerable<ToolBase> GetInstances()
		{
			UltraToolbarsManager manager = this.ToolbarsManager;
			if (null == manager)
			{
				yield return this;
				yield break;
			}
			foreach (ToolBase tool in manager.GetAllToolInstances())
			{
				if (tool.Key == this.Key)
				{
					yield return tool;
				}
			}
		}

		/// <summary>Brings every item of every instance of this key up to date with the shared state.</summary>
		internal void RefreshItems()
		{
			UltraToolbarsManager manager = this.ToolbarsManager;
			IEnumerable<ToolBase> shown = null == manager ? new[] { this } : manager.GetShownInstances(this.Key);
			foreach (ToolBase instance in shown)
			{
				foreach (ToolStripItem item in instance.Items.ToArray())
				{
					instance.UpdateItem(item);
				}
			}
		}

		internal void OnStructureChanged()
		{
			this.ToolbarsManager?.InvalidateToolbars();
			this.RefreshItems();
		}

		internal void OnInstanceChanged()
		{
			this.ToolbarsManager?.InvalidateToolbars();
		}

		#region Items

		/// <summary>Creates the item that shows this instance on a toolbar (inMenu false) or in a menu.</summary>
		internal ToolStripItem CreateItem(bool inMenu)
		{
			ToolStripItem item = this.CreateItemCore(inMenu);
			item.Tag = this;
			this.Items.Add(item);
			this.shownBy = this.ToolbarsManager;
			this.shownBy?.OnInstanceShown(this);
			this.UpdateItem(item);
			return item;
		}

		internal void ReleaseItem(ToolStripItem item)
		{
			this.Items.Remove(item);
			if (0 == this.Items.Count)
			{
				this.shownBy?.OnInstanceHidden(this);
				this.shownBy = null;
			}
		}

		protected virtual ToolStripItem CreateItemCore(bool inMenu)
		{
			ToolStripItem item = inMenu ? (ToolStripItem)new ToolStripMenuItem() : new ToolStripButton();
			item.Click += (sender, e) => this.OnItemClick();
			return item;
		}

		internal virtual void UpdateItem(ToolStripItem item)
		{
			SharedProps props = this.SharedProps;
			// A menu item is made for a menu (CreateItemCore), before it has an owner.
			bool inMenu = item is ToolStripMenuItem || item.IsOnDropDown || item.Owner is MenuStrip;
			Image image = props.AppearancesSmall.Appearance?.Image as Image ?? props.AppearancesLarge.Appearance?.Image as Image;
			item.Text = props.Caption;
			item.Image = image;
			item.Enabled = props.Enabled;
			item.ToolTipText = props.ToolTipText.Length > 0 ? props.ToolTipText : props.Caption.Replace("&", string.Empty);
			if (!inMenu && null != this.ToolbarsManager && this.ToolbarsManager.ShowShortcutsInToolTips && Shortcut.None != props.Shortcut)
			{
				item.ToolTipText += " (" + ShortcutText(props.Shortcut) + ")";
			}
			item.DisplayStyle = this.GetDisplayStyle(inMenu, image);
			ToolStripMenuItem menuItem = item as ToolStripMenuItem;
			if (null != menuItem)
			{
				menuItem.ShortcutKeyDisplayString = Shortcut.None == props.Shortcut ? null : ShortcutText(props.Shortcut);
				menuItem.ShowShortcutKeys = Shortcut.None != props.Shortcut;
			}
		}

		private ToolStripItemDisplayStyle GetDisplayStyle(bool inMenu, Image image)
		{
			ToolDisplayStyle style = this.SharedProps.DisplayStyle;
			if (ToolDisplayStyle.Default == style || ToolDisplayStyle.DefaultForToolType == style)
			{
				style = this.OwningToolbar?.Settings.ToolDisplayStyle ?? ToolDisplayStyle.Default;
			}
			if (inMenu)
			{
				return ToolStripItemDisplayStyle.ImageAndText;
			}
			switch (style)
			{
				case ToolDisplayStyle.ImageAndText:
					return ToolStripItemDisplayStyle.ImageAndText;
				case ToolDisplayStyle.TextOnlyAlways:
					return ToolStripItemDisplayStyle.Text;
				case ToolDisplayStyle.ImageOnlyOnToolbars:
					return null != image ? ToolStripItemDisplayStyle.Image : ToolStripItemDisplayStyle.Text;
				default:
					// A toolbar button shows its image alone when it has one, else its caption.
					return null != image && !this.OwningToolbarIsMenuBar ? ToolStripItemDisplayStyle.Image : ToolStripItemDisplayStyle.Text;
			}
		}

		private bool OwningToolbarIsMenuBar
		{
			get { return null != this.OwningToolbar && this.OwningToolbar.IsMainMenuBar; }
		}

		internal static string ShortcutText(Shortcut shortcut)
		{
			Keys keys = (Keys)shortcut;
			string text = string.Empty;
			if (0 != (keys & Keys.Control))
			{
				text += "Ctrl+";
			}
			if (0 != (keys & Keys.Shift))
			{
				text += "Shift+";
			}
			if (0 != (keys & Keys.Alt))
			{
				text += "Alt+";
			}
			Keys code = keys & Keys.KeyCode;
			switch (code)
			{
				case Keys.Delete:
					return text + "Del";
				case Keys.Insert:
					return text + "Ins";
				case Keys.Back:
					return text + "Bksp";
				default:
					return text + (code >= Keys.D0 && code <= Keys.D9 ? ((char)('0' + (code - Keys.D0))).ToString() : code.ToString());
			}
		}

		/// <summary>A click on one of this instance's items (or its shortcut): the tool does its part, then ToolClick.</summary>
		internal virtual void OnItemClick()
		{
			this.ToolbarsManager?.RaiseToolClick(this);
		}

		#endregion
	}
}
