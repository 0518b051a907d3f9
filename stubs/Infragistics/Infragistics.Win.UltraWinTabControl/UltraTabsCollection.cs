// Stands in for Infragistics.Win.UltraWinTabControl.UltraTabsCollection: the tabs of an
// UltraTabControl, in order, found by index or Key.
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

		public UltraTab this[int index] => (UltraTab)GetItem(index);

		public UltraTab this[string key] => (UltraTab)GetItem(key);

		public UltraTab Add(string key, string text)
		{
			UltraTab tab = new UltraTab(key, text);
			Add(tab);
			return tab;
		}

		public int Add(UltraTab tab)
		{
			InternalInsert(Count, tab);
			control.OnTabAdded(tab);
			return Count - 1;
		}

		public void AddRange(UltraTab[] tabs)
		{
			foreach (UltraTab tab in tabs)
				Add(tab);
		}

		public void Remove(UltraTab tab)
		{
			InternalRemove(tab);
			control.OnTabRemoved(tab);
		}
	}
}
