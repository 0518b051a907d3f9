/*
 * A growable list of DataSetEx items backed by an array and a count, with the non-generic IList
 * members forwarding to typed versions. Each change bumps a version number, which enumerators
 * capture at creation so that a later change makes MoveNext throw. Synchronized and ReadOnly wrap
 * an existing list in nested subclasses that keep no items of their own and send every call they
 * override to the wrapped list, either under a reader/writer lock or by refusing changes.
 */
using System;
using System.Collections;

namespace PeltaVik.Data {

    #region DataSetExCollection
    [Serializable]
    [System.Xml.Serialization.XmlSerializerAssembly("PeltaVik.XmlSerializers")]
    public class DataSetExCollection : IList, ICollection, IEnumerable, ICloneable {
        #region Default private Properties
        /// <summary>
        /// Only used to pick the constructor that leaves mArray null; the wrapper classes take that
        /// path because they hold their items in another list.
        /// </summary>
        protected enum Tag { Default }
        private const int DefaultCapacity = 16;
        /// <summary>
        /// Backing store: only the first mCount slots hold items, and slots past them are kept null
        /// by RemoveAt.
        /// </summary>
        private DataSetEx[] mArray;
        private int mCount;
        /// <summary>
        /// Excluded from serialization, so a deserialized list starts at version 0; only
        /// enumerators compare it.
        /// </summary>
        [NonSerialized]
        private int mVersion;
        #endregion

        #region Publically visible Properties We override
        public virtual int Count { get { return this.mCount; } }
        public virtual bool IsSynchronized { get { return this.mArray.IsSynchronized; } }
        /// <summary>
        /// The list itself is the lock object for callers that lock on SyncRoot.
        /// </summary>
        public virtual Object SyncRoot { get { return this; } }
        public virtual bool IsFixedSize { get { return false; } }
        public virtual bool IsReadOnly { get { return false; } }
        public virtual int Capacity {
            get { return this.mArray.Length; }
            // The requested size is raised to at least mCount, so items are never cut off. A
            // result of 0, which only happens on an empty list, gives a fresh array of
            // DefaultCapacity (16) instead of an empty one, so TrimToSize on an empty list leaves
            // 16 slots.
            set {
                if (value < mCount) value = mCount;
                if (value != this.mArray.Length) {
                    if (value > 0) {
                        DataSetEx[] temp = new DataSetEx[value];
                        Array.Copy(this.mArray, temp, this.mCount);
                        this.mArray = temp;
                    } else {
                        this.mArray = new DataSetEx[DefaultCapacity];
                    }
                }
            }
        }

        /// <summary>
        /// Only indexes below Count are valid, even if the array has spare slots. Setting an item
        /// counts as a change and ends any open enumeration.
        /// </summary>
        public virtual DataSetEx this[int index] {
            get { this.ValidateIndex(index); return this.mArray[index]; }
            set { this.ValidateIndex(index); ++this.mVersion; this.mArray[index] = value; }
        }
        #endregion

        #region Private Proprties needed to prevent Cast of object to DataSetEx for non Generic Collection lookup 
        /// <summary>
        /// A value that is not a DataSetEx fails the cast with InvalidCastException; null passes
        /// the cast and is stored.
        /// </summary>
        Object IList.this[int i] {
            get { return this[i]; }
            set { this[i] = (DataSetEx)value; }
        }
        #endregion

