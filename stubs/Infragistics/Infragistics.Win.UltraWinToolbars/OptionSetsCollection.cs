// Stands in for Infragistics.Win.UltraWinToolbars.OptionSetsCollection (Infragistics NetAdvantage): the option sets of
// a toolbars manager, by key.
using System.Collections;
using System.Collections.Generic;

namespace Infragistics.Win.UltraWinToolbars
{
	public class OptionSetsCollection : IEnumerable
	{
		private readonly List<OptionSet> sets = new List<OptionSet>();

		public int Count
		{
			get { return this.sets.Count; }
		}

		public OptionSet this[int index]
		{
			get { return this.sets[index]; }
		}

		public OptionSet this[string key]
		{
			get
			{
				OptionSet set = this.GetOrNull(key);
				if (null == set)
				{
					throw new KeyNotFoundException("No option set has the key '" + key + "'.");
				}
				return set;
			}
		}

		public int Add(OptionSet optionSet)
		{
			this.sets.Add(optionSet);
			return this.sets.Count - 1;
		}

		public OptionSet Add(string key)
		{
			OptionSet set = new OptionSet(key);
			this.sets.Add(set);
			return set;
		}

		public bool Exists(string key)
		{
			return null != this.GetOrNull(key);
		}

		internal OptionSet GetOrNull(string key)
		{
			return this.sets.Find(s => s.Key == key);
		}

		public IEnumerator GetEnumerator()
		{
			return this.sets.GetEnumerator();
		}
	}
}
