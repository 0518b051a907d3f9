using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Resources;
using System.Runtime.Serialization;
using System.Threading;
using System.Xml.Serialization;

namespace PeltaVik.Data
{
	/// <summary>
	/// Represents the schema of a column in a <see cref="DataTableEx"/>.
	/// </summary>
	[XmlSerializerAssembly("PeltaVik.XmlSerializers")]
	[Serializable]
	public class DataColumnEx : ICloneable
	{
		private int index = -1;
		private string name = string.Empty;
		private int size = -1;
		private System.Type type = null;

		/// <summary>
		/// Initializes a new instance of the <see cref="DataColumnEx"/> class.
		/// </summary>
		public DataColumnEx()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DataColumnEx"/> class
		/// that contains infromation on the name, index, size, and type for a
		/// data column.
		/// </summary>
		/// <param name="name">The column name.</param>
		/// <param name="index">The column index.</param>
		/// <param name="size">The column size.</param>
		/// <param name="type">The column type.</param>
		public DataColumnEx(string name, int index, int size, Type type)
		{
			this.name = name;
			this.index = index;
			this.size = size;
			this.type = type;
		}

		object ICloneable.Clone()
		{
			return this.Clone();
		}

		/// <summary>
		/// Compares two <see cref="DataColumnEx"/> instances for equality.
		/// </summary>
		/// <param name="obj">The object to compare against.</param>
		/// <returns>true if the objects are equal; otherwise false.</returns>
		public override bool Equals(object obj)
		{
			var other = obj as DataColumnEx;

			// Equality needs the same Index, the same Name compared ordinally ignoring case, and
			// the same Type reference; Size is ignored. Contains, IndexOf and ColumnsEqual all
			// depend on this rule.
			return ((other != null) &&
				(this.Index == other.Index) &&
				(0 == string.Compare(this.Name, other.Name, StringComparison.OrdinalIgnoreCase)) &&
				(this.Type == other.Type)
				);
		}

		/// <summary>
		/// Gets the hash code for this instance.
		/// </summary>
		/// <returns>The hash code for this instance.</returns>
		public override int GetHashCode()
		{
			// The hash code is the default reference hash, so two columns that compare equal can
			// still produce different hash codes in a hashed collection.
			return base.GetHashCode();
		}

		/// <summary>
		/// Creates a copy of this column of the same runtime type.
		/// </summary>
		/// <returns>The new column.</returns>
		public virtual DataColumnEx Clone()
		{
			// Activator.CreateInstance needs a public parameterless constructor on every derived
			// type. InitializeFrom copies name, size and type but not Index, so a clone starts at
			// index -1.
			DataColumnEx clone = (DataColumnEx)Activator.CreateInstance(GetType());
			clone.InitializeFrom(this);
			return clone;
		}

		/// <summary>
		/// Gets the maximum strings length that an instance of this object
		/// can have when the data is converted to a string representation.
		/// </summary>
		/// <returns>The maximum strings length.</returns>
		public virtual int GetMaximumStringLength()
		{
			int length = 0;

			Type type = this.Type;

			if (type == typeof(string))
			{
				// For strings, the length is the column size capped at 8000; a negative size,
				// which means no fixed size, stays negative here and is then raised to the name
				// length below.
				length = (this.Size <= 8000) ? this.Size : 8000;
			}
			else if ((type == typeof(byte[])) || (type == typeof(char[])))
			{
				// Binary and char arrays take two characters per element plus two more. For
				// example, a size of 10 gives 22, and any size from 4000 up is capped at 8002.
				length = (this.Size < 4000) ? ((this.Size) * 2 + 2) : 8002;
			}
			else if ((type == typeof(byte)) || (type == typeof(char)))
			{
				length = 4;
			}
			else if (type == typeof(Int16))
			{
				length = 6;
			}
			else if (type == typeof(Int32))
			{
				length = 11;
			}
			else if (type == typeof(Int64))
			{
				length = 21;
			}
			else if (type == typeof(bool))
			{
				length = 5;
			}
			else if (type == typeof(DateTime))
			{
				length = 55;
			}
			else if (type == typeof(decimal))
			{
				length = 20;
			}
			else if (type == typeof(double))
			{
				length = 53;
			}
			else if (type == typeof(float))
			{
				length = 24;
			}
			else if (type == typeof(Guid))
			{
				length = 36;
			}
			else if (type == typeof(object))
			{
				// Object columns use their size with a minimum of 64. This matches the size that
				// Merge assigns when it widens a column to object.
				length = this.Size;

				if (length < 64)
				{
					length = 64;
				}
			}

			// Types that are not listed keep a length of 0, so for them the result is the name
			// length.
			if (length < this.Name.Length)
			{
				// Don't return a size smaller than the size of the name because
				// the column name heading will consume the entire space.
				return this.Name.Length;
			}
			else
			{
				return length;
			}
		}

		/// <summary>
		/// Copies the name, size, and type of the <paramref name="source"/> column.
		/// </summary>
		public virtual void InitializeFrom(DataColumnEx source)
		{
			this.Name = source.Name;
			this.Size = source.Size;
			this.Type = source.Type;
		}

		/// <summary>
		/// Resets each member of the class back to its default value.
		/// </summary>
		public virtual void Reset()
		{
			ResetIndex();
			ResetName();
			ResetSize();
			ResetType();
		}

		/// <summary>
		/// Determines if the non-default values are stored in a corresponding
		/// variable.
		/// </summary>
		public virtual bool ShouldSerialize()
		{
			// A column is worth serializing if any single property differs from its default; Type
			// is represented here by TypeString.
			return
				ShouldSerializeIndex() ||
				ShouldSerializeName() ||
				ShouldSerializeSize() ||
				ShouldSerializeTypeString()
				;
		}

		/// <summary>
		/// Resets the <see cref="Index"/> property to its default value.
		/// </summary>
		public void ResetIndex()
		{
			this.Index = -1;
		}

		/// <summary>
		/// Resets the <see cref="Name"/> property to its default value.
		/// </summary>
		public void ResetName()
		{
			this.Name = string.Empty;
		}

		/// <summary>
		/// Resets the <see cref="Size"/> property to its default value.
		/// </summary>
		public void ResetSize()
		{
			this.Size = -1;
		}

		/// <summary>
		/// Resets the <see cref="Type"/> property to its default value.
		/// </summary>
		public void ResetType()
		{
			this.Type = null;
		}

