using System;
using System.Collections;
using System.Runtime.Serialization;
using System.Threading;

namespace PeltaVik
{
    /// <summary>
    /// A growable array of Type references. The first mCount slots of mArray hold the items, and
    /// every change bumps mVersion so that open enumerators can detect it.
    /// </summary>
    [Serializable]
    [System.Xml.Serialization.XmlSerializerAssemblyAttribute("PeltaVik.XmlSerializers")]
    public class TypeCollection : IList, ICloneable
    {
        /// <summary>
        /// This is the starting size when no capacity is given, and the size Clear and a zero
        /// Capacity fall back to.
        /// </summary>
        private const int DefaultCapacity = 16;
        private Type[] mArray;
        private int mCount;
        /// <summary>
        /// mVersion is not serialized, so a deserialized list starts at version zero. It only has
        /// to match the version captured by enumerators opened on this instance.
        /// </summary>
        [NonSerialized] private int mVersion;

        public TypeCollection()
        {
            mArray = new Type[DefaultCapacity];
        }

        public TypeCollection(int capacity)
        {
            // The capacity is used as the array length, so a negative value throws from the array
            // allocation.
            mArray = new Type[capacity];
        }

        public TypeCollection(TypeCollection c)
        {
            // The array is sized exactly to the source count. The AddRange that follows then grows
            // it, because its check uses >=. For example, copying 3 items starts with length 3 and
            // then doubles to 6.
            mArray = new Type[c.Count];
            AddRange(c);
        }

        public TypeCollection(Type[] a)
        {
            // As with the copy constructor, an exact-size array is grown once by AddRange. An
            // empty source array gives length 0, which EnsureCapacity replaces with
            // DefaultCapacity.
            mArray = new Type[a.Length];
            AddRange(a);
        }

        /// <summary>
        /// This constructor is for wrapper subclasses that forward every member to another list.
        /// They never use their own storage, so mArray stays null. Any base member that a wrapper
        /// does not override would dereference null.
        /// </summary>
        protected TypeCollection(Tag t)
        {
            mArray = null;
        }

        /// <summary>
        ///     Returns a thread-safe wrapper around the specified collection.
        /// </summary>
        public static TypeCollection Synchronized(TypeCollection list)
        {
            if (list == null)
                throw new ArgumentNullException("list");

            // The wrapper shares the given list instead of copying it. Changes made through the
            // original list do not take the wrapper's lock.
            return new SyncTypeCollection(list);
        }

        /// <summary>
        ///     Returns a read-only wrapper around the specified collection.
        /// </summary>
        public static TypeCollection ReadOnly(TypeCollection list)
        {
            if (list == null)
                throw new ArgumentNullException("list");

            // This is a view over the given list. Later changes to that list are visible through
            // it.
            return new ReadOnlyTypeCollection(list);
        }

        /// <summary>
        ///     Creates a shallow copy of the Collection.
        /// </summary>
        public virtual object Clone()
        {
            // The new list is sized to the count, not to the current capacity. With a count of 0,
            // the clone starts with an empty array and grows to DefaultCapacity on the first Add.
            var newCollection = new TypeCollection(Count);
            CopyTo(newCollection.mArray, 0);
            newCollection.mCount = newCollection.mArray.Length;
            // The clone keeps the source version. Enumerators still belong to their own list,
            // because each compares against the version of the list it was created from.
            newCollection.mVersion = mVersion;
            return newCollection;
        }

        #region IList Members

        /// <summary>
        ///     Supported by the Collection class. Gets the number of elements actually contained in the Collection.
        /// </summary>
        public virtual int Count => mCount;

        /// <summary>
        ///     Supported by the Collection class
        /// </summary>
        public virtual bool IsSynchronized => mArray.IsSynchronized;

        /// <summary>
        ///     Supported by the Collection class. Gets an object that can be used to synchronize access to the Collection.
        /// </summary>
        public virtual object SyncRoot => this;

