// Stands in for Infragistics.Win.UltraWinTree.UltraTreeColumnSettings: where a tree keeps its
// column layout (RootColumnSet).
namespace Infragistics.Win.UltraWinTree
{
	public partial class UltraTreeColumnSettings
	{
		public UltraTreeColumnSet RootColumnSet { get; set; }
	}
}