        #region Constructors
        public DataSetExCollection() { this.mArray = new DataSetEx[DefaultCapacity]; }
        /// <summary>
        /// A zero capacity is allowed; the first Add then grows the array to DefaultCapacity
        /// through EnsureCapacity.
        /// </summary>
        public DataSetExCollection(int capacity) { this.mArray = new DataSetEx[capacity]; }
        /// <summary>
        /// The array is sized exactly to the source, so AddRange's &gt;= test still calls
        /// EnsureCapacity, which doubles it (for 5 items, to 10). An empty source gives a
        /// zero-length array.
        /// </summary>
        public DataSetExCollection(DataSetExCollection c) { this.mArray = new DataSetEx[c.Count]; AddRange(c); }
        public DataSetExCollection(DataSetEx[] a) { this.mArray = new DataSetEx[a.Length]; AddRange(a); }
        /// <summary>
        /// Leaves mArray null, so any base member that touches the array directly fails on an
        /// instance built this way unless a subclass overrides it.
        /// </summary>
        protected DataSetExCollection(Tag t) { this.mArray = null; }
        #endregion

        #region Static markers
        /// <summary>
        /// The returned wrapper shares the given list; changes made through either one are seen by
        /// both.
        /// </summary>
        public static DataSetExCollection Synchronized(DataSetExCollection list) {
            if (list == null)
                throw new ArgumentNullException("list");
            return new SyncDataSetExCollection(list);
        }

        /// <summary>
        /// The wrapper refuses changes but reads the given list live, so changes made through the
        /// original still show.
        /// </summary>
        public static DataSetExCollection ReadOnly(DataSetExCollection list) {
            if (list == null)
                throw new ArgumentNullException("list");
            return new ReadOnlyDataSetExCollection(list);
        }
        #endregion

        #region Public Method overrides
        /// <summary>
        /// The new array is sized to Count, not Capacity, so a clone of an empty list has zero
        /// capacity. The items are copied by reference into a separate array, and the version is
        /// carried over.
        /// </summary>
        public virtual object Clone() {
            int count = this.Count;
            DataSetExCollection newColl = new DataSetExCollection(count);
            this.CopyTo(newColl.mArray, 0);
            newColl.mCount = count;
            newColl.mVersion = this.mVersion;
            return newColl;
        }

        /// <summary>
        /// Copies into a typed buffer first so the typed CopyTo, which wrappers override, does the
        /// reading; Array.Copy then applies its own type and bounds checks to the target array.
        /// </summary>
        void ICollection.CopyTo(Array array, int start) {
            DataSetEx[] items = new DataSetEx[this.Count];
            this.CopyTo(items, 0);
            Array.Copy(items, 0, array, start, items.Length);
        }

        /// <summary>
        /// Every enumerator comes from the typed GetEnumerator, so wrappers that override it also
        /// serve foreach over the non-generic interface.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator() { return (IEnumerator)this.GetEnumerator(); }

        /// <summary>
        /// Drops the old array rather than clearing it, so capacity goes back to DefaultCapacity
        /// however large the list had grown.
        /// </summary>
        public virtual void Clear() { ++this.mVersion; this.mArray = new DataSetEx[DefaultCapacity]; this.mCount = 0; }
        #endregion

        #region Private Methods needed for IList but use the Generic equevalent method 
        int IList.Add(Object x) { return Add((DataSetEx)x); }
        bool IList.Contains(Object x) { return this.Contains((DataSetEx)x); }
        int IList.IndexOf(Object x) { return this.IndexOf((DataSetEx)x); }
        void IList.Insert(int pos, Object x) { Insert(pos, (DataSetEx)x); }
        void IList.Remove(Object x) { Remove((DataSetEx)x); }
        void IList.RemoveAt(int pos) { this.RemoveAt(pos); }

        #endregion

        #region Publically Accessable Methods for Generic Collection
        public virtual void CopyTo(DataSetEx[] array) { this.CopyTo(array, 0); }
        /// <summary>
        /// GetUpperBound(0) + 1 is the target's length, so the test needs mCount free slots from
        /// start. For example, a length-10 target with start 8 holds only 2 items, so a list of 3
        /// throws before anything is copied.
        /// </summary>
        public virtual void CopyTo(DataSetEx[] array, int start) {
            if (this.mCount > (array.GetUpperBound(0) + 1) - start)
                throw new System.ArgumentException("Destination array was not long enough.");
            Array.Copy(this.mArray, 0, array, start, this.mCount);
        }

