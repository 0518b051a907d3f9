// Stands in for Infragistics.Win.UltraWinMaskedEdit.MaskedEditTabNavigation: whether Tab moves to
// the next section of a masked editor or to the next control.
namespace Infragistics.Win.UltraWinMaskedEdit
{
	public enum MaskedEditTabNavigation
	{
		NextSection,
		NextControl
	}
}
