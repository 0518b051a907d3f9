// Stands in for Infragistics.Win.UltraWinToolbars.UltraToolbarsEventManager (Infragistics NetAdvantage): switches
// single events of a toolbars manager off and on; a switched-off event is not raised.
using System.Collections.Generic;

namespace Infragistics.Win.UltraWinToolbars
{
	public class UltraToolbarsEventManager
	{
		private readonly HashSet<ToolbarEventIds> disabled = new HashSet<ToolbarEventIds>();

		internal UltraToolbarsEventManager()
		{
		}

		public void SetEnabled(ToolbarEventIds eventId, bool enabled)
		{
			if (enabled)
			{
				this.disabled.Remove(eventId);
			}
			else
			{
				this.disabled.Add(eventId);
			}
		}

		public bool IsEnabled(ToolbarEventIds eventId)
		{
			return !this.disabled.Contains(eventId);
		}
	}
}
