// Stands in for Infragistics.Excel.Workbook: a spreadsheet workbook of worksheets, kept as an NPOI
// workbook (HSSF for .xls, XSSF for .xlsx) and saved to a file that spreadsheet programs open.
using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;

namespace Infragistics.Excel
{
	public class Workbook
	{
		ICellStyle dateStyle;
		ICellStyle boldStyle;

		public Workbook()
			: this(WorkbookFormat.Excel97To2003)
		{
		}

		public Workbook(WorkbookFormat format)
		{
			CurrentFormat = format;
			Book = format == WorkbookFormat.Excel2007 ? (IWorkbook)new XSSFWorkbook() : new HSSFWorkbook();
			Worksheets = new WorksheetCollection(this);
		}

		public WorkbookFormat CurrentFormat { get; }

		public WorksheetCollection Worksheets { get; }

		/// <summary>The number of rows a worksheet of this format holds.</summary>
		public int MaxRowCount => CurrentFormat == WorkbookFormat.Excel2007 ? 1048576 : 65536;

		/// <summary>The number of columns a worksheet of this format holds.</summary>
		public int MaxColumnCount => CurrentFormat == WorkbookFormat.Excel2007 ? 16384 : 256;

		/// <summary>Writes the workbook to <paramref name="fileName"/> (replacing the file).</summary>
		public void Save(string fileName)
		{
			using (FileStream stream = new FileStream(fileName, FileMode.Create, FileAccess.Write))
				Save(stream);
		}

		public void Save(Stream stream)
		{
			if (Worksheets.Count == 0)
				Worksheets.Add("Sheet1");
			Book.Write(stream, true);
		}

		internal IWorkbook Book { get; }

		/// <summary>The style of cells holding dates.</summary>
		internal ICellStyle DateStyle
		{
			get
			{
				if (dateStyle == null)
				{
					dateStyle = Book.CreateCellStyle();
					dateStyle.DataFormat = Book.CreateDataFormat().GetFormat("yyyy-mm-dd hh:mm:ss");
				}
				return dateStyle;
			}
		}

		/// <summary>The style of header cells: bold.</summary>
		internal ICellStyle BoldStyle
		{
			get
			{
				if (boldStyle == null)
				{
					boldStyle = Book.CreateCellStyle();
					IFont font = Book.CreateFont();
					font.IsBold = true;
					boldStyle.SetFont(font);
				}
				return boldStyle;
			}
		}
	}
}
