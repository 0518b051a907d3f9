/*
 * Keeps ClipboardItem entries in a growable array plus a separate count, and exposes them through
 * typed virtual members and through the untyped IList members, which cast and forward to the typed
 * ones. Each mutation bumps a version counter, and the nested enumerator takes a copy of that
 * counter so MoveNext throws once the list has changed. Synchronized and ReadOnly return nested
 * wrappers that derive from the collection but own no array; they override the virtual members to
 * forward to the wrapped list, either under a reader/writer lock or by throwing
 * NotSupportedException on writes. Capacity, EnsureCapacity and ValidateIndex hold the sizing and
 * range rules that the mutators share.
 */
using System;
using System.Threading;
using System.Collections;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace PeltaVik.Containers.UI
{
    //
    // Simple business object.
    //

    [Serializable()]
    [XmlSerializerAssembly("PeltaVik.Containers.UI.XmlSerializers")]
    public class ClipboardItemCollection : IList, ICloneable
    {
        //
        // Provides a thread-safe Collection wrapper.
        //
        [Serializable()]
        private class SyncClipboardItemCollection : ClipboardItemCollection, IDeserializationCallback
        {
            /// <summary>
            /// The wrapped list receives every forwarded call. This wrapper's own array stays null
            /// and its count stays zero, so any new virtual member must be overridden here to reach
            /// the wrapped data. Only calls made through this wrapper take the lock; code that
            /// calls the wrapped list directly is not coordinated with them.
            /// </summary>
            private ClipboardItemCollection collection;
            /// <summary>
            /// Excluded from serialization, so OnDeserialization recreates it. Readers share the
            /// lock and writers hold it alone.
            /// </summary>
            [NonSerialized()]
            private ReaderWriterLock rwLock;
            /// <summary>
            /// Passing -1 as the timeout makes each acquire wait without limit instead of failing
            /// with a timeout exception.
            /// </summary>
            private const int Timeout = -1;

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
            }

            public override Boolean IsSynchronized
            {
                get { return true; }
            }

            /// <summary>
            /// Read without the lock. For a plain wrapped list this is that list itself, because
            /// the base SyncRoot returns this.
            /// </summary>
            public override Object SyncRoot
            {
                get
                {
                    return collection.SyncRoot;
                }
            }

            /// <summary>
            /// IsFixedSize and IsReadOnly are forwarded without taking the lock.
            /// </summary>
            public override Boolean IsFixedSize
            {
                get { return collection.IsFixedSize; }
            }

            public override Boolean IsReadOnly
            {
                get { return collection.IsReadOnly; }
            }

            public override int Capacity
            {
                get
                {
                    rwLock.AcquireReaderLock(Timeout);
                    try
                    {
                        return (collection.Capacity);
                    }
                    finally
                    {
                        rwLock.ReleaseReaderLock();
                    }
                }
                set
                {
                    // Resizing replaces the wrapped array, so it needs the writer lock like the
                    // other mutators.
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
            }

            public override ClipboardItem this[int i]
            {
                get
                {
                    rwLock.AcquireReaderLock(Timeout);
                    try
                    {
                        return (collection[i]);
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
            }

            /// <summary>
            /// Uses the Tag constructor so no 16-slot array is allocated for a wrapper that never
            /// uses one.
            /// </summary>
            internal SyncClipboardItemCollection(ClipboardItemCollection list)
                : base(Tag.Default)
            {
                rwLock = new ReaderWriterLock();
                collection = list;
            }

            void IDeserializationCallback.OnDeserialization(Object sender)
            {
                // Deserialization does not run the constructor, so without this line the
                // non-serialized lock would be null on the first forwarded call.
                rwLock = new ReaderWriterLock();
            }

            public override void CopyTo(ClipboardItem[] array)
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
            }

            public override void CopyTo(ClipboardItem[] array, int start)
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
            }

            public override int Add(ClipboardItem x)
            {
                rwLock.AcquireWriterLock(Timeout);
                try
                {
                    return collection.Add(x);
                }
                finally
                {
                    rwLock.ReleaseWriterLock();
                }
            }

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
            }

            public override bool Contains(ClipboardItem x)
            {
                rwLock.AcquireReaderLock(Timeout);
                try
                {
                    return collection.Contains(x);
                }
                finally
                {
                    rwLock.ReleaseReaderLock();
                }
            }

            public override int IndexOf(ClipboardItem x)
            {
                rwLock.AcquireReaderLock(Timeout);
                try
                {
                    return (collection.IndexOf(x));
                }
                finally
                {
                    rwLock.ReleaseReaderLock();
                }
            }

            public override void Insert(int pos, ClipboardItem x)
            {
                rwLock.AcquireWriterLock(Timeout);
                try
                {
                    collection.Insert(pos, x);
                }
                finally
                {
                    rwLock.ReleaseWriterLock();
                }
            }

            public override void Remove(ClipboardItem x)
            {
                rwLock.AcquireWriterLock(Timeout);
                try
                {
                    collection.Remove(x);
                }
                finally
                {
                    rwLock.ReleaseWriterLock();
                }
            }

            public override void RemoveAt(int pos)
            {
                rwLock.AcquireWriterLock(Timeout);
                try
                {
                    collection.RemoveAt(pos);
                }
                finally
                {
                    rwLock.ReleaseWriterLock();
                }
            }

            public override IClipboardItemCollectionEnumerator GetEnumerator()
            {
                rwLock.AcquireReaderLock(Timeout);
                try
                {
                    // Returns the wrapped list's own enumerator, which checks the wrapped list's
                    // version and not this wrapper's.
                    return collection.GetEnumerator();
                }
                finally
                {
                    rwLock.ReleaseReaderLock();
                }
            }

            public override int AddRange(ClipboardItemCollection x)
            {
                rwLock.AcquireWriterLock(Timeout);
                try
                {
                    return collection.AddRange(x);
                }
                finally
                {
                    rwLock.ReleaseWriterLock();
                }
            }

            public override object Clone()
            {
                rwLock.AcquireReaderLock(Timeout);
                try
                {
                    // For a plain wrapped list the result is a new, unwrapped and unsynchronized
                    // ClipboardItemCollection.
                    return collection.Clone();
                }
                finally
                {
                    rwLock.ReleaseReaderLock();
                }
            }

            public override int AddRange(ClipboardItem[] x)
            {
                rwLock.AcquireWriterLock(Timeout);
                try
                {
                    return collection.AddRange(x);
                }
                finally
                {
                    rwLock.ReleaseWriterLock();
                }
            }
        }

        //
        // Provides a read-only Collection wrapper.
        //
        private class ReadOnlyClipboardItemCollection : ClipboardItemCollection
        {
            /// <summary>
            /// Reads pass straight through, so changes made through the wrapped list are visible
            /// here; only writes through this view are refused.
            /// </summary>
            private ClipboardItemCollection mCollection;

            public override int Count
            {
                get { return mCollection.Count; }
            }
            public override Boolean IsSynchronized
            {
                get
                {
                    // Forwarded, so a read-only view over a synchronized wrapper reports true.
                    return mCollection.IsSynchronized;
                }
            }
            public override Object SyncRoot
            {
                get { return mCollection.SyncRoot; }
            }
            public override Boolean IsFixedSize
            {
                // Reports true even though the wrapped list can grow, which tells IList callers
                // that Add, Insert and Remove are unavailable through this view.
                get { return true; }
            }
            public override Boolean IsReadOnly
            {
                get { return true; }
            }

            public override int Capacity
            {
                get
                {
                    return (mCollection.Capacity);
                }
                set
                {
                    // TrimToSize assigns Capacity, so calling it on this view ends in this
                    // exception too.
                    throw new NotSupportedException("This is a Read Only Collection " +
                      "and can not be modified");
                }
            }

            public override ClipboardItem this[int i]
            {
                get
                {
                    return (mCollection[i]);
                }
                set
                {
                    throw new NotSupportedException("This is a Read Only Collection " +
                      "and can not be modified");
                }
            }

            internal ReadOnlyClipboardItemCollection(ClipboardItemCollection list)
                : base(Tag.Default)
            {
                mCollection = list;
            }

            public override void CopyTo(ClipboardItem[] array)
            {
                mCollection.CopyTo(array);
            }
            public override void CopyTo(ClipboardItem[] array, int start)
            {
                mCollection.CopyTo(array, start);
            }
            public override int Add(ClipboardItem x)
            {
                throw new NotSupportedException("This is a Read Only Collection " +
                     "and can not be modified");
            }
            public override void Clear()
            {
                throw new NotSupportedException("This is a Read Only Collection " +
                     "and can not be modified");
            }
            public override bool Contains(ClipboardItem x)
            {
                return mCollection.Contains(x);
            }
            public override int IndexOf(ClipboardItem x)
            {
                return mCollection.IndexOf(x);
            }
            public override void Insert(int pos, ClipboardItem x)
            {
                throw new NotSupportedException("This is a Read Only Collection " +
                      "and can not be modified");
            }
            public override void Remove(ClipboardItem x)
            {
                throw new NotSupportedException("This is a Read Only Collection " +
                      "and can not be modified");
            }
            public override void RemoveAt(int pos)
            {
                throw new NotSupportedException("This is a Read Only Collection " +
                     "and can not be modified");
            }
            public override IClipboardItemCollectionEnumerator GetEnumerator()
            {
                return mCollection.GetEnumerator();
            }

            public override int AddRange(ClipboardItemCollection x)
            {
                throw new NotSupportedException("This is a Read Only Collection " +
                      "and can not be modified");
            }

            public override object Clone()
            {
                // Gives back a modifiable copy of the wrapped contents, not another read-only
                // view.
                return mCollection.Clone();
            }

            public override int AddRange(ClipboardItem[] x)
            {
                throw new NotSupportedException("This is a Read Only Collection " +
                     "and can not be modified");
            }
        }
        // Provides an enumerator for the ClipboardItemCollection.
        private class Enumerator : IEnumerator, IClipboardItemCollectionEnumerator
        {
            private readonly ClipboardItemCollection mCollection;
            private int mIndex;
            /// <summary>
            /// Version taken when the enumerator is built. Reset does not renew it, so after a
            /// change even Reset followed by MoveNext throws.
            /// </summary>
            private readonly int mVersion;

            public ClipboardItem Current
            {
                // Goes through the indexer. Before the first MoveNext (index -1) or after the end,
                // ValidateIndex throws ArgumentOutOfRangeException. There is no version check
                // here.
                get { return (mCollection[mIndex]); }
            }

            Object IEnumerator.Current
            {
                get { return Current; }
            }

            internal Enumerator(ClipboardItemCollection tc)
            {
                mCollection = tc;
                mIndex = -1;
                mVersion = tc.mVersion;
            }

            public Boolean MoveNext()
            {
                // Checked before advancing, so a change made between two MoveNext calls is caught
                // on the next call.
                if (mVersion != mCollection.mVersion)
                {
                    throw new InvalidOperationException("Collection was modified; " +
                        "enumeration operation may not execute.");
                }

                ++mIndex;
                // Example with Count 2: successive calls move to index 0 and return true, then 1
                // and true, then 2 and false; later calls keep returning false.
                return ((mIndex < mCollection.Count) ? true : false);
            }

            public void Reset()
            {
                mIndex = -1;
            }
        }
        /// <summary>
        /// Exposes the ClipboardItemCollection as a typed interface
        /// </summary>
        public interface IClipboardItemCollectionEnumerator
        {
            /// <summary>
            /// The public GetEnumerator returns this interface, so foreach over the collection
            /// yields ClipboardItem values without casts.
            /// </summary>
            ClipboardItem Current { get; }
            bool MoveNext();
            void Reset();
        }

        // Enables the creation of a ClipboardItemCollection without initializing the Array 
        protected enum Tag
        {
            /// <summary>
            /// Its only job is to select the constructor that leaves the array unallocated.
            /// </summary>
            Default
        }
        /// <summary>
        /// Used as the initial size, as the size after Clear, and as the first growth step from a
        /// zero-length array.
        /// </summary>
        private const int DefaultCapacity = 16;
        // Holds the actual data for the collection
        private ClipboardItem[] mArray;
        // Holds the number of items actually contained in the collection
        private int mCount;
        // Provides detection of changes during Enumeration.
        // This field is not serialized.
        [NonSerialized()]
        private int mVersion;

        // Returns the number of items contained in the collection 
        public virtual int Count
        {
            // The number of stored items, which is usually smaller than the array length.
            get { return (mCount); }
        }

        // Returns a CLSCompliant value indicating that the collection is thread-safe
        public virtual Boolean IsSynchronized
        {
            // Arrays always report false here, so the base collection is unsynchronized; only the
            // Synchronized wrapper returns true.
            get { return (mArray.IsSynchronized); }
        }

        // Exposes the underlying SyncRoot object to classes which inherit from this object
        public virtual Object SyncRoot
        {
            // Both wrappers forward to this, so locking the SyncRoot of any wrapper locks the same
            // object as the base list.
            get { return this; }
        }

        // Returns a CLSCompliant value indicating whether the collection is a fixed size
        public virtual Boolean IsFixedSize
        {
            get { return false; }
        }

        // Returns a CLSCompliant value indicating whether the collection is read only
        public virtual Boolean IsReadOnly
        {
            get { return false; }
        }

        // Returns the capacity of the collection; the number of items which can 
        // be stored without expanding the allocated space
        public virtual int Capacity
        {
            get { return (mArray.Length); }
            set
            {
                // Shrinking is never allowed below the item count. Example: with Count 5 and a
                // 16-slot array, setting 3 is raised to 5, and a 5-slot array receives the 5
                // items.
                if (value < mCount)
                {
                    value = mCount;
                }
                if (value != mArray.Length)
                {
                    // A request of zero happens only on an empty collection. If the array is not
                    // already zero-length, it becomes a fresh 16-slot array, not an empty one.
                    if (value > 0)
                    {
                        ClipboardItem[] clipboardItemArr = new ClipboardItem[value];
                        Array.Copy(mArray, clipboardItemArr, mCount);
                        mArray = clipboardItemArr;
                    }
                    else
                    {
                        mArray = new ClipboardItem[DefaultCapacity];
                    }
                }
            }
        }

        // Returns the ClipboardItem at the given index
        public virtual ClipboardItem this[int index]
        {
            get
            {
                // Only indices 0 to Count-1 are readable, even though the array may hold more
                // slots.
                ValidateIndex(index); return mArray[index];
            }
            set
            {
                ValidateIndex(index);
                // Replacing an item also counts as a change, so live enumerators fail on their
                // next MoveNext.
                ++mVersion;
                mArray[index] = value;
            }
        }

        ///	IList
        ///
        Object IList.this[int i]
        {
            get { return (this[i]); }
            set
            {
                // The cast throws InvalidCastException for a value that is not a ClipboardItem;
                // null passes through.
                this[i] = (ClipboardItem)value;
            }
        }

        // Creates a blank ClipboardItemCollection
        public ClipboardItemCollection()
        {
            mArray = new ClipboardItem[DefaultCapacity];
        }

        // Creates a blank ClipboardItemCollection with a starting size of capacity.
        // Avoids multiple iterative memory allocations of the internal Array.
        public ClipboardItemCollection(int capacity)
        {
            // A capacity of 0 is accepted, and the first Add grows the array to 16. A negative
            // value makes the array creation throw OverflowException.
            mArray = new ClipboardItem[capacity];
        }

        // Copy Constructor
        // Allocates as much space as the original ClipboardItemArray
        // and then calls AddRange to copy over the values
        public ClipboardItemCollection(ClipboardItemCollection c)
        {
            // AddRange grows whenever the new count reaches the array length. So this exact-size
            // array always grows: a source of 5 gives 10 slots, and an empty source gives 16.
            mArray = new ClipboardItem[c.Count];
            this.AddRange(c);
        }

        // Allocates enough space to store the provided array and copy
        // over the values
        public ClipboardItemCollection(ClipboardItem[] a)
        {
            // The same growth rule applies to this exact-size array. A null array throws when its
            // Length is read.
            mArray = new ClipboardItem[a.Length];
            this.AddRange(a);
        }

        // Do not call the default constructor - allows the construction of a 
        // ClipboardItemCollection without allocating the underlying array
        // This is used by the ReadOnly and Synchronized subclasses as they are
        // just wrappers for an existing ClipboardItemCollection which already has an
        // array allocated.
        protected ClipboardItemCollection(Tag t)
        {
            // Only the wrappers use this constructor; the base members that touch the array must
            // not run on such an instance.
            mArray = null;
        }

        // Returns a new ClipboardItemCollection which serializes access to the methods of the
        // provided ClipboardItemCollection.  Which is a factory for ClipboardItemCollection Sync Object.
        public static ClipboardItemCollection Synchronized(ClipboardItemCollection list)
        {
            if (list == null)
                throw new ArgumentNullException("list");

            // The parameter may itself be a wrapper, so wrappers can be stacked.
            return new SyncClipboardItemCollection(list);
        }

        // Returns a new ClipboardItemCollection which is a ReadOnly wrapper for the current
        // ClipboardItemCollection
        public static ClipboardItemCollection ReadOnly(ClipboardItemCollection list)
        {
            if (list == null)
            {
                throw new ArgumentNullException("list");
            }
            return new ReadOnlyClipboardItemCollection(list);
        }

        public virtual object Clone()
        {
            // The copy is sized exactly to the count. An empty source gives a zero-length array,
            // which grows to 16 on the first Add.
            ClipboardItemCollection newClipboardItemCollection = new ClipboardItemCollection(mCount);
            Array.Copy(mArray, 0, newClipboardItemCollection.mArray, 0, mCount);
            newClipboardItemCollection.mCount = mCount;
            // The version is carried over along with the item slots.
            newClipboardItemCollection.mVersion = mVersion;
            return newClipboardItemCollection;
        }

        void ICollection.CopyTo(Array array, int start)
        {
            ClipboardItem[] items = new ClipboardItem[Count];
            // Fills a typed array first through the virtual CopyTo, so a wrapper forwards
            // correctly. Array.Copy then places the items into the untyped target and throws if
            // its element type cannot hold them.
            CopyTo(items, 0);
            Array.Copy(items, 0, array, start, items.Length);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            // The cast succeeds because the nested Enumerator implements both IEnumerator and the
            // typed interface.
            return (IEnumerator)GetEnumerator();
        }

        // Removes all items from the collection
        public virtual void Clear()
        {
            // Bumping the version makes any live enumerator throw on its next MoveNext.
            unchecked { ++mVersion; }

            // Drops the old array, with all its references, instead of nulling each slot, and the
            // capacity falls back to 16.
            mArray = new ClipboardItem[DefaultCapacity];
            mCount = 0;
        }

        // Implements the IList::Add method.
        int IList.Add(Object x)
        {
            return Add((ClipboardItem)x);
        }

        bool IList.Contains(Object x)
        {
            return Contains((ClipboardItem)x);
        }

        int IList.IndexOf(Object x)
        {
            return IndexOf((ClipboardItem)x);
        }

        void IList.Insert(int pos, Object x)
        {
            Insert(pos, (ClipboardItem)x);
        }

        void IList.Remove(Object x)
        {
            Remove((ClipboardItem)x);
        }

        void IList.RemoveAt(int pos)
        {
            RemoveAt(pos);
        }

        // Copies the entire ClipboardItemCollection to a compatible 1-dimensional Array.
        // The Array must use zero-based indexing.
        public virtual void CopyTo(ClipboardItem[] array)
        {
            CopyTo(array, 0);
        }

        // Copies the entire ClipboardItemCollection to a compatible 1-dimensional Array,
        // starting at the given index of the target array.
        public virtual void CopyTo(ClipboardItem[] array, int start)
        {
            // Example: with a 10-slot target, start 4 and Count 7, the check is 7 > 6, so it
            // throws. A null target throws at GetUpperBound.
            if (mCount > array.GetUpperBound(0) + 1 - start)
            {
                throw new ArgumentException("Destination array was not long enough.");
            }
            Array.Copy(mArray, 0, array, start, mCount);
        }

        // Adds an object to the end of the ClipboardItemCollection.
        public virtual int Add(ClipboardItem item)
        {
            // Growth happens only when the array is full. Example: Count 16 in 16 slots gives
            // EnsureCapacity(17), which doubles the array to 32.
            if (mCount == mArray.Length)
            {
                EnsureCapacity(mCount + 1);
            }
            mArray[mCount] = item;
            unchecked
            {
                ++mVersion;
            }
            // Returns the index the item was stored at, which is the count before the increment.
            // Example: Count 3 stores the item at 3, returns 3, and leaves Count 4.
            return mCount++;
        }

        // Determines whether a given item is in the ClipboardItemCollection. 
        public virtual Boolean Contains(ClipboardItem item)
        {
            for (int i = 0; i != mCount; ++i)
            {
                // The static object.Equals treats two nulls as equal and otherwise uses the item's
                // Equals, so a null entry can be found.
                if (object.Equals(mArray[i], item))
                {
                    return true;
                }
            }

            return false;
        }

        // Returns the index of a given item in the ClipboardItemCollection.
        public virtual int IndexOf(ClipboardItem item)
        {
            // Same matching rule as Contains: first match wins. Returns -1 when nothing is found.
            for (int i = 0; i != mCount; ++i)
            {
                if (object.Equals(mArray[i], item))
                {
                    return i;
                }
            }
            return -1;
        }

        // Inserts an item into the ClipboardItemCollection at the 
        // specified index.
        public virtual void Insert(int index, ClipboardItem item)
        {
            // The index may equal Count, which appends. Example with Count 3: 0 to 3 are accepted
            // and 4 throws.
            ValidateIndex(index, true);

            if (mCount == mArray.Length)
            {
                EnsureCapacity(mCount + 1);
            }

            if (index < mCount)
            {
                // Array.Copy handles the overlapping range. Example: Count 4, inserting at 1 moves
                // 3 items from 1 to 2 before the new item fills slot 1.
                Array.Copy(mArray, index, mArray, index + 1, mCount - index);
            }

            mArray[index] = item;
            ++mCount;
            unchecked
            {
                ++mVersion;
            }
        }

        // Removes a specific item from the ClipboardItemCollection.
        public virtual void Remove(ClipboardItem item)
        {
            int index = IndexOf(item);
            if (index < 0)
            {
                // A missing item throws instead of being ignored.
                throw new ArgumentException("Cannot remove the specified item " +
                     "because it was not found in the specified Collection.");
            }
            unchecked
            {
                ++mVersion;
            }
            RemoveAt(index);
        }

        // Removes an item at a given index.
        public virtual void RemoveAt(int index)
        {
            ValidateIndex(index);

            // Example: Count 5, removing at 2 drops the count to 4, moves the 2 items at 3 and 4
            // down to 2 and 3, then clears slot 4.
            --mCount;

            if (index < mCount)
            {
                Array.Copy(mArray, index + 1, mArray, index, mCount - index);
            }

            // Create an empty single-element array of the right type
            // and copy it over the entry we want to erase.
            ClipboardItem[] temp = new ClipboardItem[1];
            // Writes the default value into the vacated last slot so it holds no stale reference.
            Array.Copy(temp, 0, mArray, mCount, 1);
            unchecked
            {
                ++mVersion;
            }
        }

        // Creates an enumerator for the entire ClipboardItemCollection.
        public virtual IClipboardItemCollectionEnumerator GetEnumerator()
        {
            return (new Enumerator(this));
        }

        // Appends the elements of another collection to the end of this one.
        public virtual int AddRange(ClipboardItemCollection x)
        {
            // The count is read before copying. The source's CopyTo is virtual, so a wrapper
            // passed here forwards to its wrapped list.
            int count = x.Count;
            // Uses >=, so a range that would exactly fill the array still triggers growth.
            // Example: Count 10 in 16 slots plus 6 items gives EnsureCapacity(16), which makes 32
            // slots.
            if ((mCount + count) >= mArray.Length)
                EnsureCapacity(mCount + count);

            // Copies through the source's CopyTo, so a Synchronized or ReadOnly wrapper passed as
            // x forwards to its wrapped collection.
            x.CopyTo(mArray, mCount);
            mCount += count;

            unchecked
            {
                ++mVersion;
            }

            // Returns the new Count, not the index of the first added item.
            return mCount;
        }

        // Appends the elements of a ClipboardItem array to the end of this one.
        public virtual int AddRange(ClipboardItem[] x)
        {
            // The same growth rule as the collection overload. A null array throws when its Length
            // is read.
            if ((mCount + x.Length) >= mArray.Length)
                EnsureCapacity(mCount + x.Length);

            Array.Copy(x, 0, mArray, mCount, x.Length);
            mCount += x.Length;

            unchecked
            {
                ++mVersion;
            }

            return mCount;
        }

        // Sets the capacity of this ClipboardItemCollection to be the size of the collection
        public virtual void TrimToSize()
        {
            // Example: Count 5 in 16 slots leaves a 5-slot array. An empty collection with a
            // 32-slot array gets a fresh 16-slot array, because a request of zero falls back to
            // DefaultCapacity.
            Capacity = mCount;
        }

        private void ValidateIndex(int index, bool allowEqualEnd = false)
        {
            // Reads and removals accept 0 to Count-1, and Insert accepts up to Count. With Count
            // 0, every read index is rejected.
            int max = allowEqualEnd ? mCount : (mCount - 1);
            if (index < 0 || index > max)
            {
                throw new ArgumentOutOfRangeException("Index was out of range.  Must be " +
                    "non-negative and less than the size of the collection.",
                    index, "Specified argument was out of the range of valid values.");
            }
		}


        // Allocates enough memory to hold min items.  Generally it doubles
        // the current capacity.
        private void EnsureCapacity(int min)
        {
            // Doubles the current length, or starts at 16 from a zero-length array. If that is
            // still below min, min is used. Example: 16 slots with min 50 gives 32, which is
            // raised to 50.
            int newCapacity = ((mArray.Length == 0) ? DefaultCapacity : mArray.Length * 2);
            if (newCapacity < min)
            {
                newCapacity = min;
            }
            Capacity = newCapacity;
        }
    }
}