        /// <summary>
        ///     Supported by the List class. Gets or sets the number of elements that the Collection can contain.
        /// </summary>
        public virtual int Capacity
        {
            get { return mArray.Length; }
            set
            {
                // Capacity can never drop below the number of stored items. Asking for less is
                // clamped to mCount instead of throwing.
                if (value < mCount) value = mCount;

                if (value != mArray.Length)
                {
                    // A request of zero, which can only happen when the list is empty, allocates
                    // DefaultCapacity instead of an empty array. This means TrimToSize on an empty
                    // list gives 16 slots.
                    if (value > 0)
                    {
                        var temp = new Type[value];
                        // Only the live prefix is copied. Slots past mCount in the new array start
                        // as null.
                        Array.Copy(mArray, temp, mCount);
                        mArray = temp;
                    }
                    else
                    {
                        mArray = new Type[DefaultCapacity];
                    }
                }
            }
        }

        /// <summary>
        ///     Supported by the Collection class
        /// </summary>
        public virtual bool IsFixedSize => false;

        /// <summary>
        ///     Supported by the Collection class.
        /// </summary>
        public virtual bool IsReadOnly => false;

        /// <summary>
        ///     Supported by the List class. Gets or sets the element at the specified index.
        /// </summary>
        public virtual Type this[int index]
        {
            get
            {
                ValidateIndex(index);
                return mArray[index];
            }
            set
            {
                ValidateIndex(index);
                // Replacing an element counts as a modification, so an enumerator open at that
                // moment fails on its next MoveNext.
                ++mVersion;
                mArray[index] = value;
            }
        }

        object IList.this[int i]
        {
            get { return this[i]; }
            set { this[i] = (Type) value; }
        }

        /// <summary>
        ///     Supported by the Collection class. If compiler thinks there are many candidate versions.
        ///     I'll provide a conversion in the interface implementation rather than give it as a specific method.
        /// </summary>
        void ICollection.CopyTo(Array array, int start)
        {
            // The items are gathered into a Type array first, so any destination array that can
            // hold Type references is accepted.
            var items = new Type[Count];
            CopyTo(items, 0);
            Array.Copy(items, 0, array, start, items.Length);
        }

        /// <summary>
        ///     Supported by the Collection class.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            // Enumerator implements IEnumerator directly. The cast therefore succeeds for the base
            // class and for wrappers that forward to a base-class enumerator.
            return (IEnumerator) GetEnumerator();
        }

        /// <summary>
        ///     Supported by the Collection class. Removes all elements from the Collection.
        /// </summary>
        public virtual void Clear()
        {
            ++mVersion;
            // Clear drops the old array instead of nulling its slots. Any capacity gained by
            // growth or by Capacity is lost, and the list goes back to DefaultCapacity.
            mArray = new Type[DefaultCapacity];
            mCount = 0;
        }

        /// <summary>
        ///     Supported by the Collection class.  By implementing the IList interface, it is not necesarry to create typesafe
        ///     wrapper functions
        ///     for the various collections. If compiler thinks there are many candidate versions.
        ///     I'll provide a conversion in the interface implementation rather than give it as a specific method.
        /// </summary>
        int IList.Add(object x)
        {
            // A non-Type argument throws InvalidCastException. Null passes the cast and is stored
            // as a null entry.
            return Add((Type) x);
        }

        /// <summary>
        ///     Supported by the Collection class.  By implementing the IList interface, it is not necesarry to create typesafe
        ///     wrapper functions
        ///     for the various collections. If compiler thinks there are many candidate versions.
        ///     I'll provide a conversion in the interface implementation rather than give it as a specific method.
        /// </summary>
        bool IList.Contains(object x)
        {
            // Lookups go through the typed overload, which compares by reference.
            return Contains((Type) x);
        }

        /// <summary>
        ///     Supported by the Collection class.  By implementing the IList interface, it is not necesarry to create typesafe
        ///     wrapper functions
        ///     for the various collections. If compiler thinks there are many candidate versions.
        ///     I'll provide a conversion in the interface implementation rather than give it as a specific method.
        /// </summary>
        int IList.IndexOf(object x)
        {
            return IndexOf((Type) x);
        }

