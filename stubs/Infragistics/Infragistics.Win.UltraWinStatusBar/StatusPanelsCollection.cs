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

		public void AddRange(UltraStatusPanel[] panels)
		{
			foreach (UltraStatusPanel panel in panels)
			{
				InternalInsert(Count, panel);
				statusBar.OnPanelAdded(panel);
			}
		}
	}
}
