// Stands in for Infragistics.Win.UltraWinGrid.UltraGridRow: a row of the grid showing one item of the
// bound list, with its cells, its child bands (for a DataSet's relations), its selection and whether a
// column filter hides it.
using System.Collections;
using System.ComponentModel;

namespace Infragistics.Win.UltraWinGrid
{
	public class UltraGridRow
	{
		bool filteredOut;
		CellsCollection cells;
		ChildBandsCollection childBands;
		bool childBandsLoaded;

		internal UltraGridRow(UltraGridBand band, RowsCollection parentCollection, object listObject, int listIndex)
		{
			Band = band;
			ParentCollection = parentCollection;
			ListObject = listObject;
			ListIndex = listIndex;
		}

		public UltraGridBand Band { get; }

		/// <summary>The item of the bound list this row shows (a DataRowView for a DataTable or DataView).</summary>
		public object ListObject { get; }

		/// <summary>The index of the item in the bound list.</summary>
		public int ListIndex { get; }

		/// <summary>The collection the row is shown in (after sorting and grouping).</summary>
		public RowsCollection ParentCollection { get; internal set; }

		/// <summary>The index of the row in its ParentCollection.</summary>
		public int Index => ParentCollection?.IndexOf(this) ?? -1;

		public UltraGridRow ParentRow => ParentCollection?.ParentRow;

		public virtual bool IsDataRow => true;

		/// <summary>True when a column filter of the band leaves the row out.</summary>
		public virtual bool IsFilteredOut => filteredOut;

		public virtual CellsCollection Cells => cells ?? (cells = new CellsCollection(this, Band.Columns));

		/// <summary>The child bands of the row (one per child relation), null when the band has none.</summary>
		public virtual ChildBandsCollection ChildBands
		{
			get
			{
				if (!childBandsLoaded)
				{
					childBandsLoaded = true;
					if (Band.ChildBands.Count != 0)
					{
						childBands = new ChildBandsCollection();
						for (int i = 0; i < Band.ChildBands.Count; i++)
						{
							UltraGridBand childBand = Band.ChildBands[i];
							RowsCollection rows = new RowsCollection(childBand, this);
							rows.Load(UltraGrid.ResolveList(Band.ChildBandDescriptors[i].GetValue(ListObject), null));
							childBand.RegisterRows(rows);
							childBands.Add(new UltraGridChildBand(childBand, this, rows));
							Band.Layout?.Grid?.OnRowsLoaded(rows);
						}
					}
				}
				return childBands;
			}
		}

		/// <summary>True while the row is in the grid's Selected.Rows.</summary>
		public bool Selected
		{
			get => Grid?.Selected.Rows.Contains(this) ?? false;
			set => Grid?.Selected.Rows.SetSelected(this, value);
		}

		/// <summary>Makes this the grid's active row; false when the grid has none to show it in.</summary>
		public bool Activate()
		{
			UltraGrid grid = Grid;
			if (grid == null)
				return false;
			grid.ActiveRow = this;
			return grid.ActiveRow == this;
		}

		internal UltraGrid Grid => Band?.Layout?.Grid;

		internal void SetFilteredOut(bool value)
		{
			filteredOut = value;
		}

		/// <summary>Set by the grid's display: the row's place among the shown rows (-1 when not shown).</summary>
		internal int DisplayIndex { get; set; } = -1;
	}
}
