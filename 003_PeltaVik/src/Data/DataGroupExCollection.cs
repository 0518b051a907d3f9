using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Threading;
using System.Xml.Serialization;

namespace PeltaVik.Data
{
    /// <summary>Collection of DataGroupEx.</summary>
    [Serializable]
    //Class is serializable so make the asmx interface and anything else that needs this type easier.
    [XmlSerializerAssembly("PeltaVik.XmlSerializers")]
    //in this case all places where the protected methods and fields are referred to, are done from the inherited class's tailored to the collection's type
    [SuppressMessage("Microsoft.Design", "CA1010:CollectionsShouldImplementGenericInterface")]
    public class DataGroupExCollection : IList, ICloneable
    {
        #region Fields

        /// Default capacity for the array.
        private const int DefaultCapacity = 16;

        /// The elements of the array.
        //intentionally mutable field
        [SuppressMessage("Microsoft.Security", "CA2105:ArrayFieldsShouldNotBeReadOnly")]
        private DataGroupEx[] mArray;

        /// The current number of elements in the collection.
        private int mCount;

        /// The version (for detecting changes).
        //it gets read in enumerators
        [NonSerialized]
        private int mVersion;

        #endregion

        #region Constructors

        /// <summary>Initializes a new instance of the Array class that is empty and has the default initial capacity.</summary>
        public DataGroupExCollection()
        {
            //Constructs A New Array With The Default Initial Capacity.
            mArray = new DataGroupEx[DefaultCapacity];
        }

        /// <summary>Initializes a new instance of the Array class that has the specified initial capacity.</summary>
        /// <param name="capacity">
        ///   <para>The number of elements that the new Array can initially store.</para>
        /// </param>
        public DataGroupExCollection(int capacity)
        {
            // Zero is accepted, and the first Add then grows to DefaultCapacity. A negative
            // capacity makes the array creation throw.
            mArray = new DataGroupEx[capacity];
        }

        /// <summary>Initializes a new instance of the Array class that contains elements copied from the specified DataGroupExCollection</summary>
        /// <param name="c">The DataGroupExCollection whose elements are copied to the new Array.</param>
        public DataGroupExCollection(DataGroupExCollection c)
        {
            // The array is sized exactly to the source count. If the source is empty it is
            // zero-length, and the first Add grows it to DefaultCapacity.
            mArray = new DataGroupEx[c.Count];
            AddRange(c);
        }

        /// <summary>Initializes a new instance of the Array class that contains elements copied from the specified IDataGroupEx array</summary>
        /// <param name="a">An array of IDataGroupEx objects</param>
        public DataGroupExCollection(DataGroupEx[] a)
        {
            // The array is sized exactly to a.Length, so AddRange below fills it with no regrowth
            // when a is non-empty.
            mArray = new DataGroupEx[a.Length];
            AddRange(a);
        }

        /// <summary>Allows sub types to initialize the list directly with an array.</summary>
        /// <param name="t">Tag, not used.</param>
        [SuppressMessage("Microsoft.Performance", "CA1801:ReviewUnusedParameters", MessageId = "t")]
        protected DataGroupExCollection(Tag t)
        {
            //Allow derived classes to initialize this arraylist with the array directly
            mArray = null;
        }

        #endregion

        #region Static Wrappers

        /// <summary>Creates a synchronized (thread-safe) wrapper DataGroupExCollection</summary>
        /// <param name="list">The DataGroupExCollection to synchronize</param>
        /// <returns>A synchronized DataGroupExCollection</returns>
        public static DataGroupExCollection Synchronized(DataGroupExCollection list)
        {
            if (list == null)
                throw new ArgumentNullException("list");
            // The wrapper refers to list rather than copying it. All reads and writes reach the
            // same elements.
            return new SyncDataGroupExCollection(list);
        }

