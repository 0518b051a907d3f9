// Stands in for Infragistics.Shared.PropChangeInfo: which object changed which property (PropId),
// and the change that set it off, as handed to the OnPropertyChanged overrides. Of the controls
// here only UltraTree reports such changes, so PropId is one of its PropertyIds (callers compare
// it with them directly and cast it to them).
using Infragistics.Win.UltraWinTree;

namespace Infragistics.Shared
{
	public partial class PropChangeInfo
	{
		public PropChangeInfo(object source, PropertyIds propId, PropChangeInfo trigger)
		{
			Source = source;
			PropId = propId;
			Trigger = trigger;
		}

		public object Source { get; }

		public PropertyIds PropId { get; }

		public PropChangeInfo Trigger { get; }
	}
}