		/// <summary>
		/// Resets the <see cref="TypeString"/> property to its default value.
		/// </summary>
		public void ResetTypeString()
		{
			ResetType();
		}

		/// <summary>
		/// Determines if the value of <see cref="Index"/> is not the default value.
		/// </summary>
		/// <returns>true if value is not the default value; otherwise false.</returns>
		public bool ShouldSerializeIndex()
		{
			return (-1 != Index);
		}

		/// <summary>
		/// Determines if the value of <see cref="Name"/> is not the default value.
		/// </summary>
		/// <returns>true if value is not the default value; otherwise false.</returns>
		public bool ShouldSerializeName()
		{
			return !(string.IsNullOrEmpty(Name));
		}

		/// <summary>
		/// Determines if the value of <see cref="Size"/> is not the default value.
		/// </summary>
		/// <returns>true if value is not the default value; otherwise false.</returns>
		public bool ShouldSerializeSize()
		{
			return (-1 != Size);
		}

		/// <summary>
		/// Determines if the value of <see cref="Type"/> is not the default value.
		/// </summary>
		/// <returns>true if value is not the default value; otherwise false.</returns>
		public bool ShouldSerializeType()
		{
			// Type is always skipped by serialization; TypeString carries it instead.
			return false;
		}

		/// <summary>
		/// Determines if the value of <see cref="TypeString"/> is not the default value.
		/// </summary>
		/// <returns>true if value is not the default value; otherwise false.</returns>
		public bool ShouldSerializeTypeString()
		{
			return (null != Type);
		}

		/// <summary>
		/// Sets the column name directly on the underlying field.
		/// </summary>
		protected internal void SetName(string value)
		{
			this.name = value;
		}

		/// <summary>
		/// Gets the index for the column in the <see cref="DataColumnExCollection"/>.
		/// </summary>
		/// <value>The index for the column.</value>
		public int Index
		{
			get
			{
				return this.index;
			}
			set
			{
				this.index = value;
			}
		}

		/// <summary>
		/// Gets or sets the name of the column.
		/// </summary>
		/// <value>The column name.</value>
		public string Name
		{
			get
			{
				return this.name;
			}
			set
			{
				this.name = value;
			}
		}

		/// <summary>
		/// Gets or sets the size of the column.  Any value less than 0 indicates
		/// that the column does not have a fixed size.
		/// </summary>
		/// <value>The column size.</value>
		public int Size
		{
			get
			{
				return this.size;
			}
			set
			{
				this.size = value;
			}
		}

		/// <summary>
		/// Gets or sets the data type of the column.
		/// </summary>
		/// <value>The column type.</value>
		[XmlIgnore]
		public Type Type
		{
			get
			{
				return this.type;
			}
			set
			{
				this.type = value;
			}
		}

		/// <summary>
		/// Gets or sets the type of the column as a string.  If the column is set to
		/// a system type, then the type will indicated in a string format and can be
		/// translated back to its <see cref="Type"/> equivilent.
		/// </summary>
		/// <value>The type of the column as a string.</value>
		[XmlAttribute("Type")]
		public string TypeString
		{
			get
			{
				if (null != this.type)
				{
					if (typeof(bool) == this.type)
					{
						return "Boolean";
					}

					if (typeof(byte) == this.type)
					{
						return "Byte";
					}

					if (typeof(byte[]) == this.type)
					{
						return "ByteArray";
					}

					if (typeof(char) == this.type)
					{
						return "Char";
					}

					if (typeof(char[]) == this.type)
					{
						return "CharArray";
					}

					if (typeof(DateTime) == this.type)
					{
						return "DateTime";
					}

					if (typeof(DBNull) == this.type)
					{
						return "DBNull";
					}

					if (typeof(decimal) == this.type)
					{
						return "Decimal";
					}

					if (typeof(double) == this.type)
					{
						return "Double";
					}

					if (typeof(Guid) == this.type)
					{
						return "Guid";
					}

					if (typeof(Int16) == this.type)
					{
						return "Int16";
					}

					if (typeof(Int32) == this.type)
					{
						return "Int32";
					}

					if (typeof(Int64) == this.type)
					{
						return "Int64";
					}

					if (typeof(float) == this.type)
					{
						return "Single";
					}

					if (typeof(string) == this.type)
					{
						return "String";
					}

					// Types that are not listed round-trip through their assembly-qualified name,
					// which the setter resolves with Type.GetType.
					return this.type.AssemblyQualifiedName;
				}
				else
				{
					return string.Empty;
				}
			}
			set
			{
				if (!string.IsNullOrEmpty(value))
				{
					switch (value)
					{
						case "Boolean":
							this.type = typeof(bool);
							break;

						case "Byte":
							this.type = typeof(byte);
							break;

						case "ByteArray":
							this.type = typeof(byte[]);
							break;

						case "Char":
							this.type = typeof(char);
							break;

						case "CharArray":
							this.type = typeof(char[]);
							break;

						case "DateTime":
							this.type = typeof(DateTime);
							break;

						case "DBNull":
							this.type = typeof(DBNull);
							break;

						case "Decimal":
							this.type = typeof(decimal);
							break;

						case "Double":
							this.type = typeof(double);
							break;

						case "Guid":
							this.type = typeof(Guid);
							break;

						case "Int16":
							this.type = typeof(Int16);
							break;

						case "Int32":
							this.type = typeof(Int32);
							break;

						case "Int64":
							this.type = typeof(Int64);
							break;

						case "Single":
							this.type = typeof(float);
							break;

						case "String":
							this.type = typeof(string);
							break;

						default:
							// Type.GetType is called with throwOnError set to true, so a name that
							// cannot be resolved throws instead of leaving the type null.
							this.type = System.Type.GetType(value, true);
							break;
					}
				}
				else
				{
					// A null or empty string clears the type, which matches the empty string that
					// the getter returns for a null type.
					this.type = null;
				}
			}
		}
	}

	/// <summary>
	/// Represents a collection of <see cref="DataColumnEx"/> that make up a data table.
	/// </summary>
	[XmlSerializerAssembly("PeltaVik.XmlSerializers")]
	[Serializable]
	public class DataColumnExCollection : IList, ICloneable
	{
		private const int DEFAULT_CAPACITY = 16;

		private DataColumnEx[] mArray;
		private int mCount;
		[NonSerialized]
		private int mVersion;

		private Dictionary<string, int> nameToIndexMap;
		private int noNameColumnCount;

