// Stands in for Infragistics.Win.UltraWinTabbedMdi.UltraTabbedMdiManager (Infragistics NetAdvantage): shows the MDI
// children of MdiParent as tabs (a ToolStrip of tab buttons above the MDI area), each shown filling its tab group's part
// of the MDI area. Tabs can be moved into new or other groups, side by side (Vertical) or above each other (Horizontal).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinTabbedMdi
{
	public class UltraTabbedMdiManager : Component, ISupportInitialize
	{
		private readonly Dictionary<Form, MdiTab> tabs = new Dictionary<Form, MdiTab>();
		private Form mdiParent;
		private bool enabled = true;
		private bool initializing;
		private ToolStrip strip;
		private Orientation orientation = Orientation.Horizontal;

		public UltraTabbedMdiManager()
		{
			this.TabGroups = new MdiTabGroupsCollection();
		}

		public UltraTabbedMdiManager(IContainer container) : this()
		{
			container?.Add(this);
		}

		#region Properties

		/// <summary>The MDI container form whose children show as tabs.</summary>
		public Form MdiParent
		{
			get { return this.mdiParent; }
			set
			{
				if (this.mdiParent == value)
				{
					return;
				}
				if (null != this.mdiParent)
				{
					this.mdiParent.MdiChildActivate -= this.OnMdiChildActivate;
					this.mdiParent.Resize -= this.OnParentResize;
					this.mdiParent.ControlAdded -= this.OnParentControlAdded;
					this.RemoveStrip();
				}
				this.mdiParent = value;
				if (null != value)
				{
					value.MdiChildActivate += this.OnMdiChildActivate;
					value.Resize += this.OnParentResize;
					value.ControlAdded += this.OnParentControlAdded;
					this.Sync();
				}
			}
		}

		/// <summary>False shows the children as ordinary MDI windows.</summary>
		public bool Enabled
		{
			get { return this.enabled; }
			set
			{
				if (this.enabled != value)
				{
					this.enabled = value;
					if (!value)
					{
						this.RemoveStrip();
						foreach (Form child in this.tabs.Keys)
						{
							child.Visible = true;
							child.WindowState = FormWindowState.Normal;
						}
					}
					this.Sync();
				}
			}
		}

		public MdiTabGroupsCollection TabGroups { get; }

		/// <summary>The most tab groups allowed; 0 for no limit.</summary>
		public int MaxTabGroups { get; set; }

		/// <summary>Horizontal: groups above each other; Vertical: side by side.</summary>
		public Orientation Orientation
		{
			get { return this.orientation; }
			set { this.orientation = value; this.Arrange(); }
		}

		/// <summary>
		/// Only stored: this stub always draws the tabs as ToolStrip buttons, unlike Infragistics,
		/// where ViewStyle changes how the tabs look.
		/// </summary>
		public ViewStyle ViewStyle { get; set; } = ViewStyle.Default;

		public AlphaBlendMode AlphaBlendMode { get; set; } = AlphaBlendMode.Default;

		/// <summary>Whether the active tab can go into a new group: its group holds other tabs and the limit allows one more.</summary>
		public bool CanCreateNewGroup
		{
			get
			{
				MdiTab active = this.ActiveTab;
				return this.enabled && null != active && null != active.TabGroup && active.TabGroup.Tabs.Count > 1 &&
					(0 == this.MaxTabGroups || this.TabGroups.Count < this.MaxTabGroups);
			}
		}

		public MdiTab ActiveTab
		{
			get
			{
				Form child = this.mdiParent?.ActiveMdiChild;
				return null == child ? null : this.TabFromForm(child);
			}
		}

		public MdiTab TabFromForm(Form form)
		{
			MdiTab tab;
			return null != form && this.tabs.TryGetValue(form, out tab) ? tab : null;
		}

		#endregion

		#region Events

		public event MdiTabEventHandler TabDisplayed;

		public event MdiTabEventHandler TabClosed;

		public event MdiTabEventHandler TabMoved;

		public event MdiTabGroupScrolledEventHandler TabGroupScrolled;

		public event MdiTabContextMenuEventHandler InitializeContextMenu;

		protected virtual void OnTabDisplayed(MdiTabEventArgs e)
		{
			this.TabDisplayed?.Invoke(this, e);
		}

		protected virtual void OnTabClosed(MdiTabEventArgs e)
		{
			this.TabClosed?.Invoke(this, e);
		}

		protected virtual void OnTabMoved(MdiTabEventArgs e)
		{
			this.TabMoved?.Invoke(this, e);
		}

		protected virtual void OnTabGroupScrolled(MdiTabGroupScrolledEventArgs e)
		{
			this.TabGroupScrolled?.Invoke(this, e);
		}

		protected virtual void OnInitializeContextMenu(MdiTabContextMenuEventArgs e)
		{
			this.InitializeContextMenu?.Invoke(this, e);
		}

		internal void RaiseTabGroupScrolled(MdiTabGroup group)
		{
			this.OnTabGroupScrolled(new MdiTabGroupScrolledEventArgs(group));
		}

		#endregion

		public void BeginInit()
		{
			this.initializing = true;
		}

		public void EndInit()
		{
			this.initializing = false;
			this.Sync();
		}

		private void OnMdiChildActivate(object sender, EventArgs e)
		{
			this.Sync();
		}

		private void OnParentResize(object sender, EventArgs e)
		{
			if (this.TabGroups.Count > 1)
			{
				this.Arrange();
			}
		}

		/// <summary>A child joining the MDI area while one group shows the tabs is maximized before it is shown: Mono applies
		/// a state set while the child is being shown (as Sync does at its first MdiChildActivate) only at a later activation.</summary>
		private void OnParentControlAdded(object sender, ControlEventArgs e)
		{
			if (e.Control is MdiClient client)
			{
				client.ControlAdded += (s, a) =>
				{
					if (a.Control is Form child && this.enabled && this.TabGroups.Count < 2)
					{
						child.WindowState = FormWindowState.Maximized;
					}
				};
			}
		}

		/// <summary>Gives every MDI child a tab (in the active group), drops the tabs of closed ones and lays them out.</summary>
		private void Sync()
		{
			if (null == this.mdiParent || this.initializing)
			{
				return;
			}
			foreach (Form child in this.mdiParent.MdiChildren)
			{
				if (!this.tabs.ContainsKey(child) && !child.IsDisposed)
				{
					MdiTab tab = new MdiTab(this, child);
					this.tabs[child] = tab;
					MdiTabGroup group = this.TabGroups.FirstOrDefault();
					if (null == group)
					{
						group = new MdiTabGroup(this);
						this.TabGroups.Insert(0, group);
					}
					group.Tabs.Add(tab);
					tab.TabGroup = group;
					child.FormClosed += (s, e) => this.RemoveTab(tab);
					child.TextChanged += (s, e) => tab.Refresh();
					this.OnTabDisplayed(new MdiTabEventArgs(tab));
				}
			}
			MdiTab active = this.ActiveTab;
			if (null != active)
			{
				active.TabGroup.SelectedTab = active;
			}
			this.Arrange();
		}

		private void RemoveTab(MdiTab tab)
		{
			if (!this.tabs.Remove(tab.Form))
			{
				return;
			}
			MdiTabGroup group = tab.TabGroup;
			group.Tabs.Remove(tab);
			if (group.SelectedTab == tab)
			{
				group.SelectedTab = group.Tabs.LastOrDefault();
			}
			if (0 == group.Tabs.Count)
			{
				this.TabGroups.Remove(group);
			}
			tab.TabGroup = null;
			this.Arrange();
			this.OnTabClosed(new MdiTabEventArgs(tab));
		}

		/// <summary>Moves <paramref name="tab"/> to a new group (or an existing one) at <paramref name="position"/>.</summary>
		internal void MoveTab(MdiTab tab, MdiTabGroupPosition position, bool newGroup)
		{
			MdiTabGroup from = tab.TabGroup;
			if (null == from)
			{
				return;
			}
			int index = from.Index;
			MdiTabGroup to;
			if (newGroup)
			{
				if (0 != this.MaxTabGroups && this.TabGroups.Count >= this.MaxTabGroups)
				{
					return;
				}
				to = new MdiTabGroup(this);
				int at;
				switch (position)
				{
					case MdiTabGroupPosition.First:
						at = 0;
						break;
					case MdiTabGroupPosition.Previous:
						at = index;
						break;
					case MdiTabGroupPosition.Next:
						at = index + 1;
						break;
					default:
						at = this.TabGroups.Count;
						break;
				}
				this.TabGroups.Insert(at, to);
			}
			else
			{
				int at;
				switch (position)
				{
					case MdiTabGroupPosition.First:
						at = 0;
						break;
					case MdiTabGroupPosition.Previous:
						at = index - 1;
						break;
					case MdiTabGroupPosition.Next:
						at = index + 1;
						break;
					default:
						at = this.TabGroups.Count - 1;
						break;
				}
				if (at < 0 || at >= this.TabGroups.Count || at == index)
				{
					return;
				}
				to = this.TabGroups[at];
			}
			from.Tabs.Remove(tab);
			if (from.SelectedTab == tab)
			{
				from.SelectedTab = from.Tabs.LastOrDefault();
			}
			if (0 == from.Tabs.Count)
			{
				this.TabGroups.Remove(from);
			}
			to.Tabs.Add(tab);
			to.SelectedTab = tab;
			tab.TabGroup = to;
			this.Arrange();
			tab.Form.Activate();
			this.OnTabMoved(new MdiTabEventArgs(tab));
		}

		/// <summary>Builds the tab strip and places each group's shown child in its part of the MDI area.</summary>
		internal void Arrange()
		{
			if (null == this.mdiParent || this.initializing || !this.enabled)
			{
				return;
			}
			MdiClient client = this.mdiParent.Controls.OfType<MdiClient>().FirstOrDefault();
			if (null == client)
			{
				return;
			}
			if (null == this.strip)
			{
				this.strip = new ToolStrip();
				this.strip.GripStyle = ToolStripGripStyle.Hidden;
				this.strip.Dock = DockStyle.Top;
				this.strip.CanOverflow = true;
				this.mdiParent.Controls.Add(this.strip);
				this.mdiParent.Controls.SetChildIndex(this.strip, this.mdiParent.Controls.GetChildIndex(client) + 1);
			}
			this.strip.SuspendLayout();
			this.strip.Items.Clear();
			MdiTab active = this.ActiveTab;
			foreach (MdiTabGroup group in this.TabGroups)
			{
				if (0 != this.strip.Items.Count)
				{
					this.strip.Items.Add(new ToolStripSeparator());
				}
				foreach (MdiTab tab in group.Tabs)
				{
					ToolStripButton button = new ToolStripButton();
					button.Tag = tab;
					button.Checked = tab == active || (tab == group.SelectedTab && this.TabGroups.Count > 1);
					button.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
					button.Click += (s, e) => tab.Form.Activate();
					button.MouseUp += (s, e) =>
					{
						if (MouseButtons.Right == e.Button)
						{
							this.ShowContextMenu(tab, this.strip.PointToClient(Control.MousePosition));
						}
					};
					tab.Button = button;
					tab.Refresh();
					this.strip.Items.Add(button);
				}
			}
			this.strip.Visible = 0 != this.tabs.Count;
			this.strip.ResumeLayout(true);
			this.LayoutChildren(client);
		}

		private void LayoutChildren(MdiClient client)
		{
			int count = this.TabGroups.Count;
			if (0 == count)
			{
				return;
			}
			Rectangle area = client.ClientRectangle;
			for (int i = 0; i < count; i++)
			{
				MdiTabGroup group = this.TabGroups[i];
				MdiTab shown = group.SelectedTab ?? group.Tabs.FirstOrDefault();
				if (null == shown || shown.Form.IsDisposed)
				{
					continue;
				}
				Form form = shown.Form;
				if (1 == count)
				{
					if (FormWindowState.Maximized != form.WindowState)
					{
						form.WindowState = FormWindowState.Maximized;
					}
					continue;
				}
				Rectangle bounds = Orientation.Vertical == this.orientation
					? new Rectangle(area.Left + area.Width * i / count, area.Top, area.Width / count, area.Height)
					: new Rectangle(area.Left, area.Top + area.Height * i / count, area.Width, area.Height / count);
				if (FormWindowState.Normal != form.WindowState)
				{
					form.WindowState = FormWindowState.Normal;
				}
				form.Bounds = bounds;
				form.BringToFront();
			}
		}

		/// <summary>The tab's context menu: Close, new groups and moves; InitializeContextMenu may change it.</summary>
		private void ShowContextMenu(MdiTab tab, Point location)
		{
			ContextMenu menu = new ContextMenu();
			menu.MenuItems.Add(new MenuItem("&Close", (s, e) => tab.Close()));
			if (this.TabGroups.Count > 1 || tab.TabGroup.Tabs.Count > 1)
			{
				menu.MenuItems.Add(new MenuItem("-"));
			}
			if (tab.TabGroup.Tabs.Count > 1 && (0 == this.MaxTabGroups || this.TabGroups.Count < this.MaxTabGroups))
			{
				menu.MenuItems.Add(new MenuItem("New Hori&zontal Tab Group", (s, e) =>
				{
					this.Orientation = Orientation.Horizontal;
					tab.MoveToNewGroup(MdiTabGroupPosition.Last);
				}));
				menu.MenuItems.Add(new MenuItem("New &Vertical Tab Group", (s, e) =>
				{
					this.Orientation = Orientation.Vertical;
					tab.MoveToNewGroup(MdiTabGroupPosition.Last);
				}));
			}
			if (tab.TabGroup.Index < this.TabGroups.Count - 1)
			{
				menu.MenuItems.Add(new MenuItem("Move to Ne&xt Tab Group", (s, e) => tab.MoveToGroup(MdiTabGroupPosition.Next)));
			}
			if (tab.TabGroup.Index > 0)
			{
				menu.MenuItems.Add(new MenuItem("Move to P&revious Tab Group", (s, e) => tab.MoveToGroup(MdiTabGroupPosition.Previous)));
			}
			MdiTabContextMenuEventArgs args = new MdiTabContextMenuEventArgs(tab, MdiTabContextMenu.Default, menu);
			this.OnInitializeContextMenu(args);
			if (!args.Cancel && 0 != menu.MenuItems.Count)
			{
				menu.Show(this.strip, location);
			}
		}

		private void RemoveStrip()
		{
			if (null != this.strip)
			{
				this.strip.Parent?.Controls.Remove(this.strip);
				this.strip.Dispose();
				this.strip = null;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				this.MdiParent = null;
			}
			base.Dispose(disposing);
		}
	}
}
