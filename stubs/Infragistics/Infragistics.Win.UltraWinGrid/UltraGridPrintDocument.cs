// Stands in for Infragistics.Win.UltraWinGrid.UltraGridPrintDocument: a PrintDocument that prints the
// rows its Grid shows (group-by rows as their descriptions), as a table of the shown columns under a
// header row, scaled to the page width and continued over as many pages as it takes.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinGrid
{
	public class UltraGridPrintDocument : PrintDocument
	{
		List<UltraGridRow> rows = new List<UltraGridRow>();
		List<UltraGridColumn> columns = new List<UltraGridColumn>();
		int nextRow;

		/// <summary>The grid to print.</summary>
		public UltraGrid Grid { get; set; }

		protected override void OnBeginPrint(PrintEventArgs e)
		{
			base.OnBeginPrint(e);
			rows = new List<UltraGridRow>();
			columns = new List<UltraGridColumn>();
			nextRow = 0;
			// Prints only the first band's shown columns as plain text; Infragistics prints each
			// band with its own headers and the grid's appearances.
			if (Grid == null || Grid.DisplayLayout.Bands.Count == 0)
				return;
			foreach (UltraGridRow row in Grid.DisplayRows)
				if (!(row is UltraGridSpecialRowBase))
					rows.Add(row);
			foreach (UltraGridColumn column in Grid.DisplayLayout.Bands[0].OrderedColumns)
				if (!column.Hidden)
					columns.Add(column);
		}

		protected override void OnPrintPage(PrintPageEventArgs e)
		{
			base.OnPrintPage(e);
			e.HasMorePages = false;
			if (columns.Count == 0)
				return;
			Rectangle area = e.MarginBounds;
			Graphics g = e.Graphics;
			Font font = Grid.Font;
			int lineHeight = (int)Math.Ceiling(font.GetHeight(g)) + 4;

			float total = 0;
			foreach (UltraGridColumn column in columns)
				total += Math.Max(column.Width, 40);
			float scale = Math.Min(1f, area.Width / total);
			float[] widths = new float[columns.Count];
			for (int i = 0; i < columns.Count; i++)
				widths[i] = Math.Max(columns[i].Width, 40) * scale;

			using (StringFormat format = new StringFormat(StringFormatFlags.NoWrap) { Trimming = StringTrimming.EllipsisCharacter, LineAlignment = StringAlignment.Center })
			using (Font bold = new Font(font, FontStyle.Bold))
			{
				float y = area.Top;
				float x = area.Left;
				for (int i = 0; i < columns.Count; i++)
				{
					RectangleF cell = new RectangleF(x, y, widths[i], lineHeight);
					g.FillRectangle(Brushes.LightGray, cell);
					g.DrawRectangle(Pens.Gray, cell.X, cell.Y, cell.Width, cell.Height);
					g.DrawString(columns[i].Header.Caption, bold, Brushes.Black, RectangleF.Inflate(cell, -2, 0), format);
					x += widths[i];
				}
				y += lineHeight;

				while (nextRow < rows.Count && y + lineHeight <= area.Bottom)
				{
					UltraGridRow row = rows[nextRow++];
					x = area.Left;
					if (row is UltraGridGroupByRow groupRow)
					{
						RectangleF line = new RectangleF(x, y, Math.Min(total * scale, area.Width), lineHeight);
						g.FillRectangle(Brushes.WhiteSmoke, line);
						g.DrawString(groupRow.Description, bold, Brushes.Black, RectangleF.Inflate(line, -2, 0), format);
					}
					else
					{
						for (int i = 0; i < columns.Count; i++)
						{
							RectangleF cell = new RectangleF(x, y, widths[i], lineHeight);
							g.DrawRectangle(Pens.LightGray, cell.X, cell.Y, cell.Width, cell.Height);
							string text = columns[i].GetText(columns[i].GetValue(row.ListObject));
							g.DrawString(text, font, Brushes.Black, RectangleF.Inflate(cell, -2, 0), format);
							x += widths[i];
						}
					}
					y += lineHeight;
				}
			}
			e.HasMorePages = nextRow < rows.Count;
		}
	}
}
