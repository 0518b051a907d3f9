// Stands in for Infragistics.Win.UltraWinGrid.UltraGridUIElement: the element covering the grid. For a
// point it gives the element of what lies there, found by the DataGridView's hit testing: a row's
// element (context: the row) over its cells and row selector, a column header's (context: the column).
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinGrid
{
	public class UltraGridUIElement : ControlUIElementBase
	{
		readonly UltraGrid grid;

		internal UltraGridUIElement(UltraGrid grid)
			: base(grid)
		{
			this.grid = grid;
		}

		/// <summary>The element at <paramref name="point"/> (grid client coordinates), null outside the grid.</summary>
		public override UIElement ElementFromPoint(Point point)
		{
			if (!Rect.Contains(point))
				return null;
			DataGridView view = grid.View;
			if (!view.Bounds.Contains(point))
				return this;
			DataGridView.HitTestInfo hit = view.HitTest(point.X - view.Left, point.Y - view.Top);
			Rectangle bounds;
			switch (hit.Type)
			{
				case DataGridViewHitTestType.Cell:
				case DataGridViewHitTestType.RowHeader:
					if (hit.RowIndex < 0 || hit.RowIndex >= grid.DisplayRows.Count)
						return this;
					bounds = view.GetRowDisplayRectangle(hit.RowIndex, false);
					bounds.Offset(view.Location);
					return new GridElement(bounds, grid.DisplayRows[hit.RowIndex]);
				case DataGridViewHitTestType.ColumnHeader:
					if (hit.ColumnIndex < 0 || !(view.Columns[hit.ColumnIndex].Tag is UltraGridColumn column))
						return this;
					bounds = view.GetCellDisplayRectangle(hit.ColumnIndex, -1, false);
					bounds.Offset(view.Location);
					return new GridElement(bounds, column);
				default:
					return this;
			}
		}

		/// <summary>The element of one part of the grid (a row or a column header), made for a hit test.</summary>
		class GridElement : UIElement
		{
			public GridElement(Rectangle rect, object context)
				: base(null)
			{
				Rect = rect;
				Context = context;
			}
		}
	}
}
