// Stands in for Infragistics.Win.UltraWinTree.PropertyIds: the ids a tree reports to OnPropertyChanged (ChangeInfo.PropId): a property changed or a method such as a sort ran.
namespace Infragistics.Win.UltraWinTree
{
	public enum PropertyIds
	{
		Override,
		Sort,
		ExecutingMethodIgnoreProps
	}
}
