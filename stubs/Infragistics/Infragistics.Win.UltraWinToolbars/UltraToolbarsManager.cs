// Stands in for Infragistics.Win.UltraWinToolbars.UltraToolbarsManager (Infragistics NetAdvantage): the component that
// gives a form or control its toolbars, menus and context menus on Windows Forms ToolStrips. Its Tools are the commands
// by key; its Toolbars show in the UltraToolbarsDockArea controls of DockWithinContainer; a click on a tool's item,
// or its shortcut key pressed inside DockWithinContainer, raises ToolClick with that tool.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinToolbars
{
	public class UltraToolbarsManager : Component, ISupportInitialize, IPopupItemProvider
	{
		private const string LayoutSignature = "UltraToolbarsManager.Layout";
		private const int LayoutVersion = 1;

		private readonly List<UltraToolbarsDockArea> dockAreas = new List<UltraToolbarsDockArea>();
		private readonly Dictionary<Control, string> contextMenuKeys = new Dictionary<Control, string>();
		private readonly Dictionary<Control, ContextMenuStrip> contextMenus = new Dictionary<Control, ContextMenuStrip>();
		private readonly Dictionary<string, ContextMenuStrip> popupMenus = new Dictionary<string, ContextMenuStrip>();
		private Control dockWithinContainer;
		private int updateCount;
		private bool initializing;
		private bool toolbarsDirty;
		private bool arrangePosted;
		private ToolBase activeTool;

		public UltraToolbarsManager()
		{
			this.Tools = new ToolsCollection(this);
			this.Toolbars = new UltraToolbarsCollection(this);
			this.OptionSets = new OptionSetsCollection();
			this.ToolbarSettings = new ToolbarSettings(this);
			this.EventManager = new UltraToolbarsEventManager();
		}

		public UltraToolbarsManager(IContainer container) : this()
		{
			container?.Add(this);
		}

		#region Properties

		/// <summary>The manager's tools (one per key); toolbars and menus show instances of them.</summary>
		public ToolsCollection Tools { get; }

		public UltraToolbarsCollection Toolbars { get; }

		public OptionSetsCollection OptionSets { get; }

		/// <summary>Defaults for the settings of every toolbar.</summary>
		public ToolbarSettings ToolbarSettings { get; }

		public UltraToolbarsEventManager EventManager { get; }

		/// <summary>The form or control whose dock areas show the toolbars and within which the shortcuts work.</summary>
		public Control DockWithinContainer
		{
			get { return this.dockWithinContainer; }
			set
			{
				if (this.dockWithinContainer == value)
				{
					return;
				}
				this.dockWithinContainer = value;
				if (null != value)
				{
					ToolbarShortcutFilter.Register(this);
				}
				else
				{
					ToolbarShortcutFilter.Unregister(this);
				}
				this.InvalidateToolbars();
			}
		}

		public Type DockWithinContainerBaseType { get; set; }

		/// <summary>The look of the toolbars: the system's for Office2000 and WindowsXP, gradients otherwise.</summary>
		public ToolbarStyle Style
		{
			get { return this.style; }
			set { this.style = value; this.InvalidateToolbars(); }
		}
		private ToolbarStyle style = ToolbarStyle.Default;

		public RuntimeCustomizationOptions RuntimeCustomizationOptions { get; set; } = RuntimeCustomizationOptions.AllowAll;

		/// <summary>Whether toolbar tooltips show the tool's shortcut.</summary>
		public bool ShowShortcutsInToolTips { get; set; }

		public int ShowFullMenusDelay { get; set; }

		public int DesignerFlags { get; set; }

		public bool ShowQuickCustomizeButton { get; set; } = true;

		public AlphaBlendMode AlphaBlendMode { get; set; } = AlphaBlendMode.Default;

		/// <summary>Toolbars can't be dragged (their grips are hidden).</summary>
		public bool LockToolbars
		{
			get { return this.lockToolbars; }
			set { this.lockToolbars = value; this.InvalidateToolbars(); }
		}
		private bool lockToolbars;

		public bool MdiMergeable { get; set; } = true;

		public MenuAnimationStyle MenuAnimationStyle { get; set; } = MenuAnimationStyle.Default;

		/// <summary>The tool being edited (a focused combo or text box); set null to leave it.</summary>
		public ToolBase ActiveTool
		{
			get { return this.activeTool; }
			set
			{
				if (null == value && null != this.activeTool)
				{
					ToolBase previous = this.activeTool;
					this.activeTool = null;
					foreach (ToolStripItem item in previous.Items)
					{
						ToolStripControlHost host = item as ToolStripControlHost;
						if (null != host && null != host.Control && host.Control.Focused)
						{
							Form form = host.Control.FindForm();
							if (null != form)
							{
								form.ActiveControl = null;
							}
						}
					}
				}
				else if (null != value)
				{
					foreach (ToolStripItem item in value.Items)
					{
						ToolStripControlHost host = item as ToolStripControlHost;
						if (null != host && host.Visible)
						{
							host.Focus();
							break;
						}
					}
					this.activeTool = value;
				}
			}
		}

		#endregion

		#region Events

		public event ToolClickEventHandler ToolClick;

		public event BeforeToolDropdownEventHandler BeforeToolDropdown;

		public event ToolDropdownEventHandler AfterToolCloseup;

		public event ToolEventHandler ToolValueChanged;

		public event CancelableToolEventHandler BeforeToolActivate;

		public event ToolEventHandler AfterToolActivate;

		public event BeforeShortcutKeyProcessedEventHandler BeforeShortcutKeyProcessed;

		public event BeforeMiniToolbarShownEventHandler BeforeMiniToolbarShown;

		protected virtual void OnToolClick(ToolClickEventArgs e)
		{
			if (this.EventManager.IsEnabled(ToolbarEventIds.ToolClick))
			{
				this.ToolClick?.Invoke(this, e);
			}
		}

		protected virtual void OnBeforeToolDropdown(BeforeToolDropdownEventArgs e)
		{
			if (this.EventManager.IsEnabled(ToolbarEventIds.BeforeToolDropdown))
			{
				this.BeforeToolDropdown?.Invoke(this, e);
			}
		}

		protected virtual void OnAfterToolCloseup(ToolDropdownEventArgs e)
		{
			if (this.EventManager.IsEnabled(ToolbarEventIds.AfterToolCloseup))
			{
				this.AfterToolCloseup?.Invoke(this, e);
			}
		}

		protected virtual void OnToolValueChanged(ToolEventArgs e)
		{
			if (this.EventManager.IsEnabled(ToolbarEventIds.ToolValueChanged))
			{
				this.ToolValueChanged?.Invoke(this, e);
			}
		}

		protected virtual void OnBeforeToolActivate(CancelableToolEventArgs e)
		{
			if (this.EventManager.IsEnabled(ToolbarEventIds.BeforeToolActivate))
			{
				this.BeforeToolActivate?.Invoke(this, e);
			}
		}

		protected virtual void OnAfterToolActivate(ToolEventArgs e)
		{
			if (this.EventManager.IsEnabled(ToolbarEventIds.AfterToolActivate))
			{
				this.AfterToolActivate?.Invoke(this, e);
			}
		}

		protected virtual void OnBeforeShortcutKeyProcessed(BeforeShortcutKeyProcessedEventArgs e)
		{
			if (this.EventManager.IsEnabled(ToolbarEventIds.BeforeShortcutKeyProcessed))
			{
				this.BeforeShortcutKeyProcessed?.Invoke(this, e);
			}
		}

		protected virtual void OnBeforeMiniToolbarShown(BeforeMiniToolbarShownEventArgs e)
		{
			if (this.EventManager.IsEnabled(ToolbarEventIds.BeforeMiniToolbarShown))
			{
				this.BeforeMiniToolbarShown?.Invoke(this, e);
			}
		}

		/// <summary>Between BeginInit and EndInit (the designer's code runs).</summary>
		internal bool IsInitializing
		{
			get { return this.initializing; }
		}

		internal void RaiseToolClick(ToolBase tool)
		{
			this.OnToolClick(new ToolClickEventArgs(tool));
		}

		/// <summary>Raises BeforeToolDropdown; true when a handler cancelled the drop-down.</summary>
		internal bool RaiseBeforeToolDropdown(ToolBase tool)
		{
			BeforeToolDropdownEventArgs e = new BeforeToolDropdownEventArgs(tool);
			this.OnBeforeToolDropdown(e);
			return e.Cancel;
		}

		internal void RaiseAfterToolCloseup(ToolBase tool)
		{
			this.OnAfterToolCloseup(new ToolDropdownEventArgs(tool));
		}

		internal void RaiseToolValueChanged(ToolBase tool)
		{
			this.OnToolValueChanged(new ToolEventArgs(tool));
		}

		/// <summary>A tool's editor takes the focus: BeforeToolActivate (true when cancelled), then AfterToolActivate.</summary>
		internal bool RaiseToolActivate(ToolBase tool)
		{
			CancelableToolEventArgs e = new CancelableToolEventArgs(tool);
			this.OnBeforeToolActivate(e);
			if (e.Cancel)
			{
				return true;
			}
			this.activeTool = tool;
			this.OnAfterToolActivate(new ToolEventArgs(tool));
			return false;
		}

		internal void OnToolDeactivated(ToolBase tool)
		{
			if (this.activeTool == tool)
			{
				this.activeTool = null;
			}
		}

		/// <summary>
		/// The shortcut <paramref name="keys"/> pressed: the first enabled tool with that shortcut (tools may share
		/// one, e.g. F5 for Refresh and Execute), after BeforeShortcutKeyProcessed, is clicked. True when a tool took the key.
		/// </summary>
		internal bool ProcessShortcut(Keys keys)
		{
			foreach (ToolBase tool in this.Tools)
			{
				if (Shortcut.None != tool.SharedProps.Shortcut && (Keys)tool.SharedProps.Shortcut == keys)
				{
					if (!tool.SharedProps.Enabled || !tool.SharedProps.Visible)
					{
						continue;
					}
					BeforeShortcutKeyProcessedEventArgs e = new BeforeShortcutKeyProcessedEventArgs(tool);
					this.OnBeforeShortcutKeyProcessed(e);
					if (e.Cancel)
					{
						return false;
					}
					tool.OnItemClick();
					return true;
				}
			}
			return false;
		}

		#endregion

		#region Updating

		public void BeginUpdate()
		{
			this.updateCount++;
		}

		public void EndUpdate()
		{
			this.EndUpdate(true);
		}

		/// <summary>Ends an update; the toolbars are rebuilt once the outermost update ends.</summary>
		public void EndUpdate(bool invalidate)
		{
			if (this.updateCount > 0)
			{
				this.updateCount--;
			}
			if (0 == this.updateCount && this.toolbarsDirty)
			{
				this.ArrangeToolbars();
			}
		}

		public void BeginInit()
		{
			this.initializing = true;
		}

		public void EndInit()
		{
			this.initializing = false;
			this.MergePendingState();
			this.ArrangeToolbars();
		}

		/// <summary>The toolbars must be built again; done at once, after the update, or on the container's next message.</summary>
		internal void InvalidateToolbars()
		{
			this.toolbarsDirty = true;
			if (this.initializing || this.updateCount > 0)
			{
				return;
			}
			Control container = this.dockWithinContainer;
			if (null != container && (container.IsDisposed || container.Disposing))
			{
				return;
			}
			if (null != container && container.IsHandleCreated)
			{
				if (!this.arrangePosted)
				{
					this.arrangePosted = true;
					container.BeginInvoke(new MethodInvoker(() =>
					{
						this.arrangePosted = false;
						if (this.toolbarsDirty && 0 == this.updateCount && !this.initializing)
						{
							this.ArrangeToolbars();
						}
					}));
				}
				return;
			}
			this.ArrangeToolbars();
		}

		internal void RegisterDockArea(UltraToolbarsDockArea area)
		{
			if (!this.dockAreas.Contains(area))
			{
				this.dockAreas.Add(area);
			}
			this.InvalidateToolbars();
		}

		internal void UnregisterDockArea(UltraToolbarsDockArea area)
		{
			this.dockAreas.Remove(area);
		}

		/// <summary>Builds the ToolStrips of the toolbars in the dock areas (made on DockWithinContainer when missing).</summary>
		private void ArrangeToolbars()
		{
			this.toolbarsDirty = false;
			foreach (DockedPosition position in new[] { DockedPosition.Top, DockedPosition.Bottom, DockedPosition.Left, DockedPosition.Right })
			{
				List<UltraToolbar> toolbars = this.Toolbars.Where(t => t.DockedPosition == position ||
					(DockedPosition.Floating == t.DockedPosition && DockedPosition.Top == position)).ToList();
				UltraToolbarsDockArea area = this.dockAreas.Find(a => a.DockedPosition == position);
				if (null == area && 0 != toolbars.Count && null != this.dockWithinContainer)
				{
					area = new UltraToolbarsDockArea();
					area.DockedPosition = position;
					area.Name = "_" + this.dockWithinContainer.Name + "_Toolbars_Dock_Area_" + position;
					this.dockWithinContainer.Controls.Add(area);
					area.ToolbarsManager = this;
				}
				area?.Arrange(toolbars);
			}
		}

		#endregion

		#region Tool instances and items

		/// <summary>Every tool of the manager, of its toolbars and of its menus.</summary>
		internal IEnumerable<ToolBase> GetAllToolInstances()
		{
			foreach (ToolBase tool in this.Tools)
			{
				yield return tool;
				PopupMenuTool popup = tool as PopupMenuTool;
				if (null != popup)
				{
					foreach (ToolBase child in popup.Tools)
					{
						yield return child;
					}
				}
			}
			foreach (UltraToolbar toolbar in this.Toolbars)
			{
				foreach (ToolBase tool in toolbar.Tools)
				{
					yield return tool;
				}
			}
		}

		private readonly Dictionary<string, List<ToolBase>> shownInstances = new Dictionary<string, List<ToolBase>>();

		/// <summary>The instances of <paramref name="key"/> that have items on a toolbar or menu now.</summary>
		internal IEnumerable<ToolBase> GetShownInstances(string key)
		{
			List<ToolBase> list;
			return this.shownInstances.TryGetValue(key, out list) ? list.ToArray() : new ToolBase[0];
		}

		internal void OnInstanceShown(ToolBase tool)
		{
			List<ToolBase> list;
			if (!this.shownInstances.TryGetValue(tool.Key, out list))
			{
				this.shownInstances[tool.Key] = list = new List<ToolBase>();
			}
			if (!list.Contains(tool))
			{
				list.Add(tool);
			}
		}

		internal void OnInstanceHidden(ToolBase tool)
		{
			List<ToolBase> list;
			if (this.shownInstances.TryGetValue(tool.Key, out list))
			{
				list.Remove(tool);
			}
		}

		/// <summary>Toolbar and menu tools given state before their manager's tool existed hand it on.</summary>
		internal void MergePendingState()
		{
			foreach (ToolBase tool in this.GetAllToolInstances().ToArray())
			{
				if (!tool.OwnerIsToolbarsManager)
				{
					ToolBase root = tool.Root;
					if (root != tool)
					{
						tool.MergeInto(root);
					}
				}
			}
		}

		/// <summary>A manager's tool was removed: so are its instances on toolbars and menus.</summary>
		internal void RemoveInstancesOf(string key)
		{
			foreach (ToolBase tool in this.Tools)
			{
				(tool as PopupMenuTool)?.Tools.RemoveKey(key);
			}
			foreach (UltraToolbar toolbar in this.Toolbars)
			{
				toolbar.Tools.RemoveKey(key);
			}
		}

		/// <summary>Replaces <paramref name="target"/>'s items by those of the visible <paramref name="tools"/>, with separators for groups.</summary>
		internal void FillItems(ToolStripItemCollection target, ToolsCollection tools, bool inMenu)
		{
			ReleaseItems(target);
			bool any = false;
			foreach (ToolBase tool in tools)
			{
				if (!tool.VisibleResolved)
				{
					continue;
				}
				MdiWindowListTool windowList = tool as MdiWindowListTool;
				if (null != windowList && inMenu)
				{
					// A window list shows its windows in the menu itself.
					IList<ToolStripItem> windowItems = windowList.CreateWindowItems();
					if (0 != windowItems.Count && tool.InstanceProps.IsFirstInGroup && any)
					{
						target.Add(new ToolStripSeparator());
					}
					foreach (ToolStripItem windowItem in windowItems)
					{
						target.Add(windowItem);
						any = true;
					}
					continue;
				}
				if (tool.InstanceProps.IsFirstInGroup && any)
				{
					target.Add(new ToolStripSeparator());
				}
				target.Add(tool.CreateItem(inMenu));
				any = true;
			}
		}

		/// <summary>
		/// Removes and disposes the items, letting their tools forget them (and the items of their drop-downs); a
		/// control of the form shown by an item is taken out and kept.
		/// </summary>
		internal static void ReleaseItems(ToolStripItemCollection items)
		{
			foreach (ToolStripItem item in items.Cast<ToolStripItem>().ToArray())
			{
				(item.Tag as ToolBase)?.ReleaseItem(item);
				ToolStripDropDownItem dropDownItem = item as ToolStripDropDownItem;
				if (null != dropDownItem && dropDownItem.HasDropDownItems)
				{
					// A drop-down left open without its item fails to paint (Mono's ToolStripDropDownMenu reads the
					// item's strip), so it closes first.
					if (dropDownItem.DropDown.Visible)
					{
						dropDownItem.HideDropDown();
					}
					ReleaseItems(dropDownItem.DropDownItems);
				}
				items.Remove(item);
				HostedControlItem hosted = item as HostedControlItem;
				if (null != hosted)
				{
					hosted.Release();
				}
				else
				{
					item.Dispose();
				}
			}
		}

		#endregion

		#region Popups and context menus

		/// <summary>The context menu of <paramref name="control"/> becomes the popup menu tool <paramref name="key"/>; null removes it.</summary>
		public void SetContextMenuUltra(Control control, string key)
		{
			if (null == control)
			{
				return;
			}
			ContextMenuStrip menu;
			if (this.contextMenus.TryGetValue(control, out menu))
			{
				if (control.ContextMenuStrip == menu)
				{
					control.ContextMenuStrip = null;
				}
				this.contextMenus.Remove(control);
				this.contextMenuKeys.Remove(control);
				menu.Dispose();
			}
			if (!string.IsNullOrEmpty(key))
			{
				menu = this.CreatePopupMenu(key, control);
				this.contextMenus[control] = menu;
				this.contextMenuKeys[control] = key;
				control.ContextMenuStrip = menu;
			}
		}

		public string GetContextMenuUltra(Control control)
		{
			string key;
			return null != control && this.contextMenuKeys.TryGetValue(control, out key) ? key : null;
		}

		/// <summary>A ContextMenuStrip showing popup menu tool <paramref name="key"/>, looked up as it opens.</summary>
		private ContextMenuStrip CreatePopupMenu(string key, Control sourceControl)
		{
			ContextMenuStrip menu = new ContextMenuStrip();
			menu.Items.Add(new ToolStripMenuItem(string.Empty) { Enabled = false });
			PopupMenuTool shown = null;
			menu.Opening += (sender, e) =>
			{
				ToolBase tool;
				shown = this.Tools.TryGetTool(key, out tool) ? tool as PopupMenuTool : null;
				if (null == shown)
				{
					e.Cancel = true;
					return;
				}
				if (null != sourceControl)
				{
					BeforeMiniToolbarShownEventArgs args = new BeforeMiniToolbarShownEventArgs(shown, sourceControl);
					this.OnBeforeMiniToolbarShown(args);
				}
				e.Cancel = !shown.PrepareDropDown(menu);
			};
			menu.Closed += (sender, e) =>
			{
				if (null != shown)
				{
					this.RaiseAfterToolCloseup(shown);
				}
			};
			return menu;
		}

		private ContextMenuStrip GetPopupMenu(string key)
		{
			ContextMenuStrip menu;
			if (!this.popupMenus.TryGetValue(key, out menu))
			{
				menu = this.CreatePopupMenu(key, null);
				this.popupMenus[key] = menu;
			}
			return menu;
		}

		/// <summary>Shows popup menu tool <paramref name="key"/> at the mouse pointer.</summary>
		public void ShowPopup(string key)
		{
			this.ShowPopup(key, Control.MousePosition);
		}

		/// <summary>Shows popup menu tool <paramref name="key"/> at <paramref name="screenPoint"/>.</summary>
		public void ShowPopup(string key, Point screenPoint)
		{
			this.GetPopupMenu(key).Show(screenPoint);
		}

		/// <summary>Shows popup menu tool <paramref name="key"/> below <paramref name="owner"/>.</summary>
		public void ShowPopup(string key, Control owner)
		{
			if (null == owner)
			{
				this.ShowPopup(key);
				return;
			}
			this.GetPopupMenu(key).Show(owner, new Point(0, owner.Height));
		}

		/// <summary>Shows popup menu tool <paramref name="key"/> for <paramref name="owner"/> at <paramref name="screenPoint"/>.</summary>
		public void ShowPopup(string key, Control owner, Point screenPoint)
		{
			this.GetPopupMenu(key).Show(screenPoint);
		}

		#endregion

		#region Layout persistence

		/// <summary>
		/// Writes the layout to <paramref name="stream"/> (left open): each toolbar's place and visibility and, with
		/// <paramref name="saveUserCustomizations"/>, each tool's caption, visibility and checked state.
		/// </summary>
		public void SaveAsBinary(Stream stream, bool saveUserCustomizations)
		{
			using (BinaryWriter writer = new BinaryWriter(stream, Encoding.UTF8, true))
			{
				writer.Write(LayoutSignature);
				writer.Write(LayoutVersion);
				UltraToolbar[] toolbars = this.Toolbars.ToArray();
				writer.Write(toolbars.Length);
				foreach (UltraToolbar toolbar in toolbars)
				{
					writer.Write(toolbar.Key);
					writer.Write(toolbar.Visible);
					writer.Write((int)toolbar.DockedPosition);
					writer.Write(toolbar.DockedRow);
					writer.Write(toolbar.DockedColumn);
				}
				ToolBase[] tools = saveUserCustomizations ? this.Tools.ToArray() : new ToolBase[0];
				writer.Write(tools.Length);
				foreach (ToolBase tool in tools)
				{
					writer.Write(tool.Key);
					writer.Write(tool.SharedProps.Caption);
					writer.Write(tool.SharedProps.Visible);
					StateButtonTool state = tool as StateButtonTool;
					writer.Write(null != state && state.Checked);
				}
			}
		}

		public void SaveAsBinary(Stream stream)
		{
			this.SaveAsBinary(stream, true);
		}

		public void SaveAsBinary(string fileName, bool saveUserCustomizations)
		{
			using (FileStream stream = new FileStream(fileName, FileMode.Create, FileAccess.Write))
			{
				this.SaveAsBinary(stream, saveUserCustomizations);
			}
		}

		/// <summary>Reads a layout written by SaveAsBinary and applies it to the toolbars and tools of the same keys.</summary>
		public void LoadFromBinary(Stream stream)
		{
			using (BinaryReader reader = new BinaryReader(stream, Encoding.UTF8, true))
			{
				if (LayoutSignature != reader.ReadString() || LayoutVersion != reader.ReadInt32())
				{
					throw new InvalidDataException("The stream does not hold a toolbars layout.");
				}
				this.BeginUpdate();
				try
				{
					int toolbarCount = reader.ReadInt32();
					for (int i = 0; i < toolbarCount; i++)
					{
						string key = reader.ReadString();
						bool visible = reader.ReadBoolean();
						DockedPosition position = (DockedPosition)reader.ReadInt32();
						int row = reader.ReadInt32();
						int column = reader.ReadInt32();
						if (this.Toolbars.Exists(key))
						{
							UltraToolbar toolbar = this.Toolbars[key];
							toolbar.Visible = visible;
							toolbar.DockedPosition = position;
							toolbar.DockedRow = row;
							toolbar.DockedColumn = column;
						}
					}
					int toolCount = reader.ReadInt32();
					for (int i = 0; i < toolCount; i++)
					{
						string key = reader.ReadString();
						string caption = reader.ReadString();
						bool visible = reader.ReadBoolean();
						bool isChecked = reader.ReadBoolean();
						ToolBase tool;
						if (this.Tools.TryGetTool(key, out tool))
						{
							tool.SharedProps.Caption = caption;
							tool.SharedProps.Visible = visible;
							StateButtonTool state = tool as StateButtonTool;
							if (null != state && state.Checked != isChecked)
							{
								state.Checked = isChecked;
							}
						}
					}
				}
				finally
				{
					this.EndUpdate();
				}
			}
		}

		public void LoadFromBinary(string fileName)
		{
			using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
			{
				this.LoadFromBinary(stream);
			}
		}

		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				ToolbarShortcutFilter.Unregister(this);
				foreach (KeyValuePair<Control, ContextMenuStrip> pair in this.contextMenus.ToArray())
				{
					if (pair.Key.ContextMenuStrip == pair.Value)
					{
						pair.Key.ContextMenuStrip = null;
					}
					pair.Value.Dispose();
				}
				this.contextMenus.Clear();
				this.contextMenuKeys.Clear();
				foreach (ContextMenuStrip menu in this.popupMenus.Values)
				{
					menu.Dispose();
				}
				this.popupMenus.Clear();
			}
			base.Dispose(disposing);
		}
	}
}