        /// <summary>
        /// Returns the index the item was stored at, which is the count before the add; growth
        /// happens only when every slot is full.
        /// </summary>
        public virtual int Add(DataSetEx item) {
            if (this.mCount == this.mArray.Length)
                this.EnsureCapacity(this.mCount + 1);
            this.mArray[this.mCount] = item;
            ++this.mVersion;
            return this.mCount++;
        }

        public virtual bool Contains(DataSetEx item) { return this.IndexOf(item) >= 0; }

        /// <summary>
        /// Uses object.Equals, so a DataSetEx that overrides Equals is matched by value, and a null
        /// argument finds the first null slot. The scan is linear and returns the lowest matching
        /// index.
        /// </summary>
        public virtual int IndexOf(DataSetEx item) {
            for (int i = 0; i != this.mCount; ++i)
                if (object.Equals(this.mArray[i], item))
                    return i;
            return -1;
        }

        /// <summary>
        /// Index may equal Count, which appends. With 4 items and index 1, the three items at 1..3
        /// move to 2..4 before the new item fills slot 1.
        /// </summary>
        public virtual void Insert(int index, DataSetEx item) {
            this.ValidateIndex(index, true);
            if (this.mCount == this.mArray.Length)
                this.EnsureCapacity(this.mCount + 1);
            if (index < this.mCount) 
                Array.Copy(this.mArray, index, this.mArray, index + 1, this.mCount - index);
            this.mArray[index] = item;
            ++this.mCount;
            ++this.mVersion;
        }

        /// <summary>
        /// An item that is not present throws rather than being ignored, and only the first equal
        /// item is removed.
        /// </summary>
        public virtual void Remove(DataSetEx item) {
            int index = IndexOf(item);
            if (index < 0)
                throw new ArgumentException("Cannot remove the specified item because it was not found " +
                  "in the specified Collection.");
            ++this.mVersion;
            RemoveAt(index);
        }

        /// <summary>
        /// With 4 items and index 1, the count drops to 3, items 2..3 move down to 1..2, and slot 3
        /// is then set to null by copying from a new one-slot array so the array no longer holds
        /// the removed reference.
        /// </summary>
        public virtual void RemoveAt(int index) {
            ValidateIndex(index);
            --this.mCount;
            if (index < this.mCount) 
                Array.Copy(this.mArray, index + 1, this.mArray, index, this.mCount - index);
            DataSetEx[] temp = new DataSetEx[1];
            Array.Copy(temp, 0, this.mArray, this.mCount, 1);
            ++this.mVersion;
        }

        public virtual IDataSetExCollectionEnumerator GetEnumerator() { return new Enumerator(this); }

        /// <summary>
        /// Typed enumerator shape returned by GetEnumerator, so a foreach over the list yields
        /// DataSetEx without a cast.
        /// </summary>
        public interface IDataSetExCollectionEnumerator {
            DataSetEx Current { get; }
            bool MoveNext();
            void Reset();
        }


        /// <summary>
        /// The &gt;= test grows the array even when the items would fill it exactly. Adding a list
        /// to itself works, as the count is read before it changes. Returns the new Count, not the
        /// index of the first added item.
        /// </summary>
        public virtual int AddRange(DataSetExCollection x) {
            if (this.mCount + x.Count >= this.mArray.Length)
                this.EnsureCapacity(this.mCount + x.Count);
            // Copies through the source's CopyTo, so only its first x.Count items are taken.
            x.CopyTo(this.mArray, this.mCount);
            this.mCount += x.Count;
            ++this.mVersion;
            return this.mCount;
        }

        /// <summary>
        /// The whole array is added, null entries included, and the new Count is returned.
        /// </summary>
        public virtual int AddRange(DataSetEx[] x) {
            if (this.mCount + x.Length >= this.mArray.Length)
                this.EnsureCapacity(this.mCount + x.Length);
            Array.Copy(x, 0, this.mArray, this.mCount, x.Length);
            this.mCount += x.Length;
            ++this.mVersion;
            return this.mCount;
        }

