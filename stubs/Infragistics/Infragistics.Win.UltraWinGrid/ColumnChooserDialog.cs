// Part of the stand-in for Infragistics.Win.UltraWinGrid.UltraGrid: the grid's own column chooser (shown
// by ShowColumnChooser unless BeforeColumnChooserDisplayed is cancelled), a list of the first band's
// columns whose check shows or hides each column.
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinGrid
{
	internal class ColumnChooserDialog : Form
	{
		readonly CheckedListBox list = new CheckedListBox();

		public ColumnChooserDialog(UltraGrid grid)
		{
			Text = "Column Chooser";
			FormBorderStyle = FormBorderStyle.SizableToolWindow;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Size = new Size(220, 320);
			list.Dock = DockStyle.Fill;
			list.CheckOnClick = true;
			Controls.Add(list);

			UltraGridBand band = grid.DisplayLayout.Bands[0];
			foreach (UltraGridColumn column in band.OrderedColumns)
				list.Items.Add(new Item(column), !column.Hidden);
			list.ItemCheck += (s, e) => ((Item)list.Items[e.Index]).Column.Hidden = e.NewValue != CheckState.Checked;
		}

		class Item
		{
			public Item(UltraGridColumn column)
			{
				Column = column;
			}

			public UltraGridColumn Column { get; }

			public override string ToString()
			{
				return Column.Header.Caption;
			}
		}
	}
}
