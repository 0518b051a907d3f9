// Stands in for Infragistics.Win.UltraWinDock.WindowDockingArea (Infragistics NetAdvantage): the panel docked along a
// side of the host that shows a dock area's pinned panes: a caption with pin and close buttons, the selected pane's
// control (tabs below when there are several), and an inner edge that resizes the area when dragged.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinDock
{
	public class WindowDockingArea : Panel
	{
		private const int EdgeWidth = 4;
		private DockAreaPane area;
		private Point dragStart;
		private Size dragStartSize;
		private bool dragging;

		public UltraDockManager Owner { get; set; }

		private bool Horizontal
		{
			get { return DockStyle.Left == this.Dock || DockStyle.Right == this.Dock; }
		}

		/// <summary>Shows <paramref name="panes"/> of <paramref name="dockArea"/>, the selected one in front.</summary>
		internal void Build(DockAreaPane dockArea, IList<DockableControlPane> panes)
		{
			this.area = dockArea;
			this.SuspendLayout();
			foreach (Control child in new List<Control>(this.Controls.Count > 0 ? ToArray(this.Controls) : new Control[0]))
			{
				this.Controls.Remove(child);
				if (!IsPaneControl(panes, child))
				{
					DetachPaneControls(child);
					child.Dispose();
				}
			}
			switch (this.Dock)
			{
				case DockStyle.Left:
					this.Padding = new Padding(0, 0, EdgeWidth, 0);
					break;
				case DockStyle.Right:
					this.Padding = new Padding(EdgeWidth, 0, 0, 0);
					break;
				case DockStyle.Top:
					this.Padding = new Padding(0, 0, 0, EdgeWidth);
					break;
				default:
					this.Padding = new Padding(0, EdgeWidth, 0, 0);
					break;
			}

			DockableControlPane selected = dockArea.SelectedPane;
			if (null == selected || !panes.Contains(selected))
			{
				selected = panes[0];
			}
			Control content;
			if (1 == panes.Count)
			{
				content = panes[0].Control ?? new Panel();
				Detach(content);
			}
			else
			{
				TabControl tabs = new TabControl();
				tabs.Alignment = TabAlignment.Bottom;
				foreach (DockableControlPane pane in panes)
				{
					TabPage page = new TabPage(pane.Text);
					page.Tag = pane;
					if (null != pane.Control)
					{
						Detach(pane.Control);
						pane.Control.Dock = DockStyle.Fill;
						pane.Control.Visible = true;
						page.Controls.Add(pane.Control);
					}
					tabs.TabPages.Add(page);
				}
				tabs.SelectedIndex = panes.IndexOf(selected);
				tabs.SelectedIndexChanged += (sender, e) =>
				{
					DockableControlPane pane = tabs.SelectedTab?.Tag as DockableControlPane;
					if (null != pane)
					{
						dockArea.SelectedPane = pane;
						this.UpdateCaption(pane);
					}
				};
				content = tabs;
			}
			content.Dock = DockStyle.Fill;
			content.Visible = true;
			this.Controls.Add(content);
			this.Controls.Add(this.CreateCaption(selected));
			this.ResumeLayout(true);
		}

		private static Control[] ToArray(ControlCollection controls)
		{
			Control[] array = new Control[controls.Count];
			controls.CopyTo(array, 0);
			return array;
		}

		private static bool IsPaneControl(IList<DockableControlPane> panes, Control control)
		{
			foreach (DockableControlPane pane in panes)
			{
				if (pane.Control == control)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>Takes the panes' controls out of a container about to be thrown away.</summary>
		private void DetachPaneControls(Control container)
		{
			if (null == this.Owner)
			{
				return;
			}
			foreach (DockableControlPane pane in this.Owner.AllControlPanes())
			{
				if (null != pane.Control && container.Contains(pane.Control))
				{
					Detach(pane.Control);
				}
			}
		}

		internal static void Detach(Control control)
		{
			control.Parent?.Controls.Remove(control);
		}

		private Label captionLabel;

		private Control CreateCaption(DockableControlPane selected)
		{
			Panel caption = new Panel();
			caption.Dock = DockStyle.Top;
			caption.Height = 20;
			caption.BackColor = SystemColors.ActiveCaption;
			this.captionLabel = new Label();
			this.captionLabel.Dock = DockStyle.Fill;
			this.captionLabel.TextAlign = ContentAlignment.MiddleLeft;
			this.captionLabel.ForeColor = SystemColors.ActiveCaptionText;
			this.captionLabel.Click += (sender, e) => this.area?.SelectedPane?.Activate();
			Button pin = CaptionButton("-", "Auto Hide");
			pin.Click += (sender, e) => this.Owner?.OnPinButton(this.area);
			Button close = CaptionButton("x", "Close");
			close.Click += (sender, e) => this.Owner?.OnCloseButton(this.area);
			caption.Controls.Add(this.captionLabel);
			caption.Controls.Add(pin);
			caption.Controls.Add(close);
			this.UpdateCaption(selected);
			return caption;
		}

		internal static Button CaptionButton(string text, string toolTip)
		{
			Button button = new Button();
			button.Text = text;
			button.Dock = DockStyle.Right;
			button.Width = 20;
			button.BackColor = SystemColors.Control;
			button.Padding = Padding.Empty;
			button.Margin = Padding.Empty;
			button.Font = new Font(FontFamily.GenericSansSerif, 7f);
			button.TextAlign = ContentAlignment.MiddleCenter;
			button.TabStop = false;
			button.AccessibleName = toolTip;
			return button;
		}

		private void UpdateCaption(DockableControlPane pane)
		{
			if (null != this.captionLabel)
			{
				this.captionLabel.Text = null == pane ? string.Empty : pane.Text;
			}
		}

		/// <summary>Sets the area's width (left, right) or height (top, bottom).</summary>
		internal void ApplySize(Size size)
		{
			if (this.Horizontal)
			{
				if (size.Width > 0)
				{
					this.Width = size.Width;
				}
			}
			else if (size.Height > 0)
			{
				this.Height = size.Height;
			}
		}

		private bool OnEdge(Point point)
		{
			switch (this.Dock)
			{
				case DockStyle.Left:
					return point.X >= this.Width - EdgeWidth;
				case DockStyle.Right:
					return point.X < EdgeWidth;
				case DockStyle.Top:
					return point.Y >= this.Height - EdgeWidth;
				default:
					return point.Y < EdgeWidth;
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (MouseButtons.Left == e.Button && this.OnEdge(e.Location))
			{
				this.dragging = true;
				this.dragStart = Control.MousePosition;
				this.dragStartSize = this.Size;
				this.Capture = true;
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (this.dragging)
			{
				Point now = Control.MousePosition;
				int dx = now.X - this.dragStart.X;
				int dy = now.Y - this.dragStart.Y;
				switch (this.Dock)
				{
					case DockStyle.Left:
						this.Width = Math.Max(EdgeWidth * 4, this.dragStartSize.Width + dx);
						break;
					case DockStyle.Right:
						this.Width = Math.Max(EdgeWidth * 4, this.dragStartSize.Width - dx);
						break;
					case DockStyle.Top:
						this.Height = Math.Max(EdgeWidth * 4, this.dragStartSize.Height + dy);
						break;
					default:
						this.Height = Math.Max(EdgeWidth * 4, this.dragStartSize.Height - dy);
						break;
				}
			}
			else
			{
				this.Cursor = this.OnEdge(e.Location) ? (this.Horizontal ? Cursors.VSplit : Cursors.HSplit) : Cursors.Default;
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			if (this.dragging)
			{
				this.dragging = false;
				this.Capture = false;
				if (null != this.area)
				{
					this.area.StoredSize = this.Size;
					this.Owner?.RaiseAfterSplitterDrag(this.area);
				}
			}
		}
	}
}
