using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using PeltaVik.Data;

namespace PeltaVik.Containers.Variables
{
	/// <summary>
	/// Represents a collection of replaced variables.
	/// </summary>
	public class ReplacedVariableCollection : IList<ReplacedVariable>
	{
		#region Fields

		private readonly List<ReplacedVariable> items = new List<ReplacedVariable>();

		#endregion

		#region Properties

		//
		// Count
		//

		/// <summary>
		/// Gets the number of elements contained.
		/// </summary>
		public int Count
		{
			get { return items.Count; }
		}

		//
		// IsReadOnly
		//

		/// <summary>
		/// Gets a value indicating whether the interface is read-only. Always returns false;
		/// </summary>
		public bool IsReadOnly
		{
			get { return false; }
		}

		#endregion

		#region Items

		//
		// this[int index]
		//

		/// <summary>
		/// Gets or sets an element by the zero-based index.
		/// </summary>
		/// <param name="index">Zero-based element index</param>
		/// <returns>An element at the index.</returns>
		public ReplacedVariable this[int index]
		{
			get { return items[index]; }
			set { items[index] = value; }
		}

		#endregion

		#region ICollection

		//
		// Add
		//

		/// <summary>
		/// Adds an item to the collection. Removes a prior existing item with the same name.
		/// </summary>
		/// <param name="item">The object to add.</param>
		public void Add(ReplacedVariable item)
		{
			if (item == null) { throw new ArgumentNullException("item"); }

			// Removing first keeps names unique. A replaced item ends up at the end of the list,
			// not in its old position.
			Remove(item);
			items.Add(item);
		}

		//
		// Clear
		//

		/// <summary>
		/// Removes all items from the collection.
		/// </summary>
		public void Clear()
		{
			items.Clear();
		}

		//
		// Contains
		//

		/// <summary>
		/// Determines whether the collection contains a specific value.
		/// </summary>
		/// <param name="item">The object to locate in the collection.</param>
		/// <returns>True if the value is found in the collection; otherwise, false.</returns>
		public bool Contains(ReplacedVariable item)
		{
			if (item == null) { throw new ArgumentNullException("item"); }

			return Contains(item.Name);
		}

		//
		// CopyTo
		//

		/// <summary>
		/// Copies the elements of the collection to an array.
		/// </summary>
		/// <param name="array">The one-dimensional array that is the destination of the copied elements.</param>
		/// <param name="arrayIndex">The zero-based index in array at which copying begins.</param>
		public void CopyTo(ReplacedVariable[] array, int arrayIndex)
		{
			items.CopyTo(array, arrayIndex);
		}

		//
		// Remove (T)
		//

		/// <summary>
		/// Removes all items with the same name as the specified object from the collection.
		/// </summary>
		/// <param name="item">The object to remove from the collection.</param>
		/// <returns>True if item was successfully removed; otherwise, false.</returns>
		public bool Remove(ReplacedVariable item)
		{
			if (item == null) { throw new ArgumentNullException("item"); }

			return Remove(item.Name);
		}

		#endregion

		#region IReadOnlyCollection

		//
		// GetEnumerator
		//

		/// <summary>
		/// Returns an enumerator that iterates through the collection.
		/// </summary>
		public IEnumerator<ReplacedVariable> GetEnumerator()
		{
			return items.GetEnumerator();
		}

		//
		// GetEnumerator
		//

		/// <summary>
		/// Returns an enumerator that iterates through the collection.
		/// </summary>
		IEnumerator IEnumerable.GetEnumerator()
		{
			return items.GetEnumerator();
		}

		#endregion

		#region IList

		//
		// IndexOf(ReplacedVariable item)
		//

		/// <summary>
		/// Determines the index of a specific item in the collection.
		/// </summary>
		/// <param name="item">The object to locate in the collection.</param>
		/// <returns>The index of item if found in the list; otherwise, -1.</returns>
		public int IndexOf(ReplacedVariable item)
		{
			if (item == null) { throw new ArgumentNullException("item"); }

			return IndexOf(item.Name);
		}

		//
		// Insert
		//

		/// <summary>
		/// Inserts an item to the collection at the specified index. Removes a prior existing item with the same name.
		/// </summary>
		/// <param name="index">The zero-based index at which item should be inserted.</param>
		/// <param name="item">The object to insert.</param>
		public void Insert(int index, ReplacedVariable item)
		{
			// A null item throws ArgumentNullException here, before the list is touched.
			int oldIndex = IndexOf(item);

			if (-1 != oldIndex) {
				RemoveAt(oldIndex);

				// Removing the old entry shifts later items down by one, so a target index past it
				// must shift too. Example: with [A, B, C], inserting B at 3 removes B at 1, giving
				// [A, C], and inserts at 2, giving [A, C, B]. Without the shift, index 3 would be
				// past the end and throw.
				if (oldIndex < index) {
					index--;
				}
			}

			// Because any earlier entry with this name is gone, each name appears at most once
			// after the insert.
			items.Insert(index, item);
		}