        public virtual void TrimToSize() { this.Capacity = this.mCount; }
        #endregion

        #region Private Methods
        /// <summary>
        /// With 3 items, indexes 0 to 2 pass; allowEqualEnd also lets 3 pass so Insert can append.
        /// On an empty list max is -1, so every index fails unless allowEqualEnd is set.
        /// </summary>
        private void ValidateIndex(int index, bool allowEqualEnd = false) {
            int max = (allowEqualEnd) ? (this.mCount) : (this.mCount - 1);
            if (index < 0 || index > max )
                throw new System.ArgumentOutOfRangeException("Index was out of range.  Must be non-negative and less than the size of the collection.", index, "Specified argument was out of the range of valid values.");
        }

        /// <summary>
        /// Doubles the current length, or starts at DefaultCapacity from a zero-length array, and
        /// takes min instead when doubling is too small. With 16 slots, 10 items and 40 more to
        /// add, doubling gives 32, below 50, so 50 is used.
        /// </summary>
        private void EnsureCapacity(int min) {
            int newCapacity = ((this.mArray.Length == 0) ? DefaultCapacity : this.mArray.Length * 2);
            if (newCapacity < min) newCapacity = min;
            this.Capacity = newCapacity;
        }
        #endregion

        #region Internal classes
        /// <summary>
        /// Starts before the first item; MoveNext must succeed before Current is read.
        /// </summary>
        private class Enumerator : IEnumerator, IDataSetExCollectionEnumerator {
            private readonly DataSetExCollection mCollection;
            private int mIndex;
            private readonly int mVersion;

            /// <summary>
            /// Goes through the indexer, so reading before the first MoveNext or after the last
            /// throws ArgumentOutOfRangeException. Current does not check the version.
            /// </summary>
            public DataSetEx Current { get { return this.mCollection[mIndex]; } }
            Object IEnumerator.Current { get { return this.Current; } }

            internal Enumerator(DataSetExCollection tc) {
                this.mCollection = tc;
                this.mIndex = -1;
                this.mVersion = tc.mVersion;
            }

            /// <summary>
            /// The version is compared before each step, so any change since the enumerator was
            /// made throws here even if the count is unchanged.
            /// </summary>
            public bool MoveNext() {
                if (this.mVersion != this.mCollection.mVersion)
                    throw new System.InvalidOperationException("Collection was modified; enumeration operation may not execute.");
                ++this.mIndex;
                return (this.mIndex < this.mCollection.Count);
            }

            /// <summary>
            /// Moves back to the start but keeps the version taken at creation, so a list changed
            /// in the meantime still throws on the next MoveNext.
            /// </summary>
            public void Reset() { this.mIndex = -1; }
        }

        /// <summary>
        /// Reads take the reader lock and changes take the writer lock around a call to the wrapped
        /// list, so several readers can run together while a writer runs alone.
        /// </summary>
        [Serializable]
        private class SyncDataSetExCollection : DataSetExCollection, System.Runtime.Serialization.IDeserializationCallback {
            private readonly DataSetExCollection collection;
            /// <summary>
            /// A lock cannot be serialized; OnDeserialization makes a new one after the object
            /// graph is rebuilt.
            /// </summary>
            [NonSerialized]
            private System.Threading.ReaderWriterLock rwLock;
            /// <summary>
            /// -1 makes each acquire wait without a time limit instead of throwing on timeout.
            /// </summary>
            private const int Timeout = -1;

            #region Public Properties overrides Synchronized with a ReaderLock
            public override int Count {
                get {
                    this.rwLock.AcquireReaderLock(Timeout);
                    try {
                        return collection.Count;
                    } finally {
                        this.rwLock.ReleaseReaderLock();
                    }
                }
            }

