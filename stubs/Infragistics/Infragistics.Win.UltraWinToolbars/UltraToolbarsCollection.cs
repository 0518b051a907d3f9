// Stands in for Infragistics.Win.UltraWinToolbars.UltraToolbarsCollection (Infragistics NetAdvantage): the toolbars of
// a toolbars manager, by key.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Infragistics.Win.UltraWinToolbars
{
	public class UltraToolbarsCollection : IEnumerable<UltraToolbar>
	{
		private readonly UltraToolbarsManager manager;
		private readonly List<UltraToolbar> toolbars = new List<UltraToolbar>();

		internal UltraToolbarsCollection(UltraToolbarsManager manager)
		{
			this.manager = manager;
		}

		public int Count
		{
			get { return this.toolbars.Count; }
		}

		public UltraToolbar this[int index]
		{
			get { return this.toolbars[index]; }
		}

		public UltraToolbar this[string key]
		{
			get
			{
				UltraToolbar toolbar = this.toolbars.Find(t => t.Key == key);
				if (null == toolbar)
				{
					throw new KeyNotFoundException("No toolbar has the key '" + key + "'.");
				}
				return toolbar;
			}
		}

		public bool Exists(string key)
		{
			return this.toolbars.Exists(t => t.Key == key);
		}

		public int Add(UltraToolbar toolbar)
		{
			toolbar.ToolbarsManager = this.manager;
			this.toolbars.Add(toolbar);
			this.manager.MergePendingState();
			this.manager.InvalidateToolbars();
			return this.toolbars.Count - 1;
		}

		public UltraToolbar Add(string key)
		{
			UltraToolbar toolbar = new UltraToolbar(key);
			this.Add(toolbar);
			return toolbar;
		}

		public void AddRange(UltraToolbar[] toolbars)
		{
			foreach (UltraToolbar toolbar in toolbars)
			{
				toolbar.ToolbarsManager = this.manager;
				this.toolbars.Add(toolbar);
			}
			this.manager.MergePendingState();
			this.manager.InvalidateToolbars();
		}

		public void Remove(UltraToolbar toolbar)
		{
			if (this.toolbars.Remove(toolbar))
			{
				toolbar.ToolbarsManager = null;
				this.manager.InvalidateToolbars();
			}
		}

		public IEnumerator<UltraToolbar> GetEnumerator()
		{
			return this.toolbars.ToArray().AsEnumerable().GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}
	}
}
