// Part of the stand-in for Infragistics.Win.UltraWinGrid.UltraGrid: the group-by box shown above the rows
// in Outlook group-by view. It shows a button per group-by column (joined by connector lines); a column
// header dropped on it groups by that column, a click on a button turns its sort direction and a click
// on the button's cross ungroups it.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinGrid
{
	internal class GroupByBoxPanel : Panel
	{
		const string Prompt = "Drag a column header here to group by that column.";
		const int CrossWidth = 14;

		readonly UltraGrid grid;
		readonly List<KeyValuePair<Rectangle, UltraGridColumn>> buttons = new List<KeyValuePair<Rectangle, UltraGridColumn>>();

		public GroupByBoxPanel(UltraGrid grid)
		{
			this.grid = grid;
			DoubleBuffered = true;
			BackColor = SystemColors.ControlDark;
		}

		GroupByBox Settings => grid.DisplayLayout.GroupByBox;

		/// <summary>Lays the buttons out for the current group-by columns.</summary>
		public void UpdateBox()
		{
			buttons.Clear();
			bool compact = Settings.Style == GroupByBoxStyle.Compact;
			int x = 6, y = 4;
			UltraGridBand band = grid.FirstBand;
			if (band != null)
			{
				foreach (UltraGridColumn column in band.GroupByColumns)
				{
					Size size = TextRenderer.MeasureText(column.Header.Caption, Font);
					Rectangle rect = new Rectangle(x, y, size.Width + 16 + CrossWidth, size.Height + 6);
					buttons.Add(new KeyValuePair<Rectangle, UltraGridColumn>(rect, column));
					x = rect.Right + 8;
					if (!compact)
						y += rect.Height / 2;
				}
			}
			int height = TextRenderer.MeasureText(Prompt, Font).Height + 14;
			if (buttons.Count != 0)
				height = Math.Max(height, buttons[buttons.Count - 1].Key.Bottom + 6);
			Height = height;
			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (buttons.Count == 0)
			{
				TextRenderer.DrawText(e.Graphics, Prompt, Font, new Rectangle(6, 0, Width - 12, Height), SystemColors.ControlLightLight,
					TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
				return;
			}
			using (Pen connector = new Pen(Settings.ButtonConnectorColor))
			{
				for (int i = 1; i < buttons.Count; i++)
				{
					Rectangle previous = buttons[i - 1].Key, current = buttons[i].Key;
					int midY = current.Top + current.Height / 2;
					e.Graphics.DrawLine(connector, previous.Right, previous.Top + previous.Height / 2, current.Left, midY);
				}
			}
			foreach (KeyValuePair<Rectangle, UltraGridColumn> button in buttons)
			{
				Rectangle rect = button.Key;
				ControlPaint.DrawButton(e.Graphics, rect, ButtonState.Normal);
				string arrow = button.Value.SortIndicator == SortIndicator.Descending ? "\u25BC" : "\u25B2";
				TextRenderer.DrawText(e.Graphics, button.Value.Header.Caption + " " + arrow, Font,
					new Rectangle(rect.Left + 4, rect.Top, rect.Width - CrossWidth - 4, rect.Height), SystemColors.ControlText,
					TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
				TextRenderer.DrawText(e.Graphics, "\u00D7", Font, new Rectangle(rect.Right - CrossWidth - 2, rect.Top, CrossWidth, rect.Height),
					SystemColors.ControlText, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
			}
		}

		protected override void OnMouseClick(MouseEventArgs e)
		{
			base.OnMouseClick(e);
			if (e.Button != MouseButtons.Left)
				return;
			foreach (KeyValuePair<Rectangle, UltraGridColumn> button in buttons.ToArray())
			{
				if (!button.Key.Contains(e.Location))
					continue;
				if (e.X >= button.Key.Right - CrossWidth - 2)
					grid.GroupByUser(button.Value, false);
				else
					grid.SortByUser(button.Value, true);
				return;
			}
		}
	}
}
