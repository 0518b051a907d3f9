// Stands in for Infragistics.Win.UltraWinGrid.ExcelExport.FileLimitBehaviour: what the exporter does when
// the grid has more rows or columns than a worksheet of the file's format holds.
namespace Infragistics.Win.UltraWinGrid.ExcelExport
{
	public enum FileLimitBehaviour
	{
		/// <summary>Stop with an exception.</summary>
		ThrowException,

		/// <summary>Write the rows and columns that fit and leave out the rest.</summary>
		TruncateData
	}
}
