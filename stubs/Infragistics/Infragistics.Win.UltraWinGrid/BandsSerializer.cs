// Stands in for the BandsSerializer collection of Infragistics.Win.UltraWinGrid.UltraGridLayout: the
// band templates the designer wrote; a band made when data is bound takes its Override settings from
// the template at its index.
using System.Collections.Generic;

namespace Infragistics.Win.UltraWinGrid
{
	public class BandsSerializer
	{
		readonly List<UltraGridBand> bands = new List<UltraGridBand>();

		internal BandsSerializer()
		{
		}

		public int Count => bands.Count;

		public void Add(UltraGridBand band)
		{
			bands.Add(band);
		}

		internal UltraGridBand Find(int index)
		{
			return index < bands.Count ? bands[index] : null;
		}
	}
}