        /// <summary>
        ///     Supported by the Collection class.  By implementing the IList interface, it is not necesarry to create typesafe
        ///     wrapper functions
        ///     for the various collections. If compiler thinks there are many candidate versions.
        ///     I'll provide a conversion in the interface implementation rather than give it as a specific method.
        /// </summary>
        void IList.Insert(int pos, object x)
        {
            Insert(pos, (Type) x);
        }

        /// <summary>
        ///     Supported by the Collection class.  By implementing the IList interface, it is not necesarry to create typesafe
        ///     wrapper functions
        ///     for the various collections. If compiler thinks there are many candidate versions.
        ///     I'll provide a conversion in the interface implementation rather than give it as a specific method.
        /// </summary>
        void IList.Remove(object x)
        {
            Remove((Type) x);
        }

        /// <summary>
        ///     Supported by the Collection class.  By implementing the IList interface, it is not necesarry to create typesafe
        ///     wrapper functions
        ///     for the various collections. If compiler thinks there are many candidate versions.
        ///     I'll provide a conversion in the interface implementation rather than give it as a specific method.
        /// </summary>
        void IList.RemoveAt(int pos)
        {
            RemoveAt(pos);
        }

        #endregion

        /// <summary>
        ///     Supported by the Collection class.  By implementing the IList interface, it is not necesarry to create typesafe
        ///     wrapper functions
        ///     for the various collections.  It is also possible to make that it should not declare new method name but instead
        ///     implement the
        ///     IList methods as virtual and provide overriden methods with the typesafe name
        /// </summary>
        public virtual void CopyTo(Type[] array)
        {
            CopyTo(array, 0);
        }

        /// <summary>
        ///     Supported by the Collection class.  By implementing the IList interface, it is not necesarry to create typesafe
        ///     wrapper functions
        ///     for the various collections.  It is also possible to make that it should not declare new method name but instead
        ///     implement the
        ///     IList methods as virtual and provide overriden methods with the typesafe name
        /// </summary>
        public virtual void CopyTo(Type[] array, int start)
        {
            // The check uses the upper bound of the destination rather than its length. With a
            // length of 10 and a start of 7, at most 3 items fit, so a count of 4 throws.
            if (mCount > array.GetUpperBound(0) + 1 - start) throw new ArgumentException("Destination array was not long enough.");

            // Only the live items are copied. The destination slots after start + mCount are left
            // untouched.
            Array.Copy(mArray, 0, array, start, mCount);
        }

        /// <summary>
        ///     Supported by the List class.  By implementing the IList interface, it is not necesarry to create typesafe wrapper
        ///     functions
        ///     for the various collections
        /// </summary>
        public virtual int Add(Type item)
        {
            // Growth happens only when the array is completely full. Otherwise the next free slot
            // at index mCount is used.
            if (mCount == mArray.Length) EnsureCapacity(mCount + 1);

            mArray[mCount] = item;
            ++mVersion;
            // The return value is the index of the new item, which is the count before the
            // increment.
            return mCount++;
        }

        /// <summary>
        ///     Supported by the List class.
        /// </summary>
        public virtual bool Contains(Type item)
        {
            // The comparison is by reference. Null can be searched for and matches the first null
            // entry.
            for (var i = 0; i != mCount; ++i)
                if (mArray[i] == item)
                    return true;
            return false;
        }

        /// <summary>
        ///     Supported by the List class. Returns the index of a particular item, if it is in the list.
        /// </summary>
        public virtual int IndexOf(Type item)
        {
            for (var i = 0; i != mCount; ++i)
                if (mArray[i] == item)
                    return i;
            // Minus one means the item is not in the list.
            return -1;
        }

