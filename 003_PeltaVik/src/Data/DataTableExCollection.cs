/*
 * A growable list of DataTableEx items stored in an array that doubles in size when it fills,
 * usable through both typed methods and the non-generic IList and ICollection interfaces. Every
 * change bumps a version counter, and enumerators check that counter so they fail if the list
 * changes while they walk it. Synchronized and ReadOnly wrap an existing list in nested subclasses
 * that forward each call to it. The sync wrapper puts a reader lock around reads and a writer lock
 * around writes. The read-only wrapper throws on every change.
 */
using System.Xml.Serialization;
using System;
using System.Runtime.Serialization;
using System.Threading;
using System.ComponentModel;

namespace PeltaVik.Data
{
    /// <summary>
    /// The XmlSerializerAssembly attribute names a separate assembly of pre-generated XML
    /// serializers for this type. Binary serialization saves the array and count but not the
    /// version field.
    /// </summary>
    [Serializable(), XmlSerializerAssembly("PeltaVik.XmlSerializers")]
	public class DataTableExCollection: System.Collections.IList, ICloneable {
	    /// <summary>
	    /// Size of a fresh array from the parameterless constructor and Clear, and the capacity
	    /// EnsureCapacity picks when the array has length zero.
	    /// </summary>
	    private const int DefaultCapacity = 16;

	    #region Tag

	    /// <summary>
	    /// Only used to pick the protected constructor that leaves mArray null, for wrappers that
	    /// keep no storage of their own.
	    /// </summary>
	    protected enum Tag {
	        Default
	    }

	    #endregion
	    #region Fields

	    /// <summary>
	    /// Backing store; only slots 0 to mCount-1 hold items, and later slots are empty.
	    /// </summary>
	    private DataTableEx[] mArray;

	    /// <summary>
	    /// Number of live items, always between 0 and mArray.Length.
	    /// </summary>
	    private int mCount = 0;

	    /// <summary>
	    /// Raised by every change so open enumerators can tell the list moved under them; it starts
	    /// again at 0 after deserialization.
	    /// </summary>
	    [NonSerialized]
	    private int mVersion = 0;

	    #endregion
	    #region PublicProperties

	    public virtual int Count {
	        get {
	            return mCount;
	        }
	    }

	    #region IList
	    public virtual bool IsSynchronized {
	        get {
	            return mArray.IsSynchronized;
	        }
	    }

	    /// <summary>
	    /// The list itself is the lock object, so wrappers that forward SyncRoot all report this
	    /// same inner instance.
	    /// </summary>
	    public virtual object SyncRoot {
	        get {
	            return this;
	        }
	    }

	    public virtual bool IsFixedSize {
	        get {
	            return false;
	        }
	    }

	    public virtual bool IsReadOnly {
	        get {
	            return false;
	        }
	    }


	    #endregion
	    /// <summary>
	    /// Length of the backing array, which may be larger than Count.
	    /// </summary>
	    public virtual int Capacity {
	        get {
	            return mArray.Length;
	        }
	        set {
	            // from the spec, whats a value over actual, a loss of data or
	            // no capacity at all, so we'll make it valid.  If you don't have
	            // data to store, then just leave/make the default, we will
	            // grow as necessary if people use the Add or add range
	            // functionality
	            if (value < mCount) {
	                // Clamping here means a caller can never drop stored items by shrinking
	                // Capacity; for example Capacity = 2 with 5 items keeps length 5.
	                value = mCount;
	            }

	            // If the clamped value already equals the length, no array is allocated.
	            if (value != mArray.Length) {
	                if (value > 0) {
	                    var newArray = new DataTableEx[value];
	                    Array.Copy(mArray, newArray, mCount);
	                    mArray = newArray;
	                } else {
	                    // Only reached when the clamped value is zero or less, which needs an
	                    // empty list; the array then goes back to 16 slots instead of zero, so
	                    // TrimToSize on an empty list leaves 16.
	                    mArray = new DataTableEx[DefaultCapacity];
	                }
	            }
	        }
	    }

	    #region IList
	    /// <summary>
	    /// Only indexes 0 to Count-1 are valid; setting a slot counts as a change and bumps the
	    /// version.
	    /// </summary>
	    public virtual DataTableEx this[int index]
	    {
	        get {
	            ValidateIndex(index);
	            return mArray[index];
	        }
	        set {
	            ValidateIndex(index);
	            mVersion++;
	            mArray[index] = value;
	        }
	    }

