/*
 * Base row collection for a DataTableEx that exposes rows to data binding through IBindingList,
 * IList and ITypedList, but in this class it holds nothing: Count is 0, GetRow returns null, both
 * Add overloads return a fixed value, and assignment, insert, remove, copy and clone throw
 * NotSupportedException. Reads funnel through two members: the indexer checks the index against
 * Count and then calls GetRow, while the enumerator, Contains and IndexOf all read through Count
 * and the indexer. Clear calls Dispose and then Initialize, so storage is expected to be rebuilt
 * in Initialize. Column descriptors come from the table given to SetTable.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;

namespace PeltaVik.Data
{
		/// <summary>
		/// These attributes let XmlSerializer recognize the two named collection types wherever a
		/// DataRowExCollection is expected.
		/// </summary>
		[XmlInclude(typeof(FileDataRowExCollection))]
		[XmlInclude(typeof(AggregatedDataRowExCollection))]
		[XmlSerializerAssembly("PeltaVik.XmlSerializers")]
		[ListBindable(false)]
		[Serializable]
		public class DataRowExCollection : IDisposable, IBindingList, IList, ITypedList
		{
			/// <summary>
			/// Owning table, set only through SetTable; GetItemProperties returns null while it is
			/// unset.
			/// </summary>
			private DataTableEx table;

			/// <summary>
			/// With this base value of 0, ValidateIndex rejects every index and the enumerator
			/// yields nothing.
			/// </summary>
			public virtual int Count
			{
				get { return 0; }
			}

			public virtual bool IsSynchronized { get { return false; } }


			public virtual object SyncRoot { get { return this; } }

			public virtual bool IsFixedSize { get { return false; } }


			public virtual bool IsReadOnly { get { return false; } }

			public DataTableEx Table { get { return table; } }

			public bool AllowNew { get { return false; } }

			public PropertyDescriptor SortProperty { get { return null; } }

			public bool SupportsSorting { get { return false; } }

			public bool IsSorted { get { return false; } }

			public bool AllowRemove { get { return false; } }

			public bool SupportsSearching { get { return false; } }

			public ListSortDirection SortDirection { get { return ListSortDirection.Ascending; } }

			public bool SupportsChangeNotification { get { return true; } }

			public bool AllowEdit { get { return false; } }

			public virtual DataRowEx this[int index]
			{
				get
				{
					// The check runs before GetRow, so GetRow only sees in-range indexes; with
					// Count 3 only 0, 1 and 2 pass.
					ValidateIndex(index);
					return GetRow(index);
				}
				set { throw new NotSupportedException("The items in this collection cannot be individually assigned"); }
			}

			object IList.this[int index]
			{
				get { return this[index]; }
				// The value is cast to DataRowEx before the typed setter runs, and that setter
				// always throws.
				set { this[index] = (DataRowEx)value; }
			}

			public event ListChangedEventHandler ListChanged;

			public DataRowExCollection()
			{
				Initialize();
			}

			~DataRowExCollection()
			{
				// The finalizer passes false, so a Dispose(bool) override must not touch other
				// managed objects in that case.
				Dispose(false);
			}

			/// <summary>
			/// The sort, index and search members below do nothing or return fixed values, matching
			/// SupportsSorting, SupportsSearching and AllowNew being false; Find returns 0 for any
			/// key.
			/// </summary>
			public void AddIndex(PropertyDescriptor property)
			{
			}

			public void ApplySort(PropertyDescriptor property, ListSortDirection direction)
			{
			}

			public int Find(PropertyDescriptor property, object key)
			{
				return 0;
			}

			public void RemoveSort()
			{
			}

			public object AddNew()
			{
				return null;
			}

			public void RemoveIndex(PropertyDescriptor property)
			{
			}

			public virtual void CopyTo(Array array, int start)
			{
				throw new NotSupportedException("This operation is not allowed on this collection");
			}

			IEnumerator IEnumerable.GetEnumerator()
			{
				return (IEnumerator)GetEnumerator();
			}

			public virtual void Clear()
			{
				// Dispose also calls GC.SuppressFinalize, so after a Clear the finalizer no longer
				// runs for this instance even though Initialize sets it up again.
				Dispose();
				Initialize();
			}

			public virtual void RemoveAt(int index)
			{
				throw new NotSupportedException("This operation is not allowed on this collection");
			}

			void IList.Insert(int index, object value)
			{
				Insert(index, (DataRowEx)value);
			}

			void IList.Remove(object value)
			{
				Remove((DataRowEx)value);
			}

			bool IList.Contains(object value)
			{
				return Contains((DataRowEx)value);
			}

			int IList.IndexOf(object value)
			{
				return IndexOf((DataRowEx)value);
			}

			/// <summary>
			/// The explicit IList members cast to DataRowEx and forward to the typed methods.
			/// </summary>
			int IList.Add(object value)
			{
				return Add((DataRowEx)value);
			}

			public virtual void Dispose()
			{
				Dispose(true);
				GC.SuppressFinalize(this);
			}

			public interface IDataRowExCollectionEnumerator
			{
				DataRowEx Current { get; }
				bool MoveNext();
				void Reset();
			}

			/// <summary>
			/// listAccessors is ignored; the table's descriptor cache is built on first request and
			/// reused afterwards.
			/// </summary>
			public virtual PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
			{
				if (Table != null)
				{
					if (Table.PropertyDescriptorCache == null)
					{
						Table.UpdatePropertyDescriptorCache();
					}

					return Table.PropertyDescriptorCache;
				}

				return null;
			}

			public virtual string GetListName(PropertyDescriptor[] listAccessors)
			{
				return "Table";
			}

			public virtual int Add(object[] items)
			{
				return default(int);
			}

			public virtual void BeginAdd()
			{
			}

			public virtual void EndAdd()
			{
			}

			public virtual void FireListReset()
			{
				if (ListChanged != null)
				{
					// A Reset change with index -1 tells bound controls to reread the whole list;
					// nothing is raised when there are no subscribers.
					var args = new ListChangedEventArgs(ListChangedType.Reset, -1);
					ListChanged(this, args);
				}
			}

			public virtual DataRowEx GetRow(int index)
			{
				return null;
			}

			public virtual IDataRowExCollectionEnumerator GetEnumerator()
			{
				return new Enumerator(this);
			}

			public virtual int Add(DataRowEx row)
			{
				return -1;
			}

			public virtual object Clone()
			{
				throw new NotSupportedException("This operation is not allowed on this collection");
			}

			public virtual bool Contains(DataRowEx item)
			{
				// Walks the rows through the enumerator and compares with the default equality
				// comparer, so each row is fetched through the indexer.
				return this.Cast<DataRowEx>().Contains(item);
			}

			public virtual int IndexOf(DataRowEx item)
			{
				int index = 0;
				// Linear scan that returns the first position whose row Equals the item, or -1
				// when none does.
				foreach (DataRowEx cur_item in this)
				{
					if (cur_item.Equals(item))
					{
						return index;
					}

					index += 1;
				}

				return -1;
			}

			public virtual void Insert(int index, DataRowEx item)
			{
				throw new NotSupportedException("This operation is not allowed on this collection");
			}

			public virtual void Remove(DataRowEx item)
			{
				throw new NotSupportedException("This operation is not allowed on this collection");
			}

			protected internal virtual void SetTable(DataTableEx table)
			{
				this.table = table;
			}

			protected virtual void Dispose(bool disposing)
			{
			}

			protected virtual void Initialize()
			{
			}

			protected virtual void ValidateIndex(int index)
			{
				ValidateIndex(index, false);
			}

			/// <summary>
			/// allowEqualEnd also admits Count itself, as an end position: with Count 3, false
			/// allows 0 to 2 and true allows 0 to 3; when empty with false, maxIndex is -1 and
			/// every index fails.
			/// </summary>
			protected virtual void ValidateIndex(int index, bool allowEqualEnd)
			{
				int maxIndex = allowEqualEnd ? Count : Count - 1;
				if (index < 0 || index > maxIndex)
				{
					throw new ArgumentOutOfRangeException("Index was out of range. " + "Must be non-negative and less than the size of the collection.", index, "Specified argument was out of the range of valid values.");
				}
			}

			/// <summary>
			/// No version check: Count is read on every MoveNext, so rows added during enumeration
			/// are visited, and Current goes through the indexer, so reading it before MoveNext or
			/// after the end throws ArgumentOutOfRangeException.
			/// </summary>
			private class Enumerator : IEnumerator, IDataRowExCollectionEnumerator
			{
				private readonly DataRowExCollection collection;

				DataRowEx IDataRowExCollectionEnumerator.Current
				{
					get { return collection[index]; }
				}

				object IEnumerator.Current
				{
					get { return ((IDataRowExCollectionEnumerator)this).Current; }
				}

				private int index = -1;

				internal Enumerator(DataRowExCollection tc)
				{
					this.collection = tc;
					this.index = -1;
				}

				public bool MoveNext()
				{
					index += 1;
					return (index < collection.Count);
				}

				public void Reset()
				{
					index = -1;
				}
			}
		}
}
