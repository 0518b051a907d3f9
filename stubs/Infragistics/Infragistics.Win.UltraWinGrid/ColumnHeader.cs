// Stands in for Infragistics.Win.UltraWinGrid.ColumnHeader: the header of a column, with its caption,
// its position among the band's columns, whether it is selected and whether it is fixed at the left.
namespace Infragistics.Win.UltraWinGrid
{
	public class ColumnHeader
	{
		string caption;
		bool isFixed;

		internal ColumnHeader(UltraGridColumn column)
		{
			Column = column;
		}

		public UltraGridColumn Column { get; }

		/// <summary>The text of the header; the column's key until another is set.</summary>
		public string Caption
		{
			get => caption ?? Column.Key;
			set
			{
				caption = value;
				Column.Band.OnColumnsChanged(false);
			}
		}

		/// <summary>
		/// The place of the column from the left (0 first) among all columns of the band, hidden ones
		/// included. Setting it moves the column there and shifts the others.
		/// </summary>
		public int VisiblePosition
		{
			get => Column.Band.GetVisiblePosition(Column);
			set => Column.Band.SetVisiblePosition(Column, value);
		}

		/// <summary>True while the column is in the grid's Selected.Columns.</summary>
		public bool Selected
		{
			get => Column.Band.Layout?.Grid?.Selected.Columns.Contains(this) ?? false;
			set => Column.Band.Layout?.Grid?.Selected.Columns.SetSelected(this, value);
		}

		/// <summary>True when the column stays at the left while the others scroll (with UseFixedHeaders).</summary>
		public bool Fixed
		{
			get => isFixed;
			set
			{
				if (isFixed != value)
				{
					isFixed = value;
					Column.Band.OnColumnsChanged(true);
				}
			}
		}
	}
}
