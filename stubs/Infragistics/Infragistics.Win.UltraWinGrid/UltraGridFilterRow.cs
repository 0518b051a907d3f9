// Stands in for Infragistics.Win.UltraWinGrid.UltraGridFilterRow: the row at the top of the band
// (FilterUIType.FilterRow) whose cells take the text that each column's rows are filtered by.
namespace Infragistics.Win.UltraWinGrid
{
	public class UltraGridFilterRow : UltraGridSpecialRowBase
	{
		internal UltraGridFilterRow(UltraGridBand band, RowsCollection parentCollection)
			: base(band, parentCollection)
		{
		}
	}
}