		/// <summary>
		/// Identifies how to construct a <see cref="DataColumnExCollection"/>.
		/// </summary>
		protected enum Tag
		{
			/// <summary>
			/// Uses the default means of constructing a collection.
			/// </summary>
			Default,
		}

		/// <summary>
		/// Initializes a new instance of the DataColumnExCollection class that is empty
		/// and has the default initial capacity.
		/// </summary>
		public DataColumnExCollection()
		{
			mArray = new DataColumnEx[DEFAULT_CAPACITY];
		}


		/// <summary>
		/// Initializes a new instance of the <see cref="DataColumnExCollection"/> class
		/// that has the specified initial <paramref name="capacity"/>.
		/// </summary>
		/// <param name="capacity">
		/// The initial number of elements that the DataColumnExCollection can contain.
		/// </param>
		public DataColumnExCollection(int capacity)
		{
			mArray = new DataColumnEx[capacity];
		}

		/// <summary>
		/// Initializes a new instance of the DataColumnExCollection class that contains
		/// elements copied from the specified DataColumnExCollection.
		/// </summary>
		/// <param name="c">
		/// The DataColumnExCollection whose elements are copied to the new collection.
		/// </param>
		public DataColumnExCollection(DataColumnExCollection c)
		{
			mArray = new DataColumnEx[c.Count];
			AddRange(c);
		}

		/// <summary>
		/// Initializes a new instance of the DataColumnExCollection class that contains
		/// elements copied from the specified DataColumnEx array.
		/// </summary>
		/// <param name="a">
		/// The DataColumnEx array whose elements are copied to the new collection.
		/// </param>
		public DataColumnExCollection(DataColumnEx[] a)
		{
			mArray = new DataColumnEx[a.Length];
			AddRange(a);
		}


		/// <summary>
		/// Initializes a new instance of the DataColumnExCollection class using the
		/// specified tag to bypass construction of the internal collection values.
		/// </summary>
		/// <param name="t">The tag to skip default initialization.</param>
		protected DataColumnExCollection(Tag t)
		{
			// The wrappers pass Tag.Default so they never allocate their own array, because every
			// call is forwarded to the wrapped collection. The base members that the wrappers do
			// not override, such as Merge, operate on this null array.
			mArray = null;
		}

		///////////////////////////////////////////////////////////////////

		#region STATIC METHODS

		/// <summary>
		/// Returns a synchronized (thread-safe) wrapper around a DataColumnExCollection.
		/// </summary>
		/// <param name="list">The DataColumnExCollection to wrap.</param>
		/// <returns>A synchronized (thread-safe) DataColumnExCollection wrapper.</returns>
		/// <remarks>
		/// Any instance method that can alter the state of a DataColumnExCollection
		/// will cause the corrosponding method on the wrapper to acquire the writer
		/// lock before passing the call along.  All other method calls will cause the
		/// wrapper to acquire the reader lock before passing the call on to the original
		/// collection.
		/// </remarks>
		public static DataColumnExCollection Synchronized(DataColumnExCollection list)
		{
			if (list == null)
			{
				throw new ArgumentNullException("list");
			}

			return new SyncDataColumnExCollection(list);
		}

		/// <summary>
		/// Returns a read-only wrapper around a DataColumnExCollection.
		/// </summary>
		/// <param name="list">The DataColumnExCollection to wrap.</param>
		/// <returns>A DataColumnExCollection wrapper that can not be altered.</returns>
		/// <remarks>
		/// Any instance method that can alter the state of a DataColumnExCollection will
		/// cause the wrapper to throw a NotSupportedException instead of passing the call
		/// along to the original collection.  All other requests are passed along to the
		/// original collection.
		/// </remarks>
		public static DataColumnExCollection ReadOnly(DataColumnExCollection list)
		{
			if (list == null)
			{
				throw new ArgumentNullException("list");
			}

			return new ReadOnlyDataColumnExCollection(list);
		}
		#endregion

		///////////////////////////////////////////////////////////////////

		#region IDataColumnExCollectionEnumerator Interface
		/// <summary>
		/// Defines a <see cref="DataColumnExCollection"/> enumerator.
		/// </summary>
		public interface IDataColumnExCollectionEnumerator
		{
			/// <summary>
			/// Gets the current element in the collection.
			/// </summary>
			DataColumnEx Current { get; }

			/// <summary>
			/// Advances the enumerator to the next element in the collection.
			/// </summary>
			/// <returns>
			/// true if the enumerator was successfully advanced to the next element;
			/// false if the enumerator has passed the end of the collection.
			/// </returns>
			bool MoveNext();

			/// <summary>
			/// Sets the enumerator to its initial position, which is before the first
			/// element in the collection.
			/// </summary>
			void Reset();
		}
		#endregion

		/// <summary>
		/// Implementes the IDataColumnExCollectionEnumerator for DataColumnExCollection.
		/// </summary>
		private class Enumerator : IEnumerator, IDataColumnExCollectionEnumerator
		{
			private readonly DataColumnExCollection mCollection;
			private int mIndex;
			private readonly int mVersion;

