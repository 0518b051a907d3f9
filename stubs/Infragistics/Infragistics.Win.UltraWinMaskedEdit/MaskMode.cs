// Stands in for Infragistics.Win.UltraWinMaskedEdit.MaskMode: whether a masked value includes the
// mask's literal characters.
namespace Infragistics.Win.UltraWinMaskedEdit
{
	public enum MaskMode
	{
		Raw,
		IncludeLiterals
	}
}
