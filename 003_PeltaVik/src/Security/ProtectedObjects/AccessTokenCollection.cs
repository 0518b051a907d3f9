/*
 * Keeps an ordered, growable list of AccessToken references in a backing array, and hands the
 * collection's master password to every token it stores. Remove and RemoveAt clear the password of
 * the token they take out. Every change increments a version counter, and each enumerator records
 * that counter when it is created, so MoveNext throws once the list has changed under it.
 * Synchronized and ReadOnly return nested wrappers that hold another collection and forward calls
 * to it: the first guards each call with a reader/writer lock, and the second rejects every
 * change. Tokens already stored get a new password only through SetMasterPassword, while tokens
 * added later receive it as they are stored.
 */
using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Security;
using System.Security.Permissions;
using System.Threading;
using System.Xml.Serialization;

using PeltaVik.IO;

namespace PeltaVik.Security.ProtectedObjects
{
	/// <summary>
	/// Represents a strongly typed collection of objects that can be
	/// individually accessed by index.
	/// </summary>
	/// -
	/// <remarks>
	/// The AccessTokenCollection class implements <see cref="T:System.Collections.IList"/>,
	/// <see cref="T:System.Collections.ICollection"/> and
	/// <see cref="T:System.Collections.IEnumerable"/>.
	/// <para>
	/// There are two ways to iterate over a collection. You can use. NET
	/// enumerators (<c>foreach</c> statement in C# or <c>For Each</c> in Visual Basic .NET)
	/// or ordinary indexing.
	/// </para>
	/// <para>
	/// Enumerating through a collection is intrinsically not a thread-safe procedure.
	/// In the case where the collection is being modified, an enumeration operation
	/// throws an exception. To guarantee thread safety during enumeration, you can
	/// either lock the collection during the entire enumeration or catch the
	/// exceptions resulting from changes made by other threads.
	/// </para>
	/// <para>
	/// Every access token added to the collection receives the master password
	/// of the collection; removed access tokens have their master password cleared.
	/// </para>
	/// </remarks>
	/// <seealso cref="T:System.Collections.IEnumerator"/>
	/// <seealso cref="AccessToken"/>
	[Serializable]
	[XmlSerializerAssembly("PeltaVik.XmlSerializers")]
	public class AccessTokenCollection : ICollection, IList, ICloneable
	{
		/// <summary>
		/// Defines the size of the Default Collection
		/// </summary>
		private const int DefaultCapacity = 16;

		/// <summary>
		/// Backing store whose length is the Capacity. Only slots 0 to mCount-1 hold entries, and
		/// RemoveAt nulls the slot it vacates. Wrapper instances leave this null and keep their
		/// data in the wrapped collection.
		/// </summary>
		private AccessToken[] mArray;									/* backing array */
		/// <summary>
		/// Number of slots in use. It never exceeds mArray.Length, and every index check is made
		/// against it, never against the array length.
		/// </summary>
		private int mCount;													/* number of valid entries */
		/// <summary>
		/// Incremented by every change. An Enumerator compares it with the value it recorded at
		/// creation. It is excluded from field serialization.
		/// </summary>
		[NonSerialized] private int mVersion;								/* version number */
		/// <summary>
		/// Password handed to each token as it is stored. It starts empty, is changed only by
		/// SetMasterPassword, is copied by Clone, and is excluded from field serialization.
		/// </summary>
		[NonSerialized] private string mMasterPassword = string.Empty;

		/// <summary>
		/// Gets the number of elements actually contained in the
		/// <see cref="T:AccessTokenCollection"/>.
		/// </summary>
		/// <value>
		/// The number of elements actually contained in the
		/// <see cref="T:AccessTokenCollection"/>.
		/// </value>
		public virtual int Count
		{
			get {return mCount;}
		}

		/// <summary>
		/// Gets a boolean value indicating whether the collection is
		/// synchronized.
		/// </summary>
		/// <value>
		/// True if the collection is synchronized; otherwise, false.
		/// </value>
		/// <remarks>
		/// When inheriting from this class, you can override this property
		/// to implement a different synchronization strategy.
		/// </remarks>
		public virtual bool IsSynchronized
		{
			// Array.IsSynchronized is always false for arrays, so a plain collection reports
			// false; only the synchronized wrapper overrides this to true.
			get {return mArray.IsSynchronized;}
		}

		/// <summary>
		/// Gets an object that can be used to synchronize accecss to the
		/// collection.
		/// </summary>
		/// <value>
		/// An object that can be used to synchronize access to the
		/// collection.
		/// </value>
		public virtual object SyncRoot
		{
			// Returns the collection itself. No member of this class locks on it, so callers who
			// need exclusion must lock it themselves around every access.
			get {return this;}
		}

		/// <summary>
		/// Gets a boolean value indicating whether the collection has
		/// a fixed size.
		/// </summary>
		/// <value>
		/// True if the collection is of a fixed size; otherwise, false.
		/// </value>
		public virtual bool IsFixedSize
		{
			get {return false;}
		}

		/// <summary>
		/// Gets a boolean value indicating whether the collection is read-only.
		/// </summary>
		/// <value>
		/// True if the collection is read-only; otherwise, false.
		/// </value>
		public virtual bool IsReadOnly
		{
			get {return false;}
		}

