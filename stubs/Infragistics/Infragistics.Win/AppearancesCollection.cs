// Stands in for Infragistics.Win.AppearancesCollection: the named appearances a control keeps so
// that its parts can share them.
using System.Collections;
using Infragistics.Shared;

namespace Infragistics.Win
{
	public partial class AppearancesCollection : KeyedSubObjectsCollectionBase
	{
		/// <summary>The appearance with <paramref name="key"/>, null for none.</summary>
		public Appearance this[string key]
		{
			get
			{
				int index = IndexOf(key);
				return index < 0 ? null : (Appearance)GetItem(index);
			}
		}

		/// <summary>Adds a new appearance under <paramref name="key"/> and returns it.</summary>
		public Appearance Add(string key)
		{
			Appearance appearance = new Appearance(key);
			InternalInsert(Count, appearance);
			return appearance;
		}

		public int Add(Appearance appearance)
		{
			InternalInsert(Count, appearance);
			return Count - 1;
		}

	}
}
