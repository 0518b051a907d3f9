// Stands in for Infragistics.Win.UltraWinGrid.SpecialRowSeparator: which special rows (such as the filter row) get a separator line.
namespace Infragistics.Win.UltraWinGrid
{
	public enum SpecialRowSeparator
	{
		Default,
		None,
		FilterRow,
		TemplateAddRow,
		FixedRows,
		All
	}
}
