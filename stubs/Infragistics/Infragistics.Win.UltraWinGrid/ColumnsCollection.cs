// Stands in for Infragistics.Win.UltraWinGrid.ColumnsCollection: the columns of a band, in the order
// of the bound properties, found by index or by key.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Infragistics.Win.UltraWinGrid
{
	public class ColumnsCollection : IEnumerable
	{
		readonly List<UltraGridColumn> columns = new List<UltraGridColumn>();

		internal ColumnsCollection()
		{
		}

		public int Count => columns.Count;

		public UltraGridColumn this[int index] => columns[index];

		/// <summary>The column with this key; an ArgumentException when the band has none.</summary>
		public UltraGridColumn this[string key]
		{
			get
			{
				UltraGridColumn column = Find(key);
				if (column == null)
					throw new ArgumentException("Key not found: " + key, nameof(key));
				return column;
			}
		}

		public bool Exists(string key)
		{
			return Find(key) != null;
		}

		internal UltraGridColumn Find(string key)
		{
			foreach (UltraGridColumn column in columns)
				if (string.Equals(column.Key, key, StringComparison.Ordinal))
					return column;
			foreach (UltraGridColumn column in columns)
				if (string.Equals(column.Key, key, StringComparison.OrdinalIgnoreCase))
					return column;
			return null;
		}

		internal void Add(UltraGridColumn column)
		{
			columns.Add(column);
		}

		public IEnumerator GetEnumerator()
		{
			return columns.GetEnumerator();
		}
	}
}
