// Stands in for Infragistics.Win.UltraWinGrid.UltraGridCell: the cell of a row in one column: its
// value (read from the row's list item), the text it shows, its own appearance and its selection.
namespace Infragistics.Win.UltraWinGrid
{
	public class UltraGridCell
	{
		Appearance appearance;

		internal UltraGridCell(UltraGridRow row, UltraGridColumn column)
		{
			Row = row;
			Column = column;
		}

		public UltraGridRow Row { get; }

		public UltraGridColumn Column { get; }

		public object Value => Column.GetValue(Row.ListObject);

		/// <summary>The value as the cell shows it (formatted with the column's Format).</summary>
		public string Text => Column.GetText(Value);

		/// <summary>The cell's own colours, drawn over those of its row.</summary>
		public Appearance Appearance
		{
			get => appearance ?? (Appearance = new Appearance());
			set
			{
				if (appearance != null)
					appearance.Changed -= OnAppearanceChanged;
				appearance = value;
				if (appearance != null)
					appearance.Changed += OnAppearanceChanged;
				Row.Grid?.InvalidateRow(Row);
			}
		}

		internal bool HasAppearance => appearance != null;

		void OnAppearanceChanged(object sender, System.EventArgs e)
		{
			Row.Grid?.InvalidateRow(Row);
		}

		/// <summary>True while the cell is in the grid's Selected.Cells.</summary>
		public bool Selected
		{
			get => Row.Grid?.Selected.Cells.Contains(this) ?? false;
			set => Row.Grid?.Selected.Cells.SetSelected(this, value);
		}
	}
}
