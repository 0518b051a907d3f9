// Stands in for Infragistics.Win.UltraWinTabControl.UltraTabsCollection: the tabs of an
// UltraTabControl, in order.
using Infragistics.Shared;

namespace Infragistics.Win.UltraWinTabControl
{
	public partial class UltraTabsCollection : KeyedSubObjectsCollectionBase
	{
		readonly UltraTabControl control;

		internal UltraTabsCollection(UltraTabControl control)
		{
			this.control = control;
		}

		internal UltraTab this[int index] => (UltraTab)GetItem(index);

		public void AddRange(UltraTab[] tabs)
		{
			foreach (UltraTab tab in tabs)
			{
				InternalInsert(Count, tab);
				control.OnTabAdded(tab);
			}
		}
	}
}