		//
		// RemoveAt
		//

		/// <summary>
		/// Removes the item at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index of the item to remove.</param>
		public void RemoveAt(int index)
		{
			items.RemoveAt(index);
		}

		#endregion

		#region Named Item Access Methods

		//
		// Add
		//

		/// <summary>
		/// Adds an item with the specified name and value to the collection. Removes a prior existing item with the same name.
		/// </summary>
		/// <param name="name">The variable name.</param>
		/// <param name="value">The variable value.</param>
		public void Add(string name, string value)
		{
			ReplacedVariable item = new ReplacedVariable();
			item.Name = name;
			item.Value = value;

			Add(item);
		}

		//
		// Contains
		//

		/// <summary>
		/// Determines whether the collection contains a specific value.
		/// </summary>
		/// <param name="name">The name of the object to locate in the collection.</param>
		/// <returns>True if an object with the name is found in the collection; otherwise, false.</returns>
		public bool Contains(string name)
		{
			return -1 != IndexOf(name);
		}

		//
		// GetItem
		//

		/// <summary>
		/// Gets an item by its name.
		/// </summary>
		/// <param name="name">The name of the object to retrieve from the collection.</param>
		/// <returns>The object with the specified name. Returns null if there was no such object.</returns>
		public ReplacedVariable GetItem(string name)
		{
			int index = IndexOf(name);
			// A missing name gives null rather than throwing.
			if (-1 == index) { return null; }

			return items[index];
		}

		//
		// IndexOf(string name)
		//

		/// <summary>
		/// Determines the index of a specific item in the collection.
		/// </summary>
		/// <param name="name">The name of the item to locate in the collection.</param>
		/// <returns>The index of an object with name if found in the list; otherwise, -1.</returns>
		public int IndexOf(string name)
		{
			// The argument goes through CombineVariable.PrepareName, but the stored names are
			// compared as they are. Matching ignores case, so "Foo" finds "FOO".
			name = CombineVariable.PrepareName(name);

			for (int i = 0; i < items.Count; i++) {
				ReplacedVariable item = items[i];

				// Null entries are skipped, so they never match any name.
				if (item != null) {
					if (0 == String.Compare(item.Name, name, StringComparison.OrdinalIgnoreCase)) {
						return i;
					}
				}
			}

			return -1;
		}

		//
		// Remove(string name)
		//

		/// <summary>
		/// Removes all items with the specified name.
		/// </summary>
		/// <param name="name">The name of the item to remove.</param>
		/// <returns>True if an item with the name was found and removed. False if there was no item with the name.</returns>
		public bool Remove(string name)
		{
			name = CombineVariable.PrepareName(name);

			//
			// Walk through it backwards and remove _all_ occurances
			//

			bool found = false;

			// Walking backwards lets RemoveAt shift only entries already visited. Every match is
			// removed, not only the first.
			for (int i = items.Count - 1; i >= 0; i--) {
				ReplacedVariable item = items[i];

				if (item != null) {
					if (0 == String.Compare(item.Name, name, StringComparison.OrdinalIgnoreCase)) {
						items.RemoveAt(i);
						found = true;
					}
				}
			}

			return found;
		}

		#endregion

		#region List

		//
		// Creates DataTable
		//

		public DataTableEx ToDataTableEx()
		{
			//
			// Evaluate the widths
			//

			int nameWidth = 0;
			int valueWidth = 0;

			// The widths are the longest name and the longest value. Null items, names and values
			// add nothing, so an empty collection leaves both at zero.
			foreach (ReplacedVariable item in this) {
				if (item != null) {
					int length;

					if (item.Name != null) {
						length = item.Name.Length;
						if (nameWidth < length) {
							nameWidth = length;
						}
					}

					if (item.Value != null) {
						length = item.Value.Length;
						if (valueWidth < length) {
							valueWidth = length;
						}
					}
				}
			}

			//
			// Create the DataTableEx
			//

			DataTableEx table = new DataTableEx();
			
			// Each column width is the longest length plus one. Example: names "A" and "Long" give
			// a Name width of 5. Passing table.Columns.Count gives the columns positions 0 and 1
			// in the order they are added.
			DataColumnEx column = new DataColumnEx("Name", table.Columns.Count, nameWidth + 1, typeof(string));
			table.Columns.Add(column);

			column = new DataColumnEx("Value", table.Columns.Count, valueWidth + 1, typeof(string));
			table.Columns.Add(column);

			table.UpdatePropertyDescriptorCache();

			//
			// Load the rows
			//

			table.Rows.BeginAdd();
			// One array is filled and handed to Rows.Add for every row.
			object[] rowData = new object[2];

			foreach (ReplacedVariable item in this) {
				if (item != null) {
					// Null names and values become empty strings, and null items produce no row.
					rowData[0] = item.Name ?? String.Empty;
					rowData[1] = item.Value ?? String.Empty;

					table.Rows.Add(rowData);
				}
			}

			table.Rows.EndAdd();
			return table;
		}

		#endregion
	}
}