        /// <summary>
        /// Non-generic indexer; the cast makes a value of another type throw InvalidCastException
        /// before anything is stored.
        /// </summary>
        object System.Collections.IList.this[int i] {
	        get {
	            return this[i];
	        }
	        set {
	            this[i] = (DataTableEx)value;
	        }
	    }
	    #endregion

	    #endregion

	    #region Constructors

	    /// <summary>
	    /// Starts with an empty list backed by 16 slots.
	    /// </summary>
	    public DataTableExCollection()
	    {
	        mArray = new DataTableEx[DefaultCapacity];
	    }

        /// <summary>
        /// Uses the given size as is; a negative value makes the array allocation throw, and zero
        /// is fine because EnsureCapacity grows a zero-length array to 16.
        /// </summary>
        public DataTableExCollection(int capacity)
        {
            mArray = new DataTableEx[capacity];
        }

        /// <summary>
        /// Sizes the array to the source's Count and fills it through AddRange, which clones the
        /// source first.
        /// </summary>
        public DataTableExCollection(DataTableExCollection c)
        {
            mArray = new DataTableEx[c.Count];

            AddRange(c);
        }

	    /// <summary>
	    /// Copies the items of the given array into new storage of the same length.
	    /// </summary>
	    public DataTableExCollection(DataTableEx[] a)
        {
            mArray = new DataTableEx[a.Length];
            AddRange(a);
        }

	    /// <summary>
	    /// Wrapper base constructor: no backing array, so every member a wrapper uses must be
	    /// overridden to forward to the wrapped list.
	    /// </summary>
	    protected DataTableExCollection(Tag t) {
	        mArray = null;
	    }

	    #endregion

	    #region Methods

        /// <summary>
        /// Every call makes a new wrapper with its own lock, so two wrappers of the same list do
        /// not block each other, and direct use of the inner list bypasses the lock.
        /// </summary>
        public static DataTableExCollection Synchronized(DataTableExCollection list) {
            if (list == null) {
                throw new ArgumentNullException("list");
            }
            return new SyncDataTableExCollection(list);
        }

        /// <summary>
        /// Gives a live view: later changes made through the wrapped list show through it.
        /// </summary>
        public static DataTableExCollection ReadOnly(DataTableExCollection list) {
            if (list == null) {
                throw new ArgumentNullException("list");
            }
	        return new ReadOnlyDataTableExCollection(list);
	    }

        /// <summary>
        /// The new array is exactly Count long, so a clone of an empty list has length zero until
        /// its first Add grows it to 16.
        /// </summary>
        public virtual object Clone() {
            var newList = new DataTableExCollection(mCount);
            Array.Copy(mArray, 0, newList.mArray, 0, mCount);
            newList.mCount = mCount;
            newList.mVersion = mVersion;
            return newList;
        }



        /// <summary>
        /// Copies into a temporary typed array first, so the target can be any Array type that
        /// Array.Copy accepts for DataTableEx elements.
        /// </summary>
        void System.Collections.ICollection.CopyTo(Array array, int start) {
            var items = new DataTableEx[Count];
            CopyTo(items, 0);
            Array.Copy(items, 0, array, start, items.Length);
        }

        /// <summary>
        /// The cast works because Enumerator also implements the non-generic IEnumerator.
        /// </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
            return (System.Collections.IEnumerator)GetEnumerator();
        }

	    /// <summary>
	    /// Drops the old array entirely instead of clearing it, so capacity goes back to 16.
	    /// </summary>
	    public virtual void Clear()
	    {
	        mVersion++;
	        mArray = new DataTableEx[DefaultCapacity];
	        mCount = 0;
	    }

	    #region IList

	    /// <summary>
	    /// These explicit IList members cast and call the virtual typed members, so on a wrapper
	    /// they reach the wrapper's overrides.
	    /// </summary>
	    int System.Collections.IList.Add(object x) {
	        return Add((DataTableEx)x);
	    }

	    bool System.Collections.IList.Contains(object x) {
	        return Contains((DataTableEx)x);
	    }

	    int System.Collections.IList.IndexOf(object x) {
	        return IndexOf((DataTableEx)x);
	    }

	    void System.Collections.IList.Insert(int pos, object x) {
	        Insert(pos, (DataTableEx)x);
	    }

	    void System.Collections.IList.Remove(object x) {
	        Remove((DataTableEx)x);
	    }

	    void System.Collections.IList.RemoveAt(int pos) {
	        RemoveAt(pos);
	    }
	    #endregion
        
