using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace PeltaVik
{
    /// <summary>
    /// A strongly typed ObjectBase collection.
    /// 
    /// A collection is a specialized data structure that is more sophisticated than an array.
    /// 
    /// Unlike a dynamic array, collection has an ability to insert and remove objects to and from anywhere in the structure.
    /// It provides all the same functionality as a dynamic array, and adds an ability to insert, get and remove elements to and from anywhere in the list.
    /// </summary>
    [Serializable]
    [XmlSerializerAssembly("PeltaVik.XmlSerializers")]
    public class ObjectBaseCollection : IList, ICloneable, ISerializable
    {
        /// <summary>
        /// A typed enumeration contract, so callers can walk the items as ObjectBase without
        /// casting. GetEnumerator returns this type instead of IEnumerator.
        /// </summary>
        public interface IObjectBaseCollectionEnumerator
        {
            ObjectBase Current { get; }
            bool MoveNext();
            void Reset();
        }

        private const int DefaultCapacity = 16;
        /// <summary>
        /// The backing array may be null. Every member that reads it either calls CreateInnerArray
        /// first or checks for null.
        /// </summary>
        private ObjectBase[] mArray;
        /// <summary>
        /// Only slots below mCount hold live items. Slots from mCount up to the array length are
        /// spare capacity.
        /// </summary>
        private int mCount;

        /// <summary>
        /// Each mutation increments mVersion. An enumerator compares it on every MoveNext to detect
        /// changes made during iteration.
        /// </summary>
        [NonSerialized()]
        private int mVersion;

        /// <summary>
        /// mParent is not serialized. While it is null, adds and removes skip the parent links, the
        /// Modified flag and all repository operations.
        /// </summary>
        [NonSerialized()]
        private ObjectBase mParent;

        public virtual int Count
        {
            get { return mCount; }
        }
        public virtual bool IsSynchronized
        {
            get
            {
                CreateInnerArray();
                return mArray.IsSynchronized;
            }
        }
        public virtual object SyncRoot
        {
            get
            {
                return this;
            }
        }
        public virtual bool IsFixedSize
        {
            get { return false; }
        }
        public virtual bool IsReadOnly
        {
            get { return false; }
        }

        public virtual int Capacity
        {
            get
            {
                CreateInnerArray();
                return mArray.Length;
            }

            set
            {
                // A requested capacity below the item count is raised to the count, so live items
                // are never cut off.
                if (value < mCount)
                {
                    value = mCount;
                }

                if (value > 0)
                {
                    // A null array (new or cleared collection) is created first, so the length
                    // check has an array to read.
                    CreateInnerArray();
                    if (value != mArray.Length)
                    {
                        var newArray = new ObjectBase[value];
                        Array.Copy(mArray, newArray, mCount);
                        mArray = newArray;
                    }
                }
                else
                {
                    // A capacity of zero drops the array. The next access then recreates it at
                    // DefaultCapacity.
                    mArray = null;
                    mCount = 0;
                }
            }
        }

        public virtual ObjectBase this[int index]
        {
            get
            {
                // The index is checked against mCount, not the array length. Spare slots cannot be
                // read through the indexer.
                ValidateIndex(index);
                CreateInnerArray();
                return mArray[index];
            }

            set
            {
                ValidateIndex(index);
                // Replacing a slot counts as a change, so enumerators that are open fail on their
                // next MoveNext.
                mVersion++;
                CreateInnerArray();
                mArray[index] = value;

                if (null != mParent)
                {
                    // The replaced item gets no Delete operation and keeps its parent. Only the
                    // new value is attached and written with InsertUpdate.
                    mParent.Modified = true;

                    if (null != value)
                    {
                        value.SetParent(mParent);
                        value.OnItemAdded();
                        value.ExecuteRepositoryOperation(mParent.RepositoryConnection, RepositoryOperation.InsertUpdate);
                    }
                }
            }
        }

        object IList.this[int i]
        {
            get { return this[i]; }
            // The cast throws InvalidCastException for any object that is not an ObjectBase.
            set { this[i] = (ObjectBase)value; }
        }

        /// <summary>
        /// Creates an empty instance of ObjectBaseCollection.
        /// </summary>
        public ObjectBaseCollection()
        {
        }

        /// <summary>
        /// Creates an empty instance of ObjectBaseCollection with pre-allocated memory for the specified number of elements.
        /// </summary>
        /// <param name="capacity">The initiallm capacity.</param>
        public ObjectBaseCollection(int capacity)
        {
            // Only the array is pre-allocated. mCount stays 0.
            mArray = new ObjectBase[capacity];
        }

        /// <summary>
        /// Creates an instance of ObjectBaseCollection initialized to the contents of the specified ObjectBaseCollection.
        /// </summary>
        /// <param name="c">The collection to initialize contents from.</param>
        public ObjectBaseCollection(ObjectBaseCollection c)
        {
            // The array is sized exactly to the source, so AddRange below grows it, since its
            // check uses >=. The new collection has no parent yet, so no repository operations
            // run.
            mArray = new ObjectBase[c.Count];
            AddRange(c);
        }

        /// <summary>
        /// Creates an instance of ObjectBaseCollection initialized to the contents of the specified ObjectBase[].
        /// </summary>
        /// <param name="a">The array to initialize contents from.</param>
        public ObjectBaseCollection(ObjectBase[] a)
        {
            mArray = new ObjectBase[a.Length];
            AddRange(a);
        }

        /// <summary>
        /// Used by the wrapper subclasses. They leave their own array null and forward their work
        /// to the wrapped collection.
        /// </summary>
        protected ObjectBaseCollection(Tag t)
        {
            mArray = null;
        }

        protected ObjectBaseCollection(SerializationInfo info, StreamingContext context)
        {
            // Both a long and a short field name are accepted for each value. GetObjectData writes
            // only the long names.
            mArray = (ObjectBase[])IO.SerializableHelper.GetValue(info, typeof(ObjectBase[]), "ObjectBaseCollection+m_array", "b");
            mCount = IO.SerializableHelper.GetInt32(info, "ObjectBaseCollection+m_count", "c");
        }

        /// <summary>
        /// Returns an synchronized (thread safe) wrapper for the ObjectBaseCollection instance.
        /// </summary>
        /// <param name="list">The collection to synchronize.</param>
        public static ObjectBaseCollection Synchronized(ObjectBaseCollection list)
        {
            if (list == null)
            {
                throw new ArgumentNullException("list");
            }

            // The wrapper shares the list and does not copy it. Each member takes the wrapper's
            // lock and runs on the list; Merge takes it step by step, not for the whole merge.
            return new SyncObjectBaseCollection(list);
        }

        /// <summary>
        /// Returns a read-only wrapper for the ObjectBaseCollection instance.
        /// </summary>
        /// <param name="list">The collection to create the read-only collection from.</param>
        public static ObjectBaseCollection ReadOnly(ObjectBaseCollection list)
        {
            if (list == null)
            {
                throw new ArgumentNullException("list");
            }

            // The wrapper shares the list, so later changes to the list show through. Mutating
            // members on the wrapper throw NotSupportedException.
            return new ReadOnlyObjectBaseCollection(list);
        }

        /// <summary>
        /// Returns a shallow copy of this instance.
        /// </summary>
        /// <returns>The copy of this instance.</returns>
        public virtual object Clone()
        {
            // The copy is shallow: items are shared, not cloned. It keeps the same parent and
            // version, but no SetParent or repository operation runs for it.
            ObjectBaseCollection newColl;

            if (Count == 0)
            {
                newColl = new ObjectBaseCollection();
                newColl.mVersion = mVersion;
                newColl.mParent = mParent;
            }
            else
            {
                newColl = new ObjectBaseCollection(Count);
                CopyTo(newColl.mArray, 0);
                newColl.mCount = newColl.mArray.Length;
                newColl.mVersion = mVersion;
                newColl.mParent = mParent;
            }

            return newColl;
        }

        /// <summary>
        /// Copies the contents of this ObjectBaseCollection to an array of ObjectBase objects, starting index 0 of the destination array.
        /// </summary>
        /// <param name="array">The destination array.</param>
        /// <param name="start">The starting index.</param>
        void ICollection.CopyTo(Array array, int start)
        {
            var items = new ObjectBase[Count];
            CopyTo(items, 0);
            Array.Copy(items, 0, array, start, items.Length);
        }

        /// <summary>
        /// Returns an enumerator that can iterate through the collection.
        /// </summary>
        /// <returns>The enumerator.</returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return (IEnumerator)(GetEnumerator());
        }

        /// <summary>
        /// Removes all elements from the collection.
        /// This does not release the allocated space for the collection.
        /// Call TrimToSize() or set the Capacity property to release allocated space.
        /// </summary>
        public virtual void Clear()
        {
            // The items keep their parent references. Call Clear(true) to detach them. No Delete
            // operation runs for them.
            Clear(false);
        }

        int IList.Add(object x)
        {
            return Add((ObjectBase)x);
        }

        bool IList.Contains(object x)
        {
            return Contains((ObjectBase)x);
        }

        int IList.IndexOf(object x)
        {
            return IndexOf((ObjectBase)x);
        }

        void IList.Insert(int pos, object x)
        {
            Insert(pos, (ObjectBase)x);
        }

        void IList.Remove(object x)
        {
            Remove((ObjectBase)x);
        }

        void IList.RemoveAt(int pos)
        {
            RemoveAt(pos);
        }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // These two keys are the long names that the deserialization constructor reads back.
            info.AddValue("ObjectBaseCollection+m_array", mArray);
            info.AddValue("ObjectBaseCollection+m_count", mCount);
        }

        /// <summary>
        /// Copies the contents of this ObjectBaseCollection to an array of ObjectBase objects, starting index 0 of the destination array.
        /// </summary>
        /// <param name="array">The destination array.</param>
        public virtual void CopyTo(ObjectBase[] array)
        {
            CopyTo(array, 0);
        }

        /// <summary>
        /// Copies the contents of this ObjectBaseCollection to an array of ObjectBase objects, starting index 0 of the destination array.
        /// </summary>
        /// <param name="array">The destination array.</param>
        /// <param name="start">The starting index.</param>
        public virtual void CopyTo(ObjectBase[] array, int start)
        {
            // GetUpperBound(0)+1 is the array length, so the check needs mCount <= length - start.
            // For example, 5 items fit a 10-slot array at start 5 but not at start 6.
            if (mCount > array.GetUpperBound(0) + 1 - start)
            {
                throw new ArgumentException("Destination array was not long enough.");
            }

            // On an empty collection that never had an array, this allocates one just to copy zero
            // elements.
            CreateInnerArray();
            Array.Copy(mArray, 0, array, start, mCount);
        }

        /// <summary>
        /// Adds an object to the end of the ObjectBaseCollection.
        /// </summary>
        /// <param name="item">The object to be added to the end of the ObjectBaseCollection.</param>
        /// <returns>The ObjectBaseCollection index at which the value has been added.</returns>
        public virtual int Add(ObjectBase item)
        {
            return Add(item, false);
        }

        /// <summary>
        /// Adds an object to the end of the ObjectBaseCollection.
        /// </summary>
        /// <param name="item">The object to be added to the end of the ObjectBaseCollection.</param>
        /// <param name="skipRepoOp">Specify of the Repository op is to be called for this object.</param>
        /// <returns>The ObjectBaseCollection index at which the value has been added.</returns>
        public virtual int Add(ObjectBase item, bool skipRepoOp)
        {
            CreateInnerArray();

            // Growth happens only when the array is full. EnsureCapacity doubles the size, so a
            // run of Adds is amortized O(1).
            if (mCount == mArray.Length)
            {
                EnsureCapacity(mCount + 1);
            }

            // A null item, or an item added while there is no parent, skips validation and is
            // stored as-is.
            if (null != item && null != mParent)
            {
                // Validation runs before the item is stored, so a rejected item leaves the
                // collection unchanged.
                var validateResult = item.ValidateAsChild(mParent);

                if (validateResult != ValidateResult.Valid)
                {
                    throw new ArgumentException(string.Format("This object cannot be added as a child for the following reason: {0}.", validateResult));
                }
            }

            mArray[mCount] = item;
            mVersion++;
            // result takes the index the item was stored at, before the count is incremented.
            var result = mCount++;

            if (null != mParent)
            {
                mParent.Modified = true;

                if (null != item)
                {
                    // The order matters: the parent is set first so that OnItemAdded and the
                    // repository write both see the new parent.
                    item.SetParent(mParent);
                    item.OnItemAdded();

                    // skipRepoOp suppresses only the repository write. Parent assignment,
                    // OnItemAdded and the Modified flag still apply.
                    if (!skipRepoOp)
                    {
                        item.ExecuteRepositoryOperation(mParent.RepositoryConnection, RepositoryOperation.InsertUpdate);
                    }
                }
            }

            return result;
        }

        public virtual void Clear(bool setParentToNull)
        {
            // Only when setParentToNull is true are the parents detached. Either way the array is
            // dropped entirely, not kept for reuse.
            if (setParentToNull && mArray != null)
            {
                for (var i = 0; i < mCount; ++i)
                {
                    if (null != mArray[i])
                    {
                        mArray[i].SetParent(null);
                    }
                }
            }

            mVersion++;
            mArray = null;
            mCount = 0;
        }

        /// <summary>
        /// Checks if the specified object is in the ObjectBaseCollection.
        /// </summary>
        /// <param name="item">The object to search for.</param>
        /// <returns>true if the specified object is in the collection, otherwise false.</returns>
        public virtual bool Contains(ObjectBase item)
        {
            if (mArray != null)
            {
                for (var i = 0; i != mCount; ++i)
                {
                    if (Equals(mArray[i], item))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the index of the first occurrence of an element in the ObjectBaseCollection, if found; otherwise, -1.
        /// </summary>
        /// <param name="item">The element to search for.</param>
        /// <returns>The index of the search element, or -1 if it is not found.</returns>
        public virtual int IndexOf(ObjectBase item)
        {
            if (mArray != null)
            {
                for (var i = 0; i != mCount; ++i)
                {
                    // The search uses ObjectBase.Equals, not reference identity, so it finds the
                    // first item that Equals reports as a match.
                    if (Equals(mArray[i], item))
                    {
                        return i;
                    }
                }
            }

            return -1;
        }

        /// <summary>
        /// Inserts the specified object to the ObjectBaseCollection at the specified position.
        /// </summary>
        /// <param name="index">The position at which to insert.</param>
        /// <param name="item">The object to be inserted.</param>
        public virtual void Insert(int index, ObjectBase item)
        {
            // index may equal mCount, which appends at the end.
            ValidateIndex(index, true);
            CreateInnerArray();

            if (mCount == mArray.Length)
            {
                EnsureCapacity(mCount + 1);
            }

            if (index < mCount)
            {
                // Items from index onward shift up one slot to open the gap. For example,
                // inserting at 1 into [A,B,C] gives [A,x,B,C].
                Array.Copy(mArray, index, mArray, index + 1, mCount - index);
            }

            // Unlike Add, Insert does not call ValidateAsChild.
            mArray[index] = item;
            mCount++;
            mVersion++;

            if (null != mParent)
            {
                mParent.Modified = true;

                if (null != item)
                {
                    item.SetParent(mParent);
                    item.OnItemAdded();
                    item.ExecuteRepositoryOperation(mParent.RepositoryConnection, RepositoryOperation.InsertUpdate);
                }
            }
        }

        /// <summary>
        /// Removes the first occurrence of the specified object from the ObjectBaseCollection.
        /// </summary>
        /// <param name="item">The object to remove from the ObjectBaseCollection.</param>
        public virtual void Remove(ObjectBase item)
        {
            var index = IndexOf(item);

            if (index < 0)
            {
                throw new ArgumentException("Cannot remove the specified item because it was not found in the specified Collection.");
            }

            // This extra increment is harmless, since RemoveAt increments the version again.
            mVersion++;
            RemoveAt(index);
        }

        /// <summary>
        /// Removes the element at the specified index of the ObjectBaseCollection.
        /// </summary>
        /// <param name="index">The index of the element to remove.</param>
        public virtual void RemoveAt(int index)
        {
            ValidateIndex(index);
            CreateInnerArray();

            // oldObject is captured before the shift overwrites its slot.
            var oldObject = mArray[index];

            mCount--;

            if (index < mCount)
            {
                Array.Copy(mArray, index + 1, mArray, index, mCount - index);
            }

            var temp = new ObjectBase[1];
            // The vacated last slot is cleared so the array keeps no reference to the removed
            // item.
            Array.Copy(temp, 0, mArray, mCount, 1);

            mVersion++;

            if (null != mParent && null != oldObject)
            {
                // The Delete runs while the item still has its parent. SetParent(null) follows
                // only after the write, and the parent is notified last.
                oldObject.ExecuteRepositoryOperation(mParent.RepositoryConnection, RepositoryOperation.Delete);
                oldObject.SetParent(null);
                oldObject.OnItemRemoved();
                mParent.OnItemRemoved(oldObject);
                mParent.Modified = true;
            }
        }

        /// <summary>
        /// Returns an enumerator that can iterate through the elements of the ObjectBaseCollection.
        /// </summary>
        /// <returns>An IObjectBaseCollectionEnumerator for the entire ObjectBaseCollection.</returns>
        public virtual IObjectBaseCollectionEnumerator GetEnumerator()
        {
            return new Enumerator(this);
        }

        /// <summary>
        /// Adds the elements of an ObjectBaseCollection instance to the end of the ObjectBaseCollection.
        /// </summary>
        /// <param name="x">The ObjectBaseCollection instance whose elements to add to the end of the ObjectBaseCollection.</param>
        /// <returns></returns>
        public virtual int AddRange(ObjectBaseCollection x)
        {
            CreateInnerArray();

            // The >= triggers a regrow even when the items would exactly fill the array.
            // EnsureCapacity raises the size to at least mCount + x.Count.
            if (mCount + x.Count >= mArray.Length)
            {
                EnsureCapacity(mCount + x.Count);
            }

            // An empty x, whose array may never have been allocated, adds nothing.
            if (0 != x.Count)
            {
                x.CopyTo(mArray, mCount);
            }
            mCount += x.Count;
            // The return value is the new count, not the index of the first added item as Add
            // returns.
            var result = mCount;

            mVersion++;

            if (null != mParent)
            {
                mParent.Modified = true;

                // AddRange calls no ValidateAsChild on the items, unlike Add. Each non-null item
                // is attached, notified and written in order.
                foreach (ObjectBase ob in x)
                {
                    if (null != ob)
                    {
                        ob.SetParent(mParent);
                        ob.OnItemAdded();
                        ob.ExecuteRepositoryOperation(mParent.RepositoryConnection, RepositoryOperation.InsertUpdate);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Adds the elements of an ObjectBase[] array to the end of the ObjectBaseCollection.
        /// </summary>
        /// <param name="x">The ObjectBase[] array whose elements to add to the end of the ObjectBaseCollection.</param>
        /// <returns></returns>
        public virtual int AddRange(ObjectBase[] x)
        {
            CreateInnerArray();

            if (mCount + x.Length >= mArray.Length)
            {
                EnsureCapacity(mCount + x.Length);
            }

            // The items are copied without validation. Null entries are stored but skip the parent
            // steps.
            Array.Copy(x, 0, mArray, mCount, x.Length);
            mCount += x.Length;
            var result = mCount;

            mVersion++;

            if (null != mParent)
            {
                mParent.Modified = true;

                foreach (ObjectBase ob in x)
                {
                    if (null != ob)
                    {
                        ob.SetParent(mParent);
                        ob.OnItemAdded();
                        ob.ExecuteRepositoryOperation(mParent.RepositoryConnection, RepositoryOperation.InsertUpdate);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Sets the capacity to the actual number of elements in the ObjectBaseCollection.
        /// </summary>
        public virtual void TrimToSize()
        {
            Capacity = mCount;
        }

        /// <summary>
        /// Retrieves all child recursive Repository items that derive from the specified type.
        /// </summary>
        /// <param name="type">The child item type.</param>
        /// <param name="checkDescendants">Indicates whether child objects of child items should be checked.</param>
        /// <param name="skipItem">The item that should not be retrieved.</param>
        /// <param name="includeSubclasses">Indicates whether or not sub-classes of the specified type are returned.</param>
        /// <returns>A collection containing all child objects that derive from the specified type.</returns>
        public virtual ObjectBaseCollection GetAllOfType(Type type, bool checkDescendants, ObjectBase skipItem, bool includeSubclasses)
        {
            // The method returns null, not an empty collection, when nothing matches. Callers must
            // check for null.
            ObjectBaseCollection result = null;

            if (mCount != 0 && mArray != null)
            {
                // The loop walks the whole array, including spare slots. The null check skips
                // slots past mCount, since RemoveAt and the constructors leave those null.
                foreach (ObjectBase child in mArray)
                {
                    // The cast to object forces a reference comparison, so an overloaded == on
                    // ObjectBase cannot make an item count as skipItem.
                    if (null != child && (object)child != (object)skipItem)
                    {
                        // An exact type match always counts. Derived types count only when
                        // includeSubclasses is set.
                        if (type == child.GetType() || (includeSubclasses && child.GetType().IsSubclassOf(type)))
                        {
                            if (result == null)
                            {
                                result = new ObjectBaseCollection();
                            }

                            result.Add(child);
                        }

                        if (checkDescendants)
                        {
                            // The search recurses into each child's Items whether or not the child
                            // matched. skipItem is excluded at every level.
                            ObjectBaseCollection descendants = child.Items.GetAllOfType(type, checkDescendants, skipItem, includeSubclasses);

                            if (descendants != null)
                            {
                                if (result == null)
                                {
                                    result = new ObjectBaseCollection(descendants);
                                }
                                else
                                {
                                    result.AddRange(descendants);
                                }
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        ///  Checks if the collection or its descendants contain the specified type.  
        /// </summary>
        /// <param name="type">The item type.</param>
        /// <param name="checkDescendants">Indicates whether child objects of child items should be checked.</param>
        /// <param name="skipItem">The item that should not be retrieved.</param>
        /// <param name="includeSubclasses">Indicates whether or not sub-classes of the specified type will cause the function to return true.</param>
        /// <returns></returns>
        public virtual bool ContainsType(Type type, bool checkDescendants, ObjectBase skipItem, bool includeSubclasses)
        {
            if (mCount != 0 && mArray != null)
            {
                foreach (ObjectBase child in mArray)
                {
                    if (null != child && (object)child != (object)skipItem)
                    {
                        if (type == child.GetType() || (includeSubclasses && child.GetType().IsSubclassOf(type)))
                        {
                            return true;
                        }

                        if (checkDescendants)
                        {
                            // The recursion passes true for checkDescendants, which is the same as
                            // passing it through here because this branch runs only when it is
                            // true.
                            if (child.Items.ContainsType(type, true, skipItem, includeSubclasses))
                            {
                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Checks if the child Items hierarchy contains the specified item key.
        /// </summary>
        /// <param name="key">The item key.</param>
        /// <returns>true if the key is found, otherwise false.</returns>
        public bool ContainsKey(Guid key)
        {
            return ContainsKey(key, false);
        }

        /// <summary>
        /// Checks if the child Items hierarchy contains the specified Item key.
        /// </summary>
        /// <param name="key">The item key.</param>
        /// <param name="searchDescendents">Indicates whether to search descendents.</param>
        /// <returns>true if the key is found, otherwise false.</returns>
        public virtual bool ContainsKey(Guid key, bool searchDescendents)
        {
            if (mCount != 0 && mArray != null)
            {
                foreach (ObjectBase child in mArray)
                {
                    if (null != child)
                    {
                        if (key == child.Key)
                        {
                            return true;
                        }

                        // The search recurses into every child's Items. Items is checked for null
                        // here, while GetAllOfType and ContainsType do not check it.
                        if (searchDescendents && (null != child.Items && child.Items.ContainsKey(key, true)))
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Checks if the collection contains an item with the same name / schema name and type.
        /// </summary>
        /// <param name="item">The item to search for.</param>
        /// <returns>true if the collection contains a duplicate item, otherwise false.</returns>
        public virtual bool ContainsDuplicate(ObjectBase item)
        {
            // Any scans the whole backing array, including spare null slots, and passes each
            // element to IsDuplicateItem.
            return ((mCount != 0) && (mArray != null) && mArray.Any(item.IsDuplicateItem));
        }

        /// <summary>
        /// Find an item with the same name / schema name and type.
        /// </summary>
        /// <param name="item">The item to search for.</param>
        /// <returns>The item if a match is found, otherwise NULL.</returns>
        public virtual ObjectBase FindDuplicate(ObjectBase item)
        {
            if ((mCount == 0) || (mArray == null))
            {
                return null;
            }
            else
            {
                // The search scans spare null slots too, so IsDuplicateItem receives null
                // elements.
                return mArray.FirstOrDefault(item.IsDuplicateItem);
            }
        }

        /// <summary>
        /// Merges the specified collection.
        /// </summary>
        /// <param name="col">The collection.</param>
        public void Merge(ObjectBaseCollection col)
        {
            // remove all elements that are not in the specified collection.
            for (var i = Count - 1; i >= 0; --i)
            {
                // The loop runs backwards so that RemoveAt does not shift the items still to be
                // visited.
                var obj = this[i];

                if (!col.ContainsDuplicate(obj))
                {
                    // Each removal runs a repository Delete and detaches the item from this
                    // collection's parent.
                    RemoveAt(i);
                }
            }

            // insert all elements that are not already in the collection in order
            foreach (var obj in col)
            {
                // Items already matched by name and type keep their existing instance. Only the
                // missing ones are added, at the end, in col's order.
                var found = FindDuplicate(obj);

                if (null == found)
                {
                    // Add gives the item this collection's parent while it is still enumerated
                    // from col. The version change affects only this collection, not col.
                    Add(obj);
                }
            }
        }

        internal virtual void SetParent(ObjectBase parent)
        {
            // The parent is stored even when null. A null parent leaves the children's existing
            // parents unchanged.
            mParent = parent;

            if (null != mParent && mArray != null)
            {
                // also set the parent of each child column
                for (var i = 0; i < mCount; i++)
                {
                    if (null != mArray[i])
                    {
                        mArray[i].SetParent(parent);
                    }
                }
            }
        }

        /// <summary>
        /// Validates the index.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="allowEqualEnd">if set to <c>true</c> [allow equal end].</param>
        private void ValidateIndex(int index, bool allowEqualEnd = false)
        {
            // Insert uses allowEqualEnd so that index == mCount, meaning append, is accepted. The
            // other callers require 0 <= index < mCount.
            var upperLimit = allowEqualEnd ? mCount : mCount - 1;

            if (index < 0 || index > upperLimit)
            {
                throw new ArgumentOutOfRangeException("Index was out of range.  Must be non-negative and less than the size of the collection.", index, "Specified argument was out of the range of valid values.");
            }
        }

        private void EnsureCapacity(int min)
        {
            // An absent or empty array starts at 16. Otherwise the size doubles, for example 16 to
            // 32, and a larger request wins.
            var newCapacity = mArray == null || mArray.Length == 0 ? DefaultCapacity : mArray.Length * 2;

            if (newCapacity < min)
            {
                newCapacity = min;
            }

            // This goes through the virtual Capacity setter, which also keeps the live items when
            // it reallocates.
            Capacity = newCapacity;
        }

        private void CreateInnerArray()
        {
            if (mArray == null)
            {
                mArray = new ObjectBase[DefaultCapacity];
                // Resetting the count keeps it consistent with a fresh empty array.
                mCount = 0;
            }
        }

        protected enum Tag
        {
            Default
        }

        private class Enumerator : IEnumerator, IObjectBaseCollectionEnumerator
        {
            private readonly ObjectBaseCollection mCollection;
            private int mIndex;
            private readonly int m_version;

            public ObjectBase Current
            {
                get
                {
                    // Access goes through the indexer, so reading Current before MoveNext or after
                    // the end throws ArgumentOutOfRangeException.
                    return mCollection[mIndex];
                }
            }

            object IEnumerator.Current
            {
                get
                {
                    return Current;
                }
            }

            internal Enumerator(ObjectBaseCollection tc)
            {
                mCollection = tc;
                mIndex = -1;
                m_version = tc.mVersion;
            }

            public bool MoveNext()
            {
                // The version check runs only in MoveNext, so Current can still be read after a
                // change.
                if (m_version != mCollection.mVersion)
                {
                    throw new InvalidOperationException("Collection was modified; enumeration operation may not execute.");
                }

                ++mIndex;
                return (mIndex < mCollection.Count);
            }

            public void Reset()
            {
                mIndex = -1;
            }
        }

        [Serializable]
        private class SyncObjectBaseCollection : ObjectBaseCollection, IDeserializationCallback
        {
            /// <summary>
            /// A timeout of -1 makes the lock calls wait indefinitely.
            /// </summary>
            private const int Timeout = -1;
            private readonly ObjectBaseCollection collection;
            /// <summary>
            /// The lock is not serialized. OnDeserialization recreates it after deserialization.
            /// </summary>
            [NonSerialized()]
            private System.Threading.ReaderWriterLock rwLock;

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

            public override bool IsSynchronized
            {
                get
                {
                    return true;
                }
            }

            public override object SyncRoot
            {
                get
                {
                    // The wrapper exposes the inner collection's SyncRoot, but its own locking
                    // uses rwLock, not that object.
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

            public override ObjectBase this[int i]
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

            internal SyncObjectBaseCollection(ObjectBaseCollection list)
                : base(Tag.Default)
            {
                rwLock = new System.Threading.ReaderWriterLock();
                collection = list;
            }

            void IDeserializationCallback.OnDeserialization(object sender)
            {
                rwLock = new System.Threading.ReaderWriterLock();
            }

            public override void CopyTo(ObjectBase[] array)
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

            public override void CopyTo(ObjectBase[] array, int start)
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

            public override int Add(ObjectBase x)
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

            public override bool Contains(ObjectBase x)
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

            public override int IndexOf(ObjectBase x)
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

            public override void Insert(int pos, ObjectBase x)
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

            public override void Remove(ObjectBase x)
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

            public override IObjectBaseCollectionEnumerator GetEnumerator()
            {
                rwLock.AcquireReaderLock(Timeout);

                try
                {
                    // The lock is held only while the enumerator is created. Iterating it
                    // afterwards runs unlocked.
                    return collection.GetEnumerator();
                }
                finally
                {
                    rwLock.ReleaseReaderLock();
                }
            }

            public override int AddRange(ObjectBaseCollection x)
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

            public override int AddRange(ObjectBase[] x)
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
                    return collection.Clone();
                }
                finally
                {
                    rwLock.ReleaseReaderLock();
                }
            }

            public override void GetObjectData(SerializationInfo info, StreamingContext context)
            {
                rwLock.AcquireReaderLock(Timeout);

                try
                {
                    collection.GetObjectData(info, context);
                }
                finally
                {
                    rwLock.ReleaseReaderLock();
                }
            }

            public override int Add(ObjectBase x, bool skipRepoOp)
            {
                rwLock.AcquireWriterLock(Timeout);

                try
                {
                    return collection.Add(x, skipRepoOp);
                }
                finally
                {
                    rwLock.ReleaseWriterLock();
                }
            }

            public override void Clear(bool setParentToNull)
            {
                rwLock.AcquireWriterLock(Timeout);

                try
                {
                    collection.Clear(setParentToNull);
                }
                finally
                {
                    rwLock.ReleaseWriterLock();
                }
            }

            public override ObjectBaseCollection GetAllOfType(Type type, bool checkDescendants, ObjectBase skipItem, bool includeSubclasses)
            {
                rwLock.AcquireReaderLock(Timeout);

                try
                {
                    return collection.GetAllOfType(type, checkDescendants, skipItem, includeSubclasses);
                }
                finally
                {
                    rwLock.ReleaseReaderLock();
                }
            }

            public override bool ContainsType(Type type, bool checkDescendants, ObjectBase skipItem, bool includeSubclasses)
            {
                rwLock.AcquireReaderLock(Timeout);

                try
                {
                    return collection.ContainsType(type, checkDescendants, skipItem, includeSubclasses);
                }
                finally
                {
                    rwLock.ReleaseReaderLock();
                }
            }

            public override bool ContainsKey(Guid key, bool searchDescendents)
            {
                rwLock.AcquireReaderLock(Timeout);

                try
                {
                    return collection.ContainsKey(key, searchDescendents);
                }
                finally
                {
                    rwLock.ReleaseReaderLock();
                }
            }

            public override bool ContainsDuplicate(ObjectBase item)
            {
                rwLock.AcquireReaderLock(Timeout);

                try
                {
                    return collection.ContainsDuplicate(item);
                }
                finally
                {
                    rwLock.ReleaseReaderLock();
                }
            }

            public override ObjectBase FindDuplicate(ObjectBase item)
            {
                rwLock.AcquireReaderLock(Timeout);

                try
                {
                    return collection.FindDuplicate(item);
                }
                finally
                {
                    rwLock.ReleaseReaderLock();
                }
            }

            internal override void SetParent(ObjectBase parent)
            {
                rwLock.AcquireWriterLock(Timeout);

                try
                {
                    collection.SetParent(parent);
                }
                finally
                {
                    rwLock.ReleaseWriterLock();
                }
            }
        }

        /// <summary>
        /// Reads pass through to the wrapped list, and every mutating override throws.
        /// </summary>
        private class ReadOnlyObjectBaseCollection : ObjectBaseCollection
        {
            private readonly ObjectBaseCollection mCollection;

            public override int Count
            {
                get
                {
                    return mCollection.Count;
                }
            }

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
            }

            public override ObjectBase this[int i]
            {
                get
                {
                    return mCollection[i];
                }

                set
                {
                    throw new NotSupportedException("This is a Read Only Collection and can not be modified");
                }
            }

            internal ReadOnlyObjectBaseCollection(ObjectBaseCollection list)
                : base(Tag.Default)
            {
                mCollection = list;
            }

            public override void CopyTo(ObjectBase[] array)
            {
                mCollection.CopyTo(array);
            }

            public override void CopyTo(ObjectBase[] array, int start)
            {
                mCollection.CopyTo(array, start);
            }

            public override int Add(ObjectBase x)
            {
                throw new NotSupportedException("This is a Read Only Collection and can not be modified");
            }

            public override void Clear()
            {
                throw new NotSupportedException("This is a Read Only Collection and can not be modified");
            }

            public override bool Contains(ObjectBase x)
            {
                return mCollection.Contains(x);
            }

            public override int IndexOf(ObjectBase x)
            {
                return mCollection.IndexOf(x);
            }

            public override void Insert(int pos, ObjectBase x)
            {
                throw new NotSupportedException("This is a Read Only Collection and can not be modified");
            }

            public override void Remove(ObjectBase x)
            {
                throw new NotSupportedException("This is a Read Only Collection and can not be modified");
            }

            public override void RemoveAt(int pos)
            {
                throw new NotSupportedException("This is a Read Only Collection and can not be modified");
            }

            public override IObjectBaseCollectionEnumerator GetEnumerator()
            {
                return mCollection.GetEnumerator();
            }

            public override int AddRange(ObjectBaseCollection x)
            {
                throw new NotSupportedException("This is a Read Only Collection and can not be modified");
            }

            public override int AddRange(ObjectBase[] x)
            {
                throw new NotSupportedException("This is a Read Only Collection and can not be modified");
            }

            public override int Add(ObjectBase x, bool skipRepoOp)
            {
                throw new NotSupportedException("This is a Read Only Collection and can not be modified");
            }

            public override void Clear(bool setParentToNull)
            {
                throw new NotSupportedException("This is a Read Only Collection and can not be modified");
            }

            public override ObjectBaseCollection GetAllOfType(Type type, bool checkDescendants, ObjectBase skipItem, bool includeSubclasses)
            {
                return mCollection.GetAllOfType(type, checkDescendants, skipItem, includeSubclasses);
            }

            public override bool ContainsType(Type type, bool checkDescendants, ObjectBase skipItem, bool includeSubclasses)
            {
                return mCollection.ContainsType(type, checkDescendants, skipItem, includeSubclasses);
            }

            public override bool ContainsKey(Guid key, bool searchDescendents)
            {
                return mCollection.ContainsKey(key, searchDescendents);
            }

            public override bool ContainsDuplicate(ObjectBase item)
            {
                return mCollection.ContainsDuplicate(item);
            }

            public override ObjectBase FindDuplicate(ObjectBase item)
            {
                return mCollection.FindDuplicate(item);
            }
        }
    }
}
