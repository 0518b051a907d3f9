// Stands in for Infragistics.Excel.WorkbookFormat: the file format a workbook is saved in.
namespace Infragistics.Excel
{
	public enum WorkbookFormat
	{
		/// <summary>The binary .xls format (at most 65,536 rows and 256 columns a worksheet).</summary>
		Excel97To2003,

		/// <summary>The Office Open XML .xlsx format (at most 1,048,576 rows and 16,384 columns a worksheet).</summary>
		Excel2007
	}
}