        /// <summary>Creates a read-only wrapper for a DataGroupExCollection.</summary>
        /// <param name="list">The DataGroupExCollection to wrap</param>
        /// <returns>A read-only synchronized DataGroupExCollection</returns>
        public static DataGroupExCollection ReadOnly(DataGroupExCollection list)
        {
            if (list == null)
                throw new ArgumentNullException("list");
            // The wrapper refers to list rather than copying it, so later changes to list show
            // through.
            return new ReadOnlyDataGroupExCollection(list);
        }

        #endregion

        #region Properties

        /// <summary>Gets the number of elements actually contained in the DataGroupExCollection</summary>
        public virtual int Count { get { return mCount; } }

        /// <summary>Gets a value indicating whether access to the collection is synchronized (thread-safe).</summary>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "object ")]
        public virtual bool IsSynchronized
        {
            //The class is not synchronized. This will return 
            //true if the underlying class is synchronized
            //SyncArrayList will return true from this.
            get { return mArray.IsSynchronized; }
        }

        /// <summary>Gets an object that can be used to synchronize access to the collection.</summary>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "object ")]
        public virtual object SyncRoot { get { return this; } }

        /// <summary>Gets a value that indicates whether the DataGroupExCollection has a fixed size.</summary>
        [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "None")]
        public virtual bool IsFixedSize { get { return false; } }

        /// <summary>Gets a value that indicates whether the DataGroupExCollection is read-only. </summary>
        public virtual bool IsReadOnly { get { return false; } }

        /// <summary>Gets or sets the number of elements that the DataGroupExCollection can contain.</summary>
        //Need method semantics to allow exceptions
        [SuppressMessage("Microsoft.Naming", "CA1721:PropertyNamesShouldNotMatchGetMethods", MessageId = "Capacity")]
        public virtual int Capacity
        {
            get { return mArray.Length; }
            set
            {
                // Capacity is never set below Count. A smaller value is raised to mCount, so no
                // stored element is lost.
                if (value < mCount) value = mCount;

                if (value != mArray.Length)
                {
                    if (value > 0)
                    {
                        var newArray = new DataGroupEx[value];
                        Array.Copy(mArray, newArray, mCount);
                        mArray = newArray;
                    }
                    else //value == 0
                    {
                        // Zero is reached only when Count is zero, and it reallocates
                        // DefaultCapacity slots rather than an empty array. So an empty collection
                        // trimmed or set to zero reports a capacity of 16.
                        mArray = new DataGroupEx[DefaultCapacity];
                    }
                }
            }
        }

        /// <summary>Gets or sets the DataGroupEx at the specified index.</summary>
        public virtual DataGroupEx this[int index]
        {
            get
            {
                // This validates against Count, not the array length, so allocated slots past
                // Count are never readable.
                ValidateIndex(index);
                return mArray[index];
            }
            set
            {
                ValidateIndex(index);
                //increment the version number since we are changing an element
                mVersion++;
                // The version is bumped before the write. Any set, even of the same value,
                // invalidates open enumerators.
                mArray[index] = value;
            }
        }

        /// <summary>Gets or sets the element at the specified index.</summary>
        object IList.this[int i]
        {
            get { return this[i]; }
            // A value that is not a DataGroupEx throws InvalidCastException here. Null passes the
            // cast.
            set { this[i] = (DataGroupEx)value; }
        }

        #endregion

        #region Methods

        /// <summary>Creates a shallow copy of the DataGroupExCollection.</summary>
        /// <returns>A new DataGroupExCollection with a shallow copy of the collection data.</returns>
        public virtual object Clone()
        {
            // The new array is sized exactly to Count. A clone of an empty collection starts
            // zero-length, and its first Add grows it to 16. The version is copied along with the
            // count.
            var clone = new DataGroupExCollection(mCount)
            {
                mCount = mCount,
                mVersion = mVersion
            };

            // This is a shallow copy. The clone and the source share the same element references.
            Array.Copy(mArray, 0, clone.mArray, 0, mCount);
            return clone;
        }

