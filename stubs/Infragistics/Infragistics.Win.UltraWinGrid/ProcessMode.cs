// Stands in for Infragistics.Win.UltraWinGrid.ProcessMode: how many rows the grid processes at once when sorting or filtering.
namespace Infragistics.Win.UltraWinGrid
{
	public enum ProcessMode
	{
		Lazy,
		Synchronous,
		AllRows,
		SynchronousExpanded
	}
}