		/// <summary>
		/// Gets or sets the capacity of the collection.
		/// </summary>
		/// <value>
		/// The capacity. A value smaller than <see cref="P:Count"/> is raised to
		/// <see cref="P:Count"/>.
		/// </value>
		public virtual int Capacity
		{
			get {return mArray.Length;}
			set
			{
				// Shrinking below the count would drop entries, so the value is raised to the
				// count. For example, count 5 with Capacity = 2 gives 5, and a negative value on
				// an empty list becomes 0.
				if (value < mCount)
					value = mCount;

				if (value != mArray.Length)
				{
					// Only the valid entries 0 to mCount-1 are copied into the new array; the
					// unused tail stays null.
					if (value > 0)
					{
						AccessToken[] newArray = new AccessToken[value];
						Array.Copy(mArray, newArray, mCount);
						mArray = newArray;
					}
					else
					{
						// Reached only for zero on an empty list. It yields a fresh
						// DefaultCapacity array rather than a zero-length one, so TrimToSize on an
						// empty collection leaves 16 slots.
						mArray = new AccessToken[DefaultCapacity];
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the entry at the given index in the collection.
		/// </summary>
		/// <value>
		/// Object at the given index in the collection.
		/// </value>
		/// <param name="index">
		/// The index of the entry to get or set.
		/// </param>
		/// <exception cref="T:System.ArgumentOutOfRangeException">
		/// The Index is out of range.
		/// </exception>
		public virtual AccessToken this[int index]
		{
			get
			{
				// The check is against Count, not Capacity, so the unused slots past the count can
				// never be read through the indexer.
				ValidateIndex(index);
				return mArray[index];
			}
			set
			{
				ValidateIndex(index);
				// The version is incremented even when the same reference is stored again, so any
				// open enumerator fails on its next MoveNext.
				mVersion++;
				// The incoming token receives this collection's master password. The token it
				// replaces keeps whatever password it had. A null is stored as it is.
				if (null != value)
					value.SetMasterPassword(mMasterPassword);
				mArray[index] = value;
			}
		}

		object IList.this[int i]
		{
			get {return this[i];}
			// The cast throws InvalidCastException for a value that is not an AccessToken; null
			// passes through and is stored.
			set {this[i] = (AccessToken) value;}
		}

		/// <overloads>
		/// Initializes a new instance of the <see cref="T:AccessTokenCollection"/>. class.
		/// </overloads>
		/// <summary>
		/// Initializes a new instance of the <see cref="T:AccessTokenCollection"/>.
		/// class that is empty and has the default initial capacity.
		/// </summary>
		public AccessTokenCollection()
		{
			mArray = new AccessToken[DefaultCapacity];
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="T:AccessTokenCollection"/>.
		/// class that is empty but has a given initial <paramref name="capacity"/>.
		/// </summary>
		/// <param name="capacity">
		/// The initial number of elements that the collection can contain.
		/// </param>
		public AccessTokenCollection(int capacity)
		{
			// A capacity of 0 is accepted. The first Add then grows the array to DefaultCapacity
			// through EnsureCapacity's zero-length branch.
			mArray = new AccessToken[capacity];
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="T:AccessTokenCollection"/>
		/// class with another <see cref="T:AccessTokenCollection"/>.
		/// </summary>
		/// <param name="c">The collection whose elements are copied to the new collection.</param>
		public AccessTokenCollection(AccessTokenCollection c)
		{
			// The array is sized to c.Count, but AddRange's >= test grows it at once. For example,
			// c.Count 5 calls EnsureCapacity(5) and gives 10 slots, and an empty c gives 16. The
			// tokens are the same objects held by c, and they receive this new collection's empty
			// master password.
			mArray = new AccessToken[c.Count];
			AddRange(c);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="T:AccessTokenCollection"/>.
		/// class with an array of Objects.
		/// </summary>
		/// <param name="a">The array whose elements are copied to the new list.</param>
		public AccessTokenCollection(AccessToken[] a)
		{
			// Sized like the copy constructor: 4 tokens give 8 slots after AddRange grows the
			// array, and an empty array gives 16. The tokens get the empty master password.
			mArray = new AccessToken[a.Length];
			AddRange(a);
		}

		/// <summary>
		/// Initializes a new instance of the AccessTokenCollection class without
		/// a backing array, for use by wrapping collections.
		/// </summary>
		/// <param name="t">
		/// Tag on which to base this constructor's overload
		/// </param>
		protected AccessTokenCollection(Tag t)
		{
			// Wrappers keep no backing array; the members they override forward to the collection
			// they wrap.
			mArray = null;
		}

		/// <summary>
		/// Initializes a new instance of the AccessTokenCollection class
		/// </summary>
		/// <param name="info">
		/// A <see cref="T:SerializationInfo"/> object containing the information required to
		/// deserialize the AccessTokenCollection.
		/// </param>
		/// <param name="context">
		/// A <see cref="T:StreamingContext"/> object containing the source and destination of
		/// the serialized stream associated with the AccessTokenCollection.
		/// </param>
		/// <remarks>
		/// Supports Deserialization
		/// </remarks>
		protected AccessTokenCollection(SerializationInfo info, StreamingContext context)
		{
			// The key strings must match the ones GetObjectData writes. The version and master
			// password are not read back, so the version starts at 0 and the password keeps its
			// empty initial value.
			mArray = (AccessToken[])SerializableHelper.GetValue(info, typeof(AccessToken[]), "AccessTokenCollection+m_array");
			mCount = SerializableHelper.GetInt32(info, "AccessTokenCollection+m_count");
		}

		#region Static Menthods

		/// <summary>
		/// Synchronizes (thread-safes) a wrapper for the collection.
		/// </summary>
		/// <param name="list">The <see cref="T:AccessTokenCollection"/>.to synchronize.</param>
		/// <returns>A synchronized (thread-safe) version of the collection.</returns>
		/// <remarks>
		/// This method uses a <see cref="T:System.Threading.ReaderWriterLock"/> to ensure
		/// synchronization.
		/// <para>
		/// After a collection has been wrapped in a synchronized wrapper, all
		/// subsequent accesses to the collection <b>must</b> be performed using the
		/// returned wrapper.
		/// </para>
		/// <para>
		/// Enumerating through an inherently thread-safe collection is <b>not</b>
		/// a thread-safe procedure. To guarantee thread safety during enumeration,
		/// you must either lock the collection during the entire enumeration or
		/// catch the exceptions resulting from changes made by other threads.
		/// </para>
		/// </remarks>
		public static AccessTokenCollection Synchronized(AccessTokenCollection list)
		{
			if (list == null)
				throw new ArgumentNullException("list");
			// The wrapper shares the given list rather than copying it. Calls made directly on
			// that list do not take the wrapper's lock.
			return new SyncAccessTokenCollection(list);
		}

		/// <summary>
		/// Creates a read-only wrapper for a collection.
		/// </summary>
		/// <param name="list">The internal collection that should be read-only.</param>
		/// <returns>A read-only wrapper around the internal collection</returns>
		/// <remarks>An Enumerator object for the collection can then be obtained
		/// from the wrapper. Attempting to modify the wrapper throws a
		/// <see cref="T:System.NotSupportedException"/>.</remarks>
		public static AccessTokenCollection ReadOnly(AccessTokenCollection list)
		{
			if (list == null)
			{
				throw new ArgumentNullException("list");
			}

			// The wrapper holds a reference, so later changes made through the original list are
			// visible through it.
			return new ReadOnlyAccessTokenCollection(list);
		}
		#endregion
		#region Public Methods

		/// <summary>
		/// Creates a shallow copy of the <see cref="T:AccessTokenCollection"/>.
		/// </summary>
		/// <returns>A shallow copy of the <see cref="T:AccessTokenCollection"/>.</returns>
		/// <remarks>
		/// This is a shallow copy.
		/// </remarks>
		public virtual object Clone()
		{
			// The count is read once, and the new collection is created with exactly that
			// capacity, so a clone of an empty list starts with a zero-length array.
			int count = Count;
			AccessTokenCollection newList = new AccessTokenCollection(count);

			/* Fast copy */
			CopyTo(newList.mArray, 0);
			// The count is set directly because CopyTo filled the array without going through Add.
			// No password is reassigned, since the shared tokens already carry this collection's
			// password.
			newList.mCount = count;
			newList.mVersion = mVersion;
			newList.mMasterPassword = this.mMasterPassword;

			return newList;
		}

		void ICollection.CopyTo(Array array, int start)
		{
			// The typed CopyTo accepts only AccessToken[], so the entries go into a temporary
			// typed array first. Array.Copy then moves them into the untyped target and checks
			// element types and bounds.
			AccessToken[] items = new AccessToken[Count];
			CopyTo(items, 0);
			Array.Copy(items, 0, array, start, items.Length);
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			// Enumerator implements IEnumerator, so this cast succeeds for every enumerator
			// GetEnumerator returns.
			return (IEnumerator) GetEnumerator();
		}

		/// <summary>
		/// Removes all elements from the collection.
		/// </summary>
		/// <exception cref="T:System.NotSupportedException">
		/// This method is called on a read-only <see cref="T:AccessTokenCollection"/>.
		/// </exception>
		public virtual void Clear()
		{
			// A fresh default-sized array replaces the old one instead of nulling its slots.
			// Unlike RemoveAt, no password is reset, so the dropped tokens keep theirs.
			mVersion++;
			mArray = new AccessToken[DefaultCapacity];
			mCount = 0;
		}

		int IList.Add(object x)
		{
			// As in the other IList members below, the cast throws InvalidCastException for a
			// value that is not a token and passes null through.
			return Add((AccessToken)x);
		}

		bool IList.Contains(object x)
		{
			return Contains((AccessToken)x);
		}

		int IList.IndexOf(object x)
		{
			return IndexOf((AccessToken) x);
		}

		void IList.Insert(int pos, object x)
		{
			Insert(pos, (AccessToken) x);
		}

		void IList.Remove(object x)
		{
			Remove((AccessToken) x);
		}

		void IList.RemoveAt(int pos)
		{
			RemoveAt(pos);
		}

		/// <summary>
		/// Copies the entire <see cref="T:AccessTokenCollection"/>.to a compatible one-dimensional
		/// <see cref="T:System.Array"/>. , starting at the beginning of the target array.
		/// </summary>
		/// <param name="array">
		/// The one-dimensional <see cref="T:System.Array"/>. that is the destination of the
		/// elements copied from <see cref="T:AccessTokenCollection"/>. The
		/// <see cref="T:System.Array"/>. must have zero-based indexing.
		/// </param>
		/// <exception cref="T:System.ArgumentException">
		/// The number of elements in the source <see cref="T:AccessTokenCollection"/>.is
		/// greater than the available space in the destination
		/// <paramref name="array"/>.
		///  </exception>
		/// <remarks>
		/// This method uses the <see cref="M:Array.Copy(Array, int, Array, int, int)"/> method to copy
		/// the elements.
		/// </remarks>
		public virtual void CopyTo(AccessToken[] array)
		{
			CopyTo(array, 0);
		}

		/// <summary>
		/// Copies the entire <see cref="T:AccessTokenCollection"/>.to a compatible one-dimensional
		/// <see cref="T:System.Array"/>. , starting at the specified index of the target array.
		/// </summary>
		/// <param name="array">
		/// The one-dimensional <see cref="T:System.Array"/>. that is the destination of the
		/// elements copied from <see cref="T:AccessTokenCollection"/>. The
		/// <see cref="T:System.Array"/>. must have zero-based indexing.
		/// </param>
		/// <param name="start"> The zero-based index in <paramref name="array"/> at which copying begins.</param>
		/// <exception cref="T:System.ArgumentException">
		/// The number of elements in the source <see cref="T:AccessTokenCollection"/>.is
		/// greater than the available space from <paramref name="start"/> to the end
		/// of the destination <paramref name="array"/>.
		///  </exception>
		/// <remarks>
		/// This method uses the <see cref="M:Array.Copy(Array, int, Array, int, int)"/> method to
		/// copy the elements.
		/// </remarks>
		public virtual void CopyTo(AccessToken[] array, int start)
		{
			// GetUpperBound(0)+1 is the length of a zero-based array. For example, a length of 10
			// with start 7 leaves room for 3, so a count of 4 throws before anything is copied.
			if (mCount > array.GetUpperBound(0) + 1 - start)
			{
				throw new ArgumentException(
					"Destination array was not long enough.");
			}
			/* Fast copy */
			Array.Copy(mArray, 0, array, start, mCount);
		}

		/// <summary>
		/// Adds an object to the end of the <see cref="T:AccessTokenCollection"/>.
		/// </summary>
		/// <param name="item">
		/// The <see cref="T:object"/> to be added to the end of the
		/// <see cref="T:AccessTokenCollection"/>.
		/// </param>
		/// <returns>
		/// The index at which the value has been added.
		/// </returns>
		/// <exception cref="T:System.NotSupportedException">
		/// The <see cref="T:AccessTokenCollection"/>.is
		/// read-only.
		/// </exception>
		public virtual int Add(AccessToken item)
		{
			// The array grows only when it is full; EnsureCapacity then doubles it, for example
			// from 16 to 32.
			if (mCount == mArray.Length)
			{
				EnsureCapacity(mCount + 1);
			}
			// The password is set before the token is stored. A null item is stored without one.
			if (null != item)
				item.SetMasterPassword(mMasterPassword);
			mArray[mCount] = item;
			mVersion++;

			// The post-increment returns the old count as the new item's index. For example, count
			// 3 stores at slot 3, returns 3 and leaves Count at 4.
			return mCount++;
		}

		/// <summary>
		/// Determines whether an element is in the <see cref="T:AccessTokenCollection"/>.
		/// </summary>
		/// <param name="item">
		/// The <see cref="T:object"/> to locate in the
		/// <see cref="T:AccessTokenCollection"/>.
		/// </param>
		/// <returns>
		/// <c>true</c> if value is found in the
		/// <see cref="T:AccessTokenCollection"/>.; otherwise, <c>false</c>.
		/// </returns>
		public virtual bool Contains(AccessToken item)
		{
			// The static object.Equals returns true for two nulls; otherwise it calls the stored
			// token's Equals. The scan covers only the valid slots.
			for (int i = 0; i != mCount; ++i)
				if (Equals(mArray[i], item))
					return true;
			return false;
		}

		/// <summary>
		/// Returns the zero-based index of the first occurrence of  <paramref name="item"/> within the
		/// entire <see cref="T:AccessTokenCollection"/>.
		/// </summary>
		/// <param name="item">
		/// The <see cref="T:object"/> to locate in the <see cref="T:AccessTokenCollection"/>.
		/// </param>
		/// <returns>
		/// The zero-based index of the first occurrence of  <paramref name="item"/> within the
		/// entire <see cref="T:AccessTokenCollection"/>, if found; otherwise, -1.
		/// </returns>
		public virtual int IndexOf(AccessToken item)
		{
			// Returns the first match; an empty list or no match gives -1.
			for (int i = 0; i != mCount; ++i)
				if (Equals(mArray[i], item))
					return i;
			return -1;
		}

		/// <summary>
		/// Inserts an element into the <see cref="T:AccessTokenCollection"/>.at the specified
		/// <paramref name="index"/>.
		/// </summary>
		/// <param name="index">
		/// The zero-based index at which value should be inserted.
		/// </param>
		/// <param name="item">
		/// The <see cref="T:object"/> to insert.  The value can be
		/// null.
		/// </param>
		/// <exception cref="T:System.ArgumentOutOfRangeException">
		/// <paramref name="index"/> is less than zero or greater than <see cref="P:Count"/>.
		/// </exception>
		public virtual void Insert(int index, AccessToken item)
		{
			// allowEqualEnd lets index == Count append. For example, with count 3, indexes 0 to 3
			// are accepted.
			ValidateIndex(index, true); // As per IList.Insert() docs, to allow Insert at totalCount.

			// The password is assigned before any growth or shifting, so a failing index never
			// reaches this point, but a growth failure would leave the token already holding the
			// password.
			if (null != item)
				item.SetMasterPassword(mMasterPassword);
			if (mCount == mArray.Length)
			{
				EnsureCapacity(mCount + 1);
			}
			// The tail moves up one slot. For example, count 4 with an insert at 1 moves the 3
			// entries at 1..3 to 2..4. Array.Copy handles the overlap within one array as if it
			// used a temporary buffer.
			if (index < mCount)
			{
				Array.Copy(mArray, index, mArray, index + 1, mCount - index);
			}
			mArray[index] = item;
			mCount++;
			mVersion++;
		}

		/// <summary>
		/// Removes the first occurrence of a specific object from the
		/// <see cref="T:AccessTokenCollection"/>.
		/// </summary>
		/// <param name="item">
		/// The <see cref="T:object"/> to remove the
		/// <see cref="T:AccessTokenCollection"/>.
		/// </param>
		/// <exception cref="T:System.ArgumentException">
		/// The item was not found in the <see cref="T:AccessTokenCollection"/>.
		/// </exception>
		/// <exception cref="T:System.NotSupportedException">
		/// The <see cref="T:AccessTokenCollection"/>.is
		/// read-only.
		/// </exception>
		public virtual void Remove(AccessToken item)
		{
			// IndexOf uses Equals, so the first equal entry is removed, which may not be the same
			// object as item.
			int index = IndexOf(item);
			if (index < 0)
			{
				// A missing item throws instead of being ignored.
				throw new ArgumentException(
					"Cannot remove the specified item because it was not found in the specified Collection.");
			}
			// RemoveAt increments the version again. Enumerators only test for inequality, so the
			// second increment changes nothing for them.
			mVersion++;
			// This clears the password on the argument. RemoveAt then clears it on the stored
			// entry, which is a different object when an equal token was matched.
			if (null != item)
				item.SetMasterPassword(String.Empty);
			RemoveAt(index);
		}

		/// <summary>
		/// Removes an element from the <see cref="T:AccessTokenCollection"/>.at the specified
		/// <paramref name="index"/>.
		/// </summary>
		/// <param name="index">
		/// The zero-based index of the element to remove.
		/// </param>
		/// <exception cref="T:System.ArgumentOutOfRangeException">
		/// <paramref name="index"/> is equal to or greater than
		/// <see cref="P:Count"/>.
		/// </exception>
		public virtual void RemoveAt(int index)
		{
			// Without allowEqualEnd, index == Count is rejected, so an empty list rejects every
			// index.
			ValidateIndex(index); // Prevent it from removing one more than actual number of elements.

			// The stored token's password is cleared before the shift overwrites its slot.
			AccessToken temp = mArray[index];
			if (null != temp)
				temp.SetMasterPassword(String.Empty);
			// Decrementing first makes mCount - index the number of entries after the removed one.
			// For example, count 5 with removal at 1 gives mCount 4 and moves the 3 entries at
			// 2..4 down to 1..3.
			mCount--;
			if (index < mCount)
			{
				Array.Copy(mArray, index + 1, mArray, index, mCount - index);
			}

			// A null is copied from a one-element array into the vacated last slot, index mCount,
			// so the array no longer holds a second reference to the shifted token.
			object[] emptyArray = new AccessToken[1];
			Array.Copy(emptyArray, 0, mArray, mCount, 1);
			mVersion++;
		}

		/// <summary>
		/// Returns an enumerator that can iterate through the elements of the <see cref="T:AccessTokenCollection"/>.
		/// </summary>
		/// <returns>An IEnumerator for the entire <see cref="T:AccessTokenCollection"/>.</returns>
		/// <remarks>
		/// This method returns a <see cref="T:AccessTokenCollection.Enumerator"/> for the entire <see cref="T:AccessTokenCollection"/>.
		/// <para>
		/// When this method is called, the <see cref="T:AccessTokenCollection.Enumerator"/> contains a reference to the
		/// <see cref="T:AccessTokenCollection"/>.  The <see cref="T:AccessTokenCollection"/> version number is stored
		/// in the <see cref="T:AccessTokenCollection.Enumerator"/> and compared to the <see cref="T:AccessTokenCollection"/>.
		/// When enumerating through a collection, the underlying collection should
		/// not be modified.  Modifying the collection through the
		/// <see cref="T:AccessTokenCollection"/> object will cause the
		/// <see cref="T:AccessTokenCollection.Enumerator"/> to throw an exception on the
		/// next call to <see cref="M:AccessTokenCollection.Enumerator.MoveNext"/>.
		/// </para>
		/// </remarks>
		public virtual AccessTokenCollection.IAccessTokenCollectionEnumerator GetEnumerator()
		{
			// The enumerator records the current version here, so any later change makes its
			// MoveNext throw.
			return new AccessTokenCollection.Enumerator(this);
		}

		/// <summary>
		/// Adds the elements of another collection to the end of the
		/// <see cref="T:AccessTokenCollection"/>.
		/// </summary>
		/// <param name="x"> The collection whose elements should be added to the end of the <see cref="T:AccessTokenCollection"/>. </param>
		/// <value>The new Count of the collection</value>
		/// <exception cref="T:System.NotSupportedException">
		/// The <see cref="T:AccessTokenCollection"/>.is
		/// read-only.
		/// </exception>
		public virtual int AddRange(AccessTokenCollection x)
		{
			// The array grows when the result would fill or exceed it. For example, count 10 with
			// capacity 16 plus 6 more gives 16 >= 16, so EnsureCapacity(16) makes it 32.
			if (mCount + x.Count >= mArray.Length)
			{
				EnsureCapacity(mCount + x.Count);
			}
			// This foreach uses x's enumerator. The tokens are shared with x, so the new password
			// is what they carry there too. Passwords are assigned before the references are
			// copied.
			foreach (AccessToken axs in x)
				if (null != axs)
					axs.SetMasterPassword(mMasterPassword);
			// x writes its Count entries starting at this list's count; the room for them was
			// ensured above.
			x.CopyTo(mArray, mCount);
			mCount += x.Count;
			mVersion++;
			// Returns the new count, not an index.
			return mCount;
		}

		/// <summary>
		/// Adds the elements of another collection to the end of the
		/// <see cref="T:AccessTokenCollection"/>.
		/// </summary>
		/// <param name="x"> The array whose elements should be added to the end of the <see cref="T:AccessTokenCollection"/>. </param>
		/// <value>The new Count of the collection</value>
		/// <exception cref="T:System.NotSupportedException">
		/// The <see cref="T:AccessTokenCollection"/>.is
		/// read-only.
		/// </exception>
		public virtual int AddRange(AccessToken[] x)
		{
			// Same growth rule as the collection overload. For example, count 0 with capacity 16
			// plus a 16-element array gives 32 slots.
			if (mCount + x.Length >= mArray.Length)
			{
				EnsureCapacity(mCount + x.Length);
			}
			foreach (AccessToken axs in x)
				if (null != axs)
					axs.SetMasterPassword(mMasterPassword);
			// Only the references are copied, nulls included; the array x itself is not kept.
			Array.Copy(x, 0, mArray, mCount, x.Length);
			mCount += x.Length;
			mVersion++;
			return mCount;
		}

		/// <summary>
		/// Sets the capacity to the actual number of elements.
		/// </summary>
		public virtual void TrimToSize()
		{
			// Goes through the Capacity setter. For example, count 5 gives exactly 5 slots, and an
			// empty list gets DefaultCapacity.
			Capacity = mCount;
		}

		/// <summary>
		/// Serializes this Collection to the provided
		/// <see cref="T:SerializationInfo"/> object.
		/// </summary>
		/// <param name="info">
		/// A <see cref="T:SerializationInfo"/> object containing the information required to
		/// serialize the AccessTokenCollection.
		/// </param>
		/// <param name="context">
		/// A <see cref="T:StreamingContext"/> object containing the source and destination of the
		/// serialized stream associated with the AccessTokenCollection.
		/// </param>
		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// These keys must match the ones the protected constructor reads. The whole array,
			// unused slots included, is written; the version and master password are not.
			info.AddValue("AccessTokenCollection+m_array", mArray);
			info.AddValue("AccessTokenCollection+m_count", mCount);
		}

		#endregion

		#region SyncAccessTokenCollection

		/// <summary>
		/// Inner SyncAccessTokenCollection definition that implements a synchronized
		/// AccessTokenCollection.
		/// </summary>
		/// <remarks>
		/// You should note well that the synchronized family should only be
		/// accessed via methods.  If accessed via the internal collection directly,
		/// access will not be thread safe.
		/// The lock is recreated after deserialization.
		/// </remarks>
		[Serializable]
		private class SyncAccessTokenCollection : AccessTokenCollection, IDeserializationCallback
		{
			/// <summary>
			/// -1 makes ReaderWriterLock wait without a time limit.
			/// </summary>
			private const int Timeout = -1;
			/// <summary>
			/// The collection every member forwards to; the wrapper's own backing array stays null.
			/// </summary>
			private readonly AccessTokenCollection collection;
			/// <summary>
			/// Field serialization skips this lock, so OnDeserialization must create it again
			/// before any member is used.
			/// </summary>
			[NonSerialized] private ReaderWriterLock rwLock;

			public override int Count
			{
				get
				{
					// Reads take a reader lock, so many readers can overlap, while changes take
					// the exclusive writer lock. Each release sits in finally, so an exception
					// from the wrapped collection does not leave the lock held.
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
				// Always true, whatever the wrapped collection reports.
				get {return true;}
			}

			public override object SyncRoot
			{
				// Returns the wrapped collection's SyncRoot. Locking that object does not interact
				// with rwLock.
				get {return collection.SyncRoot;}
			}

			public override bool IsFixedSize
			{
				get {return collection.IsFixedSize;}
			}

			public override bool IsReadOnly
			{
				get {return collection.IsReadOnly;}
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
					// Resizing takes the exclusive writer lock, so no read through the wrapper
					// sees the array being replaced.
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

			public override AccessToken this[int i]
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
					// The writer lock covers both the password assignment and the store made by
					// the wrapped indexer.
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

			internal SyncAccessTokenCollection(AccessTokenCollection list): base(Tag.Default)
			{
				// A directly constructed wrapper gets its lock here; after deserialization
				// OnDeserialization supplies it instead.
				rwLock = new ReaderWriterLock();
				collection = list;
			}

			void IDeserializationCallback.OnDeserialization(object sender)
			{
				// Replaces the lock that field serialization left unset, so the members above can
				// acquire it again.
				this.rwLock = new ReaderWriterLock();
			}

			public override void CopyTo(AccessToken[] array)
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

			public override void CopyTo(AccessToken[] array, int start)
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

			public override int Add(AccessToken x)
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

			public override bool Contains(AccessToken x)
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

			public override int IndexOf(AccessToken x)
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

			public override void Insert(int pos, AccessToken x)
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

			public override void Remove(AccessToken x)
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

			public override AccessTokenCollection.IAccessTokenCollectionEnumerator GetEnumerator()
			{
				// The reader lock is held only while the enumerator is created. The enumeration
				// itself runs unlocked, and a change made through the wrapper meanwhile makes
				// MoveNext throw through the version check.
				rwLock.AcquireReaderLock(Timeout);
				try
				{
					return collection.GetEnumerator();
				}
				finally
				{
					rwLock.ReleaseReaderLock();
				}
			}

			public override int AddRange(AccessTokenCollection x)
			{
				rwLock.AcquireWriterLock(Timeout);
				try
				{
					// The writer lock spans the whole AddRange, so other wrapper callers never see
					// passwords assigned but entries not yet copied.
					return collection.AddRange(x);
				}
				finally
				{
					rwLock.ReleaseWriterLock();
				}
			}

			public override int AddRange(AccessToken[] x)
			{
				rwLock.AcquireWriterLock(Timeout);
				try
				{
					// Same as the collection overload: one exclusive lock covers the password
					// assignment, the copy and the count update.
					return collection.AddRange(x);
				}
				finally
				{
					rwLock.ReleaseWriterLock();
				}
			}
		}
		#endregion

		#region ReadOnlyAccessTokenCollection

		/// <summary>
		/// Inner ReadOnlyAccessTokenCollection definition that implements a
		/// ReadOnly AccessTokenCollection.
		/// </summary>
		/// <remarks>
		/// All modifying members throw a <see cref="T:System.NotSupportedException"/>.
		/// </remarks>
		private class ReadOnlyAccessTokenCollection : AccessTokenCollection
		{
			/// <summary>
			/// The wrapped collection, held by reference, so its later changes show through this
			/// wrapper.
			/// </summary>
			private readonly AccessTokenCollection mCollection;

			public override int Count
			{
				get {return mCollection.Count;}
			}

			public override bool IsSynchronized
			{
				get {return mCollection.IsSynchronized;}
			}

			public override object SyncRoot
			{
				get {return mCollection.SyncRoot;}
			}

			public override bool IsFixedSize
			{
				// Reported as true even though the wrapped collection can still grow through its
				// own reference.
				get {return true;}
			}

			public override bool IsReadOnly
			{
				get {return true;}
			}

			public override int Capacity
			{
				get {return mCollection.Capacity;}
				// Reads of Capacity are forwarded; writes are rejected.
				set {throw new NotSupportedException("This is a Read Only Collection and can not be modified");}
			}

			public override AccessToken this[int i]
			{
				get {return mCollection[i];}
				// Reads of the indexer are forwarded; writes are rejected.
				set {throw new NotSupportedException("This is a Read Only Collection and can not be modified");}
			}

			internal ReadOnlyAccessTokenCollection(AccessTokenCollection list): base(Tag.Default)
			{
				mCollection = list;
			}

			public override void CopyTo(AccessToken[] array)
			{
				mCollection.CopyTo(array);
			}

			public override void CopyTo(AccessToken[] array, int start)
			{
				mCollection.CopyTo(array, start);
			}

			public override int Add(AccessToken x)
			{
				throw new NotSupportedException("This is a Read Only Collection and can not be modified");
			}

			public override void Clear()
			{
				throw new NotSupportedException("This is a Read Only Collection and can not be modified");
			}

			public override bool Contains(AccessToken x)
			{
				return mCollection.Contains(x);
			}

			public override int IndexOf(AccessToken x)
			{
				return mCollection.IndexOf(x);
			}

			public override void Insert(int pos, AccessToken x)
			{
				throw new NotSupportedException("This is a Read Only Collection and can not be modified");
			}

			public override void Remove(AccessToken x)
			{
				throw new NotSupportedException("This is a Read Only Collection and can not be modified");
			}

			public override void RemoveAt(int pos)
			{
				throw new NotSupportedException("This is a Read Only Collection and can not be modified");
			}

			public override AccessTokenCollection.IAccessTokenCollectionEnumerator GetEnumerator()
			{
				// Returns the wrapped collection's enumerator, which checks that collection's
				// version, since the wrapper keeps none of its own.
				return mCollection.GetEnumerator();
			}

			public override int AddRange(AccessTokenCollection x)
			{
				throw new NotSupportedException("This is a Read Only Collection and can not be modified");
			}

			public override int AddRange(AccessToken[] x)
			{
				throw new NotSupportedException("This is a Read Only Collection and can not be modified");
			}
		}
		#endregion

		#region Enumerator

		/// <summary>
		/// Type-safe enumerator interface returned by
		/// <see cref="M:AccessTokenCollection.GetEnumerator"/>.
		/// </summary>
		public interface IAccessTokenCollectionEnumerator
		{
			/// <summary>
			/// The current item in the collection.
			/// </summary>
			/// <value>
			/// The current item in the collection at the location indicated by 
			/// index.
			/// </value>
			/// <exception cref="T:System.ArgumentOutOfRangeException">
			/// The enumerator is positioned before the first element of the collection
			/// or after the last element.
			/// </exception>
			AccessToken Current {get;}

			/// <summary>
			/// Moves the item to the next element in the collection.
			/// </summary>
			/// <returns>
			/// <c>true</c> if the enumerator was successfully advanced to the next element;
			/// <c>false</c> if the end of the enumerator was passed.
			/// </returns>
			/// <exception cref="T:System.InvalidOperationException">
			/// The collection was modified after the enumerator was created.
			/// </exception>
			bool MoveNext();

			/// <summary>
			/// Resets the enumerator to the beginning of the collection.
			/// </summary>
			void Reset();
		}

		/// <summary>
		/// Type-safe enumerator
		/// </summary>
		/// <remarks>
		/// The foreach statement of the C# programming language (for each
		/// in Visual Basic) hides the complexity of the enumerators.
		/// Therefore, using foreach is recommended, instead of directly 
		/// manipulating the enumerator.
		/// Enumerators can be used to read the data in the collection, but they
		/// cannot be used to modify the underlying collection.
		/// Initially, the enumerator is positioned before the first element
		/// in the collection. Reset also brings the enumerator back to this 
		/// position.  At this position, Current is not defined. Therefore, you 
		/// must call MoveNext to advance the enumerator to the first element 
		/// of the collection before reading the value of Current. Current also 
		/// returns the same object until either MoveNext or Reset is called. 
		/// </remarks>
		private class Enumerator : IEnumerator, IAccessTokenCollectionEnumerator
		{
			/// <summary>
			/// The collection being walked; its indexer does the bounds checks for Current.
			/// </summary>
			private readonly AccessTokenCollection mCollection;
			/// <summary>
			/// -1 means before the first element; after the last element it equals Count.
			/// </summary>
			private int mIndex;
			/// <summary>
			/// The collection's version at creation, compared on each MoveNext.
			/// </summary>
			private readonly int mVersion;

			/// <summary>
			/// Gets the current element in the <see cref="T:System.Collections.IEnumerable"/>.
			/// </summary>
			/// <value>
			/// The current element in the <see cref="T:System.Collections.IEnumerable"/>.
			/// </value>
			/// <exception cref="T:System.ArgumentOutOfRangeException">
			/// The enumerator is positioned before the first element of the collection
			/// or after the last element.
			/// </exception>
			public AccessToken Current
			{
				// Current goes through the indexer, so ValidateIndex throws
				// ArgumentOutOfRangeException at -1 or at Count and beyond. It does not check the
				// version.
				get {return mCollection[mIndex];}
			}

			object IEnumerator.Current
			{
				get {return Current;}
			}

			/// <summary>
			/// Initializes a new instance of the type safe Enumerator
			/// </summary>
			/// <param name="tc">
			/// The collection for which to initialize this enumerator.
			/// </param>
			internal Enumerator(AccessTokenCollection tc)
			{
				mCollection = tc;
				mIndex = -1;
				// Records the version at creation; it is never refreshed, not even by Reset.
				mVersion = tc.mVersion;
			}

			/// <summary>
			/// Determines whether there is another item in the collection.
			/// </summary>
			/// <returns>
			/// <c>true</c> if there is another item in the collection;
			/// otherwise, <c>false</c>
			/// </returns>
			/// <exception cref="T:System.InvalidOperationException">
			/// The collection was modified after the enumerator was created.
			/// </exception>
			public bool MoveNext()
			{
				// The check happens before advancing. For example, an enumerator created at
				// version 7 throws on the next MoveNext after an Add raises the version to 8.
				if (mVersion != mCollection.mVersion)
				{
					throw new InvalidOperationException(
						"Collection was modified; enumeration operation may not execute.");
				}
				++mIndex;
				// With 3 items this returns true at indexes 0, 1 and 2 and false at 3. Further
				// calls keep advancing the index and keep returning false.
				return (mIndex < mCollection.Count);
			}

			/// <summary>
			/// Resets the enumerator to the beginning of the collection.
			/// </summary>
			public void Reset()
			{
				// Only the position is rewound. The recorded version is kept, so after a change
				// Reset followed by MoveNext still throws.
				mIndex = -1;
			}

		}
		#endregion
		#region Helper Methods

		/// <summary>
		/// Stores the password for tokens added later and pushes it to every current non-null
		/// entry. Slots past the count are not touched.
		/// </summary>
		internal void SetMasterPassword(string masterPassword)
		{
			mMasterPassword = masterPassword;
			for (int i = 0; i < mCount; ++i)
			{
				if (mArray[i] != null)
				{
					mArray[i].SetMasterPassword(masterPassword);
				}
			}
		}

		/// <summary>
		/// Verifies that the specified index is within the bounds of the <see cref="T:AccessTokenCollection"/>.
		/// </summary>
		/// <param name="index">
		/// The index to check.
		/// </param>
		/// <param name="allowEqualEnd">
		/// Whether an index equal to the number of elements is allowed.
		/// </param>
		/// <exception cref="T:System.ArgumentOutOfRangeException">
		/// The specified index is out of range.
		/// </exception>
		private void ValidateIndex(int index, bool allowEqualEnd=false)
		{
			// With count 3, max is 2 normally and 3 for Insert. With count 0, max is -1, so every
			// index fails unless equal-end is allowed.
			int max = (allowEqualEnd) ? (mCount) : (mCount - 1);
			if (index < 0 || index > max)
			{
				throw new ArgumentOutOfRangeException("Index was out of range.  Must be " +
					"non-negative and less than the size of the collection.",
					index, "Specified argument was out of the range of valid values.");
			}
		}

		/// <summary>
		/// Ensures that the a minimum number of additional entries can be added to the <see cref="T:AccessTokenCollection"/>.
		/// </summary>
		/// <param name="min">
		/// The minimum number of entries that the <see cref="T:AccessTokenCollection"/> should be able to contain
		/// following the operation.
		/// </param>
		private void EnsureCapacity(int min)
		{
			// Doubles the length, or starts at DefaultCapacity for a zero-length array, then
			// raises the result to min. For example, 16 slots needing 17 become 32, and 0 slots
			// needing 40 become 40.
			int newCapacity = ((mArray.Length == 0)
				? DefaultCapacity
				: (mArray.Length*2));
			if (newCapacity < min)
			{
				newCapacity = min;
			}
			// The Capacity setter allocates the new array and copies the valid entries.
			Capacity = newCapacity;
		}
		#endregion
		#region Tag

		/// <summary>
		/// Internal tag used to mock a protected constructor.
		/// </summary>
		protected enum Tag
		{
			/// <summary>
			/// Default tag for protected constructors.
			/// </summary>
			Default,
		}
		#endregion
	}
}
