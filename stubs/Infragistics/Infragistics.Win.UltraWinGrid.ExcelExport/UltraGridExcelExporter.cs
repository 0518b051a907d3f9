// Stands in for Infragistics.Win.UltraWinGrid.ExcelExport.UltraGridExcelExporter: writes the rows an
// UltraGrid shows (filtered-out rows left out, group-by rows as outline headings, child rows under
// their parents) with the shown columns in their on-screen order and a bold header row into an
// Infragistics.Excel workbook, and saves it (.xlsx for that extension, else .xls). It raises RowExporting
// before each row (a handler may cancel) and EndExport at the end. It only reads the grid's rows, so it
// may run on a worker thread.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using Infragistics.Excel;

namespace Infragistics.Win.UltraWinGrid.ExcelExport
{
	public class UltraGridExcelExporter : Component
	{
		public UltraGridExcelExporter()
		{
		}

		public UltraGridExcelExporter(IContainer container)
			: this()
		{
			container?.Add(this);
		}

		public FileLimitBehaviour FileLimitBehaviour { get; set; }

		public event RowExportingEventHandler RowExporting;

		public event EndExportEventHandler EndExport;

		/// <summary>Exports <paramref name="grid"/> to a new workbook saved as <paramref name="fileName"/> (unless cancelled).</summary>
		public Workbook Export(UltraGrid grid, string fileName)
		{
			WorkbookFormat format = string.Equals(Path.GetExtension(fileName), ".xlsx", StringComparison.OrdinalIgnoreCase)
				? WorkbookFormat.Excel2007 : WorkbookFormat.Excel97To2003;
			Workbook workbook = new Workbook(format);
			if (Export(grid, workbook.Worksheets.Add("Sheet1")))
				workbook.Save(fileName);
			return workbook;
		}

		/// <summary>Exports <paramref name="grid"/> into <paramref name="worksheet"/>; false when a handler cancelled.</summary>
		public bool Export(UltraGrid grid, Worksheet worksheet)
		{
			Exporter exporter = new Exporter(this, worksheet);
			exporter.Run(grid);
			EndExport?.Invoke(this, new EndExportEventArgs(worksheet.Workbook, worksheet, exporter.RowIndex, exporter.Canceled));
			return !exporter.Canceled;
		}

		/// <summary>The state of one export.</summary>
		class Exporter
		{
			readonly UltraGridExcelExporter owner;
			readonly Worksheet worksheet;
			readonly int maxRows;
			readonly int maxColumns;
			bool full;

			public Exporter(UltraGridExcelExporter owner, Worksheet worksheet)
			{
				this.owner = owner;
				this.worksheet = worksheet;
				maxRows = worksheet.Workbook.MaxRowCount;
				maxColumns = worksheet.Workbook.MaxColumnCount;
			}

			public int RowIndex { get; private set; }

			public bool Canceled { get; private set; }

			public void Run(UltraGrid grid)
			{
				if (grid.DisplayLayout.Bands.Count == 0)
					return;
				List<UltraGridColumn> columns = ShownColumns(grid.DisplayLayout.Bands[0]);
				WriteHeader(columns);
				WriteRows(grid.Rows, 0);
			}

			List<UltraGridColumn> ShownColumns(UltraGridBand band)
			{
				List<UltraGridColumn> columns = new List<UltraGridColumn>();
				foreach (UltraGridColumn column in band.OrderedColumns)
					if (!column.Hidden)
						columns.Add(column);
				if (columns.Count > maxColumns)
				{
					if (owner.FileLimitBehaviour != FileLimitBehaviour.TruncateData)
						throw new InvalidOperationException(string.Format("The grid has more columns than a worksheet holds ({0}).", maxColumns));
					columns.RemoveRange(maxColumns, columns.Count - maxColumns);
				}
				return columns;
			}

			bool NextRowFits()
			{
				if (RowIndex < maxRows)
					return true;
				if (owner.FileLimitBehaviour != FileLimitBehaviour.TruncateData)
					throw new InvalidOperationException(string.Format("The grid has more rows than a worksheet holds ({0}).", maxRows));
				full = true;
				return false;
			}

			void WriteHeader(List<UltraGridColumn> columns)
			{
				if (!NextRowFits())
					return;
				WorksheetRow row = worksheet.Rows[RowIndex++];
				for (int i = 0; i < columns.Count; i++)
				{
					WorksheetCell cell = row.Cells[i];
					cell.Value = columns[i].Header.Caption;
					cell.SetBold();
					int width = columns[i].Width > 0 ? columns[i].Width : 100;
					worksheet.Columns[i].Width = width * 256 / 7;
				}
			}

			void WriteRows(RowsCollection rows, int level)
			{
				RowFilterAction filterAction = rows.Band?.Resolve(o => o.RowFilterAction) ?? RowFilterAction.Default;
				bool skipFilteredOut = filterAction == RowFilterAction.Default || filterAction == RowFilterAction.HideFilteredOutRows;
				List<UltraGridColumn> columns = null;
				foreach (UltraGridRow row in rows)
				{
					if (Canceled || full)
						return;
					if (skipFilteredOut && row.IsFilteredOut)
						continue;
					if (row is UltraGridGroupByRow groupRow)
					{
						if (!NextRowFits())
							return;
						WorksheetRow heading = worksheet.Rows[RowIndex++];
						heading.Cells[0].Value = groupRow.Description;
						heading.Cells[0].SetBold();
						heading.OutlineLevel = level;
						WriteRows(groupRow.Rows, level + 1);
						continue;
					}
					if (!row.IsDataRow)
						continue;
					if (!NextRowFits())
						return;
					RowExportingEventArgs e = new RowExportingEventArgs(row, worksheet, RowIndex);
					owner.RowExporting?.Invoke(owner, e);
					if (e.Cancel)
					{
						Canceled = true;
						return;
					}
					if (columns == null)
						columns = ShownColumns(row.Band);
					WorksheetRow sheetRow = worksheet.Rows[RowIndex++];
					sheetRow.OutlineLevel = level;
					for (int i = 0; i < columns.Count; i++)
					{
						object value = columns[i].GetValue(row.ListObject);
						sheetRow.Cells[i].Value = IsPlain(value) ? value : columns[i].GetText(value);
					}
					if (row.ChildBands != null)
						foreach (UltraGridChildBand childBand in row.ChildBands)
							WriteRows(childBand.Rows, level + 1);
				}
			}

			/// <summary>True for the values a worksheet cell holds as they are (numbers, booleans, dates, blanks).</summary>
			static bool IsPlain(object value)
			{
				return value == null || value is DBNull || value is bool || value is DateTime ||
					(value is IConvertible && !(value is string) && !(value is char) && Type.GetTypeCode(value.GetType()) >= TypeCode.SByte &&
					Type.GetTypeCode(value.GetType()) <= TypeCode.Decimal);
			}
		}
	}
}
