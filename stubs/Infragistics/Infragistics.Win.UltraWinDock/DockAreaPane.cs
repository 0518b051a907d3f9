// Stands in for Infragistics.Win.UltraWinDock.DockAreaPane (Infragistics NetAdvantage): an area docked along one side
// of the host control (a WindowDockingArea with a splitter edge) holding control panes as tabs.
using System;
using System.Drawing;

namespace Infragistics.Win.UltraWinDock
{
	public class DockAreaPane : DockablePaneBase
	{
		private DockedLocation dockedLocation;
		private Size size = new Size(200, 200);

		public DockAreaPane(DockedLocation dockedLocation) : this(dockedLocation, Guid.NewGuid())
		{
		}

		public DockAreaPane(DockedLocation dockedLocation, Guid id) : base(id)
		{
			this.dockedLocation = dockedLocation;
			this.Panes = new DockablePanesCollection(this);
		}

		public DockablePanesCollection Panes { get; }

		public DockedLocation DockedLocation
		{
			get { return this.dockedLocation; }
			set { this.dockedLocation = value; this.Manager?.Invalidate(); }
		}

		public ChildPaneStyle ChildPaneStyle { get; set; } = ChildPaneStyle.Default;

		/// <summary>The id of the area this one is docked before (outside of) along the host's edges.</summary>
		public Guid DockedBefore { get; set; }

		public Point FloatingLocation { get; set; }

		/// <summary>The area's size: its width when docked left or right, its height when docked top or bottom.</summary>
		public override Size Size
		{
			get
			{
				WindowDockingArea area = this.DockingArea;
				return null != area && area.Visible ? area.Size : this.size;
			}
			set
			{
				this.size = value;
				this.DockingArea?.ApplySize(value);
			}
		}

		/// <summary>The pane shown as the area's tab; the first shown pane when none was chosen.</summary>
		internal DockableControlPane SelectedPane
		{
			get
			{
				if (null != this.selectedPane && this.Panes.Contains(this.selectedPane) && !this.selectedPane.Closed)
				{
					return this.selectedPane;
				}
				foreach (DockableControlPane pane in this.Panes.ControlPanes)
				{
					if (!pane.Closed && pane.Pinned)
					{
						return pane;
					}
				}
				return null;
			}
			set { this.selectedPane = value; }
		}
		private DockableControlPane selectedPane;

		/// <summary>The control showing the area while it is docked and has pinned panes.</summary>
		internal WindowDockingArea DockingArea { get; set; }

		internal Size StoredSize
		{
			get { return this.size; }
			set { this.size = value; }
		}
	}
}
