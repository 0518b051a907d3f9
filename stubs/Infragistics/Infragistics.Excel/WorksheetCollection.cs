// Stands in for Infragistics.Excel.WorksheetCollection: the worksheets of a workbook.
using System.Collections;
using System.Collections.Generic;

namespace Infragistics.Excel
{
	public class WorksheetCollection : IEnumerable
	{
		readonly Workbook workbook;
		readonly List<Worksheet> worksheets = new List<Worksheet>();

		internal WorksheetCollection(Workbook workbook)
		{
			this.workbook = workbook;
		}

		public int Count => worksheets.Count;

		public Worksheet this[int index] => worksheets[index];

		/// <summary>Adds a worksheet named <paramref name="name"/> at the end of the workbook.</summary>
		public Worksheet Add(string name)
		{
			Worksheet worksheet = new Worksheet(workbook, workbook.Book.CreateSheet(name));
			worksheets.Add(worksheet);
			return worksheet;
		}

		public IEnumerator GetEnumerator()
		{
			return worksheets.GetEnumerator();
		}
	}
}
