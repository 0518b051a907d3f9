// Stands in for Infragistics.Win.UltraWinGrid.UltraGridGroupByRow: in Outlook group-by view, the row
// heading the rows that share one value of a group-by column; its child band holds those rows.
namespace Infragistics.Win.UltraWinGrid
{
	public class UltraGridGroupByRow : UltraGridRow
	{
		ChildBandsCollection childBands;

		internal UltraGridGroupByRow(UltraGridBand band, RowsCollection parentCollection, UltraGridColumn column, object value)
			: base(band, parentCollection, null, -1)
		{
			Column = column;
			Value = value;
		}

		public UltraGridColumn Column { get; }

		/// <summary>The value of Column that the rows of the group share.</summary>
		public object Value { get; }

		/// <summary>The rows of the group (data rows, or the group-by rows of the next group-by column).</summary>
		public RowsCollection Rows { get; internal set; }

		/// <summary>True when the rows of the group are shown under it.</summary>
		public bool Expanded { get; set; } = true;

		public string Description
		{
			get
			{
				int count = Rows.FilteredInNonGroupByRowCount;
				return string.Format("{0}: {1} ({2} {3})", Column.Header.Caption, Column.GetText(Value),
					count, count == 1 ? "item" : "items");
			}
		}

		public override bool IsDataRow => false;

		/// <summary>True when the filters hide every row of the group.</summary>
		public override bool IsFilteredOut => Rows.FilteredInNonGroupByRowCount == 0;

		public override CellsCollection Cells => CellsCollection.Empty(this);

		/// <summary>One child band holding the rows of the group.</summary>
		public override ChildBandsCollection ChildBands
		{
			get
			{
				if (childBands == null)
				{
					childBands = new ChildBandsCollection();
					childBands.Add(new UltraGridChildBand(Band, this, Rows));
				}
				return childBands;
			}
		}
	}
}
