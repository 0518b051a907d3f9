// Stands in for Infragistics.Win.UltraWinGrid.UltraGridSpecialRowBase: the base of the rows that show
// no item of the bound list (here the filter row).
namespace Infragistics.Win.UltraWinGrid
{
	public abstract class UltraGridSpecialRowBase : UltraGridRow
	{
		internal UltraGridSpecialRowBase(UltraGridBand band, RowsCollection parentCollection)
			: base(band, parentCollection, null, -1)
		{
		}

		public override bool IsDataRow => false;

		public override bool IsFilteredOut => false;

		public override CellsCollection Cells => CellsCollection.Empty(this);

		public override ChildBandsCollection ChildBands => null;
	}
}
