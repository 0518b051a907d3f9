// Stands in for Infragistics.Win.UltraWinTabbedMdi.MdiTabGroupsCollection (Infragistics NetAdvantage): the tab groups of
// a tabbed MDI manager, in order.
using System.Collections;
using System.Collections.Generic;

namespace Infragistics.Win.UltraWinTabbedMdi
{
	public class MdiTabGroupsCollection : IEnumerable<MdiTabGroup>
	{
		private readonly List<MdiTabGroup> groups = new List<MdiTabGroup>();

		internal MdiTabGroupsCollection()
		{
		}

		public int Count
		{
			get { return this.groups.Count; }
		}

		public MdiTabGroup this[int index]
		{
			get { return this.groups[index]; }
		}

		public int IndexOf(MdiTabGroup group)
		{
			return this.groups.IndexOf(group);
		}

		internal void Insert(int index, MdiTabGroup group)
		{
			this.groups.Insert(index, group);
		}

		internal void Remove(MdiTabGroup group)
		{
			this.groups.Remove(group);
		}

		public IEnumerator<MdiTabGroup> GetEnumerator()
		{
			return ((IEnumerable<MdiTabGroup>)this.groups.ToArray()).GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}
	}
}
