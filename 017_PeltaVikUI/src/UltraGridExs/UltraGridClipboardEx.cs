using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;

namespace PeltaVik.UI.UltraGridExs
{
	/// <summary>
	/// Copies what is selected in a grid to the clipboard as text: one line per row, the cells'
	/// texts separated by tabs in the columns' visible order.
	/// </summary>
	public class UltraGridClipboardEx
	{
		/// <summary>
		/// Copies the selected cells; without any, the visible cells of the selected rows; without
		/// those, the active row. Nothing is copied when the grid has none of them.
		/// </summary>
		public void Copy(UltraGrid grid)
		{
			List<List<UltraGridCell>> lines = new List<List<UltraGridCell>>();
			if (grid.Selected.Cells.Count > 0)
			{
				foreach (UltraGridCell cell in grid.Selected.Cells)
				{
					List<UltraGridCell> line = lines.Find(l => l[0].Row == cell.Row);
					if (line == null)
					{
						line = new List<UltraGridCell>();
						lines.Add(line);
					}
					line.Add(cell);
				}
			}
			else
			{
				IEnumerable<UltraGridRow> rows = (grid.Selected.Rows.Count > 0)
					? grid.Selected.Rows.Cast<UltraGridRow>()
					: (grid.ActiveRow != null ? new[] { grid.ActiveRow } : new UltraGridRow[0]);
				foreach (UltraGridRow row in rows)
				{
					List<UltraGridCell> line = row.Cells.Cast<UltraGridCell>().Where(c => !c.Column.Hidden).ToList();
					if (line.Count > 0)
						lines.Add(line);
				}
			}
			if (lines.Count == 0)
				return;

			StringBuilder text = new StringBuilder();
			foreach (List<UltraGridCell> line in lines)
			{
				if (text.Length > 0)
					text.Append(Environment.NewLine);
				text.Append(String.Join("\t", line.OrderBy(c => c.Column.Header.VisiblePosition).Select(c => c.Text)));
			}
			Clipboard.SetDataObject(text.ToString(), true);
		}
	}
}
