// Stands in for Infragistics.Excel.WorksheetCell: a cell of a worksheet; its Value is written as a
// number, boolean, date or text cell, as the value is.
using System;
using NPOI.SS.UserModel;

namespace Infragistics.Excel
{
	public class WorksheetCell
	{
		/// <summary>The longest text a cell holds.</summary>
		const int MaxTextLength = 32767;

		readonly Worksheet worksheet;

		internal WorksheetCell(Worksheet worksheet, ICell cell)
		{
			this.worksheet = worksheet;
			Cell = cell;
		}

		public int RowIndex => Cell.RowIndex;

		public int ColumnIndex => Cell.ColumnIndex;

		public object Value
		{
			get
			{
				switch (Cell.CellType)
				{
					case CellType.Numeric:
						return DateUtil.IsCellDateFormatted(Cell) ? (object)Cell.DateCellValue : Cell.NumericCellValue;
					case CellType.Boolean:
						return Cell.BooleanCellValue;
					case CellType.String:
						return Cell.StringCellValue;
					default:
						return null;
				}
			}
			set
			{
				switch (value)
				{
					case null:
					case DBNull _:
						Cell.SetBlank();
						break;
					case bool flag:
						Cell.SetCellValue(flag);
						break;
					case DateTime date:
						Cell.SetCellValue(date);
						Cell.CellStyle = worksheet.Workbook.DateStyle;
						break;
					case byte _:
					case sbyte _:
					case short _:
					case ushort _:
					case int _:
					case uint _:
					case long _:
					case ulong _:
					case float _:
					case double _:
					case decimal _:
						Cell.SetCellValue(Convert.ToDouble(value));
						break;
					default:
						string text = value.ToString();
						Cell.SetCellValue(text.Length > MaxTextLength ? text.Substring(0, MaxTextLength) : text);
						break;
				}
			}
		}

		/// <summary>Draws the cell's text bold (a header cell).</summary>
		public void SetBold()
		{
			Cell.CellStyle = worksheet.Workbook.BoldStyle;
		}

		internal ICell Cell { get; }
	}
}