        /// <summary>Copies the entire DataGroupExCollection to a one-dimensional array</summary>
        /// <param name="array">The target array.</param>
        /// <param name="start">The zero-based index in the target array where copying should start.</param>
        void ICollection.CopyTo(Array array, int start)
        {
            var items = new DataGroupEx[Count];
            CopyTo(items, 0);
            Array.Copy(items, 0, array, start, items.Length);
        }

        /// <summary>Returns an enumerator that can iterate through the DataGroupExCollection.</summary>
        /// <returns>An IEnumerator for the entire DataGroupExCollection.</returns>
        IEnumerator IEnumerable.GetEnumerator()
        { return (IEnumerator)GetEnumerator(); }

        /// <summary>Removes all elements from the DataGroupExCollection.</summary>
        public virtual void Clear()
        {
            // The array is replaced rather than cleared in place. Capacity returns to 16, and the
            // old array's references are dropped.
            mVersion++;
            mArray = new DataGroupEx[DefaultCapacity];
            mCount = 0;
        }

        /// <summary>Adds an object to the end of the DataGroupExCollection.</summary>
        /// <param name="x">The DataGroupEx to be added to the end of the DataGroupExCollection.</param>
        /// <returns>The index at which the value has been added.</returns>
        int IList.Add(object x)
        { return Add((DataGroupEx)x); }

        /// <summary>Determines whether an element is in the DataGroupExCollection.</summary>
        /// <param name="x">The DataGroupEx to locate in the DataGroupExCollection.</param>
        /// <returns>
        ///    <see langword="true"/> if x is found in the DataGroupExCollection; otherwise, <see langword="false"/>.
        ///  </returns>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "object")]
        bool IList.Contains(object x)
        { return Contains((DataGroupEx)x); }

        /// <summary>Returns the zero-based index of the first occurrence of a value.</summary>
        /// <param name="x">The DataGroupEx to locate in the DataGroupExCollection.</param>
        /// <returns>The zero-based index of the first occurrence of value within the entire DataGroupExCollection, if found; otherwise, -1.</returns>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "object")]
        int IList.IndexOf(object x)
        { return IndexOf((DataGroupEx)x); }

        /// <summary>Inserts a DataGroupEx into the DataGroupExCollection at the specified index.</summary>
        /// <param name="pos">The zero-based index at which x should be inserted.</param>
        /// <param name="x">The DataGroupEx to insert.</param>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "object ")]
        void IList.Insert(int pos, object x)
        { Insert(pos, (DataGroupEx)x); }

        /// <summary>Removes the first occurrence of a specific object from the DataGroupExCollection.</summary>
        /// <param name="x">The DataGroupEx value to be removed from the DataGroupExCollection</param>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "object ")]
        void IList.Remove(object x)
        { Remove((DataGroupEx)x); }

        /// <summary>Removes the item at the specified index in the DataGroupExCollection</summary>
        /// <param name="pos">The zero-based index of the element to remove.</param>
        void IList.RemoveAt(int pos)
        { RemoveAt(pos); }

        /// <summary>Copies the entire DataGroupExCollection to a compatible one-dimensional array, starting at index zero of the target array.</summary>
        /// <param name="array">The target array.</param>
        public virtual void CopyTo(DataGroupEx[] array)
        { CopyTo(array, 0); }

        /// <summary>Copies the entire DataGroupExCollection to a one-dimensional array, starting at the specified index of the target array.</summary>
        /// <param name="array">The target array.</param>
        /// <param name="start">The zero-based index in the target array where copying should start.</param>
        public virtual void CopyTo(DataGroupEx[] array, int start)
        {
            // GetUpperBound(0) + 1 is the length of a zero-based array, so the right side is the
            // room left from start. For example, with length 10 and start 4 there are 6 slots, and
            // a Count of 7 throws. A negative start passes here and is left to Array.Copy to
            // reject.
            if ((mCount) > (array.GetUpperBound(0) + 1 - start))
            {
                throw new ArgumentException("Destination array was not long enough.");
            }

            Array.Copy(mArray, 0, array, start, mCount);
        }