	    public virtual void CopyTo(DataTableEx[] array)
	    {
	        CopyTo(array, 0);
        }

	    /// <summary>
	    /// GetUpperBound(0)+1 is the array length, so the check asks if Count fits after start; for
	    /// example length 10 and start 3 leave room for 7, so 8 items throw.
	    /// </summary>
	    public virtual void CopyTo(DataTableEx[] array, int start)
	    {
	        if (mCount > array.GetUpperBound(0) + 1 - start)
	        {
	            throw new System.ArgumentException("Destination array was not long enough.");
	        }
	        Array.Copy(mArray, 0, array, start, mCount);
	    }

	    #region IList
	    /// <summary>
	    /// Returns the index the item landed at, which is the old Count.
	    /// </summary>
	    public virtual int Add(DataTableEx item)
	    {
	        if (mCount == mArray.Length)
	        {
	            EnsureCapacity(mCount + 1);
	        }
	        mArray[mCount] = item;
	        mVersion++;

	        // Post-increment returns the slot just filled before the count grows; with 3 items,
	        // Add returns 2 and Count becomes 4.
	        return (mCount)++;
	    }

	    /// <summary>
	    /// Linear scan of the live slots only, using object.Equals, so null matches a stored null.
	    /// </summary>
	    public virtual bool Contains(DataTableEx item)
	    {
	        for (var i = 0; i != mCount; i++)
	        {
	            if (object.Equals(mArray[i], item))
	            {
	                return true;
	            }    
	        }

	        return false;
	    }

	    /// <summary>
	    /// Returns the first match from the front, or -1.
	    /// </summary>
	    public virtual int IndexOf(DataTableEx item)
	    {
	        for (var i = 0; i != mCount; i++)
	        {
	            if (object.Equals(mArray[i], item))
	            {
	                return i;
	            }
	        }

	        return -1;
	    }

	    public virtual void Insert(int index, DataTableEx item)
	    {
	        // Allows index == Count, which appends at the end.
	        ValidateIndex(index, true);

	        if (mCount == mArray.Length)
	        {
	            EnsureCapacity(mCount + 1);
	        }

	        // Shifts the tail one slot right to open a gap; with 5 items and index 2, items 2..4
	        // move to 3..5.
	        if (index < mCount)
	        {
	            Array.Copy(mArray, index, mArray, index + 1, mCount - index);
	        }

	        mArray[index] = item;
	        mCount++;
	        mVersion++;
	    }

	    /// <summary>
	    /// Throws instead of returning false when the item is absent.
	    /// </summary>
	    public virtual void Remove(DataTableEx item)
	    {
	        var i = IndexOf(item);
	        if (i < 0)
	        {
	            throw new ArgumentException(
                    "Cannot remove the specified item because it was not found " + 
                    "in the specified Collection.");
	        }

	        // RemoveAt bumps the version again, so one Remove raises it by two.
	        mVersion++;
	        RemoveAt(i);
	    }

	    public virtual void RemoveAt(int index)
	    {
	        ValidateIndex(index);
	        // Count shrinks first so it can serve both as the length of the shift and as the index
	        // of the now-unused last slot.
	        mCount--;

	        // With 5 items and index 1, mCount becomes 4 and items 2..4 move down to 1..3, then
	        // slot 4 is cleared below.
	        if (index < mCount)
	        {
	            Array.Copy(mArray, index + 1, mArray, index, mCount - index);
	        }

	        // We can't set the deleted entry equal to null, because it might be a value type.
	        // Instead, we'll create an empty single-element array of the right type and copy it
	        // over the entry we want to erase.
	        var temp = new DataTableEx[1];
	        // Clears the old last slot so the array keeps no reference to the removed item.
	        Array.Copy(temp, 0, mArray, mCount, 1);
	        mVersion++;
        }

        #endregion

	    /// <summary>
	    /// The enumerator records the version now, so any change before or during the walk makes
	    /// MoveNext throw.
	    /// </summary>
	    public virtual IDataTableExCollectionEnumerator GetEnumerator()
	    {
            return new Enumerator(this);
	    }

	    /// <summary>
	    /// Working on a clone makes adding a list to itself safe: the source count and array cannot
	    /// change while they are copied.
	    /// </summary>
	    public virtual int AddRange(DataTableExCollection x)
	    {
	        x = (DataTableExCollection)x.Clone();
	        // Grows even when the items would exactly fill the array; EnsureCapacity then doubles
	        // or uses the needed size, whichever is larger.
	        if (mCount + x.Count >= mArray.Length)
	        {
	            EnsureCapacity(mCount + x.Count);
	        }
	        Array.Copy(x.mArray, 0, mArray, mCount, x.Count);
	        mCount += x.Count;
	        mVersion++;

	        return mCount;
        }

