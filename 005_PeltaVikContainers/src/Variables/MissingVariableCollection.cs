/*
 * Keeps an ordered list of MissingVariable entries that are meant to be unique by name. Lookups
 * pass the given name through CombineVariable.PrepareName and compare it ordinally, ignoring case,
 * with each stored Name. Add and Insert first remove any entry with the same name, so the newest
 * entry replaces older ones, but the indexer setter does no such check.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace PeltaVik.Containers.Variables
{
	public class MissingVariableCollection : IList<MissingVariable>
	{
		private readonly List<MissingVariable> items = new List<MissingVariable>();

		public int Count
		{
			get { return items.Count; }
		}

		public bool IsReadOnly
		{
			get { return false; }
		}

		public MissingVariable this[int index]
		{
			get { return items[index]; }
			set { items[index] = value; }
		}

		public void Add(MissingVariable item)
		{
			if (item == null)
			{
				throw new ArgumentNullException("item");
			}
			// Removing first means re-adding a known name moves it to the end instead of
			// duplicating it.
			Remove(item);
			items.Add(item);
		}

		public void Clear()
		{
			items.Clear();
		}

		public bool Contains(MissingVariable item)
		{
			if (item == null)
			{
				throw new ArgumentNullException("item");
			}
			return Contains(item.Name);
		}

		public void CopyTo(MissingVariable[] array, int arrayIndex)
		{
			items.CopyTo(array, arrayIndex);
		}

		public bool Remove(MissingVariable item)
		{
			if (item == null)
			{
				throw new ArgumentNullException("item");
			}
			return (Remove(item.Name));
		}

		public IEnumerator<MissingVariable> GetEnumerator()
		{
			return (IEnumerator<MissingVariable>) items.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return (IEnumerator) items.GetEnumerator();
		}

		public int IndexOf(MissingVariable item)
		{
			if (item == null)
			{
				throw new ArgumentNullException("item");
			}
			return (IndexOf(item.Name));
		}

		public void Insert(int index, MissingVariable item)
		{
			// A null item throws here, through IndexOf(MissingVariable).
			int indexOf = IndexOf(item);
			if (-1 != indexOf)
			{
				RemoveAt(indexOf);
				// Removal shifts later items down by one, so the target index drops too: with
				// [A,B,C], Insert(2, A) removes A to give [B,C], uses index 1, and yields [B,A,C].
				if (indexOf < index)
				{
					index--;
				}
			}

			items.Insert(index, item);
		}

		public void RemoveAt(int index)
		{
			items.RemoveAt(index);
		}

		public void Add(string name)
		{
			MissingVariable WixVariable = new MissingVariable(name);
			Add(WixVariable);
		}

		public bool Contains(string name)
		{
			return (-1 != IndexOf(name));
		}

		public MissingVariable GetItem(string name)
		{
			int indexOf = IndexOf(name);
			if (-1 == indexOf)
			{
				return null;
			}
			return items[indexOf];
		}

		public int IndexOf(string name)
		{
			// The name is prepared the same way as in Remove(string), so both methods match the
			// same entries.
			name = CombineVariable.PrepareName(name);
			for (int i = 0; i < items.Count; ++i)
			{
				MissingVariable variable = items[i];
				// Null slots, which the indexer setter allows, are skipped rather than compared.
				if (null != variable && (0 == String.Compare(variable.Name, name, StringComparison.OrdinalIgnoreCase)))
				{
					return i;
				}
			}

			return -1;
		}

		public bool Remove(string name)
		{
			name = CombineVariable.PrepareName(name);
			bool returnVariable = false;
			// Walking backward keeps the indices still to be visited valid after RemoveAt, and
			// removes every matching entry, not just the first.
			for (int i = (items.Count - 1); i >= 0; --i)
			{
				MissingVariable variable = items[i];
				if (null != variable && (0 == String.Compare(variable.Name, name, StringComparison.OrdinalIgnoreCase)))
				{
					items.RemoveAt(i);
					returnVariable = true;
				}
			}

			return returnVariable;
		}
	}
}