            /// <summary>
            /// Reports true whatever the wrapped list says, since calls through this wrapper take
            /// the lock.
            /// </summary>
            public override bool IsSynchronized { get { return true; } }
            public override Object SyncRoot { get { return collection.SyncRoot; } }
            public override bool IsFixedSize { get { return collection.IsFixedSize; } }
            public override bool IsReadOnly { get { return collection.IsReadOnly; } }
            public override int Capacity {
                get {
                    this.rwLock.AcquireReaderLock(Timeout);
                    try {
                        return collection.Capacity;
                    } finally {
                        this.rwLock.ReleaseReaderLock();
                    }
                }
                set {
                    this.rwLock.AcquireWriterLock(Timeout);
                    try {
                        collection.Capacity = value;
                    } finally {
                        this.rwLock.ReleaseWriterLock();
                    }
                }
            }

            public override DataSetEx this[int i] {
                get {
                    this.rwLock.AcquireReaderLock(Timeout);
                    try {
                        return collection[i];
                    } finally {
                        this.rwLock.ReleaseReaderLock();
                    }
                }
                set {
                    this.rwLock.AcquireWriterLock(Timeout);
                    try {
                        collection[i] = value;
                    } finally {
                        this.rwLock.ReleaseWriterLock();
                    }
                }
            }
            #endregion

            internal SyncDataSetExCollection(DataSetExCollection list) : base(Tag.Default) {
                this.rwLock = new System.Threading.ReaderWriterLock();
                this.collection = list;
            }

            void System.Runtime.Serialization.IDeserializationCallback.OnDeserialization(object sender) {
                this.rwLock = new System.Threading.ReaderWriterLock();
            }

            #region Public Methods Overrides Synchronized with a ReaderLock
            public override void CopyTo(DataSetEx[] array) {
                this.rwLock.AcquireReaderLock(Timeout);
                try { collection.CopyTo(array); }
                finally { this.rwLock.ReleaseReaderLock(); }
            }

            public override void CopyTo(DataSetEx[] array, int start) {
                this.rwLock.AcquireReaderLock(Timeout);
                try { collection.CopyTo(array, start); }
                finally { this.rwLock.ReleaseReaderLock(); }
            }

            public override bool Contains(DataSetEx x) {
                this.rwLock.AcquireReaderLock(Timeout);
                try { return collection.Contains(x); }
                finally { this.rwLock.ReleaseReaderLock(); }
            }

            public override int IndexOf(DataSetEx x) {
                this.rwLock.AcquireReaderLock(Timeout);
                try { return collection.IndexOf(x); }
                finally { this.rwLock.ReleaseReaderLock(); }
            }

            /// <summary>
            /// The lock is held only while the enumerator is made; the enumeration itself runs
            /// unlocked on the wrapped list and relies on its version check to see changes.
            /// </summary>
            public override IDataSetExCollectionEnumerator GetEnumerator() {
                this.rwLock.AcquireReaderLock(Timeout);
                try { return collection.GetEnumerator(); }
                finally { this.rwLock.ReleaseReaderLock(); }
            }
            #endregion

            #region Public Methods Overrides Synchronized with a WriterLock
            public override int Add(DataSetEx x) {
                this.rwLock.AcquireWriterLock(Timeout);
                try { return collection.Add(x); }
                finally { this.rwLock.ReleaseWriterLock(); }
            }

            public override void Clear() {
                this.rwLock.AcquireWriterLock(Timeout);
                try { collection.Clear(); }
                finally { this.rwLock.ReleaseWriterLock(); }
            }

            public override void Insert(int pos, DataSetEx x) {
                this.rwLock.AcquireWriterLock(Timeout);
                try { collection.Insert(pos, x); }
                finally { this.rwLock.ReleaseWriterLock(); }
            }