        /// <summary>Adds an object to the end of the DataGroupExCollection.</summary>
        /// <param name="item">The DataGroupEx to be added to the end of the DataGroupExCollection.</param>
        /// <returns>The index at which the value has been added.</returns>
        public virtual int Add(DataGroupEx item)
        {
            //if we are maxed out on space, then request more to be safe.
            if (mCount == mArray.Length) EnsureCapacity(mCount + 1);

            // Add returns the index the item went to. The post-increment returns the old Count.
            mArray[mCount] = item;
            mVersion++;
            return mCount++;
        }

        /// <summary>Determines whether an element is in the DataGroupExCollection.</summary>
        /// <param name="item">The DataGroupEx to locate in the DataGroupExCollection. </param>
        /// <returns>
        ///   <see langword="true"/> if item is found in the DataGroupExCollection; otherwise, <see langword="false"/>.
        /// </returns>
        public virtual bool Contains(DataGroupEx item)
        {
            // object.Equals is called on each stored element with item as the argument, so
            // both item and the stored entries may be null.
            for (int i = 0; i != mCount; ++i)
                if (object.Equals(mArray[i], item)) return true;
            return false;
        }

        /// <summary>Returns the zero-based index of the first occurrence of an item.</summary>
        /// <param name="item">The DataGroupEx to locate in the DataGroupExCollection.</param>
        /// <returns>The zero-based index of the first occurrence of value within the entire DataGroupExCollection, if found; otherwise, -1.</returns>
        public virtual int IndexOf(DataGroupEx item)
        {
            for (int i = 0; i != mCount; ++i)
                if (object.Equals(mArray[i], item)) return i;
            return -1;
        }

        /// <summary>Inserts a DataGroupEx into the DataGroupExCollection at the specified index.</summary>
        /// <param name="index">The zero-based index at which item should be inserted.</param>
        /// <param name="item">The IDataGroupEx to insert.</param>
        public virtual void Insert(int index, DataGroupEx item)
        {
            // Passing true lets index equal Count, so inserting at the end is allowed. On an empty
            // collection the only valid index is 0.
            ValidateIndex(index, true); // As per IList, allow ending index

            if (mCount == mArray.Length) //no room, so request more
                EnsureCapacity(mCount + 1);

            // Array.Copy handles the overlapping source and destination, so the tail moves one
            // slot right without being overwritten. When index equals Count, nothing moves and the
            // item is appended.
            if (index < mCount) //do we need to copy elements?
                Array.Copy(mArray, index, mArray, index + 1, mCount - index);

            mArray[index] = item;
            mCount++;
            mVersion++;
        }

        /// <summary>Removes the first occurrence of a specific object from the DataGroupExCollection.</summary>
        /// <param name="item">The DataGroupEx value to be removed from the DataGroupExCollection</param>
        public virtual void Remove(DataGroupEx item)
        {
            int index = IndexOf(item);
            if (index < 0)
                throw new ArgumentException("Cannot remove the specified item because it was not found in the specified Collection.");

            // The version changes here and again inside RemoveAt, and either change alone
            // invalidates open enumerators.
            mVersion++;
            RemoveAt(index);
        }

        /// <summary>Removes the element at the specified index of the DataGroupExCollection.</summary>
        /// <param name="index">The zero-based index of the element to remove.</param>
        public virtual void RemoveAt(int index)
        {
            ValidateIndex(index);

            // Count is decremented first so that mCount then indexes the last occupied slot. The
            // tail from index + 1 shifts left over the removed entry, and the step below clears
            // the vacated slot at mCount.
            mCount--;
            if (index < mCount)
                Array.Copy(mArray, index + 1, mArray, index, mCount - index);

            //We can't set the deleted entry equal to null, because it might be a value type.
            //Instead, we'll create an empty single-element array of the right type and copy it 
            //over the entry we want to erase.
            var temp = new DataGroupEx[1];
            // Copying a default-valued element over the vacated slot drops the array's reference
            // to the removed item. For example, removing index 1 of 4 shifts slots 2..3 to 1..2
            // and clears slot 3.
            Array.Copy(temp, 0, mArray, mCount, 1);
            mVersion++;
        }