        /// <summary>
        ///     Supported by the List class.
        /// </summary>
        public virtual void Insert(int index, Type item)
        {
            // The index may equal mCount, which appends at the end. Anything beyond that, or any
            // negative index, throws.
            ValidateIndex(index, true);

            if (mCount == mArray.Length) EnsureCapacity(mCount + 1);

            // Items from index onward are shifted one slot right. Array.Copy handles the
            // overlapping source and destination. For example, with count 3 and index 1, the items
            // at 1 and 2 move to 2 and 3.
            if (index < mCount)
                Array.Copy(mArray, index, mArray, index + 1, mCount - index);

            mArray[index] = item;
            ++mCount;
            ++mVersion;
        }

        /// <summary>
        ///     Supported by the List class.
        /// </summary>
        public virtual void Remove(Type item)
        {
            var index = IndexOf(item);
            // Removing an item that is not present throws instead of doing nothing. Only the first
            // match is removed.
            if (index < 0)
                throw new ArgumentException("Cannot remove the specified item because it was not found in the specified Collection.");

            ++mVersion;
            RemoveAt(index);
        }

        /// <summary>
        ///     Supported by the List class.
        /// </summary>
        public virtual void RemoveAt(int index)
        {
            ValidateIndex(index);
            // After this decrement, mCount is the index of the old last slot. That slot is cleared
            // below once the tail has moved.
            --mCount;

            if (index < mCount)
                Array.Copy(mArray, index + 1, mArray, index, mCount - index);

            var t = new Type[1];
            // A single null element is copied into the vacated last slot. This keeps the array
            // from holding a reference past the live items.
            Array.Copy(t, 0, mArray, mCount, 1);
            ++mVersion;
        }

        /// <summary>
        ///     Supported by the Collection class.  Returns an enumerator that iterates through the Collection.
        /// </summary>
        public virtual ITypeCollectionEnumerator GetEnumerator()
        {
            // The enumerator snapshots the current version. Any later Add, Insert, Remove, indexer
            // set, Clear or AddRange makes its MoveNext throw.
            return new Enumerator(this);
        }

        /// <summary>
        ///     Supported by the List class.
        /// </summary>
        public virtual int AddRange(TypeCollection x)
        {
            // Growth happens even when the incoming items fit exactly, because the check uses >=.
            // For example, 10 items plus 6 into 16 slots grows to 32.
            if (mCount + x.Count >= mArray.Length)
                EnsureCapacity(mCount + x.Count);

            // The source writes straight into this list's array starting at the current count. The
            // capacity check above guarantees that there is room.
            x.CopyTo(mArray, mCount);
            mCount += x.Count;
            ++mVersion;
            // The return value is the new total count, not the index of the first added item.
            return mCount;
        }

        /// <summary>
        ///     Supported by the List class.
        /// </summary>
        public virtual int AddRange(Type[] x)
        {
            // This is the same growth rule as the collection overload. A null array throws from
            // reading its Length before anything is changed.
            if (mCount + x.Length >= mArray.Length)
                EnsureCapacity(mCount + x.Length);

            Array.Copy(x, 0, mArray, mCount, x.Length);
            mCount += x.Length;
            ++mVersion;
            return mCount;
        }

        /// <summary>
        ///     Supported by the List class.
        /// </summary>
        public virtual void TrimToSize()
        {
            // Trimming an empty list leaves it with DefaultCapacity, because Capacity treats zero
            // specially.
            Capacity = mCount;
        }

        #region Private helpers

        private void ValidateIndex(int index, bool allowEqualEnd = false)
        {
            // allowEqualEnd admits mCount itself, for inserting at the end. Without it, the valid
            // range is 0 to mCount - 1, so an empty list rejects every index.
            var lastValidIndex = allowEqualEnd ? mCount : mCount - 1;
            if (index < 0 || index > lastValidIndex)
                throw new ArgumentOutOfRangeException("Index was out of range.  Must be non-negative and less than the size of the collection.", index,
                    "Specified argument was out of the range of valid values.");
        }

