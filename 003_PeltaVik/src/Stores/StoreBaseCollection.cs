/*
 * A growable array of StoreBase entries that implements IList, along with wrappers that make an
 * existing list synchronized or read-only. The collection keeps an optional StoreManager: every
 * entry it adds is handed that manager through StoreBase.SetManager, and every entry it removes is
 * handed null. Each add or remove reports back to the manager through OnStoreAdded or
 * OnStoreRemoved. A version counter changes on each mutation, and enumerators compare it on every
 * MoveNext. The two wrappers hold no items of their own and forward to the list they wrap.
 */
using System;
using System.Collections;
using System.Threading;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace PeltaVik.Stores
{
    [Serializable]
    [System.Xml.Serialization.XmlSerializerAssembly("PeltaVik.XmlSerializers")]
    public class StoreBaseCollection : IList, ICloneable
    {
        /// <summary>
        /// Exists only to select the protected constructor that the wrapper classes use.
        /// </summary>
        protected enum Tag
        {
            Default
        }

        private const Int32 DefaultCapacity = 16;
        /// <summary>
        /// Backing storage. Only the first mCount slots hold entries. Slots past mCount are kept
        /// null.
        /// </summary>
        private StoreBase[] mArray;
        private Int32 mCount;

        /// <summary>
        /// Incremented on each mutation so that live enumerators can tell the list has changed. It
        /// is not serialized, so it starts at zero again after deserialization.
        /// </summary>
        [NonSerialized]
        private Int32 mVersion;
        
        /// <summary>
        /// Not serialized, so a deserialized list has no manager until SetManager is called.
        /// </summary>
        [NonSerialized]
        private StoreManager mManager;
        
        /// <summary>
        /// Accepts only indices 0 to Count-1. The setter gives the new entry this list's manager.
        /// Replacing an entry raises neither OnStoreAdded nor OnStoreRemoved.
        /// </summary>
        public virtual StoreBase this[Int32 index]
        {
            get
            {
                ValidateIndex(index);
                return mArray[index];
            }
            set
            {
                ValidateIndex(index);
                mVersion++;
                if (value != null)
                {
                    value.SetManager(mManager);
                }
                mArray[index] = value;
            }
        }

        /// <summary>
        /// Casts the value to StoreBase, so a value of any other type throws InvalidCastException.
        /// </summary>
        Object IList.this[Int32 i]
        {
            get { return (this[i]); }
            set { this[i] = (StoreBase)value; }
        }

        public virtual Int32 Capacity
        {
            get { return mArray.Length; }
            // Requests below Count are raised to Count, so no entries are ever lost. A result of
            // zero can only happen on an empty list, and it allocates DefaultCapacity slots
            // instead. For example, TrimToSize on an empty list leaves a 16-slot array.
            set
            {
                if (value < mCount)
                    value = mCount;

                if (value != mArray.Length)
                {
                    if (value > 0)
                    {
                        StoreBase[] newArray = new StoreBase[value];
                        // Copies only the live entries into the resized array.
                        Array.Copy(mArray, newArray, mCount);
                        mArray = newArray;
                    }
                    else
                    {
                        mArray = new StoreBase[DefaultCapacity];
                    }
                }
            }
        }

        public virtual Int32 Count { get { return mCount; } }

        public virtual Boolean IsSynchronized { get { return mArray.IsSynchronized; } }

        /// <summary>
        /// The list itself is the lock object.
        /// </summary>
        public virtual Object SyncRoot { get { return this; } }

        public virtual Boolean IsFixedSize { get { return false; } }

        public virtual Boolean IsReadOnly { get { return false; } }

        public StoreBaseCollection()
        {
            mArray = new StoreBase[DefaultCapacity];
        }

        public StoreBaseCollection(Int32 capacity)
        {
            mArray = new StoreBase[capacity];
        }

        /// <summary>
        /// The array starts at exactly c.Count slots. If c is empty, that length is 0, and AddRange
        /// then grows it to 16 through EnsureCapacity.
        /// </summary>
        public StoreBaseCollection(StoreBaseCollection c)
        {
            mArray = new StoreBase[c.Count];
            AddRange(c);
        }

        public StoreBaseCollection(StoreBase[] a)
        {
            mArray = new StoreBase[ a.Length ];
            AddRange( a );
        }

        /// <summary>
        /// Leaves the array null. The wrappers use this constructor and route their operations to
        /// the wrapped list.
        /// </summary>
        protected StoreBaseCollection(Tag t)
        {
            mArray = null;
        }

        /// <summary>
        /// The returned wrapper guards each call on the list with a reader/writer lock. The lock is
        /// not shared with callers who use the original list directly.
        /// </summary>
        public static StoreBaseCollection Synchronized(StoreBaseCollection list)
        {
            if (list == null)
                throw new ArgumentNullException("list");

            return new SyncStoreBaseCollection(list);
        }

        public static StoreBaseCollection ReadOnly(StoreBaseCollection list)
        {
            if (list == null)
                throw new ArgumentNullException("list");

            return new ReadOnlyStoreBaseCollection(list);
        }

        /// <summary>
        /// Makes a shallow copy: the clone's array holds the same StoreBase references and has the
        /// same manager. The stores are not re-parented, and OnStoreAdded is not raised.
        /// </summary>
        public virtual object Clone()
        {
            var tc = new StoreBaseCollection(Count);

            CopyTo(tc.mArray, 0);
            // The array was sized to Count, so its length equals the number of copied entries.
            tc.mCount = tc.mArray.Length;
            tc.mVersion = mVersion;
            tc.mManager = mManager;

            return tc;
        }

        /// <summary>
        /// Copies into a typed temporary array first, so the destination can be any compatible
        /// array, such as object[].
        /// </summary>
        void ICollection.CopyTo(Array array, Int32 start)
        {
            var items = new StoreBase[Count];
            CopyTo(items, 0);
            Array.Copy(items, 0, array, start, items.Length);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return (IEnumerator) GetEnumerator();
        }

        /// <summary>
        /// Drops the whole array in favour of a fresh 16-slot one, then notifies the manager once,
        /// whatever the number of entries removed.
        /// </summary>
        public virtual void Clear()
        {
            mVersion++;
            mArray = new StoreBase[DefaultCapacity];
            mCount = 0;

            if (mManager != null)
                mManager.OnStoreRemoved();
        }

        Int32 IList.Add(Object x)
        {
            return Add((StoreBase)x);
        }

        /// <summary>
        /// Casts before searching, so a non-StoreBase argument throws instead of returning false.
        /// </summary>
        Boolean IList.Contains(Object x)
        {
            return Contains((StoreBase)x);
        }

        Int32 IList.IndexOf(Object x)
        {
            return IndexOf((StoreBase)x);
        }

        void IList.Insert(Int32 pos, Object x)
        {
            Insert(pos, (StoreBase)x);
        }
        
        void IList.Remove(Object x)
        {
            Remove((StoreBase)x);
        }
        
        void IList.RemoveAt(Int32 pos)
        {
            RemoveAt(pos);
        }
        
        public virtual void CopyTo(StoreBase[] array)
        {
            this.CopyTo(array, 0);
        }
        
        /// <summary>
        /// Fails when the entries don't fit after start. For example, with a 5-slot array, start 3
        /// and Count 3, only 2 slots remain, so it throws.
        /// </summary>
        public virtual void CopyTo(StoreBase[] array, Int32 start)
        {
            if (mCount > array.GetUpperBound(0) + 1 - start)
                throw new System.ArgumentException("Destination array was not long enough.");

            Array.Copy(mArray, 0, array, start, mCount);
        }
        
        /// <summary>
        /// Grows only when the array is full. The value returned is the count after the add, so
        /// adding to an empty list returns 1.
        /// </summary>
        public virtual Int32 Add(StoreBase item)
        {
            if (mCount == mArray.Length)
                EnsureCapacity(mCount + 1);

            if (item != null)
            {
                item.SetManager(mManager);
            }
            mArray[mCount++] = item;
            mVersion++;
            if (mManager != null)
                mManager.OnStoreAdded();

            return mCount;
        }
        
        /// <summary>
        /// Linear scan with object.Equals. Two nulls count as equal, so a null argument finds a
        /// null entry.
        /// </summary>
        public virtual Boolean Contains(StoreBase item)
        {
            for (Int32 i = 0; i != mCount; ++i)
                if (Equals(mArray[i], item))
                    return true;

            return false;
        }
        
        /// <summary>
        /// Returns the first matching position, or -1 when there is no match. It uses the same
        /// equality rule as Contains.
        /// </summary>
        public virtual Int32 IndexOf(StoreBase item)
        {
            for (Int32 i = 0; i != mCount; ++i)
                if (Equals(mArray[i], item))
                    return i;

            return -1;
        }
        
        /// <summary>
        /// index may equal Count, which appends. Entries from index onward shift one slot right.
        /// For example, inserting at 1 into three entries moves entries 1 and 2 to slots 2 and 3.
        /// </summary>
        public virtual void Insert(Int32 index, StoreBase item)
        {
            ValidateIndex(index, true);
            if (item != null)
            {
                item.SetManager(mManager);
            }
            if (mCount == mArray.Length)
                EnsureCapacity(mCount + 1);
            if (index < mCount)
            {
                Array.Copy(mArray, index, mArray, index + 1, mCount - index);
            }
            mArray[index] = item;
            mCount++;
            mVersion++;
            if (mManager != null)
                mManager.OnStoreAdded();
        }
        
        /// <summary>
        /// Throws ArgumentException when the item isn't present. Otherwise it detaches the item's
        /// manager and removes it by position.
        /// </summary>
        public virtual void Remove(StoreBase item)
        {
            Int32 i = IndexOf(item);
            if (i < 0)
                throw new System.ArgumentException("Cannot remove the specified item because it was not found in the specified Collection.");

            mVersion++;
            if (item != null)
                item.SetManager(null);
            RemoveAt(i);
        }
        
        /// <summary>
        /// Shifts the later entries one slot left, then nulls the slot that has just fallen out of
        /// range. For example, removing index 0 of three entries moves entries 1 and 2 into slots 0
        /// and 1, and then clears slot 2.
        /// </summary>
        public virtual void RemoveAt(Int32 index)
        {
            ValidateIndex(index);

            var removed = mArray[index];
            if (removed != null)
            {
                removed.SetManager(null);
            }

            mCount--;
            if (index < mCount)
            {
                Array.Copy(mArray, index + 1, mArray, index, mCount - index);
            }
            // Copying from a one-element array, whose element is null by default, clears the
            // vacated slot so the array keeps no reference past Count.
            StoreBase[] temp = new StoreBase[1];
            Array.Copy(temp, 0, mArray, mCount, 1);
            mVersion++;

            if (mManager != null)
                mManager.OnStoreRemoved();
        }
        
        public virtual IStoreBaseCollectionEnumerator GetEnumerator()
        {
            return new Enumerator(this);
        }
        
        /// <summary>
        /// Starts before the first entry. Current reads through the collection's indexer, so
        /// reading it before MoveNext or after the end throws ArgumentOutOfRangeException.
        /// </summary>
        private class Enumerator : IEnumerator, IStoreBaseCollectionEnumerator
        {
            private readonly StoreBaseCollection mCollection;
            private Int32 mIndex;
            /// <summary>
            /// Captured when the enumerator is created. Any later mutation of the collection makes
            /// the next MoveNext throw.
            /// </summary>
            private readonly Int32 mVersion;
            public StoreBase Current  { get { return (mCollection[mIndex]); } }
            Object IEnumerator.Current { get { return (Current); } }

            internal Enumerator(StoreBaseCollection tc)
            {
                mCollection = tc;
                mIndex = -1;
                mVersion = tc.mVersion;
            }

            public Boolean MoveNext()
            {
                if (mVersion != mCollection.mVersion)
                    throw new System.InvalidOperationException("Collection was modified; enumeration operation may not execute.");

                ++mIndex;
                return (mIndex < mCollection.Count);
            }
            
            /// <summary>
            /// Only rewinds the position. The captured version stays the same, so a list changed
            /// since creation still makes MoveNext fail.
            /// </summary>
            public void Reset() { mIndex = -1; }
        }
        
        /// <summary>
        /// Grows the array whenever the combined count reaches its length, even when the entries
        /// would just fit. For example, 10 entries plus 6 in a 16-slot array calls
        /// EnsureCapacity(16), which doubles the array to 32. The manager is notified once per
        /// call, even when x is empty.
        /// </summary>
        public virtual Int32 AddRange(StoreBaseCollection x)
        {
            if ( mCount + x.Count >= mArray.Length )
                EnsureCapacity( mCount + x.Count );

            // Enumerating x here checks x's version, so x must not change while the range is being
            // added.
            foreach (var store in x)
            {
                if (store != null)
                {
                    store.SetManager(mManager);
                }
            }

            x.CopyTo( mArray, mCount );
            mCount += x.Count;
            mVersion++;

            if (mManager != null)
                mManager.OnStoreAdded();

            return mCount;
        }
        
        /// <summary>
        /// Uses the same growth rule and the same single notification as the collection overload.
        /// Null elements are copied in as null entries.
        /// </summary>
        public virtual Int32 AddRange(StoreBase[] x)
        {
            if (mCount + x.Length >= mArray.Length)
                EnsureCapacity(mCount + x.Length);

            foreach (var store in x)
            {
                if (store != null)
                {
                    store.SetManager(mManager);
                }
            }

            Array.Copy(x, 0, mArray, mCount, x.Length);
            mCount += x.Length;
            mVersion++;

            if (mManager != null)
                mManager.OnStoreAdded();

            return mCount;
        }

        public virtual void TrimToSize()
        {
            Capacity = mCount;
        }
        
        /// <summary>
        /// Sets the manager on the list and on each non-null entry. It raises no added or removed
        /// notifications.
        /// </summary>
        internal void SetManager(StoreManager manager)
        {
            mManager = manager;
            for (int i = 0; i < mCount; i++)
            {
                if (mArray[i] != null)
                {
                    mArray[i].SetManager(manager);
                }
            }
        }
        
        private void ValidateIndex(Int32 index, bool allowEqualEnd = false)
        {
            // With allowEqualEnd, Count itself counts as a valid position. For a list of three
            // entries, the indexer accepts 0 to 2, and Insert accepts 0 to 3.
            int max = allowEqualEnd ? mCount : mCount - 1;
            if (index < 0
                || index > max)
                throw new System.ArgumentOutOfRangeException("Index was out of range.  Must be non-negative and less than the size of the collection.", index, "Specified argument was out of the range of valid values.");
        }
        
        /// <summary>
        /// Doubles the current length, or uses DefaultCapacity for a zero-length array, and uses
        /// min when min is larger. For example, a full 16-slot array grows to 32.
        /// </summary>
        private void EnsureCapacity(Int32 min)
        {
            Int32 newCapacity = (mArray.Length == 0 ? DefaultCapacity : mArray.Length * 2);
            if (newCapacity < min)
                newCapacity = min;
            Capacity = newCapacity;
        }
        
        /// <summary>
        /// Serializable wrapper. The wrapped list is serialized along with it, but the lock is not.
        /// </summary>
        [Serializable]
        private class SyncStoreBaseCollection : StoreBaseCollection, IDeserializationCallback
        {
            private readonly StoreBaseCollection collection;

            [NonSerialized]
            private ReaderWriterLock rwLock;

            /// <summary>
            /// -1 tells ReaderWriterLock to wait without a time limit.
            /// </summary>
            private const Int32 Timeout = -1;

            /// <summary>
            /// Reads take the reader lock and changes take the writer lock. Many readers may run at
            /// once, but a writer runs alone.
            /// </summary>
            public override Int32 Count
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

            public override Boolean IsSynchronized { get { return true; } }

            /// <summary>
            /// Gives the wrapped list's lock object, not this wrapper.
            /// </summary>
            public override Object SyncRoot { get { return collection.SyncRoot; } }

            public override Boolean IsFixedSize { get { return collection.IsFixedSize; } }

            public override Boolean IsReadOnly { get { return collection.IsReadOnly; } }

            public override Int32 Capacity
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
            }

            public override StoreBase this[Int32 i]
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
            }

            internal SyncStoreBaseCollection(StoreBaseCollection list)
                : base(Tag.Default)
            {
                rwLock = new ReaderWriterLock();
                collection = list;
            }

            /// <summary>
            /// rwLock is not serialized, so it has to be recreated here. Otherwise every call after
            /// deserialization would find it null.
            /// </summary>
            void IDeserializationCallback.OnDeserialization(Object sender)
            {
                this.rwLock = new ReaderWriterLock();
            }
            
            public override void CopyTo(StoreBase[] array)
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
            
            public override void CopyTo(StoreBase[] array, Int32 start)
            {
                this.rwLock.AcquireReaderLock(Timeout);
                try 
                {
                    collection.CopyTo(array, start);
                }
                finally 
                {
                    this.rwLock.ReleaseReaderLock();
                }
            }
            
            public override Int32 Add(StoreBase x)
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
            
            public override Boolean Contains(StoreBase x)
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
            
            public override Int32 IndexOf(StoreBase x)
            {
                rwLock.AcquireReaderLock(Timeout);
                try 
                {
                    return collection.IndexOf(x);
                }
                finally 
                {
                    rwLock.ReleaseReaderLock();
                }
            }
            
            public override void Insert(Int32 pos, StoreBase x)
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
            
            public override void Remove(StoreBase x)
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
            
            public override void RemoveAt(Int32 pos)
            {
                rwLock.AcquireWriterLock(Timeout);
                try 
                {
                    collection.RemoveAt(pos);
                }
                finally 
                {
                    this.rwLock.ReleaseWriterLock();
                }
            }

            /// <summary>
            /// The reader lock is held only while the enumerator is created. The enumeration itself
            /// runs unlocked over the wrapped list, and a concurrent change makes MoveNext throw.
            /// </summary>
            public override IStoreBaseCollectionEnumerator GetEnumerator()
            {
                rwLock.AcquireReaderLock(Timeout);
                try 
                {
                    return collection.GetEnumerator();
                }
                finally 
                {
                    this.rwLock.ReleaseReaderLock();
                }
            }
            
            public override Int32 AddRange(StoreBaseCollection x) 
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

            public override Int32 AddRange(StoreBase[] x) 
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

        /// <summary>
        /// Reads go to the wrapped list. Every mutating member throws NotSupportedException.
        /// Changes made directly to the wrapped list still show through this view.
        /// </summary>
        private class ReadOnlyStoreBaseCollection : StoreBaseCollection
        {
            private readonly StoreBaseCollection mCollection;

            public override Int32 Count { get { return mCollection.Count; } }

            public override Boolean IsSynchronized { get { return mCollection.IsSynchronized; } }

            public override Object SyncRoot { get { return mCollection.SyncRoot; } }

            /// <summary>
            /// Reports a fixed size because none of its members can add or remove entries.
            /// </summary>
            public override Boolean IsFixedSize { get { return true; } }

            public override Boolean IsReadOnly { get { return true; } }

            public override Int32 Capacity { get { return mCollection.Capacity; } set { throw new NotSupportedException("This is a Read Only Collection and can not be modified"); } }

            public override StoreBase this[Int32 i] { get { return mCollection[i]; } set { throw new NotSupportedException("This is a Read Only Collection and can not be modified"); } }

            internal ReadOnlyStoreBaseCollection(StoreBaseCollection list)
                : base(Tag.Default)
            {
                mCollection = list;
            }

            public override void CopyTo(StoreBase[] array)
            {
                mCollection.CopyTo(array);
            }

            public override void CopyTo(StoreBase[] array, Int32 start)
            {
                mCollection.CopyTo(array, start);
            }

            public override Int32 Add(StoreBase x)
            {
                throw new NotSupportedException("This is a Read Only Collection and can not be modified");
            }

            public override void Clear()
            {
                throw new NotSupportedException("This is a Read Only Collection and can not be modified");
            }

            public override Boolean Contains(StoreBase x)
            {
                return mCollection.Contains(x);
            }

            public override Int32 IndexOf(StoreBase x)
            {
                return mCollection.IndexOf(x);
            }

            public override void Insert(Int32 pos, StoreBase x)
            {
                throw new NotSupportedException("This is a Read Only Collection and can not be modified");
            }

            public override void Remove(StoreBase x)
            {
                throw new NotSupportedException("This is a Read Only Collection and can not be modified");
            }

            public override void RemoveAt(Int32 pos)
            {
                throw new NotSupportedException("This is a Read Only Collection and can not be modified");
            }

            /// <summary>
            /// Hands out the wrapped list's own enumerator, so changes to that list invalidate it
            /// just the same.
            /// </summary>
            public override IStoreBaseCollectionEnumerator GetEnumerator()
            {
                return mCollection.GetEnumerator();
            }

            public override Int32 AddRange(StoreBaseCollection x)
            {
                throw new NotSupportedException("This is a Read Only Collection and can not be modified");
            }

            public override Int32 AddRange(StoreBase[] x)
            {
                throw new NotSupportedException("This is a Read Only Collection and can not be modified");
            }
        }

        /// <summary>
        /// Strongly typed enumerator that GetEnumerator returns. foreach can use it through its
        /// MoveNext and Current members.
        /// </summary>
        public interface IStoreBaseCollectionEnumerator
        {
            Boolean MoveNext();
            StoreBase Current { get; }
            void Reset();
        }
    }
}