        /// <summary>Returns an enumerator that can iterate through the DataGroupExCollection.</summary>
        /// <returns>An DataGroupExEnumerator for the entire DataGroupExCollection.</returns>
        public virtual IDataGroupExCollectionEnumerator GetEnumerator()
        {
            return new Enumerator(this);
        }

        /// <summary>Adds the elements of a DataGroupExCollection to the end of the DataGroupExCollection.</summary>
        /// <param name="x">The DataGroupExCollection whose elements should be added to the end of the DataGroupExCollection.</param>
        /// <returns>The new end index.</returns>
        public virtual int AddRange(DataGroupExCollection x)
        {
            //allocate more space if needed.
            if ((mCount + x.Count) >= mArray.Length)
                EnsureCapacity(mCount + x.Count);

            // x's own CopyTo is used, so when x is a wrapper, the copy goes through that wrapper's
            // lock or view.
            x.CopyTo(mArray, mCount);
            mCount += x.Count;
            mVersion++;
            return mCount;
        }

        /// <summary>Adds the elements of an DataGroupEx array to the end of the DataGroupExCollection.</summary>
        /// <param name="x">The array whose elements should be added to the end of the DataGroupExCollection.</param>
        /// <returns>The new end index.</returns>
        public virtual int AddRange(DataGroupEx[] x)
        {
            if ((mCount + x.Length) >= mArray.Length) //allocate more space if needed.
                EnsureCapacity(mCount + x.Length);

            Array.Copy(x, 0, mArray, mCount, x.Length);
            mCount += x.Length;
            mVersion++;
            return mCount;
        }

        /// <summary>Sets the capacity to the actual number of elements in the DataGroupExCollection, if that number is less than a threshold value.</summary>
        public virtual void TrimToSize()
        {
            // This gives exact sizing, except that an empty collection ends at 16 because of how
            // Capacity treats zero. For example, 5 items in 32 slots trim to 5.
            Capacity = mCount;
        }

        #endregion

        #region Helper Functions

        /// <summary>Ensures that an index is within the range of the current collection</summary>
        /// <param name="index">The index to validate</param>
        /// <param name="allowEqualEnd">Can the index be equal to <see cref="mCount"/>, like in the case of insert?</param>
        /// <exception cref="ArgumentOutOfRangeException">If index is negative, or out of range of the collection.</exception>
        private void ValidateIndex(int index, bool allowEqualEnd = false)
        {
            // With Count 3, indexes 0..2 are valid, and 0..3 when inserting. With Count 0 the
            // maximum is -1, so every access is rejected while Insert still accepts 0.
            int maxValue = allowEqualEnd ? mCount : (mCount - 1);
            if ((index < 0) || (index > maxValue))
            {
                throw new ArgumentOutOfRangeException("Index was out of range.  Must be non-negative and less than the size of the collection.", index, "Specified argument was out of the range of valid values.");
            }
        }

        /// <summary>Expand capacity to at least the size min</summary>
        /// <param name="min">The new minimal capacity</param>
        private void EnsureCapacity(int min)
        {
            // Growth doubles the array, or starts at DefaultCapacity when it is zero-length. If
            // min is larger, min wins. For example, Add on a full 16-slot array gives 32, and
            // AddRange of 40 items onto 10 in 16 slots gives 50.
            int newCapacity = ((mArray.Length == 0) ? DefaultCapacity : (mArray.Length * 2));
            if (newCapacity < min) newCapacity = min;
            Capacity = newCapacity;
        }

        #endregion
        /// <summary>Supports simple iteration over a DataGroupExCollection.</summary>
        private class Enumerator : IEnumerator, IDataGroupExCollectionEnumerator
        {
            #region Fields

            private readonly DataGroupExCollection mCollection;
            private int mIndex;
            private readonly int mVersion;

