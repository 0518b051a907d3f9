// Stands in for Infragistics.Win.UltraWinDock.UltraDockManager (Infragistics NetAdvantage): docks tool windows (control
// panes) along the sides of HostControl in resizable areas (WindowDockingArea), as tabs when an area holds several.
// An unpinned pane shows as a tab on the host's edge (UnpinnedTabArea) and flies out over the host when clicked; a
// closed pane is hidden until shown again. The layout can be saved and loaded (SaveAsBinary/LoadFromBinary).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinDock
{
	public class UltraDockManager : Component, ISupportInitialize
	{
		private const string LayoutSignature = "UltraDockManager.Layout";
		private const int LayoutVersion = 1;

		private Control hostControl;
		private int updateCount;
		private bool initializing;
		private bool dirty;
		private bool arrangePosted;
		private bool designerControlsRemoved;
		private AutoHideControl flyout;
		private Panel flyoutCaption;
		private DockableControlPane activePane;

		public UltraDockManager()
		{
			this.DockAreas = new DockAreasCollection(this);
			this.DefaultGroupSettings = new GroupSettings();
		}

		public UltraDockManager(IContainer container) : this()
		{
			container?.Add(this);
		}

		#region Properties

		public DockAreasCollection DockAreas { get; }

		public GroupSettings DefaultGroupSettings { get; }

		/// <summary>The form or control whose sides the panes dock to.</summary>
		public Control HostControl
		{
			get { return this.hostControl; }
			set
			{
				this.hostControl = value;
				this.Invalidate();
			}
		}

		/// <summary>
		/// Only stored in this stub: a flyout always shows at once, whereas Infragistics animates
		/// it while this is true, at AnimationSpeed.
		/// </summary>
		public bool AnimationEnabled { get; set; } = true;

		public AnimationSpeed AnimationSpeed { get; set; } = AnimationSpeed.Normal;

		/// <summary>
		/// DragWindowStyle, WindowStyle and AlphaBlendMode are only stored in this stub and change
		/// nothing drawn, unlike Infragistics, which draws by them.
		/// </summary>
		public DragWindowStyle DragWindowStyle { get; set; } = DragWindowStyle.Default;

		public WindowStyle WindowStyle { get; set; } = WindowStyle.Default;

		public AlphaBlendMode AlphaBlendMode { get; set; } = AlphaBlendMode.Default;

		/// <summary>The pane whose control has the focus.</summary>
		public DockableControlPane ActivePane
		{
			get { return this.activePane; }
		}

		/// <summary>The pane flown out now, null for none.</summary>
		internal DockableControlPane FlyoutPane { get; private set; }

		#endregion

		#region Events

		public event PaneEventHandler AfterDockChange;

		public event PaneButtonEventHandler AfterPaneButtonClick;

		public event PanesEventHandler AfterSplitterDrag;

		public event ControlPaneEventHandler PaneActivate;

		public event ControlPaneEventHandler PaneDeactivate;

		protected virtual void OnAfterDockChange(PaneEventArgs e)
		{
			this.AfterDockChange?.Invoke(this, e);
		}

		protected virtual void OnAfterPaneButtonClick(PaneButtonEventArgs e)
		{
			this.AfterPaneButtonClick?.Invoke(this, e);
		}

		protected virtual void OnAfterSplitterDrag(PanesEventArgs e)
		{
			this.AfterSplitterDrag?.Invoke(this, e);
		}

		protected virtual void OnPaneActivate(ControlPaneEventArgs e)
		{
			this.PaneActivate?.Invoke(this, e);
		}

		protected virtual void OnPaneDeactivate(ControlPaneEventArgs e)
		{
			this.PaneDeactivate?.Invoke(this, e);
		}

		internal void RaiseAfterDockChange(DockablePaneBase pane)
		{
			this.OnAfterDockChange(new PaneEventArgs(pane));
		}

		internal void RaiseAfterSplitterDrag(DockAreaPane area)
		{
			this.OnAfterSplitterDrag(new PanesEventArgs(area.Panes.Cast<DockablePaneBase>().ToArray()));
		}

		internal void OnPaneEnter(DockableControlPane pane)
		{
			if (this.activePane != pane)
			{
				this.activePane = pane;
				this.OnPaneActivate(new ControlPaneEventArgs(pane));
			}
		}

		internal void OnPaneLeave(DockableControlPane pane)
		{
			if (this.activePane == pane)
			{
				this.activePane = null;
				this.OnPaneDeactivate(new ControlPaneEventArgs(pane));
			}
			if (this.FlyoutPane == pane)
			{
				this.HideFlyout();
			}
		}

		#endregion

		#region Panes

		/// <summary>The control pane showing <paramref name="control"/>, null for none.</summary>
		public DockableControlPane PaneFromControl(Control control)
		{
			return this.AllControlPanes().FirstOrDefault(p => p.Control == control);
		}

		internal IEnumerable<DockableControlPane> AllControlPanes()
		{
			return this.DockAreas.SelectMany(a => a.Panes.ControlPanes);
		}

		/// <summary>The pin button of an area: unpins (or pins) the selected pane, or every pane with PinTabGroup.</summary>
		internal void OnPinButton(DockAreaPane area)
		{
			DockableControlPane selected = area?.SelectedPane;
			if (null == selected)
			{
				return;
			}
			bool pin = !selected.Pinned;
			if (PinButtonBehavior.PinTabGroup == this.DefaultGroupSettings.PinButtonBehavior)
			{
				foreach (DockableControlPane pane in area.Panes.ControlPanes.Where(p => !p.Closed))
				{
					pane.Pinned = pin;
				}
			}
			else
			{
				selected.Pinned = pin;
			}
			this.ArrangeNow();
			this.OnAfterPaneButtonClick(new PaneButtonEventArgs(selected, PaneButton.Pin));
			this.RaiseAfterDockChange(selected);
		}

		/// <summary>The close button of an area: closes the selected pane, or every pane with CloseTabGroup.</summary>
		internal void OnCloseButton(DockAreaPane area)
		{
			DockableControlPane selected = area?.SelectedPane;
			if (null == selected)
			{
				return;
			}
			if (CloseButtonBehavior.CloseTabGroup == this.DefaultGroupSettings.CloseButtonBehavior)
			{
				foreach (DockableControlPane pane in area.Panes.ControlPanes.Where(p => p.Pinned == selected.Pinned))
				{
					pane.Close();
				}
			}
			else
			{
				selected.Close();
			}
			this.ArrangeNow();
			this.OnAfterPaneButtonClick(new PaneButtonEventArgs(selected, PaneButton.Close));
		}

		internal void OnUnpinnedTabClick(DockableControlPane pane)
		{
			if (this.FlyoutPane == pane)
			{
				this.HideFlyout();
			}
			else
			{
				this.ShowFlyout(pane, true);
			}
		}

		/// <summary>Shows the unpinned <paramref name="pane"/> over the host, next to its side, at its FlyoutSize.</summary>
		internal void ShowFlyout(DockableControlPane pane, bool activate)
		{
			Control host = this.hostControl;
			if (null == host || null == pane.Control)
			{
				return;
			}
			if (null != this.FlyoutPane && this.FlyoutPane != pane)
			{
				this.HideFlyout();
			}
			if (null == this.flyout)
			{
				this.flyout = new AutoHideControl();
				this.flyout.Owner = this;
				this.flyout.BorderStyle = BorderStyle.FixedSingle;
			}
			AutoHideControl panel = this.flyout;
			panel.SuspendLayout();
			// The panes' controls left inside are only taken out; the caption made here is disposed.
			foreach (Control child in panel.Controls.Cast<Control>().ToArray())
			{
				panel.Controls.Remove(child);
			}
			this.flyoutCaption?.Dispose();
			WindowDockingArea.Detach(pane.Control);
			pane.Control.Dock = DockStyle.Fill;
			pane.Control.Visible = true;
			panel.Controls.Add(pane.Control);
			Panel caption = new Panel();
			caption.Dock = DockStyle.Top;
			caption.Height = 20;
			caption.BackColor = SystemColors.ActiveCaption;
			Label label = new Label();
			label.Dock = DockStyle.Fill;
			label.Text = pane.Text;
			label.ForeColor = SystemColors.ActiveCaptionText;
			label.TextAlign = ContentAlignment.MiddleLeft;
			Button pin = WindowDockingArea.CaptionButton("-", "Dock");
			pin.Click += (sender, e) =>
			{
				this.HideFlyout();
				pane.Pinned = true;
				this.ArrangeNow();
				this.OnAfterPaneButtonClick(new PaneButtonEventArgs(pane, PaneButton.Pin));
				this.RaiseAfterDockChange(pane);
			};
			Button close = WindowDockingArea.CaptionButton("x", "Close");
			close.Click += (sender, e) =>
			{
				pane.Close();
				this.ArrangeNow();
				this.OnAfterPaneButtonClick(new PaneButtonEventArgs(pane, PaneButton.Close));
			};
			caption.Controls.Add(label);
			caption.Controls.Add(pin);
			caption.Controls.Add(close);
			panel.Controls.Add(caption);
			this.flyoutCaption = caption;
			panel.ResumeLayout(true);

			Rectangle client = host.ClientRectangle;
			foreach (Control child in host.Controls)
			{
				if (child is UnpinnedTabArea || child is WindowDockingArea || child.GetType().Name == "UltraToolbarsDockArea" || child is StatusStrip)
				{
					if (!child.Visible)
					{
						continue;
					}
					switch (child.Dock)
					{
						case DockStyle.Left:
							client = Rectangle.FromLTRB(Math.Max(client.Left, child.Right), client.Top, client.Right, client.Bottom);
							break;
						case DockStyle.Right:
							client = Rectangle.FromLTRB(client.Left, client.Top, Math.Min(client.Right, child.Left), client.Bottom);
							break;
						case DockStyle.Top:
							client = Rectangle.FromLTRB(client.Left, Math.Max(client.Top, child.Bottom), client.Right, client.Bottom);
							break;
						case DockStyle.Bottom:
							client = Rectangle.FromLTRB(client.Left, client.Top, client.Right, Math.Min(client.Bottom, child.Top));
							break;
					}
				}
			}
			Size size = pane.FlyoutSize;
			int width = Math.Min(size.Width > 0 ? size.Width : 200, client.Width);
			int height = Math.Min(size.Height > 0 ? size.Height : 200, client.Height);
			switch (pane.DockedLocation)
			{
				case DockedLocation.DockedLeft:
					panel.Bounds = new Rectangle(client.Left, client.Top, width, client.Height);
					break;
				case DockedLocation.DockedRight:
					panel.Bounds = new Rectangle(client.Right - width, client.Top, width, client.Height);
					break;
				case DockedLocation.DockedTop:
					panel.Bounds = new Rectangle(client.Left, client.Top, client.Width, height);
					break;
				default:
					panel.Bounds = new Rectangle(client.Left, client.Bottom - height, client.Width, height);
					break;
			}
			if (panel.Parent != host)
			{
				host.Controls.Add(panel);
			}
			panel.Visible = true;
			panel.BringToFront();
			this.FlyoutPane = pane;
			if (activate)
			{
				pane.Control.Focus();
			}
		}

		internal void HideFlyout()
		{
			if (null == this.FlyoutPane)
			{
				return;
			}
			this.FlyoutPane = null;
			if (null != this.flyout)
			{
				this.flyout.Visible = false;
			}
		}

		#endregion

		#region Layout

		public void BeginUpdate()
		{
			this.updateCount++;
		}

		public void EndUpdate()
		{
			this.EndUpdate(true);
		}

		public void EndUpdate(bool invalidate)
		{
			if (this.updateCount > 0)
			{
				this.updateCount--;
			}
			if (0 == this.updateCount && this.dirty)
			{
				this.ArrangeNow();
			}
		}

		public void BeginInit()
		{
			this.initializing = true;
		}

		public void EndInit()
		{
			this.initializing = false;
			this.ArrangeNow();
		}

		/// <summary>The layout must be made again: at once, after the update, or on the host's next message.</summary>
		internal void Invalidate()
		{
			this.dirty = true;
			if (this.initializing || this.updateCount > 0 || null == this.hostControl || this.hostControl.IsDisposed || this.hostControl.Disposing)
			{
				return;
			}
			if (this.hostControl.IsHandleCreated)
			{
				if (!this.arrangePosted)
				{
					this.arrangePosted = true;
					this.hostControl.BeginInvoke(new MethodInvoker(() =>
					{
						this.arrangePosted = false;
						if (this.dirty && 0 == this.updateCount && !this.initializing)
						{
							this.ArrangeNow();
						}
					}));
				}
				return;
			}
			this.ArrangeNow();
		}

		/// <summary>Lays the areas, unpinned tabs and panes out on the host.</summary>
		internal void ArrangeNow()
		{
			this.dirty = false;
			Control host = this.hostControl;
			if (null == host || this.initializing)
			{
				return;
			}
			host.SuspendLayout();
			try
			{
				this.RemoveDesignerControls(host);
				Dictionary<DockStyle, List<DockableControlPane>> unpinned = new Dictionary<DockStyle, List<DockableControlPane>>();
				foreach (DockAreaPane area in this.DockAreas)
				{
					DockStyle side = ToDockStyle(area.DockedLocation);
					List<DockableControlPane> panes = area.Panes.ControlPanes.Where(p => !p.Closed).ToList();
					List<DockableControlPane> pinned = panes.Where(p => p.Pinned).ToList();
					if (DockStyle.None != side)
					{
						List<DockableControlPane> sideList;
						if (!unpinned.TryGetValue(side, out sideList))
						{
							unpinned[side] = sideList = new List<DockableControlPane>();
						}
						sideList.AddRange(panes.Where(p => !p.Pinned));
					}
					this.ArrangeArea(host, area, side, pinned);
				}
				foreach (DockStyle side in new[] { DockStyle.Left, DockStyle.Right, DockStyle.Top, DockStyle.Bottom })
				{
					List<DockableControlPane> panes;
					if (!unpinned.TryGetValue(side, out panes))
					{
						panes = new List<DockableControlPane>();
					}
					UnpinnedTabArea tabArea = host.Controls.OfType<UnpinnedTabArea>().FirstOrDefault(t => t.Owner == this && t.Dock == side);
					if (null == tabArea && 0 != panes.Count)
					{
						tabArea = new UnpinnedTabArea();
						tabArea.Owner = this;
						tabArea.Dock = side;
						InsertInsideOf(host, tabArea);
					}
					tabArea?.SetPanes(panes);
				}
				if (null != this.FlyoutPane && (this.FlyoutPane.Closed || this.FlyoutPane.Pinned))
				{
					this.HideFlyout();
				}
			}
			finally
			{
				host.ResumeLayout(true);
			}
		}

		private void ArrangeArea(Control host, DockAreaPane area, DockStyle side, List<DockableControlPane> pinned)
		{
			WindowDockingArea docking = area.DockingArea;
			if (DockStyle.None == side)
			{
				// A floating area shows in a tool window of its own.
				this.ArrangeFloating(host, area, pinned);
				return;
			}
			if (0 == pinned.Count)
			{
				if (null != docking)
				{
					docking.Visible = false;
				}
				return;
			}
			if (null == docking)
			{
				docking = new WindowDockingArea();
				docking.Owner = this;
				docking.Dock = side;
				area.DockingArea = docking;
				InsertInsideOf(host, docking);
				docking.ApplySize(area.StoredSize);
			}
			else if (docking.Dock != side)
			{
				docking.Dock = side;
				docking.ApplySize(area.StoredSize);
			}
			docking.Build(area, pinned);
			docking.Visible = true;
		}

		private readonly Dictionary<DockAreaPane, Form> floatingForms = new Dictionary<DockAreaPane, Form>();

		private void ArrangeFloating(Control host, DockAreaPane area, List<DockableControlPane> pinned)
		{
			Form window;
			this.floatingForms.TryGetValue(area, out window);
			if (0 == pinned.Count)
			{
				window?.Hide();
				return;
			}
			if (null == window)
			{
				window = new Form();
				window.FormBorderStyle = FormBorderStyle.SizableToolWindow;
				window.ShowInTaskbar = false;
				window.StartPosition = FormStartPosition.Manual;
				window.Location = area.FloatingLocation;
				window.ClientSize = area.StoredSize;
				window.FormClosing += (sender, e) =>
				{
					if (CloseReason.UserClosing == e.CloseReason)
					{
						e.Cancel = true;
						foreach (DockableControlPane pane in area.Panes.ControlPanes)
						{
							pane.Close();
						}
						this.ArrangeNow();
					}
				};
				this.floatingForms[area] = window;
			}
			WindowDockingArea docking = area.DockingArea;
			if (null == docking)
			{
				docking = new WindowDockingArea();
				docking.Owner = this;
				area.DockingArea = docking;
				window.Controls.Add(docking);
			}
			docking.Dock = DockStyle.Fill;
			docking.Build(area, pinned);
			docking.Visible = true;
			window.Text = pinned[0].Text;
			if (!window.Visible)
			{
				window.Show(host.FindForm());
			}
		}

		/// <summary>Puts a docked control inside the controls already docked on the host, just outside its filling one.</summary>
		private static void InsertInsideOf(Control host, Control docked)
		{
			host.Controls.Add(docked);
			int fillIndex = -1;
			for (int i = 0; i < host.Controls.Count; i++)
			{
				Control child = host.Controls[i];
				if (child != docked && DockStyle.Fill == child.Dock)
				{
					fillIndex = i;
					break;
				}
			}
			if (fillIndex >= 0)
			{
				host.Controls.SetChildIndex(docked, fillIndex + 1);
			}
		}

		/// <summary>The designer's docking areas and auto-hide panel give way to the manager's own layout.</summary>
		private void RemoveDesignerControls(Control host)
		{
			if (this.designerControlsRemoved)
			{
				return;
			}
			this.designerControlsRemoved = true;
			foreach (Control child in host.Controls.Cast<Control>().ToArray())
			{
				bool designers = (child is WindowDockingArea w && w.Owner == this) || (child is AutoHideControl a && a.Owner == this);
				if (designers)
				{
					foreach (DockableControlPane pane in this.AllControlPanes())
					{
						if (null != pane.Control && child.Contains(pane.Control))
						{
							WindowDockingArea.Detach(pane.Control);
						}
					}
					host.Controls.Remove(child);
					child.Dispose();
				}
			}
		}

		private static DockStyle ToDockStyle(DockedLocation location)
		{
			switch (location)
			{
				case DockedLocation.DockedLeft:
					return DockStyle.Left;
				case DockedLocation.DockedRight:
					return DockStyle.Right;
				case DockedLocation.DockedTop:
					return DockStyle.Top;
				case DockedLocation.DockedBottom:
					return DockStyle.Bottom;
				default:
					return DockStyle.None;
			}
		}

		#endregion

		#region Layout persistence

		/// <summary>Writes each area's side and size and each pane's area, state (closed, pinned, selected) and flyout size.</summary>
		public void SaveAsBinary(Stream stream)
		{
			using (BinaryWriter writer = new BinaryWriter(stream, Encoding.UTF8, true))
			{
				writer.Write(LayoutSignature);
				writer.Write(LayoutVersion);
				DockAreaPane[] areas = this.DockAreas.ToArray();
				writer.Write(areas.Length);
				foreach (DockAreaPane area in areas)
				{
					Size size = area.Size;
					writer.Write(area.Id.ToString());
					writer.Write((int)area.DockedLocation);
					writer.Write(size.Width);
					writer.Write(size.Height);
					DockableControlPane[] panes = area.Panes.ControlPanes.ToArray();
					writer.Write(panes.Length);
					foreach (DockableControlPane pane in panes)
					{
						writer.Write(pane.Id.ToString());
						writer.Write(pane.Closed);
						writer.Write(pane.Pinned);
						writer.Write(pane.IsSelectedTab);
						writer.Write(pane.FlyoutSize.Width);
						writer.Write(pane.FlyoutSize.Height);
					}
				}
			}
		}

		public void SaveAsBinary(string fileName)
		{
			using (FileStream stream = new FileStream(fileName, FileMode.Create, FileAccess.Write))
			{
				this.SaveAsBinary(stream);
			}
		}

		/// <summary>Reads a layout written by SaveAsBinary and applies it to the areas and panes of the same ids.</summary>
		public void LoadFromBinary(Stream stream)
		{
			using (BinaryReader reader = new BinaryReader(stream, Encoding.UTF8, true))
			{
				if (LayoutSignature != reader.ReadString() || LayoutVersion != reader.ReadInt32())
				{
					throw new InvalidDataException("The stream does not hold a dock layout.");
				}
				this.BeginUpdate();
				try
				{
					int areaCount = reader.ReadInt32();
					for (int i = 0; i < areaCount; i++)
					{
						Guid areaId = new Guid(reader.ReadString());
						DockedLocation location = (DockedLocation)reader.ReadInt32();
						Size size = new Size(reader.ReadInt32(), reader.ReadInt32());
						DockAreaPane area = this.DockAreas.FirstOrDefault(a => a.Id == areaId);
						if (null != area)
						{
							area.DockedLocation = location;
							area.Size = size;
						}
						int paneCount = reader.ReadInt32();
						for (int j = 0; j < paneCount; j++)
						{
							Guid paneId = new Guid(reader.ReadString());
							bool closed = reader.ReadBoolean();
							bool pinned = reader.ReadBoolean();
							bool selected = reader.ReadBoolean();
							Size flyoutSize = new Size(reader.ReadInt32(), reader.ReadInt32());
							DockableControlPane pane = this.AllControlPanes().FirstOrDefault(p => p.Id == paneId);
							if (null == pane)
							{
								continue;
							}
							if (null != area && pane.DockAreaPane != area)
							{
								area.Panes.Add(pane);
							}
							pane.Pinned = pinned;
							pane.Closed = closed;
							pane.FlyoutSize = flyoutSize;
							if (selected)
							{
								pane.IsSelectedTab = true;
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
				foreach (Form window in this.floatingForms.Values)
				{
					window.Dispose();
				}
				this.floatingForms.Clear();
			}
			base.Dispose(disposing);
		}
	}
}
