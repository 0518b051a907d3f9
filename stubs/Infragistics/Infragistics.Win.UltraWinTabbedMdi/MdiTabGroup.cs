// Stands in for Infragistics.Win.UltraWinTabbedMdi.MdiTabGroup (Infragistics NetAdvantage): a group of MDI tabs sharing
// one part of the MDI area (groups side by side, or above each other, by the manager's Orientation).
using System.Collections.Generic;

namespace Infragistics.Win.UltraWinTabbedMdi
{
	public class MdiTabGroup
	{
		internal MdiTabGroup(UltraTabbedMdiManager manager)
		{
			this.Manager = manager;
		}

		public UltraTabbedMdiManager Manager { get; }

		/// <summary>The place of the group among the manager's groups.</summary>
		public int Index
		{
			get { return this.Manager.TabGroups.IndexOf(this); }
		}

		internal List<MdiTab> Tabs { get; } = new List<MdiTab>();

		/// <summary>The tab shown in the group's part of the MDI area.</summary>
		internal MdiTab SelectedTab { get; set; }
	}
}