            #endregion

            #region Constructors

            ///<summary>Owner must have access to filling in indexer and version for the enumerator</summary>
            internal Enumerator(DataGroupExCollection tc)
            {
                mCollection = tc;
                mIndex = -1;
                // This snapshot is the only thing MoveNext compares against. The enumerator never
                // refreshes it.
                mVersion = tc.mVersion;
            }

            #endregion

            #region Implementations of IEnumerator/IDataGroupExCollectionEnumerator

            public DataGroupEx Current
            {
                // Current goes through the indexer, so reading it before the first MoveNext or
                // after the end throws ArgumentOutOfRangeException.
                get { return mCollection[mIndex]; }
            }

            object IEnumerator.Current
            {
                get { return Current; }
            }

            public bool MoveNext()
            {
                // The version is compared before advancing. Any Add, Insert, Remove, RemoveAt,
                // Clear, AddRange or indexer set since the enumerator was created makes this
                // throw. Current itself does not check.
                if (mVersion != mCollection.mVersion) throw new InvalidOperationException("Collection was modified; enumeration operation may not execute.");
                ++mIndex;
                // Count is read on every step rather than captured once.
                return (mIndex < mCollection.Count);
            }

            /// <summary>
            /// Reset only rewinds the position. It keeps the original version snapshot, so a
            /// collection changed since creation still throws on the next MoveNext.
            /// </summary>
            public void Reset()
            { mIndex = -1; }

            #endregion
        };

        /// <summary>Synchronized Wrapper for DataGroupExCollection</summary>
        [Serializable]
        //in this case all places where the protected methods and fields are referred to, are done from the inherited class
        //tailored to the collection's type
        [SuppressMessage("Microsoft.Interoperability", "CA1407:AvoidStaticMembersInComVisibleTypes")]
        private class SyncDataGroupExCollection : DataGroupExCollection, IDeserializationCallback
        {
            #region Fields

            /// <summary>
            /// -1 is the infinite timeout for ReaderWriterLock, so callers wait as long as it takes
            /// to get the lock.
            /// </summary>
            private const int Timeout = -1;
            private readonly DataGroupExCollection collection;

            /// <summary>
            /// The lock is not serialized. OnDeserialization below rebuilds it, and without that
            /// every member would dereference a null lock.
            /// </summary>
            [NonSerialized]
            //Do not support remote invocation on this type, so mark as non-serializable
            private ReaderWriterLock rwLock;

            #endregion

            #region Properties

            //In this region, all properties are overridden to use the appropriate
            //reader/writer lock before calling the standard property method
            public override int Count
            {
                get
                {
                    rwLock.AcquireReaderLock(Timeout);
                    try { return collection.Count; }
                    finally { rwLock.ReleaseReaderLock(); }
                }
            }

            /// <summary>
            /// This always reports true, regardless of what the wrapped list reports.
            /// </summary>
            public override bool IsSynchronized { get { return true; } }

            /// <summary>
            /// SyncRoot is taken from the wrapped list, so the wrapper and the list hand out the
            /// same root object.
            /// </summary>
            public override object SyncRoot { get { return collection.SyncRoot; } }

            public override bool IsFixedSize { get { return collection.IsFixedSize; } }

            public override bool IsReadOnly { get { return collection.IsReadOnly; } }

            public override int Capacity
            {
                get
                {
                    rwLock.AcquireReaderLock(Timeout);
                    try { return collection.Capacity; }
                    finally { rwLock.ReleaseReaderLock(); }
                }
                set
                {
                    rwLock.AcquireWriterLock(Timeout);
                    try { collection.Capacity = value; }
                    finally { rwLock.ReleaseWriterLock(); }
                }
            }

            public override DataGroupEx this[int i]
            {
                get
                {
                    rwLock.AcquireReaderLock(Timeout);
                    try { return collection[i]; }
                    finally { rwLock.ReleaseReaderLock(); }
                }
                set
                {
                    rwLock.AcquireWriterLock(Timeout);
                    try { collection[i] = value; }
                    finally { rwLock.ReleaseWriterLock(); }
                }
            }