        private void EnsureCapacity(int min)
        {
            // The capacity doubles each time, starting from DefaultCapacity when the array is
            // empty. For example, 16 grows to 32.
            var newCapacity = mArray.Length == 0 ? DefaultCapacity : mArray.Length * 2;
            if (newCapacity < min)
            {
                // When doubling is not enough, such as when adding a large range, the exact
                // required size is used instead.
                newCapacity = min;
            }
            Capacity = newCapacity;
        }

        #endregion

        #region Inner classes

        /// <summary>
        /// This enumerator reads through the list's indexer. It checks the version only in
        /// MoveNext, against the version captured when it was created.
        /// </summary>
        private sealed class Enumerator : IEnumerator, ITypeCollectionEnumerator
        {
            private readonly TypeCollection mCollection;
            private readonly int mVersion;
            private int mIndex;

            /// <summary>
            ///     Returns the value of the element in the collection at the current position of the enumerator.
            /// </summary>
            public Type Current => mCollection[mIndex];

            object IEnumerator.Current => Current;

            internal Enumerator(TypeCollection tc)
            {
                mCollection = tc;
                mIndex = -1;
                mVersion = tc.mVersion;
            }

            /// <summary>
            ///     Advances the enumerator to the next element of the collection.
            /// </summary>
            public bool MoveNext()
            {
                // A modification since this enumerator was created fails here, before the index
                // advances.
                if (mVersion != mCollection.mVersion)
                    throw new InvalidOperationException("Collection was modified; enumeration operation may not execute.");

                ++mIndex;
                return mIndex < mCollection.Count;
            }

            /// <summary>
            ///     Sets the enumerator to its initial position, which is before the first element in the collection.
            /// </summary>
            public void Reset()
            {
                // Reset only rewinds the position. The captured version is kept, so a list changed
                // since creation still throws on the next MoveNext.
                mIndex = -1;
            }
        }

        /// <summary>
        /// A wrapper that forwards every member to the wrapped list while holding a reader or
        /// writer lock. It has no storage of its own, because its base was built with a null array.
        /// </summary>
        [Serializable]
        private sealed class SyncTypeCollection : TypeCollection, IDeserializationCallback
        {
            /// <summary>
            /// Lock requests wait indefinitely rather than timing out.
            /// </summary>
            private const int Timeout = System.Threading.Timeout.Infinite;
            private readonly TypeCollection collection;
            /// <summary>
            /// The lock is not serialized. OnDeserialization recreates it, and until then, any
            /// member that takes the lock would dereference null.
            /// </summary>
            [NonSerialized] private ReaderWriterLock rwLock;

            /// <summary>
            ///     Supported by the Collection class. Gets the number of elements actually contained in the Collection.
            /// </summary>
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

            /// <summary>
            ///     Supported by the Collection class
            /// </summary>
            public override bool IsSynchronized => true;

            /// <summary>
            ///     Supported by the Collection class. Gets an object that can be used to synchronize access to the Collection.
            /// </summary>
            public override object SyncRoot => collection.SyncRoot;

            /// <summary>
            ///     Supported by the Collection class
            /// </summary>
            public override bool IsFixedSize => collection.IsFixedSize;

            /// <summary>
            ///     Supported by the Collection class.
            /// </summary>
            public override bool IsReadOnly => collection.IsReadOnly;

            /// <summary>
            ///     Supported by the List class. Gets or sets the number of elements that the Collection can contain.
            /// </summary>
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
            }

            /// <summary>
            ///     Supported by the List class. Gets or sets the element at the specified index.
            /// </summary>
            public override Type this[int i]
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

            internal SyncTypeCollection(TypeCollection list)
                : base(Tag.Default)
            {
                rwLock = new ReaderWriterLock();
                collection = list;
            }

            void IDeserializationCallback.OnDeserialization(object sender)
            {
                rwLock = new ReaderWriterLock();
            }

            /// <summary>
            ///     Supported by the Collection class.  By implementing the IList interface, it is not necesarry to create typesafe
            ///     wrapper functions
            ///     for the various collections.  It is also possible to make that it should not declare new method name but instead
            ///     implement the
            ///     IList methods as virtual and provide overriden methods with the typesafe name
            /// </summary>
            public override void CopyTo(Type[] array)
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