	    /// <summary>
	    /// Appends the whole array in one copy and returns the new Count, not the index of the
	    /// first added item.
	    /// </summary>
	    public virtual int AddRange(DataTableEx[] x)
	    {
	        if (mCount + x.Length >= mArray.Length)
	        {
	            EnsureCapacity(mCount + x.Length);
	        }
	        Array.Copy(x, 0, mArray, mCount, x.Length);
	        mCount += x.Length;
	        mVersion++;

	        return mCount;
	    }

	    /// <summary>
	    /// Setting Capacity to Count drops spare slots, subject to the Capacity setter's rule for
	    /// an empty list.
	    /// </summary>
	    public virtual void TrimToSize()
	    {
	        Capacity = mCount;
	    }

	    #endregion

        /// <summary>
        /// Valid range is 0 to Count-1, or 0 to Count when allowEqualEnd is set, as Insert needs.
        /// </summary>
        private void ValidateIndex(int i, bool allowEqualEnd = false)
        {
            var max = (allowEqualEnd) ? (mCount) : (mCount - 1);
            if (i < 0 || i > max)
            {
                throw new ArgumentOutOfRangeException(
                    "Index was out of range.  Must be non-negative and less than the size of the collection.", 
                    i, "Specified argument was out of the range of valid values."
                );
            }
        }

	    /// <summary>
	    /// Doubles the array, or uses min if doubling is not enough; with 10 items in 16 slots and
	    /// 40 more, 32 is too small so 50 is used.
	    /// </summary>
	    private void EnsureCapacity(int min)
	    {
            var newcapacity = (mArray.Length == 0) ? (DefaultCapacity) : (mArray.Length * 2);
	        if (newcapacity < min)
	        {
	            newcapacity = min;
	        }
	        Capacity = newcapacity;
	    }

        #region Nested Classes

        /// <summary>
        /// A private implementation of the IEnumerator.
        /// </summary>
        private class Enumerator: System.Collections.IEnumerator, IDataTableExCollectionEnumerator
        {
            /// <summary>
            /// Live reference, not a snapshot, so reads see the current list contents.
            /// </summary>
            private readonly DataTableExCollection mCollection;
            private int mIndex;
            /// <summary>
            /// Version of the list when enumeration started, compared on each MoveNext.
            /// </summary>
            private readonly int mVersion;

            #region PublicProperties
            /// <summary>
            /// Valid only after MoveNext returns true; before that, or past the end, the indexer's
            /// range check throws.
            /// </summary>
            public DataTableEx Current
            {
                get
                {
                    return mCollection[mIndex];
                }
            }

            object System.Collections.IEnumerator.Current
            {
                get
                {
                    return (Current);
                }
            }
            #endregion

            #region Methods
            internal Enumerator(DataTableExCollection tc)
            {
                mCollection = tc;
                mIndex = -1;
                mVersion = tc.mVersion;
            }

            public  bool MoveNext()
            {
                // The check runs before advancing, so a change made after the last item still
                // throws on the next MoveNext.
                if (mVersion != mCollection.mVersion)
                {
                    throw new System.InvalidOperationException(
                        "Collection was modified; enumeration operation may not execute.");
                }
                ++mIndex;

                return (mIndex < mCollection.Count);
            }

            /// <summary>
            /// Goes back to before the first item but keeps the saved version, so Reset does not
            /// make a changed list usable again.
            /// </summary>
            public void Reset()
            {
                mIndex = -1;
            }
            #endregion
        }

        /// <summary>
        /// A thread-safe collection
        /// </summary>
        [Serializable]
        private class SyncDataTableExCollection : DataTableExCollection, IDeserializationCallback
        {
            /// <summary>
            /// Inner list that all calls forward to; this wrapper's own array stays null.
            /// </summary>
            private readonly DataTableExCollection collection;
            [NonSerialized] //can't serialize read-write locks
            private ReaderWriterLock rwLock;
            /// <summary>
            /// A timeout of -1 waits for the lock without limit.
            /// </summary>
            private const int Timeout = -1;

            #region PublicProperties
            /// <summary>
            /// Reads take the shared reader lock, so many readers may run together; writes take the
            /// exclusive writer lock.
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