            #endregion

            #region Constructors

            /// <summary>
            /// Tag.Default selects the constructor that leaves mArray null. The wrapper holds no
            /// elements of its own, and everything it exposes forwards to collection.
            /// </summary>
            internal SyncDataGroupExCollection(DataGroupExCollection list) : base(Tag.Default)
            {
                // The lock belongs to this wrapper only. Two wrappers over the same list each have
                // their own lock and do not exclude each other, and direct calls on the wrapped
                // list bypass it.
                rwLock = new ReaderWriterLock();
                collection = list;
            }

            #endregion

            #region Interfaces

            void IDeserializationCallback.OnDeserialization(object sender)
            {
                rwLock = new ReaderWriterLock();
            }

            #endregion

            #region Methods For Using Reader/Writer Locks

            public override void CopyTo(DataGroupEx[] array)
            {
                rwLock.AcquireReaderLock(Timeout);
                try { collection.CopyTo(array); }
                finally { rwLock.ReleaseReaderLock(); }
            }

            public override void CopyTo(DataGroupEx[] array, int start)
            {
                rwLock.AcquireReaderLock(Timeout);
                try { collection.CopyTo(array, start); }
                finally { rwLock.ReleaseReaderLock(); }
            }

            public override int Add(DataGroupEx x)
            {
                rwLock.AcquireWriterLock(Timeout);
                // Writes take the exclusive writer lock, so they wait for all readers holding the
                // reader lock to leave.
                try { return collection.Add(x); }
                finally { rwLock.ReleaseWriterLock(); }
            }

            public override void Clear()
            {
                rwLock.AcquireWriterLock(Timeout);
                try { collection.Clear(); }
                finally { rwLock.ReleaseWriterLock(); }
            }

            public override bool Contains(DataGroupEx x)
            {
                rwLock.AcquireReaderLock(Timeout);
                try { return collection.Contains(x); }
                finally { rwLock.ReleaseReaderLock(); }
            }

            public override int IndexOf(DataGroupEx x)
            {
                rwLock.AcquireReaderLock(Timeout);
                try { return collection.IndexOf(x); }
                finally { rwLock.ReleaseReaderLock(); }
            }

            public override void Insert(int pos, DataGroupEx x)
            {
                rwLock.AcquireWriterLock(Timeout);
                try { collection.Insert(pos, x); }
                finally { rwLock.ReleaseWriterLock(); }
            }

            public override void Remove(DataGroupEx x)
            {
                rwLock.AcquireWriterLock(Timeout);
                try { collection.Remove(x); }
                finally { rwLock.ReleaseWriterLock(); }
            }

            public override void RemoveAt(int pos)
            {
                rwLock.AcquireWriterLock(Timeout);
                try { collection.RemoveAt(pos); }
                finally { rwLock.ReleaseWriterLock(); }
            }

            public override IDataGroupExCollectionEnumerator GetEnumerator()
            {
                // The reader lock is held only while the enumerator is created. Iteration then
                // runs unlocked over the wrapped list, so a write through this wrapper during a
                // loop makes the next MoveNext throw.
                rwLock.AcquireReaderLock(Timeout);
                try
                {
                    return collection.GetEnumerator();
                }
                finally { rwLock.ReleaseReaderLock(); }
            }

            public override int AddRange(DataGroupExCollection x)
            {
                rwLock.AcquireWriterLock(Timeout);
                try { return collection.AddRange(x); }
                finally { rwLock.ReleaseWriterLock(); }
            }

            public override int AddRange(DataGroupEx[] x)
            {
                rwLock.AcquireWriterLock(Timeout);
                try { return collection.AddRange(x); }
                finally { rwLock.ReleaseWriterLock(); }
            }

            public override object Clone()
            {
                rwLock.AcquireReaderLock(Timeout);
                try { return new SyncDataGroupExCollection((DataGroupExCollection)collection.Clone()); }
                finally { rwLock.ReleaseReaderLock(); }
            }

