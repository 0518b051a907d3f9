// Stands in for Infragistics.Win.UltraWinDock.DockAreasCollection (Infragistics NetAdvantage): the dock areas of a dock
// manager.
using System.Collections;
using System.Collections.Generic;

namespace Infragistics.Win.UltraWinDock
{
	public class DockAreasCollection : IEnumerable<DockAreaPane>
	{
		private readonly UltraDockManager manager;
		private readonly List<DockAreaPane> areas = new List<DockAreaPane>();

		internal DockAreasCollection(UltraDockManager manager)
		{
			this.manager = manager;
		}

		public int Count
		{
			get { return this.areas.Count; }
		}

		public DockAreaPane this[int index]
		{
			get { return this.areas[index]; }
		}

		public int Add(DockAreaPane area)
		{
			area.Manager = this.manager;
			foreach (DockablePaneBase pane in area.Panes)
			{
				pane.Manager = this.manager;
			}
			this.areas.Add(area);
			this.manager.Invalidate();
			return this.areas.Count - 1;
		}

		public void AddRange(DockAreaPane[] areas)
		{
			foreach (DockAreaPane area in areas)
			{
				this.Add(area);
			}
		}

		public void Remove(DockAreaPane area)
		{
			if (this.areas.Remove(area))
			{
				this.manager.Invalidate();
			}
		}

		public IEnumerator<DockAreaPane> GetEnumerator()
		{
			return ((IEnumerable<DockAreaPane>)this.areas.ToArray()).GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}
	}
}
