// Stands in for Infragistics.Shared.PropChangeInfo: which property changed (PropId), as handed to
// the OnPropertyChanged overrides. Of the controls here only UltraTree reports such changes, so
// PropId is one of its PropertyIds (callers compare it with them directly and cast it to them).
using Infragistics.Win.UltraWinTree;

namespace Infragistics.Shared
{
	public partial class PropChangeInfo
	{
		internal PropChangeInfo(PropertyIds propId)
		{
			PropId = propId;
		}

		public PropertyIds PropId { get; }
	}
}
