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

		public int IndexOf(string key)
		{
			if (key == null)
				return -1;
			for (int i = 0; i < items.Count; i++)
				if (string.Equals(items[i].Key, key, StringComparison.OrdinalIgnoreCase))
					return i;
			return -1;
		}

		public int IndexOf(object item) => item is KeyedSubObjectBase k ? items.IndexOf(k) : -1;

		public bool Contains(object item) => IndexOf(item) >= 0;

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
			if (item.PrimaryCollection == null)
				item.PrimaryCollection = this;
			item.OnAddedToCollection(this);
		}

		protected virtual void InternalRemove(KeyedSubObjectBase item)
		{
			if (items.Remove(item))
			{
				if (item.PrimaryCollection == this)
					item.PrimaryCollection = null;
				item.OnRemovedFromCollection(this);
			}
		}

		protected virtual void InternalClear()
		{
			KeyedSubObjectBase[] old = items.ToArray();
			items.Clear();
			foreach (KeyedSubObjectBase item in old)
			{
				if (item.PrimaryCollection == this)
					item.PrimaryCollection = null;
				item.OnRemovedFromCollection(this);
			}
		}

		public IEnumerator GetEnumerator() => items.ToArray().GetEnumerator();
	}
}