            #endregion
        };

        /// <summary>Creates a read-only wrapper for a DataGroupExCollection.</summary>
        /// <remarks>
        /// All write activities send an exception to the caller.
        /// </remarks>
        /// <seealso><cref="DataGroupExCollection.ReadOnly"/></seealso>
        private class ReadOnlyDataGroupExCollection : DataGroupExCollection
        {
            #region Fields

            private readonly DataGroupExCollection mCollection;

            #endregion

            #region Properties

            public override int Count { get { return mCollection.Count; } }

            /// <summary>
            /// This reports whatever the wrapped list reports, so a read-only view over a
            /// synchronized wrapper reports true.
            /// </summary>
            public override bool IsSynchronized { get { return mCollection.IsSynchronized; } }

            public override object SyncRoot { get { return mCollection.SyncRoot; } }

            /// <summary>
            /// The view reports a fixed size because every size-changing member throws.
            /// </summary>
            public override bool IsFixedSize { get { return true; } }

            public override bool IsReadOnly { get { return true; } }

            public override int Capacity
            {
                get { return mCollection.Capacity; }
                set { throw new NotSupportedException("This is a Read Only Collection and can not be modified"); }
            }

            public override DataGroupEx this[int i]
            {
                get { return mCollection[i]; }
                set { throw new NotSupportedException("This is a Read Only Collection and can not be modified"); }
            }

            #endregion

            #region Constructors

            /// <summary>
            /// This is a view, not a copy. Changes made through the original list are visible here.
            /// </summary>
            internal ReadOnlyDataGroupExCollection(DataGroupExCollection list) : base(Tag.Default)
            {
                mCollection = list;
            }

            #endregion

            #region Methods

            public override void CopyTo(DataGroupEx[] array)
            { mCollection.CopyTo(array); }

            public override void CopyTo(DataGroupEx[] array, int start)
            { mCollection.CopyTo(array, start); }

            public override object Clone()
            { return new ReadOnlyDataGroupExCollection((DataGroupExCollection)mCollection.Clone()); }

            public override int Add(DataGroupEx x)
            { throw new NotSupportedException("This is a Read Only Collection and can not be modified"); }

            public override void Clear()
            { throw new NotSupportedException("This is a Read Only Collection and can not be modified"); }

            public override bool Contains(DataGroupEx x)
            { return mCollection.Contains(x); }

            public override int IndexOf(DataGroupEx x)
            { return mCollection.IndexOf(x); }

            public override void Insert(int pos, DataGroupEx x)
            { throw new NotSupportedException("This is a Read Only Collection and can not be modified"); }

            public override void Remove(DataGroupEx x)
            { throw new NotSupportedException("This is a Read Only Collection and can not be modified"); }

            public override void RemoveAt(int pos)
            { throw new NotSupportedException("This is a Read Only Collection and can not be modified"); }

            /// <summary>
            /// This returns the wrapped list's own enumerator, so its version check follows changes
            /// made to the original.
            /// </summary>
            public override IDataGroupExCollectionEnumerator GetEnumerator()
            { return mCollection.GetEnumerator(); }

            public override int AddRange(DataGroupExCollection x)
            { throw new NotSupportedException("This is a Read Only Collection and can not be modified"); }

            public override int AddRange(DataGroupEx[] x)
            { throw new NotSupportedException("This is a Read Only Collection and can not be modified"); }

            #endregion
        };

        #region ENUM FIX
        /// <summary>Supports simple iteration over a DataGroupExCollection.</summary>
        public interface IDataGroupExCollectionEnumerator
        {
            DataGroupEx Current { get; }

            bool MoveNext();
            void Reset();
        }

        /// <summary>
        /// Tag only selects the protected constructor that leaves mArray null. Its value carries no
        /// meaning.
        /// </summary>
        protected enum Tag
        {
            Default
        }
        #endregion ENUM FIX
    }
}
