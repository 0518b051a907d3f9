// Stands in for Infragistics.Win.UltraWinStatusBar.StatusPanelsCollection: the panels of an
// UltraStatusBar, found by index or Key.
using Infragistics.Shared;

namespace Infragistics.Win.UltraWinStatusBar
{
	public partial class StatusPanelsCollection : KeyedSubObjectsCollectionBase
	{
		readonly UltraStatusBar statusBar;

		internal StatusPanelsCollection(UltraStatusBar statusBar)
		{
			this.statusBar = statusBar;
		}

		public UltraStatusPanel this[int index] => (UltraStatusPanel)GetItem(index);

		public UltraStatusPanel this[string key] => (UltraStatusPanel)GetItem(key);

		public UltraStatusPanel Add(string key)
		{
			UltraStatusPanel panel = new UltraStatusPanel(key);
			Add(panel);
			return panel;
		}

		public int Add(UltraStatusPanel panel)
		{
			InternalInsert(Count, panel);
			statusBar.OnPanelAdded(panel);
			return Count - 1;
		}

		public void AddRange(UltraStatusPanel[] panels)
		{
			foreach (UltraStatusPanel panel in panels)
				Add(panel);
		}

		public void Remove(UltraStatusPanel panel)
		{
			InternalRemove(panel);
			statusBar.OnPanelRemoved(panel);
		}

		public void Clear()
		{
			for (int i = Count - 1; i >= 0; i--)
				Remove(this[i]);
		}
	}
}