            #region IList
            public override bool IsSynchronized
            {
                get
                {
                    return true;
                }
            }

            /// <summary>
            /// Reports the inner list's SyncRoot, which for a plain list is that inner list.
            /// </summary>
            public override object SyncRoot
            {
                get
                {
                    return collection.SyncRoot;
                }
            }

            public override bool IsFixedSize
            {
                get
                {
                    return collection.IsFixedSize;
                }
            }

            public override bool IsReadOnly
            {
                get
                {
                    return collection.IsReadOnly;
                }
            }
            #endregion
            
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

            #region IList
            public override DataTableEx this[int i]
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
            #endregion

            #endregion

            #region Constructors
            /// <summary>
            /// Wraps an existing collection in a thread-safe wrapper
            /// </summary>
            internal SyncDataTableExCollection(DataTableExCollection list)
                : base(Tag.Default) {
                // The lock is created here and rebuilt after deserialization, because every
                // forwarded member uses it.
                rwLock = new ReaderWriterLock();
                collection = list;
            }
            #endregion

            #region Methods
            /// <summary>
            /// This is to fix the ReaderWriterLock problem with deserializing.
            /// </summary>
            /// <param name="sender"></param>
            void IDeserializationCallback.OnDeserialization(Object sender) {
                // The lock field is not serialized and comes back null, so it must be recreated
                // before any member is called.
                rwLock = new ReaderWriterLock();
            }

            /// <summary>
            /// Returns a clone of the inner list, which is not itself wrapped in a lock.
            /// </summary>
            public override object Clone() {
                rwLock.AcquireReaderLock(Timeout);
                try {
                    return collection.Clone();
                } finally {
                    rwLock.ReleaseReaderLock();
                }
            }

            public override void CopyTo(DataTableEx[] array) {
                rwLock.AcquireReaderLock(Timeout);
                try {
                    collection.CopyTo(array);
                } finally {
                    rwLock.ReleaseReaderLock();
                }
            }

            public override void CopyTo(DataTableEx[] array, int start) {
                rwLock.AcquireReaderLock(Timeout);
                try {
                    collection.CopyTo(array, start);
                } finally {
                    rwLock.ReleaseReaderLock();
                }
            }

            #region IList
            public override int Add(DataTableEx x) {
                rwLock.AcquireWriterLock(Timeout);
                try {
                    return collection.Add(x);
                } finally {
                    rwLock.ReleaseWriterLock();
                }
            }

            public override void Clear() {
                rwLock.AcquireWriterLock(Timeout);
                try {
                    collection.Clear();
                } finally {
                    rwLock.ReleaseWriterLock();
                }
            }

            public override bool Contains(DataTableEx x) {
                rwLock.AcquireReaderLock(Timeout);
                try {
                    return collection.Contains(x);
                } finally {
                    rwLock.ReleaseReaderLock();
                }
            }

            public override int IndexOf(DataTableEx x) {
                rwLock.AcquireReaderLock(Timeout);
                try {
                    return collection.IndexOf(x);
                } finally {
                    rwLock.ReleaseReaderLock();
                }
            }

            public override void Insert(int pos, DataTableEx x) {
                rwLock.AcquireWriterLock(Timeout);
                try {
                    collection.Insert(pos, x);
                } finally {
                    rwLock.ReleaseWriterLock();
                }
            }

            public override void Remove(DataTableEx x) {
                rwLock.AcquireWriterLock(Timeout);
                try {
                    collection.Remove(x);
                } finally {
                    rwLock.ReleaseWriterLock();
                }
            }

            public override void RemoveAt(int pos) {
                rwLock.AcquireWriterLock(Timeout);
                try {
                    collection.RemoveAt(pos);
                } finally {
                    rwLock.ReleaseWriterLock();
                }
            }
            #endregion

            /// <summary>
            /// The lock covers only the creation of the enumerator; walking it runs unlocked, and a
            /// write from another thread makes its next MoveNext throw.
            /// </summary>
            public override IDataTableExCollectionEnumerator GetEnumerator()
            {
                rwLock.AcquireReaderLock(Timeout);
                try {
                    return collection.GetEnumerator();
                } finally {
                    rwLock.ReleaseReaderLock();
                }
            }

            /// <summary>
            /// One writer lock covers the whole append, so readers never see half of the range
            /// added.
            /// </summary>
            public override int AddRange(DataTableExCollection x) {
                rwLock.AcquireWriterLock(Timeout);
                try {
                    return collection.AddRange(x);
                } finally {
                    rwLock.ReleaseWriterLock();
                }
            }

