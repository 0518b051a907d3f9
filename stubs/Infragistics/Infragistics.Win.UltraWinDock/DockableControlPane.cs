// Stands in for Infragistics.Win.UltraWinDock.DockableControlPane (Infragistics NetAdvantage): a tool window showing
// one control in a dock area: pinned (docked, as a tab of the area), unpinned (a tab on the host's edge that flies out)
// or closed (hidden until Show). Its control taking or losing the focus raises PaneActivate / PaneDeactivate.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinDock
{
	public class DockableControlPane : DockablePaneBase
	{
		private Control control;
		private bool pinned = true;
		private bool closed;

		public DockableControlPane() : this(Guid.NewGuid())
		{
		}

		public DockableControlPane(Guid id) : base(id)
		{
		}

		/// <summary>The designer's form: the pane's id and the areas (and places) it floats and docks in.</summary>
		public DockableControlPane(Guid id, Guid floatingParentId, int floatingIndex, Guid dockedParentId, int dockedIndex) : base(id)
		{
			this.FloatingParentId = floatingParentId;
			this.DockedParentId = dockedParentId;
		}

		public DockableControlPane(string key, string text, Control control) : base(Guid.NewGuid())
		{
			this.Key = key;
			this.Text = text;
			this.Control = control;
		}

		internal Guid FloatingParentId { get; }

		internal Guid DockedParentId { get; }

		public Control Control
		{
			get { return this.control; }
			set
			{
				if (this.control == value)
				{
					return;
				}
				if (null != this.control)
				{
					this.control.Enter -= this.OnControlEnter;
					this.control.Leave -= this.OnControlLeave;
				}
				this.control = value;
				if (null != value)
				{
					value.Enter += this.OnControlEnter;
					value.Leave += this.OnControlLeave;
				}
				this.Manager?.Invalidate();
			}
		}

		/// <summary>The dock area the pane belongs to.</summary>
		public DockAreaPane DockAreaPane { get; internal set; }

		public DockedLocation DockedLocation
		{
			get { return this.DockAreaPane?.DockedLocation ?? DockedLocation.Unknown; }
		}

		/// <summary>The size of the pane when it flies out (width for left and right areas, height for top and bottom).</summary>
		public Size FlyoutSize
		{
			get { return this.flyoutSize; }
			set
			{
				this.flyoutSize = value;
				if (this.IsFlyoutPaneDisplayed)
				{
					this.Manager.ShowFlyout(this, false);
				}
			}
		}
		private Size flyoutSize = new Size(200, 200);

		/// <summary>The bounds the control had in the designer before it was docked.</summary>
		public Rectangle OriginalControlBounds { get; set; }

		/// <summary>True while docked in its area; false when shown as a tab on the host's edge that flies out.</summary>
		public bool Pinned
		{
			get { return this.pinned; }
			set
			{
				if (this.pinned != value)
				{
					this.pinned = value;
					if (value && this.IsFlyoutPaneDisplayed)
					{
						this.Manager.HideFlyout();
					}
					this.Manager?.Invalidate();
				}
			}
		}

		public bool Closed
		{
			get { return this.closed; }
			set
			{
				if (value)
				{
					this.Close();
				}
				else
				{
					this.Show();
				}
			}
		}

		/// <summary>Shown now: docked in a shown area, or flown out.</summary>
		public bool IsVisible
		{
			get
			{
				if (this.closed || null == this.Manager)
				{
					return false;
				}
				if (!this.pinned)
				{
					return this.IsFlyoutPaneDisplayed;
				}
				return null != this.DockAreaPane && null != this.DockAreaPane.DockingArea && this.DockAreaPane.DockingArea.Visible;
			}
		}

		public bool IsFlyoutPaneDisplayed
		{
			get { return null != this.Manager && this.Manager.FlyoutPane == this; }
		}

		/// <summary>Whether the pane is the shown tab of its area.</summary>
		public bool IsSelectedTab
		{
			get { return null != this.DockAreaPane && this.DockAreaPane.SelectedPane == this; }
			set
			{
				if (value && null != this.DockAreaPane)
				{
					this.DockAreaPane.SelectedPane = this;
					this.Manager?.Invalidate();
				}
			}
		}

		/// <summary>Hides the pane until Show.</summary>
		public void Close()
		{
			if (this.closed)
			{
				return;
			}
			if (this.IsFlyoutPaneDisplayed)
			{
				this.Manager.HideFlyout();
			}
			this.closed = true;
			this.Manager?.Invalidate();
		}

		public void Close(bool raiseEvents)
		{
			this.Close();
			if (raiseEvents)
			{
				this.Manager?.RaiseAfterDockChange(this);
			}
		}

		/// <summary>Shows a closed pane again in its area (or its tab, when unpinned).</summary>
		public void Show()
		{
			if (!this.closed)
			{
				return;
			}
			this.closed = false;
			this.Manager?.Invalidate();
		}

		/// <summary>Shows the pane, makes it its area's tab (flying it out when unpinned) and gives its control the focus.</summary>
		public void Activate()
		{
			this.Show();
			this.IsSelectedTab = true;
			UltraDockManager manager = this.Manager;
			if (null == manager)
			{
				return;
			}
			manager.ArrangeNow();
			if (!this.pinned)
			{
				manager.ShowFlyout(this, true);
			}
			else
			{
				this.control?.Focus();
			}
		}

		public void Flyout()
		{
			this.Flyout(true, true);
		}

		public void Flyout(bool activate)
		{
			this.Flyout(activate, true);
		}

		/// <summary>Flies the unpinned pane out over the host; with <paramref name="activate"/> its control takes the focus.</summary>
		public void Flyout(bool activate, bool animate)
		{
			if (this.pinned || null == this.Manager)
			{
				return;
			}
			this.Show();
			this.Manager.ArrangeNow();
			this.Manager.ShowFlyout(this, activate);
		}

		private void OnControlEnter(object sender, EventArgs e)
		{
			this.Manager?.OnPaneEnter(this);
		}

		private void OnControlLeave(object sender, EventArgs e)
		{
			this.Manager?.OnPaneLeave(this);
		}
	}
}
