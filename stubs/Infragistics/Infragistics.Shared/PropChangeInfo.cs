// Stands in for Infragistics.Shared.PropChangeInfo: which object changed which property (PropId),
// and the change that set it off, as handed to the OnPropertyChanged overrides.
namespace Infragistics.Shared
{
	public partial class PropChangeInfo
	{
		public PropChangeInfo(object source, object propId, PropChangeInfo trigger)
		{
			Source = source;
			PropId = propId;
			Trigger = trigger;
		}

		public object Source { get; }

		public object PropId { get; }

		public PropChangeInfo Trigger { get; }
	}
}
