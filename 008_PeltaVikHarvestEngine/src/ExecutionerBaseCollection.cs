/*
 * Keeps ExecutionerBase items in a growable array, mArray, whose first mCount slots hold the
 * items, and exposes them through a typed list API and through the non-generic IList, ICollection
 * and IEnumerable interfaces. Every mutation bumps mVersion, and the nested Enumerator compares it
 * on each MoveNext to detect changes made during enumeration. Growth goes through EnsureCapacity
 * and the Capacity setter, which reallocate and copy. The static Synchronized and ReadOnly
 * factories wrap an existing collection in nested subclasses that hold no array of their own. Each
 * overridden member forwards to the wrapped list, adding a reader/writer lock or rejecting writes.
 */
using System;
using System.Collections;
using System.Runtime.Serialization;
using System.Threading;
using System.Xml.Serialization;

namespace PeltaVik.Harvest.Engine
{
	[Serializable()]
	[XmlSerializerAssembly("PeltaVik.Harvest.Engine.XmlSerializers")]
	public class ExecutionerBaseCollection :
		IList,
		ICloneable
	{
		#region Construction

		// Note: [Serializable()] attribute are not inherited and need to be present for each
		//   derived collection class

		public ExecutionerBaseCollection()
		{
			// New collections start with 16 spare slots, the same size that Clear and an empty
			// TrimToSize return to.
			mArray = new ExecutionerBase[DefaultCapacity];
		} // ExecutionerBaseCollection

		/// <param name="capacity">An <see cref="Int32"/> value indicating the desired collection capacity.</param>
		public ExecutionerBaseCollection(int capacity)
		{
			// A capacity of 0 is allowed, and the first Add then grows the array to
			// DefaultCapacity; a negative capacity makes the array allocation throw
			// OverflowException.
			mArray = new ExecutionerBase[capacity];
		} // ExecutionerBaseCollection

		/// <param name="original">An <see cref="ExecutionerBaseCollection"/> object with which to intialize the collection.</param>
		public ExecutionerBaseCollection(ExecutionerBaseCollection original)
		{
			mArray = new ExecutionerBase[original.Count];
			// The array was sized exactly to the source count, so AddRange finds it full and grows
			// it: a 5-item source gives a length-5 array, AddRange sees 0 + 5 >= 5, and
			// EnsureCapacity(5) doubles it to 10.
			AddRange(original);
		} // ExecutionerBaseCollection

		/// <param name="original">An array of <see cref="ExecutionerBase"/> object with which to intialize the collection.</param>
		public ExecutionerBaseCollection(ExecutionerBase[] original)
		{
			// Same sizing as the collection copy: a 5-element array ends with capacity 10, and an
			// empty array goes from length 0 to DefaultCapacity, 16.
			mArray = new ExecutionerBase[original.Length];
			AddRange(original);
		} // ExecutionerBaseCollection

		/// <summary>
		/// Marker type whose only use is to select the protected constructor that leaves mArray
		/// null.
		/// </summary>
		protected enum Tag
		{
			Default
		}

		// Base constructor to allow our SyncExecutionerBaseCollection cohort class to create
		// an un-allocated array in size.
		// ReSharper disable UnusedParameter.Local
		protected ExecutionerBaseCollection(Tag t)
		// ReSharper restore UnusedParameter.Local
		{
			// Wrappers built through this constructor have no storage, so every member they expose
			// must be overridden to forward to the wrapped list, since the base implementations
			// dereference mArray.
			mArray = null;
		} // ExecutionerBaseCollection

		#endregion Construction

		#region Implementation of IList

		#region this[int]

		// Note: op_Item should generally validate the index parameter, and should throw
		// System.ArgumentOutOfRangeException if the index is out of bounds of the collection indices. 
		public virtual ExecutionerBase this[int index]
		{
			get
			{
				// Only indexes 0 to mCount - 1 pass, so spare capacity slots beyond the count
				// can't be read or written through the indexer.
				ValidateIndex(index);
				return mArray[index];
			}
			set
			{
				ValidateIndex(index);
				// Replacing an element counts as a modification, so any open enumerator throws on
				// its next MoveNext.
				++mVersion;
				mArray[index] = value;
			}
		} // this[int]

		object IList.this[int index]
		{
			get
			{
				return this[index];
			}
			set
			{
				// The cast throws InvalidCastException for an object that isn't an
				// ExecutionerBase; null passes through and is stored.
				this[index] = (ExecutionerBase)value;
			}
		} // this[int]

		#endregion this[int]

		#region Properties

		public virtual int Count
		{
			get
			{
				return mCount;
			}
		} // Count

		public virtual bool IsSynchronized
		{
			get
			{
				// Reports the backing array's own flag, not a lock held by this collection;
				// guarded access comes from the Synchronized wrapper.
				return mArray.IsSynchronized;
			}
		} // IsSynchronized

		public virtual object SyncRoot
		{
			get
			{
				// The collection itself serves as the lock object for callers that synchronize
				// externally.
				return this;
			}
		} // SyncRoot

		public virtual bool IsFixedSize
		{
			get
			{
				return false;
			}
		} // IsFixedSize

		public virtual bool IsReadOnly
		{
			get
			{
				return false;
			}
		} // IsReadOnly

		public virtual int Capacity
		{
			get
			{
				return mArray.Length;
			}
			set
			{
				// Capacity never drops below the item count, so shrinking can't lose items: with
				// 10 items, setting 4 becomes 10.
				if (value < mCount)
				{
					value = mCount;
				}
				if (value != mArray.Length)
				{
					// A resulting value of zero, which happens only when the collection is empty,
					// is replaced with a fresh DefaultCapacity array rather than a zero-length
					// one.
					if (value > 0)
					{
						ExecutionerBase[] newArray = new ExecutionerBase[value];

						// Only the first mCount slots are copied; the rest of the new array stays
						// default.
						Array.Copy(mArray, newArray, mCount);

						mArray = newArray;
					}
					else
					{
						mArray = new ExecutionerBase[DefaultCapacity];
					}
				}
			}
		} // Capacity

		#endregion Properties

		#region Methods

		public virtual object Clone()
		{
			// Copy the collection
			ExecutionerBaseCollection clone = new ExecutionerBaseCollection(Count);
			// The clone's array is exactly Count long, so after this copy every slot is used,
			// which is why mCount is then taken from the array length.
			CopyTo(clone.mArray, 0);
			clone.mCount = clone.mArray.Length;

			// Record the update level
			clone.mVersion = mVersion;
			return clone;
		} // Clone

		void ICollection.CopyTo(Array array, int start)
		{
			// Going through a typed temporary array lets the typed CopyTo do the length check, and
			// Array.Copy then handles the untyped destination, throwing if its element type can't
			// hold these items.
			ExecutionerBase[] items = new ExecutionerBase[Count];
			CopyTo(items, 0);
			Array.Copy(items, 0, array, start, items.Length);
		} // ICollection.CopyTo

		IEnumerator IEnumerable.GetEnumerator()
		{
			// The cast succeeds because Enumerator also implements IEnumerator.
			return (IEnumerator)GetEnumerator();
		} // IEnumerator.GetEnumerator

		public virtual void Clear()
		{
			// Clear discards the old array and returns to DefaultCapacity, so any capacity set
			// earlier is lost.
			++mVersion;
			mArray = new ExecutionerBase[DefaultCapacity];
			mCount = 0;
		} // Clear

		int IList.Add(object item)
		{
			return Add((ExecutionerBase)item);
		} // IList.Add

		bool IList.Contains(object item)
		{
			return Contains((ExecutionerBase)item);
		} // IList.Contains

		int IList.IndexOf(object item)
		{
			return IndexOf((ExecutionerBase)item);
		} // IList.IndexOf

		void IList.Insert(int index, object item)
		{
			Insert(index, (ExecutionerBase)item);
		} // IList.Insert

		void IList.Remove(object item)
		{
			Remove((ExecutionerBase)item);
		} // IList.Remove

		void IList.RemoveAt(int index)
		{
			RemoveAt(index);
		} // IList.RemoveAt

		public virtual void CopyTo(ExecutionerBase[] array)
		{
			this.CopyTo(array, 0);
		} // CopyTo

		public virtual void CopyTo(ExecutionerBase[] array, int start)
		{
			// GetUpperBound(0) + 1 - start is the room left after start: a 10-slot array with
			// start 4 has room 6, so copying 7 items throws before anything is written.
			if (mCount > (array.GetUpperBound(0) + 1 - start))
			{
				throw new ArgumentException("Destination array was not long enough.");
			}

			Array.Copy(mArray, 0, array, start, mCount);
		} // CopyTo

		public virtual int Add(ExecutionerBase item)
		{
			// Growth happens only when every slot is used; EnsureCapacity then doubles the array,
			// so 16 full slots become 32.
			if (mCount == mArray.Length)
			{
				EnsureCapacity(mCount + 1);
			}

			mArray[mCount] = item;
			++mVersion;

			// Returns the index where the item was stored, which is the count before the
			// increment, so the first Add returns 0.
			return mCount++;
		} // Add

		public virtual bool Contains(ExecutionerBase item)
		{
			// Linear scan of the used slots with object.Equals, so a null argument matches a
			// stored null, and an overridden Equals decides the other matches.
			for (int i = 0; i != mCount; ++i)
			{
				if (object.Equals(mArray[i], item))
				{
					return true;
				}
			}

			return false;
		} // Contains

		public virtual int IndexOf(ExecutionerBase item)
		{
			// Returns the first match only; later duplicates aren't reported.
			for (int i = 0; i != mCount; ++i)
			{
				if (object.Equals(mArray[i], item))
				{
					return i;
				}
			}

			return -1;
		} // IndexOf

		public virtual void Insert(int index, ExecutionerBase item)
		{
			// Insert accepts index == mCount, which appends: with 3 items the valid range is 0 to
			// 3, while the indexer allows only 0 to 2.
			ValidateIndex(index, true);
			if (mCount == mArray.Length)
			{
				EnsureCapacity(mCount + 1);
			}
			if (index < mCount)
			{
				// Shifts the items from index onward one slot right, after growing so the last
				// item has a slot to move into: inserting at 1 in [a,b,c] moves b and c to slots 2
				// and 3.
				Array.Copy(mArray, index, mArray, index + 1, mCount - index);
			}
			mArray[index] = item;
			++mCount;
			++mVersion;
		} // Insert

		public virtual void Remove(ExecutionerBase item)
		{
			// Only the first equal item is removed; removing an absent item does nothing and
			// leaves the version unchanged.
			int i = IndexOf(item);
			if (i >= 0)
			{
				++mVersion;
				this.RemoveAt(i);
			}
		} // Remove

		public virtual void RemoveAt(int index)
		{
			ValidateIndex(index);
			// Lowering the count first makes mCount - index exactly the number of items after the
			// removed one: removing index 1 from 4 items moves the 2 items at slots 2 and 3 down
			// one slot.
			--mCount;
			if (index < mCount)
			{
				Array.Copy(mArray, index + 1, mArray, index, mCount - index);
			}
			// We can't set the deleted entry equal to null, because it might be a value type.
			// Instead, we'll create an empty single-element array of the right type and copy it
			// over the entry we want to erase.
			ExecutionerBase[] temp = new ExecutionerBase[1];
			// After the decrement, mCount indexes the slot left vacant by the shift, which is the
			// one overwritten here.
			Array.Copy(temp, 0, mArray, mCount, 1);
			++mVersion;
		} // RemoveAt

		/// <returns>IExecutionerBaseCollectionEnumerator</returns>
		public virtual IExecutionerBaseCollectionEnumerator GetEnumerator()
		{
			// The enumerator snapshots the current version, so any later change to this collection
			// makes its MoveNext throw.
			return new Enumerator(this);
		} // GetEnumerator

		/// <returns>Returns the number of items after the ones passed have been added.</returns>
		public virtual int AddRange(ExecutionerBaseCollection collection)
		{
			// Growth is requested when the combined count reaches or passes the array length, and
			// EnsureCapacity picks the larger of double the length and the combined count: 10 of
			// 16 used plus 30 new gives 40.
			if ((mCount + collection.Count) >= mArray.Length)
			{
				EnsureCapacity(mCount + collection.Count);
			}

			// CopyTo writes straight into mArray after the used slots and throws ArgumentException
			// if the room is short.
			collection.CopyTo(mArray, mCount);
			mCount += collection.Count;
			++mVersion;
			return mCount;
		} // AddRange

		// ReSharper disable InconsistentNaming
		/// <returns>Returns the number of items after the ones passed have been added.</returns>
		public virtual int AddRange(ExecutionerBase[] collection)
		// ReSharper restore InconsistentNaming
		{
			// Same growth rule as the collection overload, applied to the array's Length.
			if ((mCount + collection.Length) >= mArray.Length)
			{
				EnsureCapacity(mCount + collection.Length);
			}

			Array.Copy(collection, 0, mArray, mCount, collection.Length);
			mCount += collection.Length;
			++mVersion;
			return mCount;
		} // AddRange

		public virtual void TrimToSize()
		{
			// Shrinks the array to the item count through the Capacity setter, which turns a zero
			// count into DefaultCapacity.
			this.Capacity = mCount;
		} // TrimToSize

		#endregion Methods

		#endregion Implementation of IList

		#region Non-List Stuff

		#region facility

		/// <summary>
		/// Typed enumerator contract returned by GetEnumerator, so Current is an ExecutionerBase
		/// without a cast.
		/// </summary>
		public interface IExecutionerBaseCollectionEnumerator
		{
			ExecutionerBase Current
			{
				get;
			}

			bool MoveNext();

			void Reset();
		} // interface IExecutionerBaseCollectionEnumerator

		private class Enumerator :
			IEnumerator, IExecutionerBaseCollectionEnumerator
		{
		#region Fields

			private readonly ExecutionerBaseCollection mCollection;
			private int mIndex;
			/// <summary>
			/// Collection version captured at creation; Reset doesn't refresh it, so after a change
			/// the enumerator keeps throwing.
			/// </summary>
			private readonly int mVersion;

			#endregion Fields

			#region Construction

			internal Enumerator(ExecutionerBaseCollection tc)
			{
				mCollection = tc;
				mIndex = -1;
				mVersion = tc.mVersion;
			} // Enumerator

			#endregion Construction

			#region Methods

			public ExecutionerBase Current
			{
				get
				{
					// Reads go through the validating indexer, so Current before the first
					// MoveNext (index -1) or past the end throws ArgumentOutOfRangeException.
					return mCollection[mIndex];
				}
			} // Current

			public bool MoveNext()
			{
				// The check runs before advancing, so a change made after the last item was read
				// is still reported on the final call.
				if (mVersion != mCollection.mVersion)
				{
					throw new InvalidOperationException("Collection was modified; enumeration operation may not execute.");
				}

				++mIndex;
				// Returns false once the index reaches Count; further calls keep incrementing and
				// keep returning false.
				return (mIndex < mCollection.Count);
			} // MoveNext

			public void Reset()
			{
				mIndex = -1;
			} // Reset

			object IEnumerator.Current
			{
				get
				{
					return Current;
				}
			} // IEnumerator.Current

			#endregion Methods
		} // class Enumerator

		#endregion facility

		#region Synchronized collection

		/// <summary>
		/// Wraps another collection and guards each forwarded read with a reader lock and each
		/// write with a writer lock, so many readers can run together while writes are exclusive.
		/// </summary>
		[Serializable]
		private class SyncExecutionerBaseCollection :
			ExecutionerBaseCollection, IDeserializationCallback
		{
			#region Fields

			private readonly ExecutionerBaseCollection collection;

			/// <summary>
			/// ReaderWriterLock isn't serialized, so OnDeserialization recreates it once the object
			/// is restored.
			/// </summary>
			[NonSerialized]
			private ReaderWriterLock rwLock;

			/// <summary>
			/// With an infinite timeout, the lock calls wait without limit instead of throwing on a
			/// timeout.
			/// </summary>
			private const int Timeout = System.Threading.Timeout.Infinite;

			#endregion Fields

			#region Construction

			internal SyncExecutionerBaseCollection(ExecutionerBaseCollection list) :
				base(Tag.Default)
			{
				rwLock = new ReaderWriterLock();
				collection = list;
			} // SyncExecutionerBaseCollection

			#endregion Construction

			// Note: all methods protected by rwLock.AcquireReaderLock, and similar calls
			//   must be in a try block with and rwLock.ReleaseReaderLock in the finally
			//   statement.
			#region Methods

			void IDeserializationCallback.OnDeserialization(object sender)
			{
				// Without this step the lock field would be null after deserialization, and every
				// guarded member would throw.
				rwLock = new ReaderWriterLock();
			} // OnDeserialization

		#region IList

			public override int Count
			{
				get
				{
					rwLock.AcquireReaderLock(Timeout);
					try
					{
						return collection.Count;
					}
					finally
					{
						rwLock.ReleaseReaderLock();
					}
				}
			} // Count

			public override bool IsSynchronized
			{
				get
				{
					// Reports true whatever the wrapped list says, since access through this
					// wrapper is guarded.
					return true;
				}
			} // IsSynchronized

			public override object SyncRoot
			{
				get
				{
					// External locks on SyncRoot use the wrapped collection's object, which is
					// separate from rwLock.
					return collection.SyncRoot;
				}
			} // SyncRoot

			public override bool IsFixedSize
			{
				get
				{
					return collection.IsFixedSize;
				}
			} // FixedSize

			public override bool IsReadOnly
			{
				get
				{
					return collection.IsReadOnly;
				}
			} // IsReadOnly

			public override ExecutionerBase this[int i]
			{
				get
				{
					rwLock.AcquireReaderLock(Timeout);
					try
					{
						return collection[i];
					}
					finally
					{
						rwLock.ReleaseReaderLock();
					}
				}
				set
				{
					rwLock.AcquireWriterLock(Timeout);
					try
					{
						collection[i] = value;
					}
					finally
					{
						rwLock.ReleaseWriterLock();
					}
				}
			} // this[int]

			public override int Capacity
			{
				get
				{
					rwLock.AcquireReaderLock(Timeout);
					try
					{
						return collection.Capacity;
					}
					finally
					{
						rwLock.ReleaseReaderLock();
					}
				}
				set
				{
					rwLock.AcquireWriterLock(Timeout);
					try
					{
						collection.Capacity = value;
					}
					finally
					{
						rwLock.ReleaseWriterLock();
					}
				}
			} // Capacity

			public override void CopyTo(ExecutionerBase[] array)
			{
				rwLock.AcquireReaderLock(Timeout);
				try
				{
					collection.CopyTo(array);
				}
				finally
				{
					rwLock.ReleaseReaderLock();
				}
			} // CopyTo

			public override void CopyTo(ExecutionerBase[] array, int start)
			{
				rwLock.AcquireReaderLock(Timeout);
				try
				{
					collection.CopyTo(array, start);
				}
				finally
				{
					rwLock.ReleaseReaderLock();
				}
			} // CopyTo

			public override int Add(ExecutionerBase item)
			{
				rwLock.AcquireWriterLock(Timeout);
				try
				{
					return collection.Add(item);
				}
				finally
				{
					rwLock.ReleaseWriterLock();
				}
			} // Add

			public override void Clear()
			{
				rwLock.AcquireWriterLock(Timeout);
				try
				{
					collection.Clear();
				}
				finally
				{
					rwLock.ReleaseWriterLock();
				}
			} // Clear

			public override bool Contains(ExecutionerBase item)
			{
				rwLock.AcquireReaderLock(Timeout);
				try
				{
					return collection.Contains(item);
				}
				finally
				{
					rwLock.ReleaseReaderLock();
				}
			} // Contains

			public override int IndexOf(ExecutionerBase item)
			{
				rwLock.AcquireReaderLock(Timeout);
				try
				{
					return collection.IndexOf(item);
				}
				finally
				{
					rwLock.ReleaseReaderLock();
				}
			} // IndexOf

			public override void Insert(int index, ExecutionerBase item)
			{
				rwLock.AcquireWriterLock(Timeout);
				try
				{
					collection.Insert(index, item);
				}
				finally
				{
					rwLock.ReleaseWriterLock();
				}
			} // Insert

			public override void Remove(ExecutionerBase item)
			{
				rwLock.AcquireWriterLock(Timeout);
				try
				{
					collection.Remove(item);
				}
				finally
				{
					rwLock.ReleaseWriterLock();
				}
			} // Remove

			public override void RemoveAt(int index)
			{
				rwLock.AcquireWriterLock(Timeout);
				try
				{
					collection.RemoveAt(index);
				}
				finally
				{
					rwLock.ReleaseWriterLock();
				}
			} // RemoveAt

			public override IExecutionerBaseCollectionEnumerator GetEnumerator()
			{
				// The lock covers only creating the enumerator; the enumeration itself runs
				// unlocked and relies on the wrapped list's version check to detect writes.
				rwLock.AcquireReaderLock(Timeout);
				try
				{
					return collection.GetEnumerator();
				}
				finally
				{
					rwLock.ReleaseReaderLock();
				}
			} // GetEnumerator

		#endregion IList

		#region Methods

			public override int AddRange(ExecutionerBaseCollection collection)
			{
				rwLock.AcquireWriterLock(Timeout);
				try
				{
					// this.collection is the wrapped list; the parameter of the same name is the
					// source being added.
					return this.collection.AddRange(collection);
				}
				finally
				{
					rwLock.ReleaseWriterLock();
				}
			} // AddRange

			public override int AddRange(ExecutionerBase[] collection)
			{
				rwLock.AcquireWriterLock(Timeout);
				try
				{
					return this.collection.AddRange(collection);
				}
				finally
				{
					rwLock.ReleaseWriterLock();
				}
			} // AddRange

			public override object Clone()
			{
				rwLock.AcquireReaderLock(Timeout);
				try
				{
					// The result is a plain, unwrapped ExecutionerBaseCollection copied from the
					// wrapped list.
					return collection.Clone();
				}
				finally
				{
					rwLock.ReleaseReaderLock();
				}
			} // Clone

		#endregion Methods

			#endregion Methods
		} // class SyncExecutionerBaseCollection

		#endregion Synchronized collection

		#region Read Only Collection

		/// <summary>
		/// Read-only view over another collection: reads forward to it and every mutator throws
		/// NotSupportedException, while changes made directly to the wrapped list stay visible
		/// through the view.
		/// </summary>
		private class ReadOnlyExecutionerBaseCollection :
			ExecutionerBaseCollection
		{
			#region Fields

			private readonly ExecutionerBaseCollection mCollection;

			#endregion Fields

			#region Construction

			internal ReadOnlyExecutionerBaseCollection(ExecutionerBaseCollection list) :
				base(Tag.Default)
			{
				mCollection = list;
			} // ReadOnlyExecutionerBaseCollection

			#endregion Construction

			#region Methods

		#region IList

			public override int Count
			{
				get
				{
					return mCollection.Count;
				}
			} // Count

			public override bool IsSynchronized
			{
				get
				{
					return mCollection.IsSynchronized;
				}
			} // IsSynchronized

			public override object SyncRoot
			{
				get
				{
					return mCollection.SyncRoot;
				}
			} // SyncRoot

			public override bool IsFixedSize
			{
				get
				{
					// Reports a fixed size because Add, Insert and the removal methods all throw
					// here, even though the wrapped list itself can still grow.
					return true;
				}
			} // IsFixedSize

			public override bool IsReadOnly
			{
				get
				{
					return true;
				}
			} // IsReadOnly

			public override ExecutionerBase this[int index]
			{
				get
				{
					return mCollection[index];
				}
				set
				{
					throw new NotSupportedException("This is a Read Only Collection and can not be modified");
				}
			} // this[int]

			public override int Capacity
			{
				get
				{
					return mCollection.Capacity;
				}
				set
				{
					throw new NotSupportedException("This is a Read Only Collection and can not be modified");
				}
			} // Capacity

			public override void CopyTo(ExecutionerBase[] array)
			{
				mCollection.CopyTo(array);
			} // CopyTo

			public override void CopyTo(ExecutionerBase[] array, int start)
			{
				mCollection.CopyTo(array, start);
			} // CopyTo

			public override int Add(ExecutionerBase item)
			{
				throw new NotSupportedException("This is a Read Only Collection and can not be modified");
			} // Add

			public override void Clear()
			{
				throw new NotSupportedException("This is a Read Only Collection and can not be modified");
			} // Clear

			public override bool Contains(ExecutionerBase item)
			{
				return mCollection.Contains(item);
			} // Contains

			public override int IndexOf(ExecutionerBase item)
			{
				return mCollection.IndexOf(item);
			} // IndexOf

			public override void Insert(int index, ExecutionerBase item)
			{
				throw new NotSupportedException("This is a Read Only Collection and can not be modified");
			} // Insert

			public override void Remove(ExecutionerBase item)
			{
				throw new NotSupportedException("This is a Read Only Collection and can not be modified");
			} // Remove

			public override void RemoveAt(int index)
			{
				throw new NotSupportedException("This is a Read Only Collection and can not be modified");
			} // RemoveAt

			public override IExecutionerBaseCollectionEnumerator GetEnumerator()
			{
				// The enumerator belongs to the wrapped list, so changes to that list invalidate
				// it.
				return mCollection.GetEnumerator();
			} // GetEnumerator

		#endregion IList

			#region Methods

			public override int AddRange(ExecutionerBaseCollection collection)
			{
				throw new NotSupportedException("This is a Read Only Collection and can not be modified");
			} // AddRange

			public override int AddRange(ExecutionerBase[] collection)
			{
				throw new NotSupportedException("This is a Read Only Collection and can not be modified");
			} // AddRange

		#endregion methods

			#endregion Methods
		} // class ReadOnlyExecutionerBaseCollection

		#endregion Read Only Collection

		#region Synchronized and Read Only Collections

		public static ExecutionerBaseCollection Synchronized(ExecutionerBaseCollection list)
		{
			if (list == null)
			{
				throw new ArgumentNullException("list");
			}
			// The wrapper shares the list rather than copying it, so writes made on the list
			// directly don't take the wrapper's lock.
			return new SyncExecutionerBaseCollection(list);
		} // Synchronized

		// Note: ReadOnly creates a new ExecutionerBaseCollection which is a ReadOnly view
		public static ExecutionerBaseCollection ReadOnly(ExecutionerBaseCollection list)
		{
			if (list == null)
			{
				throw new ArgumentNullException("list");
			}
			// The view shares the list as well, so it always reflects the list's current contents.
			return new ReadOnlyExecutionerBaseCollection(list);
		} // ReadOnly

		#endregion Synchronized and Read Only Collections

		#endregion Non-List Stuff

		#region fields

		/// <summary>
		/// Backing store; slots from mCount up to its length are spare capacity.
		/// </summary>
		private ExecutionerBase[] mArray;
		private int mCount;
		/// <summary>
		/// Not serialized, so a deserialized collection starts again at version 0.
		/// </summary>
		[NonSerialized]
		private int mVersion;

		#endregion fields

		#region Moved from exposed method ValidateIndex() - 6 places

		private void ValidateIndex(int index, bool allowEqualEnd = false)
		{
			// allowEqualEnd lets Insert accept one past the last item; with 0 items, only Insert
			// at 0 passes, and every indexer access throws.
			var upperBoundary = allowEqualEnd ? mCount : mCount - 1;
			if ((index < 0) || (index > upperBoundary))
			{
				throw new ArgumentOutOfRangeException(
					"Index was out of range.  Must be non-negative and less than the size of the collection.", index,
					"Specified argument was out of the range of valid values.");
			}
		} // ValidateIndex

		#endregion Moved from exposed method ValidateIndex() - 6 places

		#region expanded array space method

		private const int DefaultCapacity = 16;

		private void EnsureCapacity(int min)
		{
			// Doubling keeps reallocations rare across many Adds; a zero-length array, as from new
			// ExecutionerBaseCollection(0), jumps straight to 16.
			int newCapacity = (mArray.Length == 0) ? DefaultCapacity : mArray.Length * 2;
			if (newCapacity < min)
			{
				// Doubling may not be enough for a large AddRange: length 16 with min 40 goes to
				// 40 rather than 32.
				newCapacity = min;
			}
			this.Capacity = newCapacity;
		} // EnsureCapacity

		#endregion expanded array space method
	} // class ExecutionerBaseCollection
} // namespace
