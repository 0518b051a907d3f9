// Stands in for Infragistics.Win.UltraWinGrid.UltraGridChildBand: the rows of one child band under a
// row (the child rows of a relation, or the rows of a group-by row).
namespace Infragistics.Win.UltraWinGrid
{
	public class UltraGridChildBand
	{
		internal UltraGridChildBand(UltraGridBand band, UltraGridRow parentRow, RowsCollection rows)
		{
			Band = band;
			ParentRow = parentRow;
			Rows = rows;
		}

		public UltraGridBand Band { get; }

		public UltraGridRow ParentRow { get; }

		public RowsCollection Rows { get; }
	}
}
