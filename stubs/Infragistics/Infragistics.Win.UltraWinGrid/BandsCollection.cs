// Stands in for Infragistics.Win.UltraWinGrid.BandsCollection: the bands of the bound data, the first
// one for the bound list itself and one more for each child relation.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Infragistics.Win.UltraWinGrid
{
	public class BandsCollection : IEnumerable
	{
		readonly List<UltraGridBand> bands = new List<UltraGridBand>();

		internal BandsCollection()
		{
		}

		public int Count => bands.Count;

		public UltraGridBand this[int index] => bands[index];

		public UltraGridBand this[string key]
		{
			get
			{
				foreach (UltraGridBand band in bands)
					if (string.Equals(band.Key, key, StringComparison.OrdinalIgnoreCase))
						return band;
				throw new ArgumentException("Key not found: " + key, nameof(key));
			}
		}

		internal void Add(UltraGridBand band)
		{
			bands.Add(band);
		}

		internal void Clear()
		{
			bands.Clear();
		}

		public IEnumerator GetEnumerator()
		{
			return bands.GetEnumerator();
		}
	}
}