			/// <summary>
			/// Gets the current element in the collection.
			/// </summary>
			public DataColumnEx Current
			{
				get
				{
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

			internal Enumerator(DataColumnExCollection tc)
			{
				mCollection = tc;
				mIndex = -1;
				mVersion = tc.mVersion;
			}

			/// <summary>
			/// Advances the enumerator to the next element in the collection.
			/// </summary>
			/// <returns>
			/// true if the enumerator was successfully advanced to the next element;
			/// false if the enumerator has passed the end of the collection.
			/// </returns>
			/// <exception cref="InvalidOperationException">
			/// The collection was modified after the enumerator was created.
			/// </exception>
			public bool MoveNext()
			{
				// The version is checked on every MoveNext, but Current does not check it, so a
				// change after the last MoveNext goes unnoticed until the next call.
				if (mVersion != mCollection.mVersion)
				{
					throw new InvalidOperationException(
						"Collection was modified; enumeration operation may not execute.");
				}

				++mIndex;
				// Current is read through the bounds-checked indexer, so reading it before the
				// first MoveNext or after the end throws ArgumentOutOfRangeException.
				return (mIndex < mCollection.Count);
			}

			/// <summary>
			/// Sets the enumerator to its initial position, which is before the first
			/// element in the collection.
			/// </summary>
			public void Reset()
			{
				mIndex = -1;
			}
		}

		///////////////////////////////////////////////////////////////////

		#region SyncDataColumnExCollection
		/// <summary>
		/// Implementes a thread-safe IList wrapper.
		/// </summary>
		/// <remarks>
		/// Any instance method that can alter the state of the DataColumnExCollection
		/// will cause the corrosponding method on the wrapper to acquire the writer
		/// lock before passing the call along.  All other method calls will cause the
		/// wrapper to acquire the reader lock before passing the call on to the original
		/// collection.
		/// </remarks>
		[Serializable]
		private class SyncDataColumnExCollection : DataColumnExCollection, IDeserializationCallback
		{
			/// <summary>
			/// Locks are acquired with no timeout, so a caller waits indefinitely for a lock
			/// instead of failing.
			/// </summary>
			private const int Timeout = System.Threading.Timeout.Infinite;
			private readonly DataColumnExCollection collection;
			[NonSerialized]
			private ReaderWriterLock rwLock;

			#region Properties

			///////////////////////////////////////////////////////////////////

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
				get { return true; }
			}

			public override object SyncRoot
			{
				get { return collection.SyncRoot; }
			}

			public override bool IsFixedSize
			{
				get { return collection.IsFixedSize; }
			}

			public override bool IsReadOnly
			{
				get { return collection.IsReadOnly; }
			}

			///////////////////////////////////////////////////////////////////////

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

			public override DataColumnEx this[int i]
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

			///////////////////////////////////////////////////////////////////

			internal SyncDataColumnExCollection(DataColumnExCollection list) : base(Tag.Default)
			{
				rwLock = new ReaderWriterLock();
				collection = list;
			}

			#region IDeserializationCallback Members

			void IDeserializationCallback.OnDeserialization(object sender)
			{
				// The lock is marked NonSerialized, so it is recreated after deserialization;
				// without this, every member would throw on a null lock.
				rwLock = new ReaderWriterLock();
			}
			#endregion

			#region Methods
			public override void CopyTo(DataColumnEx[] array)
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

			public override void CopyTo(DataColumnEx[] array, int start)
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

			public override int Add(DataColumnEx x)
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

			public override bool Contains(DataColumnEx x)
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

			public override int IndexOf(DataColumnEx x)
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

			public override void Insert(int pos, DataColumnEx x)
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

			public override void Remove(DataColumnEx x)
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

			public override IDataColumnExCollectionEnumerator GetEnumerator()
			{
				rwLock.AcquireReaderLock(Timeout);
				try
				{
					// The lock covers only creating the enumerator. Iterating afterwards runs
					// unlocked against the wrapped collection.
					return collection.GetEnumerator();
				}
				finally
				{
					rwLock.ReleaseReaderLock();
				}
			}

			public override int AddRange(DataColumnExCollection x)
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

			public override bool Contains(string name)
			{
				rwLock.AcquireReaderLock(Timeout);
				try
				{
					return collection.Contains(name);
				}
				finally
				{
					rwLock.ReleaseReaderLock();
				}
			}

			public override int IndexOf(string name)
			{
				rwLock.AcquireReaderLock(Timeout);
				try
				{
					return collection.IndexOf(name);
				}
				finally
				{
					rwLock.ReleaseReaderLock();
				}
			}

			public override object Clone()
			{
				rwLock.AcquireReaderLock(Timeout);
				try
				{
					return new SyncDataColumnExCollection((DataColumnExCollection)collection.Clone());
				}
				finally
				{
					rwLock.ReleaseReaderLock();
				}
			}

			public override int AddRange(DataColumnEx[] x)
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
			#endregion
		}
		#endregion

		///////////////////////////////////////////////////////////////////

		#region ReadOnlyDataColumnExCollection
		/// <summary>
		/// Implements a read-only IList wrapper.
		/// </summary>
		/// <remarks>
		/// Any instance method that can alter the state of a DataColumnExCollection
		/// will cause the wrapper to throw a NotSupportedException instead of passing
		/// the call along to the original collection.  All other requests are passed
		/// along to the original collection.
		/// </remarks>
		private class ReadOnlyDataColumnExCollection :
	  DataColumnExCollection
		{
			private readonly DataColumnExCollection mCollection;

			#region Properties

			///////////////////////////////////////////////////////////////////

			public override int Count
			{
				get
				{
					return mCollection.Count;
				}
			}

			public override bool IsSynchronized
			{
				get { return mCollection.IsSynchronized; }
			}

			public override object SyncRoot
			{
				get { return mCollection.SyncRoot; }
			}

			/// <summary>
			/// The read-only wrapper reports a fixed size, while the synchronized wrapper reports
			/// whatever the wrapped collection reports.
			/// </summary>
			public override bool IsFixedSize
			{
				get { return true; }
			}

			public override bool IsReadOnly
			{
				get { return true; }
			}

			///////////////////////////////////////////////////////////////////////

			public override int Capacity
			{
				get { return mCollection.Capacity; }
				set
				{
					throw new NotSupportedException(
						"This is a Read Only Collection and can not be modified");
				}
			}

			public override DataColumnEx this[int i]
			{
				get { return mCollection[i]; }
				set
				{
					throw new NotSupportedException(
						"This is a Read Only Collection and can not be modified");
				}
			}
			#endregion

			///////////////////////////////////////////////////////////////////

			internal ReadOnlyDataColumnExCollection(DataColumnExCollection list) : base(Tag.Default)
			{
				mCollection = list;
			}

			#region Methods
			public override void CopyTo(DataColumnEx[] array)
			{
				mCollection.CopyTo(array);
			}

			public override void CopyTo(DataColumnEx[] array, int start)
			{
				mCollection.CopyTo(array, start);
			}

			public override int Add(DataColumnEx x)
			{
				throw new NotSupportedException(
					"This is a Read Only Collection and can not be modified");
			}

			public override void Clear()
			{
				throw new NotSupportedException(
					"This is a Read Only Collection and can not be modified");
			}

			public override bool Contains(DataColumnEx x)
			{
				return mCollection.Contains(x);
			}

			public override int IndexOf(DataColumnEx x)
			{
				return mCollection.IndexOf(x);
			}

			public override void Insert(int pos, DataColumnEx x)
			{
				throw new NotSupportedException(
					"This is a Read Only Collection and can not be modified");
			}

			public override void Remove(DataColumnEx x)
			{
				throw new NotSupportedException(
					"This is a Read Only Collection and can not be modified");
			}

			public override void RemoveAt(int pos)
			{
				throw new NotSupportedException(
					"This is a Read Only Collection and can not be modified");
			}

			public override IDataColumnExCollectionEnumerator GetEnumerator()
			{
				return mCollection.GetEnumerator();
			}

			public override bool Contains(string name)
			{
				return mCollection.Contains(name);
			}

			public override int IndexOf(string name)
			{
				return mCollection.IndexOf(name);
			}

			public override object Clone()
			{
				return new ReadOnlyDataColumnExCollection((DataColumnExCollection)mCollection.Clone());
			}

			public override int AddRange(DataColumnExCollection x)
			{
				throw new NotSupportedException(
					"This is a Read Only Collection and can not be modified");
			}

			public override int AddRange(DataColumnEx[] x)
			{
				throw new NotSupportedException(
					"This is a Read Only Collection and can not be modified");
			}
			#endregion
		}
		#endregion