            /// <summary>
            ///     Supported by the Collection class.  By implementing the IList interface, it is not necesarry to create typesafe
            ///     wrapper functions
            ///     for the various collections.  It is also possible to make that it should not declare new method name but instead
            ///     implement the
            ///     IList methods as virtual and provide overriden methods with the typesafe name
            /// </summary>
            public override void CopyTo(Type[] array, int start)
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

            /// <summary>
            ///     Supported by the List class.  By implementing the IList interface, it is not necesarry to create typesafe wrapper
            ///     functions
            ///     for the various collections
            /// </summary>
            public override int Add(Type x)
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

            /// <summary>
            ///     Supported by the Collection class. Removes all elements from the Collection.
            /// </summary>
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

            /// <summary>
            ///     Supported by the List class.
            /// </summary>
            public override bool Contains(Type x)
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

            /// <summary>
            ///     Supported by the List class.  By implementing the IList interface, it is not necesarry to create typesafe wrapper
            ///     functions
            ///     for the various collections.  It is also possible to make that it should not declare new method name but instead
            ///     implement the
            ///     IList methods as virtual and provide overriden methods with the typesafe name
            /// </summary>
            public override int IndexOf(Type x)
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

            /// <summary>
            ///     Supported by the List class.
            /// </summary>
            public override void Insert(int pos, Type x)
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

            /// <summary>
            ///     Supported by the List class.
            /// </summary>
            public override void Remove(Type x)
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

            /// <summary>
            ///     Supported by the List class.
            /// </summary>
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

            /// <summary>
            ///     Supported by the Collection class.
            /// </summary>
            public override ITypeCollectionEnumerator GetEnumerator()
            {
                rwLock.AcquireReaderLock(Timeout);
                try
                {
                    // The enumerator is created under the read lock, but the lock is released on
                    // return. Iteration afterwards runs without the lock and relies on the version
                    // check.
                    return collection.GetEnumerator();
                }
                finally
                {
                    rwLock.ReleaseReaderLock();
                }
            }

            /// <summary>
            ///     Supported by the List class.
            /// </summary>
            public override int AddRange(TypeCollection x)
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

            /// <summary>
            ///     Supported by the List class.
            /// </summary>
            public override int AddRange(Type[] x)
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
        /// A wrapper that forwards reads to the wrapped list and throws NotSupportedException from
        /// every mutating member. Its own base storage is null and is never used.
        /// </summary>
        private sealed class ReadOnlyTypeCollection : TypeCollection
        {
            private readonly TypeCollection mCollection;

            /// <summary>
            ///     Supported by the Collection class. Gets the number of elements actually contained in the Collection.
            /// </summary>
            public override int Count => mCollection.Count;

            /// <summary>
            ///     Supported by the Collection class
            /// </summary>
            public override bool IsSynchronized => mCollection.IsSynchronized;

            /// <summary>
            ///     Supported by the Collection class. Gets an object that can be used to synchronize access to the Collection.
            /// </summary>
            public override object SyncRoot => mCollection.SyncRoot;

            /// <summary>
            ///     Supported by the Collection class
            /// </summary>
            public override bool IsFixedSize => true;

            /// <summary>
            ///     Supported by the Collection class.
            /// </summary>
            public override bool IsReadOnly => true;

            /// <summary>
            ///     Supported by the List class. Gets or sets the number of elements that the Collection can contain.
            /// </summary>
            public override int Capacity
            {
                // Reading Capacity is allowed and reports the wrapped list's capacity.
                get { return mCollection.Capacity; }
                set { throw new NotSupportedException("This is a Read Only Collection and can not be modified"); }
            }

            /// <summary>
            ///     Supported by the List class. Gets or sets the element at the specified index.
            /// </summary>
            public override Type this[int i]
            {
                get { return mCollection[i]; }
                set { throw new NotSupportedException("This is a Read Only Collection and can not be modified"); }
            }