            public override int AddRange(DataTableEx[] x) {
                rwLock.AcquireWriterLock(Timeout);
                try {
                    return collection.AddRange(x);
                } finally {
                    rwLock.ReleaseWriterLock();
                }
            }
            #endregion
        }

        /// <summary>
        /// A read-only wrapper for the collection
        /// </summary>
        private class ReadOnlyDataTableExCollection : DataTableExCollection
        {
            /// <summary>
            /// The list being viewed; this wrapper's own array stays null.
            /// </summary>
            private readonly DataTableExCollection mCollection;

            #region PublicProperties
            public override int Count
            {
                get
                {
                    return mCollection.Count;
                }
            }

            #region IList
            public override bool IsSynchronized
            {
                get
                {
                    return mCollection.IsSynchronized;
                }
            }

            public override object SyncRoot
            {
                get
                {
                    return mCollection.SyncRoot;
                }
            }

            /// <summary>
            /// Fixed size and read-only are reported as true whatever the inner list says.
            /// </summary>
            public override bool IsFixedSize
            {
                get
                {
                    return true;
                }
            }

            public override bool IsReadOnly
            {
                get
                {
                    return true;
                }
            }
            #endregion

            /// <summary>
            /// Reading passes through, but the setter always throws, so TrimToSize on this wrapper
            /// throws as well.
            /// </summary>
            public override int Capacity
            {
                get
                {
                    return mCollection.Capacity;
                }
                set
                {
                    throw new System.NotSupportedException(
                        "This is a Read Only Collection and can not be modified");
                }
            }

            #region IList
            public override DataTableEx this[int i]
            {
                get
                {
                    return mCollection[i];
                }
                set
                {
                    throw new System.NotSupportedException(
                        "This is a Read Only Collection and can not be modified");
                }
            }
            #endregion
            #endregion

            #region Constructors
            /// <summary>
            /// Holds the given list directly, so changes made through it stay visible here.
            /// </summary>
            internal ReadOnlyDataTableExCollection(DataTableExCollection list)
                : base(Tag.Default)
            {
                mCollection = list;
            }
            #endregion

            #region Methods

            /// <summary>
            /// Forwards to the inner list, so a plain inner list yields a new writable list, not a
            /// read-only one.
            /// </summary>
            public override object Clone()
            {
                return mCollection.Clone();
            }

            public override void CopyTo(DataTableEx[] array)
            {
                mCollection.CopyTo(array);
            }

            public override void CopyTo(DataTableEx[] array, int start)
            {
                mCollection.CopyTo(array, start);
            }

            #region IList
            public override int Add(DataTableEx x)
            {
                throw new System.NotSupportedException(
                    "This is a Read Only Collection and can not be modified");
            }

            public override void Clear()
            {
                throw new System.NotSupportedException(
                    "This is a Read Only Collection and can not be modified");
            }

            public override bool Contains(DataTableEx x)
            {
                return mCollection.Contains(x);
            }

            public override int IndexOf(DataTableEx x)
            {
                return mCollection.IndexOf(x);
            }

            public override void Insert(int pos, DataTableEx x)
            {
                throw new System.NotSupportedException(
                    "This is a Read Only Collection and can not be modified");
            }

            public override void Remove(DataTableEx x)
            {
                throw new System.NotSupportedException(
                    "This is a Read Only Collection and can not be modified");
            }

            public override void RemoveAt(int pos)
            {
                throw new System.NotSupportedException(
                    "This is a Read Only Collection and can not be modified");
            }
            #endregion
            /// <summary>
            /// Returns the inner list's enumerator, which checks the inner list's version.
            /// </summary>
            public override IDataTableExCollectionEnumerator GetEnumerator()
            {
                return mCollection.GetEnumerator();
            }

            public override int AddRange(DataTableExCollection x)
            {
                throw new System.NotSupportedException(
                    "This is a Read Only Collection and can not be modified");
            }

            public override int AddRange(DataTableEx[] x)
            {
                throw new System.NotSupportedException(
                    "This is a Read Only Collection and can not be modified");
            }

            #endregion
        }

        /// <summary>
        /// Typed enumerator contract returned by GetEnumerator, giving Current as DataTableEx
        /// without a cast.
        /// </summary>
        public interface IDataTableExCollectionEnumerator
        {
            DataTableEx Current { get; }
            bool MoveNext();
            void Reset();
        }

        
        #endregion
    }
}