		///////////////////////////////////////////////////////////////////

		#region DataColumnExCollection Properties

		///////////////////////////////////////////////////////////////////

		/// <summary>
		/// Gets the number of <see cref="DataColumnEx"/> in this collection.
		/// </summary>
		public virtual int Count
		{
			get { return mCount; }
		}

		///////////////////////////////////////////////////////////////////

		/// <summary>
		/// Gets if this collection supports synchronized access.
		/// </summary>
		public virtual bool IsSynchronized
		{
			get { return mArray.IsSynchronized; }
		}

		/// <summary>
		/// Gets the synchronized access lock object.
		/// </summary>
		public virtual object SyncRoot
		{
			get { return this; }
		}

		///////////////////////////////////////////////////////////////////////

		/// <summary>
		/// Gets if this collection is of a fixed size.
		/// </summary>
		public virtual bool IsFixedSize
		{
			get { return false; }
		}

		/// <summary>
		/// Gets if this collection is read-only.
		/// </summary>
		public virtual bool IsReadOnly
		{
			get { return false; }
		}

		///////////////////////////////////////////////////////////////////////

		/// <summary>
		/// Gets or sets the number of elements that the DataColumnExCollection can contain.
		/// </summary>
		/// <exception cref="ArgumentOutOfRangeException">
		/// Value is less than zero.
		/// </exception>
		/// <exception cref="OutOfMemoryException">
		/// Not enough memory is available on the system.
		/// </exception>
		public virtual int Capacity
		{
			get { return mArray.Length; }
			set
			{
				//Don't allow us to truncate the current collection...
				if (value < mCount) value = mCount;

				//Only resize the current collection if we need to.
				if (value != mArray.Length)
				{
					// Asking for a capacity of zero, for example through TrimToSize on an empty
					// collection, reallocates the default 16 slots instead of making an empty
					// array.
					if (value > 0)
					{
						var newArray = new DataColumnEx[value];
						Array.Copy(mArray, newArray, mCount);
						mArray = newArray;
					}
					else
					{
						mArray = new DataColumnEx[DEFAULT_CAPACITY];
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the element at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index of the element to get or set.</param>
		/// <value>The element at the specified index.</value>
		/// <exception cref="ArgumentOutOfRangeException">
		/// <paramref name="index"/> is not a valid index in the DataColumnExCollection.
		/// </exception>
		public virtual DataColumnEx this[int index]
		{
			get
			{
				// This bounds check is against the count, not the capacity, so slots beyond the
				// count that are already allocated are unreachable.
				ValidateIndex(index); // throws
				return mArray[index];
			}
			set
			{
				ValidateIndex(index); // throws

				mVersion++;

				if (null != value && (null == mArray[index] ||
					0 != string.Compare(mArray[index].Name, value.Name, StringComparison.OrdinalIgnoreCase)))
				{
					// The incoming name is made unique against the columns already present; a
					// column that keeps the name of the one it replaces is not renamed.
					value.SetName(FixColumnName(value.Name));
				}

				mArray[index] = value;

				// Since we put a column back in or changed the index, remove our index optomization
				nameToIndexMap = null;
			}
		}

		/// <summary>
		/// Gets or sets the element with the specified name.
		/// </summary>
		/// <param name="name">The name of the element to get or set.</param>
		/// <value>The element with the specified name.</value>
		/// <exception cref="ArgumentOutOfRangeException">
		/// <paramref name="name"/> is not a valid name in the DataColumnExCollection.
		/// </exception>
		public virtual DataColumnEx this[string name]
		{
			get
			{
				int nIndex = IndexOf(name);
				// An unknown name gives -1, so the indexer throws ArgumentOutOfRangeException
				// instead of returning null.
				return this[nIndex];
			}
			set
			{
				int nIndex = IndexOf(name);
				this[nIndex] = value;
			}
		}

		// IList interface
		object IList.this[int i]
		{
			get { return this[i]; }
			set { this[i] = (DataColumnEx)value; }
		}
		#endregion

		///////////////////////////////////////////////////////////////////

		#region ICloneable Interface
		/// <summary>
		/// Creates a shallow copy of the DataColumnExCollection.
		/// </summary>
		/// <returns>The new DataColumnExCollection.</returns>
		public virtual object Clone()
		{
			var newCollection = new DataColumnExCollection(mCount);
			Array.Copy(mArray, 0, newCollection.mArray, 0, mCount);
			// The clone shares the column objects and starts with no name map and a zero no-name
			// counter; the map is rebuilt on the next name lookup.
			newCollection.mCount = mCount;
			// The version is copied, but the clone's enumerators are created against the clone
			// itself, so it never matches a different collection's enumerator.
			newCollection.mVersion = mVersion;

			return newCollection;
		}
		#endregion

		///////////////////////////////////////////////////////////////////

		#region IList Members
		void ICollection.CopyTo(Array array, int start)
		{
			var items = new DataColumnEx[Count];
			CopyTo(items, 0);
			Array.Copy(items, 0, array, start, items.Length);
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return (IEnumerator)GetEnumerator();
		}

		///////////////////////////////////////////////////////////////////////

		/// <summary>
		/// Removes all elements from the DataColumnExCollection.
		/// </summary>
		public virtual void Clear()
		{
			mVersion++;
			mArray = new DataColumnEx[DEFAULT_CAPACITY];
			mCount = 0;
			nameToIndexMap = null;
		}

		int IList.Add(object x)
		{
			return Add((DataColumnEx)x);
		}

		bool IList.Contains(object x)
		{
			return Contains((DataColumnEx)x);
		}

		int IList.IndexOf(object x)
		{
			return IndexOf((DataColumnEx)x);
		}

		void IList.Insert(int pos, object x)
		{
			Insert(pos, (DataColumnEx)x);
		}

		void IList.Remove(object x)
		{
			Remove((DataColumnEx)x);
		}

		void IList.RemoveAt(int pos)
		{
			RemoveAt(pos);
		}
		#endregion

		///////////////////////////////////////////////////////////////////////

		#region Methods

		/// <summary>
		/// Copies the entire DataColumnExCollection to a one-dimensional array of type
		/// <see cref="DataColumnEx"/>, starting at the beginning of the target array.
		/// </summary>
		/// <param name="array">
		/// The one-dimensional Array that is the destination of the elements copied from
		/// DataColumnExCollection.  The Array must have zero-based indexing.
		/// </param>
		public virtual void CopyTo(DataColumnEx[] array)
		{
			CopyTo(array, 0);
		}

		/// <summary>
		/// Copies the entire DataColumnExCollection to a one-dimensional array of type
		/// <see cref="DataColumnEx"/>, starting at the specified index of the target array.
		/// </summary>
		/// <param name="array">
		/// The one-dimensional Array that is the destination of the elements copied from
		/// DataColumnExCollection.  The Array must have zero-based indexing.
		/// </param>
		/// <param name="start">
		/// The zero-based index in array at which copying begins.
		/// </param>
		/// <exception cref="ArgumentException">
		/// <paramref name="array"/> does not have enough capacity from <paramref name="start"/>
		/// to the end of the array to accept all the items in the DataColumnExCollection.
		/// </exception>
		public virtual void CopyTo(DataColumnEx[] array, int start)
		{
			// GetUpperBound(0) + 1 is the array length. For example, 5 columns copied at start 3
			// need a length of at least 8.
			if (mCount > array.GetUpperBound(0) + 1 - start)
			{
				throw new ArgumentException("Destination array was not long enough.");
			}
			Array.Copy(mArray, 0, array, start, mCount);
		}

		///////////////////////////////////////////////////////////////////////

		/// <summary>
		/// Adds a <see cref="DataColumnEx"/> to the end of the DataColumnExCollection.
		/// </summary>
		/// <param name="item">
		/// The <see cref="DataColumnEx"/> to be added to the end of the DataColumnExCollection.
		/// </param>
		/// <returns>
		/// The index at which the value has been added.
		/// </returns>
		public virtual int Add(DataColumnEx item)
		{
			if (mCount == mArray.Length) EnsureCapacity(mCount + 1);

			if (null != item)
			{
				// The name is made unique before the item is stored, so a caller's column object
				// is renamed in place; a null item is stored as is and skips renaming.
				item.SetName(FixColumnName(item.Name));
			}

			mArray[mCount] = item;
			mVersion++;

			// If we've filled our name to index map, keep it filled
			if (null != nameToIndexMap)
			{
				// The map is kept in step only when it already exists; a null item would throw
				// here after the item was stored but before mCount was incremented.
				nameToIndexMap.Add(mArray[mCount].Name, mCount);
			}

			return mCount++;
		}

		/// <summary>
		/// Determines whether a <see cref="DataColumnExCollection"/> contains
		/// the value specified by <paramref name="item"/>.
		/// </summary>
		/// <param name="item">
		/// The <see cref="DataColumnEx"/> whose value is to be located in
		/// the DataColumnExCollection.
		/// </param>
		/// <returns>
		/// true if the value is found in the DataColumnExCollection; otherwise, false.
		/// </returns>
		public virtual bool Contains(DataColumnEx item)
		{
			for (int n = 0; n != mCount; ++n)
			{
				if (object.Equals(mArray[n], item)) return true;
			}

			return false;
		}

		/// <summary>
		/// Returns the zero-based index of the first occurrence of <paramref name="item"/>.
		/// </summary>
		/// <param name="item">
		/// The <see cref="DataColumnEx"/> whose value is to be located in
		/// the DataColumnExCollection.
		/// </param>
		/// <returns>
		/// The zero-based index of the first occurrence of <paramref name="item"/> if
		/// the value is found in the DataColumnExCollection; otherwise, -1.
		/// </returns>
		public virtual int IndexOf(DataColumnEx item)
		{
			for (int n = 0; n != mCount; ++n)
			{
				if (object.Equals(mArray[n], item)) return n;
			}
			return -1;
		}

		///////////////////////////////////////////////////////////////////////

		/// <summary>
		/// Inserts an element into the DataColumnExCollection at the specified index.
		/// </summary>
		/// <param name="index">
		/// The zero-based index at which <paramref name="item"/> should be inserted.
		/// </param>
		/// <param name="item">
		/// The <see cref="DataColumnEx"/> to be inserted into the DataColumnExCollection.
		/// </param>
		/// <exception cref="ArgumentOutOfRangeException">
		/// <paramref name="index"/> is not a valid index in the DataColumnExCollection.
		/// </exception>
		public virtual void Insert(int index, DataColumnEx item)
		{
			ValidateIndex(index, true);
			if (mCount == mArray.Length) EnsureCapacity(mCount + 1);

			if (null != item)
			{
				item.SetName(FixColumnName(item.Name));
			}

			if (index < mCount)
			{
				// The elements from index onward are shifted up one slot before the new item is
				// written, and Array.Copy handles the overlapping ranges.
				Array.Copy(mArray, index, mArray, index + 1, mCount - index);
			}

			mArray[index] = item;
			mCount++;
			mVersion++;

			// Since we put a column in the middle, our index optimization is invalid
			nameToIndexMap = null;
		}

		/// <summary>
		/// Removes the first occurrence of a specific <paramref name="item"/> from
		/// the DataColumnExCollection.
		/// </summary>
		/// <param name="item">
		/// The <see cref="DataColumnEx"/> to remove from the DataColumnExCollection.
		/// </param>
		/// <exception cref="ArgumentException">
		/// <paramref name="item"/> is not found in the DataColumnExCollection.
		/// </exception>
		public virtual void Remove(DataColumnEx item)
		{
			int index = IndexOf(item);
			if (index < 0) throw new ArgumentException(
								   "Cannot remove the specified item because it was not found " +
								   "in the specified Collection.");
			// RemoveAt also increments the version, so one Remove changes it twice; enumerators
			// only compare versions for inequality, so this has no effect.
			mVersion++;
			RemoveAt(index);
		}

		/// <summary>
		/// Removes the element at the specified index of the DataColumnExCollection.
		/// </summary>
		/// <param name="index">
		/// The zero-based index of the element to remove.
		/// </param>
		public virtual void RemoveAt(int index)
		{
			ValidateIndex(index);
			mCount--;

			if (index < mCount)
			{
				Array.Copy(mArray, index + 1, mArray, index, mCount - index);
			}

			// The slot that the shift left vacated is cleared with a copy from a one-element null
			// array, so the array no longer holds a reference to the removed column.
			var tmpArray = new DataColumnEx[1];
			Array.Copy(tmpArray, 0, mArray, mCount, 1);
			mVersion++;

			// Since we took away a column, our index optomization is invalid
			nameToIndexMap = null;
		}

		/// <summary>
		/// Returns an enumerator that iterates through the DataColumnExCollection.
		/// </summary>
		/// <returns>An enumerator for the DataColumnExCollection.</returns>
		public virtual IDataColumnExCollectionEnumerator GetEnumerator()
		{
			return new Enumerator(this);
		}

		///////////////////////////////////////////////////////////////////////

		/// <summary>
		/// Adds the elements of another DataColumnExCollection to the end of this
		/// DataColumnExCollection.
		/// </summary>
		/// <param name="x">
		/// The <see cref="DataColumnExCollection"/> whose elements should be
		/// added to the end of this DataColumnExCollection.
		/// </param>
		/// <returns>
		/// The new <see cref="DataColumnExCollection.Count"/> property.
		/// </returns>
		public virtual int AddRange(DataColumnExCollection x)
		{
			// The check uses >= so the array is also grown when the new count would exactly fill
			// it.
			if (mCount + x.Count >= mArray.Length) EnsureCapacity(mCount + x.Count);

			var names = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
			foreach (var item in x)
			{
				if (null != item)
				{
					// Names are fixed against this collection's current columns and against the
					// incoming columns already processed, so two incoming columns with the same
					// name do not both keep it. The renaming also changes the column objects that the
					// source collection still holds.
					string name = FixColumnName(item.Name);
					while (!names.Add(name))
					{
						name = FixColumnName(name + "_");
					}
					item.SetName(name);
				}
			}

			// The source's column references are copied, not cloned, so both collections share the
			// same column objects afterwards.
			x.CopyTo(mArray, mCount);
			mCount += x.Count;
			mVersion++;

			// Since we added columns, our index optomization is invalid
			nameToIndexMap = null;

			return mCount;
		}

		/// <summary>
		/// Adds the elements of a DataColumnEx array to the end of this
		/// DataColumnExCollection.
		/// </summary>
		/// <param name="x">
		/// The <see cref="DataColumnEx"/> whose elements should be
		/// added to the end of this DataColumnExCollection.
		/// </param>
		/// <returns>
		/// The new <see cref="DataColumnExCollection.Count"/> property.
		/// </returns>
		public virtual int AddRange(DataColumnEx[] x)
		{
			// The check uses >= so the array is also grown when the new count would exactly fill
			// it.
			if (mCount + x.Length >= mArray.Length) EnsureCapacity(mCount + x.Length);
			var names = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
			foreach (var item in x)
			{
				if (null != item)
				{
					string name = FixColumnName(item.Name);
					while (!names.Add(name))
					{
						name = FixColumnName(name + "_");
					}
					item.SetName(name);
				}
			}
			Array.Copy(x, 0, mArray, mCount, x.Length);
			mCount += x.Length;
			mVersion++;

			// Since we added columns, our index optomization is invalid
			nameToIndexMap = null;

			return mCount;
		}

		///////////////////////////////////////////////////////////////////////

		/// <summary>
		/// Sets the capacity to the actual number of elements.
		/// </summary>
		public virtual void TrimToSize()
		{
			Capacity = mCount;
		}
		#endregion

		///////////////////////////////////////////////////////////////////

		#region name-based extensions

		/// <summary>
		/// Determines whether a <see cref="DataColumnExCollection"/> contains
		/// the value specified by <paramref name="name"/>.
		/// </summary>
		/// <param name="name">
		/// The name of the <see cref="DataColumnEx"/> whose value is to be
		/// located in the DataColumnExCollection.
		/// </param>
		/// <returns>
		/// true if the value is found in the DataColumnExCollection; otherwise, false.
		/// </returns>
		public virtual bool Contains(string name)
		{
			for (int n = 0; n != mCount; ++n)
			{
				if (0 == string.Compare(mArray[n].Name, name, StringComparison.OrdinalIgnoreCase)) return true;
			}

			return false;
		}

		/// <summary>
		/// Returns the zero-based index of the first occurrence of <paramref name="name"/>.
		/// </summary>
		/// <param name="name">
		/// The name of the <see cref="DataColumnEx"/> whose value is to be
		/// located in the DataColumnExCollection.
		/// </param>
		/// <returns>
		/// The zero-based index of the first occurrence of <paramref name="name"/> if
		/// the value is found in the DataColumnExCollection; otherwise, -1.
		/// </returns>
		public virtual int IndexOf(string name)
		{
			int nIndex;

			if (null == nameToIndexMap)
			{
				// The map is built lazily on the first name lookup and is dropped by every
				// operation that shifts positions. Its comparer is culture-aware, while
				// Contains(string) and Equals compare names ordinally.
				nameToIndexMap = new Dictionary<string, int>(StringComparer.CurrentCultureIgnoreCase);
				for (int n = 0; n != mCount; ++n)
				{
					// Dictionary.Add throws on a duplicate key, so two names that are equal under
					// the current culture's case rules make this lookup fail.
					nameToIndexMap.Add(mArray[n].Name, n);
				}
			}

			// Failure to look up returns -1
			if (nameToIndexMap.TryGetValue(name, out nIndex))
			{
				// The range check guards against a map entry that points past the current count.
				if (0 <= nIndex && nIndex < mCount)
				{
					return nIndex;
				}
			}

			return -1;
		}

		/// <summary>
		/// Attempts to retrieve a <see cref="DataColumnEx"/> from the DataColumnExCollection.
		/// </summary>
		/// <param name="name">
		/// The name of the <see cref="DataColumnEx"/> whose value is to be
		/// located in the DataColumnExCollection.
		/// </param>
		/// <param name="column">
		/// The <see cref="DataColumnEx"/> associated with <paramref name="name"/> or null
		/// if the name is not contained in the collection. This parameter is passed
		/// uninitialized.
		/// </param>
		/// <returns>true if <paramref name="column"/> was retrieved.</returns>
		public virtual bool TryGet(string name, out DataColumnEx column)
		{
			column = null;

			int nIndex = IndexOf(name);
			if (-1 == nIndex) return false;

			// The collection can hold null entries, so a name found in the map may still yield a
			// null column and a false result.
			column = this[nIndex];
			return (null != column);
		}

		/// <summary>
		/// Determines if the columns contained in the collections are of the same number,
		/// have the same name, and are of the same type.
		/// </summary>
		/// <param name="columns">The collection of columns to test.</param>
		/// <returns>true if the columns are determined to be equal.</returns>
		public bool ColumnsEqual(DataColumnExCollection columns)
		{
			int columnCount = Count;
			int columnCount2 = columns.Count;

			// First test that the number of columns are equal.
			if (columnCount != columnCount2) return false;

			// No columns on either size...
			if (0 == columnCount) return true;

			// Now check if the names and types are equal.
			for (int n = 0; n < columnCount; ++n)
			{
				DataColumnEx column = this[n];
				DataColumnEx column2 = columns[n];

				// This compares the columns one by one in order, so the same columns in a
				// different order are not equal. Index takes part in Equals, so stored indexes
				// must match as well.
				if (!column.Equals(column2)) return false;
			}

			return true;
		}

		/// <summary>
		/// Merges new column schema information with existing column
		/// information.  New columns are appened to the existing collection.
		/// </summary>
		public void Merge(DataColumnExCollection cols)
		{
			int nIndex;

			foreach (DataColumnEx col2 in cols)
			{
				nIndex = IndexOf(col2.Name);
				if (-1 != nIndex)
				{
					DataColumnEx col1 = mArray[nIndex];
					// When the types differ, the existing column is widened to object with a size
					// of 64, the same floor that GetMaximumStringLength uses for object columns.
					// The larger size from the two sources is then applied after that.
					if (col1.Type != col2.Type && col1.Type != typeof(object))
					{
						// Expand the column to generic type
						col1.Type = typeof(object);
						col1.Size = 64;
					}
					if (col2.Size > col1.Size)
					{
						col1.Size = col2.Size;
					}
				}
				else
				{
					// New columns are cloned so this collection never shares them with cols.
					// InitializeFrom does not copy Index, so it is set explicitly to the position
					// the column will take.
					DataColumnEx col3 = col2.Clone();
					col3.Index = Count;
					Add(col3);
				}
			}

			// Move fake database columns to the end of the collection
			nIndex = 0;
			int columns = this.Count;
			bool moved = false;
			while (nIndex < columns)
			{
				DataColumnEx col = this[nIndex];
				if (col is FakeDataColumnEx)
				{
					this.RemoveAt(nIndex);
					// Add runs FixColumnName again, but the column was removed first, so its name
					// does not collide with itself.
					this.Add(col);
					--columns;
					moved = true;
				}
				else
				{
					++nIndex;
				}
			}

			if (moved)
			{
				// Normalize the indexes
				for (int n = 0; n < this.Count; ++n)
				{
					// Index is rewritten to match each column's position, because moving columns
					// leaves the stored indexes out of step. GetValue in the property descriptor
					// reads cells by this Index.
					this[n].Index = n;
				}

				// Since we moved index around, our name mapping is wrong
				nameToIndexMap = null;
			}
		}
		#endregion

		///////////////////////////////////////////////////////////////////////

		#region Private Methods
		private void ValidateIndex(int index, bool allowEqualEnd = false)
		{
			int max = allowEqualEnd ? mCount : mCount - 1;
			if (index < 0 || index > max)
			{
				throw new ArgumentOutOfRangeException(
					"Index was out of range.  Must be non-negative and less than the size of the collection.",
					index,
					"Specified argument was out of the range of valid values.");
			}
		}

		private void EnsureCapacity(int min)
		{
			// Capacity doubles when it runs out, with a minimum of the requested size. An empty
			// array, which can come from the capacity or copy constructors with zero, grows to
			// DEFAULT_CAPACITY instead.
			int nCapacity = (mArray.Length == 0) ? DEFAULT_CAPACITY : mArray.Length * 2;
			if (nCapacity < min) nCapacity = min;
			Capacity = nCapacity;
		}

		private string FixColumnName(string name)
		{
			// A null name throws here, so every column passed to Add, Insert, AddRange or the
			// indexer setter must have a non-null Name.
			if (0 == name.Length)
			{
				++noNameColumnCount;
				// The counter is per collection and only increases, so generated names are never
				// reused, even after Clear. For example, the second nameless column becomes "No
				// Name 2".
				name = string.Format("No Name {0}", noNameColumnCount);
			}

			// Resolve name collisions
			while (Contains(name))
			{
				name += "_";
			}

			return name;
		}
		#endregion
	}

	[XmlSerializerAssembly("PeltaVik.XmlSerializers")]
	[Serializable]
	public class DataColumnExPropertyDescriptor : PropertyDescriptor
	{
		public override Type ComponentType
		{
			get
			{
				return typeof(DataRowEx);
			}
		}

		public override bool IsReadOnly
		{
			get
			{
				return true;
			}
		}

		public override Type PropertyType
		{
			get
			{
				return typeof(string);
			}
		}

		public DataColumnExPropertyDescriptor(string name) : base(name, null)
		{

		}

		public override bool CanResetValue(object component)
		{
			return false;
		}

		public override object GetValue(object component)
		{
			DataRowEx rowEx = (DataRowEx)component;
			DataColumnEx columnEx;

			// If the column has been removed or renamed, the cell is empty instead of throwing.
			// Fake columns return their own Data instead of a cell from the row.
			if (rowEx.Table.Columns.TryGet(Name, out columnEx))
			{
				FakeDataColumnEx fakeColumnEx = columnEx as FakeDataColumnEx;

				if (null != fakeColumnEx)
				{
					return fakeColumnEx.Data;
				}
				else
				{
					return rowEx.Cells[columnEx.Index];
				}
			}
			else
			{
				return DataCellEx.Empty;
			}
		}

		public override void ResetValue(object component)
		{
			throw new NotSupportedException();
		}

		public override void SetValue(object component, object value)
		{
		}

		public override bool ShouldSerializeValue(object component)
		{
			return false;
		}
	}
}