            public override void Remove(DataSetEx x) {
                this.rwLock.AcquireWriterLock(Timeout);
                try { collection.Remove(x); }
                finally { this.rwLock.ReleaseWriterLock(); }
            }

            public override void RemoveAt(int pos) {
                this.rwLock.AcquireWriterLock(Timeout);
                try { collection.RemoveAt(pos); }
                finally { this.rwLock.ReleaseWriterLock(); }
            }

            public override int AddRange(DataSetExCollection x) {
                this.rwLock.AcquireWriterLock(Timeout);
                try { return collection.AddRange(x); }
                finally { this.rwLock.ReleaseWriterLock(); }
            }

            public override int AddRange(DataSetEx[] x) {
                this.rwLock.AcquireWriterLock(Timeout);
                try { return collection.AddRange(x); }
                finally { this.rwLock.ReleaseWriterLock(); }
            }
            #endregion
        }

        /// <summary>
        /// Reading members pass straight to the wrapped list; every member that would change the
        /// list throws NotSupportedException.
        /// </summary>
        private class ReadOnlyDataSetExCollection : DataSetExCollection {
            private readonly DataSetExCollection mCollection;

            #region Public Property overrides and marked as ReadOnly; using a Read/Write Private Collection
            public override int Count { get { return this.mCollection.Count; } }
            public override bool IsSynchronized { get { return this.mCollection.IsSynchronized; } }
            public override Object SyncRoot { get { return this.mCollection.SyncRoot; } }
            /// <summary>
            /// Reports a fixed size because Add, Insert and the Remove methods all throw here, even
            /// though the wrapped list can still grow.
            /// </summary>
            public override bool IsFixedSize { get { return true; } }
            public override bool IsReadOnly { get { return true; } }
            public override int Capacity {
                get { return this.mCollection.Capacity; }
                set { throw new System.NotSupportedException("This is a Read Only Collection and can not be modified"); }
            }
            public override DataSetEx this[int i] {
                get { return this.mCollection[i]; }
                set { throw new System.NotSupportedException("This is a Read Only Collection and can not be modified"); }
            }
            #endregion

            internal ReadOnlyDataSetExCollection(DataSetExCollection list) : base(Tag.Default) { this.mCollection = list; }

            #region Overided Publically visible reading Methods passed on to the Private Collection
            public override void CopyTo(DataSetEx[] array) { this.mCollection.CopyTo(array); }
            public override void CopyTo(DataSetEx[] array, int start) { this.mCollection.CopyTo(array, start); }
            public override bool Contains(DataSetEx x) { return this.mCollection.Contains(x); }
            public override int IndexOf(DataSetEx x) { return this.mCollection.IndexOf(x); }
            /// <summary>
            /// The enumerator belongs to the wrapped list, so changes made through the original
            /// list still end an enumeration started here.
            /// </summary>
            public override IDataSetExCollectionEnumerator GetEnumerator() { return this.mCollection.GetEnumerator(); }
            #endregion

            #region  Overided Publically visible modifying Methods that throw due to read only
            public override int Add(DataSetEx x) { throw new System.NotSupportedException("This is a Read Only Collection and can not be modified"); }
            public override void Clear() { throw new System.NotSupportedException("This is a Read Only Collection and can not be modified"); }
            public override void Insert(int pos, DataSetEx x) { throw new System.NotSupportedException("This is a Read Only Collection and can not be modified"); }
            public override void Remove(DataSetEx x) { throw new System.NotSupportedException("This is a Read Only Collection and can not be modified"); }
            public override void RemoveAt(int pos) { throw new System.NotSupportedException("This is a Read Only Collection and can not be modified"); }
            public override int AddRange(DataSetExCollection x) { throw new System.NotSupportedException("This is a Read Only Collection and can not be modified"); }
            public override int AddRange(DataSetEx[] x) { throw new System.NotSupportedException("This is a Read Only Collection and can not be modified"); }
            #endregion
        }
        #endregion
    }
    #endregion

}
