// Stands in for Infragistics.Win.UltraWinDock.DockablePanesCollection (Infragistics NetAdvantage): the panes of a dock
// area, in tab order.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Infragistics.Win.UltraWinDock
{
	public class DockablePanesCollection : IEnumerable
	{
		private readonly DockAreaPane owner;
		private readonly List<DockablePaneBase> panes = new List<DockablePaneBase>();

		internal DockablePanesCollection(DockAreaPane owner)
		{
			this.owner = owner;
		}

		public int Count
		{
			get { return this.panes.Count; }
		}

		public DockablePaneBase this[int index]
		{
			get { return this.panes[index]; }
		}

		public int Add(DockablePaneBase pane)
		{
			this.Insert(this.panes.Count, pane);
			return this.panes.Count - 1;
		}

		public void AddRange(DockablePaneBase[] panes)
		{
			foreach (DockablePaneBase pane in panes)
			{
				this.Add(pane);
			}
		}

		public void Insert(int index, DockablePaneBase pane)
		{
			DockableControlPane controlPane = pane as DockableControlPane;
			if (null != controlPane)
			{
				controlPane.DockAreaPane?.Panes.panes.Remove(pane);
				controlPane.DockAreaPane = this.owner;
			}
			pane.Manager = this.owner.Manager;
			this.panes.Insert(System.Math.Min(index, this.panes.Count), pane);
			this.owner.Manager?.Invalidate();
		}

		public void Remove(DockablePaneBase pane)
		{
			if (this.panes.Remove(pane))
			{
				DockableControlPane controlPane = pane as DockableControlPane;
				if (null != controlPane && controlPane.DockAreaPane == this.owner)
				{
					controlPane.DockAreaPane = null;
				}
				this.owner.Manager?.Invalidate();
			}
		}

		public bool Contains(DockablePaneBase pane)
		{
			return this.panes.Contains(pane);
		}

		public int IndexOf(DockablePaneBase pane)
		{
			return this.panes.IndexOf(pane);
		}

		internal IEnumerable<DockableControlPane> ControlPanes
		{
			get { return this.panes.OfType<DockableControlPane>(); }
		}

		public IEnumerator GetEnumerator()
		{
			return this.panes.ToArray().GetEnumerator();
		}
	}
}
