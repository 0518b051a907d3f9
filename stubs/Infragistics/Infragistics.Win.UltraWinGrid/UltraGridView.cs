// Part of the stand-in for Infragistics.Win.UltraWinGrid.UltraGrid: the System.Windows.Forms.DataGridView
// (in virtual mode) that shows the grid's rows: the cells' texts, the group-by rows, the filter row and
// header filter icons, sort glyphs, fixed columns and rows, the row numbers and the appearances; it
// hands the user's clicks, selection, column moves and sizing back to the grid.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinGrid
{
	internal class UltraGridView : DataGridView
	{
		const int IconWidth = 14;
		const int PinWidth = 12;
		const int GroupIndent = 18;

		readonly UltraGrid grid;
		readonly Dictionary<UltraGridColumn, DataGridViewColumn> viewColumns = new Dictionary<UltraGridColumn, DataGridViewColumn>();
		bool suppress;
		bool orderPosted;
		int frozenRows;
		UltraGridColumn pressedHeader;

		public UltraGridView(UltraGrid grid)
		{
			this.grid = grid;
			VirtualMode = true;
			AllowUserToAddRows = false;
			AllowUserToDeleteRows = false;
			AllowUserToOrderColumns = true;
			AllowUserToResizeRows = false;
			EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
			EnableHeadersVisualStyles = false;
			RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
			ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
			ClipboardCopyMode = DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
			BorderStyle = BorderStyle.FixedSingle;
			BackgroundColor = SystemColors.Window;
			MultiSelect = true;
			StandardTab = true;
			DoubleBuffered = true;
		}

		UltraGridLayout GridLayout => grid.DisplayLayout;

		T Setting<T>(Func<UltraGridOverride, T> setting) where T : struct, Enum
		{
			UltraGridBand band = grid.FirstBand;
			return band != null ? band.Resolve(setting) : setting(GridLayout.Override);
		}

		Appearance AppearanceSetting(Func<UltraGridOverride, Appearance> setting)
		{
			UltraGridBand band = grid.FirstBand;
			return band != null ? band.ResolveAppearance(setting) : setting(GridLayout.Override);
		}

		UltraGridRow RowAt(int index)
		{
			List<UltraGridRow> rows = grid.DisplayRows;
			return index >= 0 && index < rows.Count ? rows[index] : null;
		}

		static UltraGridColumn ColumnOf(DataGridViewColumn column)
		{
			return column?.Tag as UltraGridColumn;
		}

		#region Building

		/// <summary>Makes a view column for each column of the first band (when the grid is bound anew).</summary>
		public void BuildColumns()
		{
			bool old = suppress;
			suppress = true;
			try
			{
				ClearRows();
				Columns.Clear();
				viewColumns.Clear();
				UltraGridBand band = grid.FirstBand;
				if (band == null)
					return;
				foreach (UltraGridColumn column in band.OrderedColumns)
				{
					if (column.Width <= 0)
						column.SetWidth(MeasureWidth(column));
					DataGridViewTextBoxColumn viewColumn = new DataGridViewTextBoxColumn();
					viewColumn.Name = column.Key;
					viewColumn.Tag = column;
					viewColumn.HeaderText = column.Header.Caption;
					viewColumn.SortMode = DataGridViewColumnSortMode.Programmatic;
					viewColumn.MinimumWidth = 20;
					viewColumn.Width = column.Width;
					Columns.Add(viewColumn);
					viewColumns[column] = viewColumn;
				}
				SyncColumns();
				ApplySettings();
			}
			finally
			{
				suppress = old;
			}
		}

		/// <summary>
		/// Shows the first band's columns as they are set now: in their order (fixed ones first and
		/// frozen when fixed headers are used), hidden or shown, at their widths.
		/// </summary>
		public void SyncColumns()
		{
			UltraGridBand band = grid.FirstBand;
			if (band == null)
				return;
			bool old = suppress;
			suppress = true;
			try
			{
				List<UltraGridColumn> order = new List<UltraGridColumn>();
				if (GridLayout.UseFixedHeaders)
					foreach (UltraGridColumn column in band.OrderedColumns)
						if (column.Header.Fixed)
							order.Add(column);
				int fixedCount = order.Count;
				foreach (UltraGridColumn column in band.OrderedColumns)
					if (!order.Contains(column))
						order.Add(column);

				foreach (DataGridViewColumn viewColumn in Columns)
					viewColumn.Frozen = false;
				for (int index = 0; index < order.Count; index++)
				{
					if (!viewColumns.TryGetValue(order[index], out DataGridViewColumn viewColumn))
						continue;
					if (viewColumn.DisplayIndex != index)
						viewColumn.DisplayIndex = index;
					if (order[index].Width <= 0)
						order[index].SetWidth(MeasureWidth(order[index]));
					if (viewColumn.Width != order[index].Width)
						viewColumn.Width = order[index].Width;
					viewColumn.Visible = !order[index].Hidden;
				}
				for (int index = 0; index < fixedCount; index++)
					if (viewColumns.TryGetValue(order[index], out DataGridViewColumn viewColumn))
						viewColumn.Frozen = true;
			}
			finally
			{
				suppress = old;
			}
			UpdateHeaders();
		}

		/// <summary>Removes all rows (the view removes many rows much faster at once than one by one).</summary>
		void ClearRows()
		{
			if (RowCount != 0)
			{
				CurrentCell = null;
				Rows.Clear();
			}
			frozenRows = 0;
		}

		/// <summary>The width that shows the caption and the texts of the first rows of <paramref name="column"/>.</summary>
		int MeasureWidth(UltraGridColumn column)
		{
			Font font = Font;
			int width = TextRenderer.MeasureText(column.Header.Caption, font).Width + IconWidth + PinWidth + 8;
			if (Setting(o => o.ColumnAutoSizeMode) != ColumnAutoSizeMode.None)
			{
				List<UltraGridRow> rows = column.Band.Layout.Rows.DataRows;
				for (int index = 0; index < rows.Count && index < 300; index++)
				{
					string text = column.GetText(column.GetValue(rows[index].ListObject));
					if (text.Length > 200)
						text = text.Substring(0, 200);
					width = Math.Max(width, TextRenderer.MeasureText(text, font).Width + 8);
				}
			}
			return Math.Max(40, Math.Min(width, 400));
		}

		/// <summary>Takes over the Override settings and appearances of the layout and the first band.</summary>
		public void ApplySettings()
		{
			bool old = suppress;
			suppress = true;
			try
			{
				HeaderClickAction headerClick = Setting(o => o.HeaderClickAction);
				CellClickAction cellClick = Setting(o => o.CellClickAction);
				// A DataGridView selects either rows or columns from its headers: row selection wins.
				DataGridViewSelectionMode mode = cellClick == CellClickAction.RowSelect ? DataGridViewSelectionMode.FullRowSelect
					: headerClick == HeaderClickAction.Select || headerClick == HeaderClickAction.Default
						? DataGridViewSelectionMode.ColumnHeaderSelect : DataGridViewSelectionMode.RowHeaderSelect;
				if (SelectionMode != mode)
				{
					try
					{
						SelectionMode = mode;
					}
					catch (InvalidOperationException)
					{
					}
				}
				RowHeadersVisible = Setting(o => o.RowSelectors) != DefaultableBoolean.False;
				DefaultCellStyle.WrapMode = Setting(o => o.CellMultiLine) == DefaultableBoolean.True
					? DataGridViewTriState.True : DataGridViewTriState.False;

				Appearance back = GridLayout.Appearance;
				BackgroundColor = back.BackColor.IsEmpty ? SystemColors.Window : back.BackColor;
				Appearance header = AppearanceSetting(o => o.HeaderAppearance);
				Color headerBack = header == null || header.BackColor.IsEmpty ? SystemColors.Control : header.BackColor;
				Color headerFore = header == null || header.ForeColor.IsEmpty ? SystemColors.ControlText : header.ForeColor;
				ColumnHeadersDefaultCellStyle.BackColor = headerBack;
				ColumnHeadersDefaultCellStyle.ForeColor = headerFore;
				RowHeadersDefaultCellStyle.BackColor = headerBack;
				RowHeadersDefaultCellStyle.ForeColor = headerFore;
				Appearance row = AppearanceSetting(o => o.RowAppearance);
				GridColor = row == null || row.BorderColor.IsEmpty ? SystemColors.ControlLight : row.BorderColor;
				DefaultCellStyle.BackColor = row == null || row.BackColor.IsEmpty ? SystemColors.Window : row.BackColor;
				DefaultCellStyle.ForeColor = row == null || row.ForeColor.IsEmpty ? SystemColors.WindowText : row.ForeColor;
			}
			finally
			{
				suppress = old;
			}
			UpdateHeaders();
		}

		/// <summary>Shows the captions, sort glyphs and fixed-header colours anew.</summary>
		public void UpdateHeaders()
		{
			Appearance fixedHeader = AppearanceSetting(o => o.FixedHeaderAppearance);
			foreach (DataGridViewColumn viewColumn in Columns)
			{
				UltraGridColumn column = ColumnOf(viewColumn);
				if (column == null)
					continue;
				// The pin is drawn at the left of the caption.
				viewColumn.HeaderText = GridLayout.UseFixedHeaders ? "    " + column.Header.Caption : column.Header.Caption;
				viewColumn.HeaderCell.SortGlyphDirection = column.SortIndicator == SortIndicator.Ascending ? SortOrder.Ascending
					: column.SortIndicator == SortIndicator.Descending ? SortOrder.Descending : SortOrder.None;
				viewColumn.HeaderCell.Style.BackColor = viewColumn.Frozen && fixedHeader != null ? fixedHeader.BackColor : Color.Empty;
			}
			Invalidate();
		}

		/// <summary>Shows <paramref name="count"/> rows (those of grid.DisplayRows), the selection and the active row.</summary>
		public void ShowRows(int count)
		{
			bool old = suppress;
			suppress = true;
			try
			{
				if (ColumnCount == 0)
					count = 0;
				if (count < RowCount)
					ClearRows();
				if (count != RowCount)
					RowCount = count;
				List<UltraGridRow> rows = grid.DisplayRows;
				int frozen = 0;
				while (frozen < count && (rows[frozen] is UltraGridFilterRow || rows[frozen].ParentCollection?.FixedRows.Contains(rows[frozen]) == true))
					frozen++;
				for (int index = Math.Max(frozen, frozenRows) - 1; index >= 0; index--)
					if (index < count)
						Rows[index].Frozen = index < frozen;
				frozenRows = frozen;

				int width = TextRenderer.MeasureText(Math.Max(count, 9).ToString(), Font).Width + 24;
				if (Setting(o => o.FixedRowIndicator) == FixedRowIndicator.Button)
					width += PinWidth;
				RowHeadersWidth = Math.Max(width, 30);

				UltraGridRow active = grid.ActiveRow;
				bool shown = active != null && active.DisplayIndex >= 0 && active.DisplayIndex < count;
				// The view makes its first row current when rows come; the grid has no active row then, so neither has
				// the view (else a click on that row would not activate it).
				if (!shown && CurrentCell != null)
					CurrentCell = null;
				ShowSelection();
				if (shown)
					MakeCurrent(active.DisplayIndex);
			}
			finally
			{
				suppress = old;
			}
			Invalidate();
		}

		/// <summary>Moves the current cell to the shown row <paramref name="index"/>, keeping the grid's selection.</summary>
		public void MakeCurrent(int index)
		{
			bool old = suppress;
			suppress = true;
			try
			{
				DataGridViewColumn first = Columns.GetFirstColumn(DataGridViewElementStates.Visible);
				if (first != null && index < RowCount)
				{
					CurrentCell = this[first.Index, index];
					ShowSelection();
				}
			}
			finally
			{
				suppress = old;
			}
		}

		/// <summary>Shows the grid's Selected rows, cells and columns.</summary>
		public void ShowSelection()
		{
			bool old = suppress;
			suppress = true;
			try
			{
				ClearSelection();
				foreach (UltraGridRow row in grid.Selected.Rows)
				{
					int index = row.DisplayIndex;
					if (index < 0 || index >= RowCount)
						continue;
					if (SelectionMode == DataGridViewSelectionMode.FullRowSelect || SelectionMode == DataGridViewSelectionMode.RowHeaderSelect)
						Rows[index].Selected = true;
					else
						foreach (DataGridViewColumn column in Columns)
							if (column.Visible)
								this[column.Index, index].Selected = true;
				}
				foreach (UltraGridCell cell in grid.Selected.Cells)
				{
					int index = cell.Row.DisplayIndex;
					if (index >= 0 && index < RowCount && viewColumns.TryGetValue(cell.Column, out DataGridViewColumn column) && column.Visible)
						this[column.Index, index].Selected = true;
				}
				if (SelectionMode == DataGridViewSelectionMode.ColumnHeaderSelect || SelectionMode == DataGridViewSelectionMode.FullColumnSelect)
					foreach (ColumnHeader header in grid.Selected.Columns)
						if (viewColumns.TryGetValue(header.Column, out DataGridViewColumn column) && column.Visible)
							column.Selected = true;
			}
			finally
			{
				suppress = old;
			}
		}

		#endregion

		#region Cell values and drawing

		protected override void OnCellValueNeeded(DataGridViewCellValueEventArgs e)
		{
			base.OnCellValueNeeded(e);
			UltraGridRow row = RowAt(e.RowIndex);
			UltraGridColumn column = e.ColumnIndex >= 0 && e.ColumnIndex < Columns.Count ? ColumnOf(Columns[e.ColumnIndex]) : null;
			if (row == null || column == null)
				return;
			if (row is UltraGridFilterRow)
				e.Value = FilterRowText(column);
			else if (row.IsDataRow)
				e.Value = column.GetText(column.GetValue(row.ListObject));
			else
				e.Value = string.Empty;
		}

		/// <summary>The text the filter row shows for a column: that of its single starts-with or like condition.</summary>
		static string FilterRowText(UltraGridColumn column)
		{
			ColumnFilter filter = column.Band.ColumnFilters.Find(column);
			if (filter == null || filter.FilterConditions.Count != 1)
				return string.Empty;
			FilterCondition condition = filter.FilterConditions[0];
			if (condition.ComparisionOperator != FilterComparisionOperator.StartsWith && condition.ComparisionOperator != FilterComparisionOperator.Like)
				return string.Empty;
			return condition.CompareValue as string ?? string.Empty;
		}

		protected override void OnCellBeginEdit(DataGridViewCellCancelEventArgs e)
		{
			// Only the filter row takes input.
			if (!(RowAt(e.RowIndex) is UltraGridFilterRow))
				e.Cancel = true;
			base.OnCellBeginEdit(e);
		}

		protected override void OnCellValuePushed(DataGridViewCellValueEventArgs e)
		{
			base.OnCellValuePushed(e);
			UltraGridColumn column = e.ColumnIndex >= 0 && e.ColumnIndex < Columns.Count ? ColumnOf(Columns[e.ColumnIndex]) : null;
			if (!(RowAt(e.RowIndex) is UltraGridFilterRow) || column == null)
				return;
			string text = (e.Value as string ?? e.Value?.ToString() ?? string.Empty).Trim();
			if (text == FilterRowText(column))
				return;
			ColumnFilter filter = column.Band.ColumnFilters[column].Clone();
			filter.FilterConditions.Clear();
			if (text.Length != 0)
				filter.FilterConditions.Add(text.IndexOfAny(new[] { '*', '?' }) >= 0 ? FilterComparisionOperator.Like : FilterComparisionOperator.StartsWith, text);
			// The rows change once the edit has ended.
			BeginInvoke(new MethodInvoker(() => grid.ChangeFilterByUser(filter)));
		}

		static Color Blend(Appearance appearance, Color under)
		{
			Color color = appearance.BackColor;
			if (appearance.AlphaLevel <= 0 || appearance.AlphaLevel >= 255)
				return color;
			int a = appearance.AlphaLevel;
			return Color.FromArgb((color.R * a + under.R * (255 - a)) / 255, (color.G * a + under.G * (255 - a)) / 255,
				(color.B * a + under.B * (255 - a)) / 255);
		}

		protected override void OnCellFormatting(DataGridViewCellFormattingEventArgs e)
		{
			base.OnCellFormatting(e);
			UltraGridRow row = RowAt(e.RowIndex);
			UltraGridColumn column = e.ColumnIndex >= 0 && e.ColumnIndex < Columns.Count ? ColumnOf(Columns[e.ColumnIndex]) : null;
			if (row == null || column == null)
				return;
			Color under = e.CellStyle.BackColor;
			if (row is UltraGridFilterRow)
			{
				Appearance separator = AppearanceSetting(o => o.SpecialRowSeparatorAppearance);
				e.CellStyle.BackColor = separator != null && !separator.BackColor.IsEmpty ? ControlPaint.LightLight(separator.BackColor) : SystemColors.Info;
				return;
			}
			if (row is UltraGridGroupByRow)
			{
				Appearance group = AppearanceSetting(o => o.GroupByRowAppearance);
				e.CellStyle.BackColor = group != null && !group.BackColor.IsEmpty ? Blend(group, under) : SystemColors.Control;
				return;
			}

			Appearance alternate = AppearanceSetting(o => o.RowAlternateAppearance);
			if (alternate != null && !alternate.BackColor.IsEmpty && DataRowNumber(row) % 2 == 1)
				e.CellStyle.BackColor = alternate.BackColor;
			if (row.ParentCollection?.FixedRows.Contains(row) == true)
			{
				Appearance fixedRow = AppearanceSetting(o => o.FixedRowCellAppearance);
				if (fixedRow != null && !fixedRow.BackColor.IsEmpty)
					e.CellStyle.BackColor = Blend(fixedRow, under);
			}
			else if (Columns[e.ColumnIndex].Frozen)
			{
				Appearance fixedCell = AppearanceSetting(o => o.FixedCellAppearance);
				if (fixedCell != null && !fixedCell.BackColor.IsEmpty)
					e.CellStyle.BackColor = Blend(fixedCell, under);
			}
			if (row.Cells.HasCell(column) && row.Cells[column].HasAppearance)
			{
				Appearance cell = row.Cells[column].Appearance;
				if (!cell.BackColor.IsEmpty)
					e.CellStyle.BackColor = cell.BackColor;
				if (!cell.ForeColor.IsEmpty)
					e.CellStyle.ForeColor = cell.ForeColor;
			}
			if (row.IsFilteredOut)
				e.CellStyle.ForeColor = SystemColors.GrayText;
		}

		/// <summary>The number a data row shows in its row selector, as RowSelectorNumberStyle asks (0 for none).</summary>
		int DataRowNumber(UltraGridRow row)
		{
			switch (Setting(o => o.RowSelectorNumberStyle))
			{
				case RowSelectorNumberStyle.RowIndex:
					return row.Index + 1;
				case RowSelectorNumberStyle.ListIndex:
					return row.ListIndex + 1;
				default:
					int number = 0;
					List<UltraGridRow> rows = grid.DisplayRows;
					for (int index = 0; index <= row.DisplayIndex && index < rows.Count; index++)
						if (rows[index].IsDataRow)
							number++;
					return number;
			}
		}

		static int GroupLevel(UltraGridRow row)
		{
			int level = 0;
			for (UltraGridRow parent = row.ParentRow; parent is UltraGridGroupByRow; parent = parent.ParentRow)
				level++;
			return level;
		}

		protected override void OnCellPainting(DataGridViewCellPaintingEventArgs e)
		{
			base.OnCellPainting(e);
			if (e.Handled)
				return;
			if (e.RowIndex == -1 && e.ColumnIndex >= 0)
			{
				UltraGridColumn column = ColumnOf(Columns[e.ColumnIndex]);
				if (column == null)
					return;
				e.Paint(e.ClipBounds, DataGridViewPaintParts.All);
				Rectangle bounds = e.CellBounds;
				if (grid.ShowsFilterIcons)
				{
					ColumnFilter filter = column.Band.ColumnFilters.Find(column);
					bool active = filter != null && filter.FilterConditions.Count != 0;
					Rectangle icon = new Rectangle(bounds.Right - IconWidth, bounds.Top + (bounds.Height - 8) / 2, IconWidth - 4, 8);
					Point[] funnel =
					{
						new Point(icon.Left, icon.Top), new Point(icon.Right, icon.Top),
						new Point(icon.Left + icon.Width / 2 + 1, icon.Bottom), new Point(icon.Left + icon.Width / 2, icon.Bottom)
					};
					using (Brush brush = new SolidBrush(active ? SystemColors.Highlight : SystemColors.ControlDark))
						e.Graphics.FillPolygon(brush, funnel);
				}
				if (GridLayout.UseFixedHeaders)
				{
					Rectangle pin = new Rectangle(bounds.Left + 3, bounds.Top + (bounds.Height - 8) / 2, 7, 7);
					if (column.Header.Fixed)
						e.Graphics.FillRectangle(SystemBrushes.ControlDarkDark, pin);
					else
						e.Graphics.DrawRectangle(SystemPens.ControlDark, pin);
				}
				e.Handled = true;
			}
			else if (e.RowIndex >= 0 && e.ColumnIndex >= 0 && HatchOf(RowAt(e.RowIndex), ColumnOf(Columns[e.ColumnIndex])) is Appearance hatched)
			{
				// A hatched background (such as that of an empty result cell) under the cell's text.
				bool selected = (e.State & DataGridViewElementStates.Selected) != 0;
				if (selected)
					e.PaintBackground(e.ClipBounds, true);
				else
				{
					Color hatchColor = hatched.BackColor2.IsEmpty ? SystemColors.ControlLight : hatched.BackColor2;
					using (System.Drawing.Drawing2D.HatchBrush brush = new System.Drawing.Drawing2D.HatchBrush(
						System.Drawing.Drawing2D.HatchStyle.DiagonalCross, hatchColor, e.CellStyle.BackColor))
						e.Graphics.FillRectangle(brush, e.CellBounds);
					e.Paint(e.ClipBounds, DataGridViewPaintParts.Border);
				}
				e.Paint(e.ClipBounds, DataGridViewPaintParts.ContentForeground | DataGridViewPaintParts.Focus);
				e.Handled = true;
			}
			else if (e.RowIndex >= 0 && e.ColumnIndex >= 0 && RowAt(e.RowIndex) is UltraGridGroupByRow)
			{
				// The group's description is drawn over the whole row afterwards.
				e.PaintBackground(e.ClipBounds, false);
				e.Handled = true;
			}
		}

		/// <summary>The cell's appearance when it asks for a hatched background, else null.</summary>
		static Appearance HatchOf(UltraGridRow row, UltraGridColumn column)
		{
			if (row == null || column == null || !row.IsDataRow || !row.Cells.HasCell(column) || !row.Cells[column].HasAppearance)
				return null;
			Appearance appearance = row.Cells[column].Appearance;
			return appearance.BackHatchStyle != BackHatchStyle.Default ? appearance : null;
		}

		protected override void OnRowPostPaint(DataGridViewRowPostPaintEventArgs e)
		{
			base.OnRowPostPaint(e);
			UltraGridRow row = RowAt(e.RowIndex);
			if (row == null)
				return;
			Rectangle bounds = e.RowBounds;
			int left = RowHeadersVisible ? RowHeadersWidth : 0;
			if (RowHeadersVisible)
			{
				Rectangle selector = new Rectangle(bounds.Left, bounds.Top, RowHeadersWidth, bounds.Height);
				if (Setting(o => o.FixedRowIndicator) == FixedRowIndicator.Button && row.IsDataRow && row.ParentRow == null)
				{
					Rectangle pin = new Rectangle(selector.Left + 3, selector.Top + (selector.Height - 7) / 2, 7, 7);
					if (row.ParentCollection.FixedRows.Contains(row))
						e.Graphics.FillRectangle(SystemBrushes.ControlDarkDark, pin);
					else
						e.Graphics.DrawRectangle(SystemPens.ControlDark, pin);
					selector = new Rectangle(selector.Left + PinWidth, selector.Top, selector.Width - PinWidth, selector.Height);
				}
				string number = row is UltraGridFilterRow ? "\u2261"
					: row.IsDataRow && Setting(o => o.RowSelectorNumberStyle) != RowSelectorNumberStyle.None && Setting(o => o.RowSelectorNumberStyle) != RowSelectorNumberStyle.Default
						? DataRowNumber(row).ToString() : null;
				if (number != null)
					TextRenderer.DrawText(e.Graphics, number, Font, new Rectangle(selector.Left, selector.Top, selector.Width - 14, selector.Height),
						RowHeadersDefaultCellStyle.ForeColor, TextFormatFlags.Right | TextFormatFlags.VerticalCenter);
			}
			if (row is UltraGridGroupByRow groupRow)
			{
				int indent = left + GroupLevel(row) * GroupIndent - HorizontalScrollingOffset + 4;
				Rectangle box = new Rectangle(indent, bounds.Top + (bounds.Height - 9) / 2, 9, 9);
				e.Graphics.FillRectangle(SystemBrushes.Window, box);
				e.Graphics.DrawRectangle(SystemPens.ControlDarkDark, box);
				e.Graphics.DrawLine(SystemPens.ControlText, box.Left + 2, box.Top + 4, box.Right - 2, box.Top + 4);
				if (!groupRow.Expanded)
					e.Graphics.DrawLine(SystemPens.ControlText, box.Left + 4, box.Top + 2, box.Left + 4, box.Bottom - 2);
				Rectangle text = new Rectangle(box.Right + 6, bounds.Top, Math.Max(0, bounds.Right - box.Right - 6), bounds.Height);
				Appearance group = AppearanceSetting(o => o.GroupByRowAppearance);
				Color fore = group != null && !group.ForeColor.IsEmpty ? group.ForeColor : SystemColors.ControlText;
				TextRenderer.DrawText(e.Graphics, groupRow.Description, Font, text, fore,
					TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
			}
		}

		#endregion

		#region Mouse, selection and columns

		protected override void OnCellMouseClick(DataGridViewCellMouseEventArgs e)
		{
			base.OnCellMouseClick(e);
			if (e.Button == MouseButtons.Left && e.RowIndex >= 0 && RowAt(e.RowIndex) is UltraGridGroupByRow groupRow)
			{
				groupRow.Expanded = !groupRow.Expanded;
				grid.Render();
			}
		}

		protected override void OnRowHeaderMouseClick(DataGridViewCellMouseEventArgs e)
		{
			base.OnRowHeaderMouseClick(e);
			UltraGridRow row = RowAt(e.RowIndex);
			if (e.Button == MouseButtons.Left && e.X < PinWidth && row != null && row.IsDataRow && row.ParentRow == null &&
				Setting(o => o.FixedRowIndicator) == FixedRowIndicator.Button)
			{
				FixedRowsCollection fixedRows = row.ParentCollection.FixedRows;
				if (fixedRows.Contains(row))
					fixedRows.Remove(row);
				else
					fixedRows.Add(row);
			}
			else if (e.Button == MouseButtons.Left && row is UltraGridGroupByRow groupRow)
			{
				groupRow.Expanded = !groupRow.Expanded;
				grid.Render();
			}
		}

		protected override void OnColumnHeaderMouseClick(DataGridViewCellMouseEventArgs e)
		{
			base.OnColumnHeaderMouseClick(e);
			UltraGridColumn column = e.ColumnIndex >= 0 ? ColumnOf(Columns[e.ColumnIndex]) : null;
			// A header dropped on the group-by box groups (in OnMouseUp) and does not sort.
			if (column == null || e.Button != MouseButtons.Left || grid.GroupByBoxBounds.Contains(MousePosition))
				return;
			Rectangle bounds = GetCellDisplayRectangle(e.ColumnIndex, -1, false);
			if (grid.ShowsFilterIcons && e.X >= bounds.Width - IconWidth - 2)
			{
				ShowFilterMenu(column, PointToScreen(new Point(bounds.Right - IconWidth, bounds.Bottom)));
				return;
			}
			if (GridLayout.UseFixedHeaders && e.X < PinWidth)
			{
				column.Header.Fixed = !column.Header.Fixed;
				return;
			}
			HeaderClickAction action = Setting(o => o.HeaderClickAction);
			if (action == HeaderClickAction.SortSingle || action == HeaderClickAction.SortMulti)
				grid.SortByUser(column, action == HeaderClickAction.SortMulti && (ModifierKeys & Keys.Control) == Keys.Control);
		}

		/// <summary>The drop-down of a header's filter icon: all, blanks, non-blanks, or one of the column's values.</summary>
		void ShowFilterMenu(UltraGridColumn column, Point screen)
		{
			ColumnFilter current = column.Band.ColumnFilters.Find(column);
			string currentText = null;
			if (current != null && current.FilterConditions.Count == 1 && current.FilterConditions[0].ComparisionOperator == FilterComparisionOperator.Equals)
				currentText = current.FilterConditions[0].CompareValue as string;

			ContextMenuStrip menu = new ContextMenuStrip();
			menu.Items.Add("(All)", null, (s, a) => ApplyFilter(column, FilterComparisionOperator.Equals, null, true));
			menu.Items.Add("(Blanks)", null, (s, a) => ApplyFilter(column, FilterComparisionOperator.Equals, DBNull.Value, false));
			menu.Items.Add("(NonBlanks)", null, (s, a) => ApplyFilter(column, FilterComparisionOperator.NotEquals, DBNull.Value, false));
			menu.Items.Add(new ToolStripSeparator());

			List<object> values = new List<object>();
			HashSet<string> texts = new HashSet<string>();
			foreach (UltraGridRow row in column.Band.Layout.Rows.DataRows)
			{
				object value = column.GetValue(row.ListObject);
				if (value == null || value is DBNull)
					continue;
				if (texts.Add(column.GetText(value)))
					values.Add(value);
				if (values.Count >= 1000)
					break;
			}
			values.Sort((x, y) => RowsCollection.CompareValues(column, x, y));
			foreach (object value in values)
			{
				string text = column.GetText(value);
				ToolStripMenuItem item = new ToolStripMenuItem(text.Length > 80 ? text.Substring(0, 80) + "..." : text);
				item.Checked = text == currentText;
				item.Click += (s, a) => ApplyFilter(column, FilterComparisionOperator.Equals, text, false);
				menu.Items.Add(item);
			}
			menu.Closed += (s, a) => BeginInvoke(new MethodInvoker(menu.Dispose));
			menu.Show(screen);
		}

		void ApplyFilter(UltraGridColumn column, FilterComparisionOperator comparision, object value, bool clear)
		{
			ColumnFilter filter = column.Band.ColumnFilters[column].Clone();
			filter.FilterConditions.Clear();
			if (!clear)
				filter.FilterConditions.Add(comparision, value);
			grid.ChangeFilterByUser(filter);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			HitTestInfo hit = HitTest(e.X, e.Y);
			pressedHeader = hit.Type == DataGridViewHitTestType.ColumnHeader && hit.ColumnIndex >= 0 ? ColumnOf(Columns[hit.ColumnIndex]) : null;
			base.OnMouseDown(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			UltraGridColumn column = pressedHeader;
			pressedHeader = null;
			if (column != null && e.Button == MouseButtons.Left && GridLayout.ViewStyleBand == ViewStyleBand.OutlookGroupBy &&
				grid.GroupByBoxBounds.Contains(PointToScreen(e.Location)))
				grid.GroupByUser(column, true);
		}

		protected override void OnSelectionChanged(EventArgs e)
		{
			base.OnSelectionChanged(e);
			if (suppress)
				return;
			List<UltraGridRow> rows = new List<UltraGridRow>();
			foreach (DataGridViewRow viewRow in SelectedRows)
			{
				UltraGridRow row = RowAt(viewRow.Index);
				if (row != null && !(row is UltraGridSpecialRowBase))
					rows.Add(row);
			}
			rows.Sort((x, y) => x.DisplayIndex.CompareTo(y.DisplayIndex));
			List<UltraGridCell> cells = new List<UltraGridCell>();
			if (SelectionMode != DataGridViewSelectionMode.FullRowSelect && SelectionMode != DataGridViewSelectionMode.FullColumnSelect)
			{
				foreach (DataGridViewCell viewCell in SelectedCells)
				{
					if (viewCell.RowIndex < 0 || Rows[viewCell.RowIndex].Selected || Columns[viewCell.ColumnIndex].Selected)
						continue;
					UltraGridRow row = RowAt(viewCell.RowIndex);
					UltraGridColumn column = ColumnOf(Columns[viewCell.ColumnIndex]);
					if (row != null && row.IsDataRow && column != null)
						cells.Add(row.Cells[column]);
				}
			}
			List<ColumnHeader> headers = new List<ColumnHeader>();
			foreach (DataGridViewColumn viewColumn in SelectedColumns)
			{
				UltraGridColumn column = ColumnOf(viewColumn);
				if (column != null)
					headers.Add(column.Header);
			}
			Type type = null;
			if (grid.Selected.Rows.Replace(rows))
				type = typeof(UltraGridRow);
			if (grid.Selected.Cells.Replace(cells))
				type = typeof(UltraGridCell);
			if (grid.Selected.Columns.Replace(headers))
				type = typeof(ColumnHeader);
			if (type != null)
				grid.RaiseAfterSelectChange(type);
		}

		protected override void OnCurrentCellChanged(EventArgs e)
		{
			base.OnCurrentCellChanged(e);
			if (!suppress)
				grid.SetActiveRowFromView(RowAt(CurrentCellAddress.Y));
		}

		protected override void OnColumnDisplayIndexChanged(DataGridViewColumnEventArgs e)
		{
			base.OnColumnDisplayIndexChanged(e);
			if (suppress || orderPosted || !IsHandleCreated)
				return;
			// A move shifts several columns: the new order is taken once it is complete.
			orderPosted = true;
			BeginInvoke(new MethodInvoker(TakeColumnOrder));
		}

		void TakeColumnOrder()
		{
			orderPosted = false;
			UltraGridBand band = grid.FirstBand;
			if (band == null)
				return;
			List<DataGridViewColumn> shown = new List<DataGridViewColumn>();
			foreach (DataGridViewColumn viewColumn in Columns)
				shown.Add(viewColumn);
			shown.Sort((x, y) => x.DisplayIndex.CompareTo(y.DisplayIndex));
			List<UltraGridColumn> order = new List<UltraGridColumn>();
			List<ColumnHeader> headers = new List<ColumnHeader>();
			foreach (DataGridViewColumn viewColumn in shown)
			{
				order.Add(ColumnOf(viewColumn));
				if (viewColumn.Visible)
					headers.Add(ColumnOf(viewColumn).Header);
			}
			band.SetOrder(order);
			grid.RaiseAfterColPosChanged(headers.ToArray());
		}

		protected override void OnColumnWidthChanged(DataGridViewColumnEventArgs e)
		{
			base.OnColumnWidthChanged(e);
			UltraGridColumn column = ColumnOf(e.Column);
			if (suppress || column == null)
				return;
			column.SetWidth(e.Column.Width);
			grid.RaiseAfterColPosChanged(new[] { column.Header });
		}

		protected override void OnDataError(bool displayErrorDialogIfNoHandler, DataGridViewDataErrorEventArgs e)
		{
			e.ThrowException = false;
			base.OnDataError(false, e);
		}

		#endregion
	}
}
