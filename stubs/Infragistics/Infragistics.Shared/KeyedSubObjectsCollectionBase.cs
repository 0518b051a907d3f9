// Stands in for Infragistics.Shared.KeyedSubObjectsCollectionBase: an ordered list of keyed
// sub-objects, found by index or by Key, that tells each item when it joins or leaves it.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Infragistics.Shared
{
	public abstract partial class KeyedSubObjectsCollectionBase : IEnumerable
	{
		readonly List<KeyedSubObjectBase> items = new List<KeyedSubObjectBase>();

		public int Count => items.Count;

		protected IList<KeyedSubObjectBase> List => items;

		public bool Exists(string key) => IndexOf(key) >= 0;

		internal int IndexOf(string key)
		{
			if (key == null)
				return -1;
			for (int i = 0; i < items.Count; i++)
				if (string.Equals(items[i].Key, key, StringComparison.OrdinalIgnoreCase))
					return i;
			return -1;
		}

		internal int IndexOf(KeyedSubObjectBase item) => items.IndexOf(item);

		protected KeyedSubObjectBase GetItem(int index) => items[index];

		protected KeyedSubObjectBase GetItem(string key)
		{
			int index = IndexOf(key);
			if (index < 0)
				throw new ArgumentException("No item has the key '" + key + "'.", nameof(key));
			return items[index];
		}

		/// <summary>Puts <paramref name="item"/> at <paramref name="index"/> and tells it so.</summary>
		protected virtual void InternalInsert(int index, KeyedSubObjectBase item)
		{
			if (item.Key != null && item.Key.Length > 0 && Exists(item.Key))
				throw new ArgumentException("Key already exists: " + item.Key);
			items.Insert(index, item);
			item.OnAddedToCollection(this);
		}

		protected virtual void InternalRemove(KeyedSubObjectBase item)
		{
			if (items.Remove(item))
				item.OnRemovedFromCollection(this);
		}

		protected virtual void InternalClear()
		{
			KeyedSubObjectBase[] old = items.ToArray();
			items.Clear();
			foreach (KeyedSubObjectBase item in old)
				item.OnRemovedFromCollection(this);
		}

		public IEnumerator GetEnumerator() => items.ToArray().GetEnumerator();
	}
}
