// Stands in for Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea (Infragistics NetAdvantage): the strip along
// one side of the DockWithinContainer that holds the toolbars docked there, one ToolStrip per toolbar, laid out in rows
// (top and bottom) or columns (left and right) by DockedRow and DockedColumn.
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinToolbars
{
	public class UltraToolbarsDockArea : Panel
	{
		private DockedPosition dockedPosition = DockedPosition.Top;
		private UltraToolbarsManager toolbarsManager;
		private readonly List<ToolStrip> strips = new List<ToolStrip>();

		public UltraToolbarsDockArea()
		{
			this.Dock = DockStyle.Top;
			this.Size = Size.Empty;
		}

		public DockedPosition DockedPosition
		{
			get { return this.dockedPosition; }
			set
			{
				this.dockedPosition = value;
				switch (value)
				{
					case DockedPosition.Bottom:
						this.Dock = DockStyle.Bottom;
						break;
					case DockedPosition.Left:
						this.Dock = DockStyle.Left;
						break;
					case DockedPosition.Right:
						this.Dock = DockStyle.Right;
						break;
					default:
						this.Dock = DockStyle.Top;
						break;
				}
				this.toolbarsManager?.InvalidateToolbars();
			}
		}

		public UltraToolbarsManager ToolbarsManager
		{
			get { return this.toolbarsManager; }
			set
			{
				if (this.toolbarsManager == value)
				{
					return;
				}
				this.toolbarsManager?.UnregisterDockArea(this);
				this.toolbarsManager = value;
				value?.RegisterDockArea(this);
			}
		}

		private bool IsVertical
		{
			get { return DockedPosition.Left == this.dockedPosition || DockedPosition.Right == this.dockedPosition; }
		}

		/// <summary>Builds one ToolStrip per visible toolbar and sizes the area to hold them.</summary>
		internal void Arrange(IList<UltraToolbar> toolbars)
		{
			this.SuspendLayout();
			// A toolbar's strip is kept and its items rebuilt: Mono sends the keyboard input to a strip left in menu
			// mode (Escape on its menu), and a disposed one there ends the message loop.
			List<ToolStrip> previous = new List<ToolStrip>(this.strips);
			this.strips.Clear();
			foreach (Control line in this.Controls.Cast<Control>().ToArray())
			{
				line.Controls.Clear();
				this.Controls.Remove(line);
				line.Dispose();
			}

			int extent = 0;
			bool vertical = this.IsVertical;
			var lines = toolbars.Where(t => t.Visible).GroupBy(t => t.DockedRow).OrderBy(g => g.Key).ToList();
			// Docked controls are laid out from the last in the collection, so lines and strips are added in reverse.
			List<Panel> linePanels = new List<Panel>();
			foreach (var line in lines)
			{
				Panel linePanel = new Panel();
				linePanel.Dock = vertical ? DockStyle.Left : DockStyle.Top;
				int lineExtent = 0;
				List<ToolStrip> lineStrips = new List<ToolStrip>();
				foreach (UltraToolbar toolbar in line.OrderBy(t => t.DockedColumn))
				{
					ToolStrip strip = this.CreateStrip(toolbar, vertical, previous);
					lineStrips.Add(strip);
					this.strips.Add(strip);
					Size preferred = strip.GetPreferredSize(Size.Empty);
					lineExtent = System.Math.Max(lineExtent, vertical ? preferred.Width : preferred.Height);
					// Mono's ToolStrip leaves its items out of its preferred size, so a hosted control taller than the
					// strip (ControlContainerTool) would be cut off: the line is as high as its highest item.
					foreach (ToolStripItem item in strip.Items)
					{
						Size itemSize = item.GetPreferredSize(Size.Empty) + item.Margin.Size + strip.Padding.Size;
						lineExtent = System.Math.Max(lineExtent, vertical ? itemSize.Width : itemSize.Height);
					}
				}
				// A strip filling the rest of its line is laid out last, so it goes first.
				foreach (ToolStrip strip in lineStrips.Where(s => DockStyle.Fill == s.Dock))
				{
					linePanel.Controls.Add(strip);
				}
				for (int i = lineStrips.Count - 1; i >= 0; i--)
				{
					if (DockStyle.Fill != lineStrips[i].Dock)
					{
						linePanel.Controls.Add(lineStrips[i]);
					}
				}
				if (vertical)
				{
					linePanel.Width = lineExtent;
				}
				else
				{
					linePanel.Height = lineExtent;
				}
				extent += lineExtent;
				linePanels.Add(linePanel);
			}
			for (int i = linePanels.Count - 1; i >= 0; i--)
			{
				this.Controls.Add(linePanels[i]);
			}
			foreach (ToolStrip strip in previous)
			{
				UltraToolbarsManager.ReleaseItems(strip.Items);
				strip.Dispose();
			}
			if (vertical)
			{
				this.Width = extent;
			}
			else
			{
				this.Height = extent;
			}
			this.ResumeLayout(true);
		}

		private ToolStrip CreateStrip(UltraToolbar toolbar, bool vertical, List<ToolStrip> previous)
		{
			ToolStrip strip = previous.Find(s => s.Tag == toolbar && s is MenuStrip == toolbar.IsMainMenuBar);
			previous.Remove(strip);
			if (null == strip)
			{
				strip = toolbar.IsMainMenuBar ? new MenuStrip() : new ToolStrip();
				strip.SizeChanged += (sender, e) => SpringItems(strip);
			}
			strip.Name = toolbar.Key;
			strip.Text = toolbar.Text;
			strip.Tag = toolbar;
			strip.Stretch = true;
			ToolbarStyle style = null == this.toolbarsManager ? ToolbarStyle.Default : this.toolbarsManager.Style;
			// The older styles draw flat like the system; the Office and Visual Studio ones with gradients.
			strip.RenderMode = ToolbarStyle.Office2000 == style || ToolbarStyle.WindowsXP == style ? ToolStripRenderMode.System : ToolStripRenderMode.Professional;
			GrabHandleStyle grip = toolbar.Settings.GrabHandleStyleResolved;
			bool locked = null != this.toolbarsManager && this.toolbarsManager.LockToolbars;
			strip.GripStyle = locked || GrabHandleStyle.None == grip || GrabHandleStyle.Hidden == grip ? ToolStripGripStyle.Hidden : ToolStripGripStyle.Visible;
			int paddingLeft = toolbar.Settings.PaddingLeftResolved;
			if (paddingLeft > 0)
			{
				strip.Padding = new Padding(paddingLeft, strip.Padding.Top, strip.Padding.Right, strip.Padding.Bottom);
			}
			if (vertical)
			{
				strip.LayoutStyle = ToolStripLayoutStyle.VerticalStackWithOverflow;
				strip.Dock = DockStyle.Top;
			}
			else
			{
				strip.Dock = toolbar.Settings.FillEntireRowResolved || toolbar.IsMainMenuBar ? DockStyle.Fill : DockStyle.Left;
				// Docking left turns a strip vertical; a toolbar in a row stays horizontal.
				strip.LayoutStyle = ToolStripLayoutStyle.HorizontalStackWithOverflow;
			}
			this.toolbarsManager.FillItems(strip.Items, toolbar.Tools, toolbar.IsMainMenuBar);
			return strip;
		}

		/// <summary>Tools with SharedProps.Spring share the width their toolbar leaves free.</summary>
		private static void SpringItems(ToolStrip strip)
		{
			List<ToolStripItem> springs = new List<ToolStripItem>();
			int used = strip.Padding.Horizontal + (ToolStripGripStyle.Visible == strip.GripStyle ? strip.GripRectangle.Width + strip.GripMargin.Horizontal : 0);
			foreach (ToolStripItem item in strip.Items)
			{
				ToolBase tool = item.Tag as ToolBase;
				if (item is ToolStripControlHost && null != tool && tool.SharedProps.Spring)
				{
					springs.Add(item);
					used += item.Margin.Horizontal;
				}
				else if (item.Available)
				{
					used += item.Width + item.Margin.Horizontal;
				}
			}
			if (0 == springs.Count)
			{
				return;
			}
			int width = System.Math.Max(40, (strip.ClientSize.Width - used - 4) / springs.Count);
			foreach (ToolStripItem item in springs)
			{
				if (item.Width != width)
				{
					item.Width = width;
				}
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				this.ToolbarsManager = null;
			}
			base.Dispose(disposing);
		}
	}
}