            internal ReadOnlyTypeCollection(TypeCollection list)
                : base(Tag.Default)
            {
                mCollection = list;
            }

            /// <summary>
            ///     Supported by the Collection class.  By implementing the IList interface, it is not necesarry to create typesafe
            ///     wrapper functions
            ///     for the various collections.  It is also possible to make that it should not declare new method name but instead
            ///     implement the
            ///     IList methods as virtual and provide overriden methods with the typesafe name
            /// </summary>
            public override void CopyTo(Type[] array)
            {
                // Copying out is a read, so it is forwarded to the wrapped list.
                mCollection.CopyTo(array);
            }

            /// <summary>
            ///     Supported by the Collection class.  By implementing the IList interface, it is not necesarry to create typesafe
            ///     wrapper functions
            ///     for the various collections.  It is also possible to make that it should not declare new method name but instead
            ///     implement the
            ///     IList methods as virtual and provide overriden methods with the typesafe name
            /// </summary>
            public override void CopyTo(Type[] array, int start)
            {
                mCollection.CopyTo(array, start);
            }

            /// <summary>
            ///     Supported by the List class.  By implementing the IList interface, it is not necesarry to create typesafe wrapper
            ///     functions
            ///     for the various collections
            /// </summary>
            public override int Add(Type x)
            {
                throw new NotSupportedException("This is a Read Only Collection and can not be modified");
            }

            /// <summary>
            ///     Supported by the Collection class. Removes all elements from the Collection.
            /// </summary>
            public override void Clear()
            {
                throw new NotSupportedException("This is a Read Only Collection and can not be modified");
            }

            /// <summary>
            ///     Supported by the List class.
            /// </summary>
            public override bool Contains(Type x)
            {
                return mCollection.Contains(x);
            }

            /// <summary>
            ///     Supported by the List class.  By implementing the IList interface, it is not necesarry to create typesafe wrapper
            ///     functions
            ///     for the various collections.  It is also possible to make that it should not declare new method name but instead
            ///     implement the
            ///     IList methods as virtual and provide overriden methods with the typesafe name
            /// </summary>
            public override int IndexOf(Type x)
            {
                return mCollection.IndexOf(x);
            }

            /// <summary>
            ///     Supported by the List class.
            /// </summary>
            public override void Insert(int pos, Type x)
            {
                throw new NotSupportedException("This is a Read Only Collection and can not be modified");
            }

            /// <summary>
            ///     Supported by the List class.
            /// </summary>
            public override void Remove(Type x)
            {
                throw new NotSupportedException("This is a Read Only Collection and can not be modified");
            }

            /// <summary>
            ///     Supported by the List class.
            /// </summary>
            public override void RemoveAt(int pos)
            {
                throw new NotSupportedException("This is a Read Only Collection and can not be modified");
            }

            /// <summary>
            ///     Supported by the Collection class.
            /// </summary>
            public override ITypeCollectionEnumerator GetEnumerator()
            {
                // The wrapped list's enumerator is returned as is. Its version check still reacts
                // to changes made through the original list.
                return mCollection.GetEnumerator();
            }

            /// <summary>
            ///     Supported by the List class.
            /// </summary>
            public override int AddRange(TypeCollection x)
            {
                throw new NotSupportedException("This is a Read Only Collection and can not be modified");
            }

            /// <summary>
            ///     Supported by the List class.
            /// </summary>
            public override int AddRange(Type[] x)
            {
                throw new NotSupportedException("This is a Read Only Collection and can not be modified");
            }
        }

        /// <summary>
        /// This is the typed enumeration contract. Current returns Type, so callers avoid casting
        /// from object.
        /// </summary>
        public interface ITypeCollectionEnumerator
        {
            Type Current { get; }
            bool MoveNext();
            void Reset();
        }

        /// <summary>
        /// This marker selects the protected constructor that leaves mArray null, for wrapper
        /// subclasses only.
        /// </summary>
        protected enum Tag
        {
            Default
        }

        #endregion
    }
}
