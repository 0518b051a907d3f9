using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Threading;
using System.Xml.Serialization;

namespace PeltaVik.Data
{
		/// <summary>
		/// A collection that stores <see cref='PeltaVik.Data.DataMessageEx'/> objects.
		/// </summary>
		/// <seealso cref='PeltaVik.Data.DataMessageExCollection'/>
		[Serializable()]
		[XmlSerializerAssembly("PeltaVik.XmlSerializers")]
		public class DataMessageExCollection : ICollection, IDisposable
		{
			/// <summary>
			/// Serves as both the starting capacity and the in-memory limit. Adding the seventeenth
			/// message moves all storage to the file-backed list.
			/// </summary>
			private const Int32 DefaultCapacity = 16;
			/// <summary>
			/// Exactly one of m_list and m_fileList is non-null until Dispose. Once m_list is
			/// dropped, nothing in this class recreates it, so the collection stays file-backed
			/// even after Clear.
			/// </summary>
			private List<DataMessageEx> m_list;
			private FileDataCollection<DataMessageEx> m_fileList;
			/// <summary>
			/// Only Clear increments this. Enumerators compare their snapshot against it in
			/// MoveNext.
			/// </summary>
			[NonSerialized]
			private int mVersion = 0;

			/// <summary><para>Gets the number of messages this <see cref='PeltaVik.Data.DataMessageExCollection'/> contains.</para></summary>
			/// <value>
			///    <para>
			///       The number of messages this <see cref='PeltaVik.Data.DataMessageExCollection'/> contains.
			///    </para>
			/// </value>
			/// <remarks>
			///		<para>
			///       The number of messages this <see cref='PeltaVik.Data.DataMessageExCollection'/> contains.
			///    </para>
			/// </remarks>
			public virtual Int32 Count
			{
				get
				{
					if (m_list != null) {
						return (m_list.Count);
					} else {
						return (m_fileList.Count);
					}
				}
			}

			public virtual object SyncRoot => this;

			public virtual bool IsSynchronized => false;

			public virtual DataMessageEx this[Int32 index]
			{
				get
				{
					if (m_list != null) {
						return m_list[index];
					} else {
						return m_fileList[index];
					}
				}
			}

			/// <summary>
			/// Initializes a new instance of the <see cref="PeltaVik.Data.DataMessageExCollection">DataMessageExCollection</see> class.
			/// </summary>
			/// <remarks></remarks>
			public DataMessageExCollection()
			{
				m_list = new List<DataMessageEx>(DefaultCapacity);
				m_fileList = null;
			}


			#region "Factories"
			/// <summary>
			/// Creates a synchronized (thread-safe) wrapper for an DataMessageExCollection instance.
			/// </summary>
			/// <param name="list">The <see cref="PeltaVik.Data.DataMessageExCollection">DataMessageExCollection</see> to synchronize.</param>
			/// <returns><para>A synchronized <see cref="PeltaVik.Data.DataMessageExCollection">DataMessageExCollection</see>.</para></returns>
			/// <remarks><para>All members and properties are synchronized.</para></remarks>
			/// <exception cref="ArgumentNullException">
			/// <paramref name="list" /> is <see langword="null" /> (<see langword="Nothing" /> in Visual Basic .NET ).
			/// </exception>
			public static DataMessageExCollection Synchronized(DataMessageExCollection list)
			{
				if (list == null)
					throw new ArgumentNullException("list");
				return new SyncDataMessageExCollection(list);
			}
			#endregion

			/// <summary><para>Retrieves an enumerator for this <see cref='PeltaVik.Data.DataMessageExCollection'/>.</para></summary>
			/// <returns><para>An enumerator for this <see cref='PeltaVik.Data.DataMessageExCollection'/>.</para></returns>
			/// <remarks>
			///		<para>
			///       Use <b>GetEnumerator</b> to retrieve an  enumerator
			///       for this collection. 
			///    </para>
			/// </remarks>
			public virtual IDataMessageExCollectionEnumerator GetEnumerator()
			{
				return new Enumerator(this);
			}

			IEnumerator IEnumerable.GetEnumerator()
			{
				return (IEnumerator)this.GetEnumerator();
			}


			/// <summary>
			/// In the in-memory branch, at most array.Length - index items are copied and the rest
			/// are skipped. For example, with 10 messages, an array of length 8 and index 3, only
			/// the first 5 are copied.
			/// </summary>
			public virtual void CopyTo(Array array, int index)
			{
				if (m_list != null) {
					for (int i = 0, loopTo = Math.Min(Count, array.Length - index); i < loopTo; i++)
						array.SetValue(m_list[i], index + i);
				} else {
					m_fileList.CopyTo(array, index);
				}
			}

			/// <summary><para>Adds an item to the end of this <see cref='PeltaVik.Data.DataMessageExCollection'/>.</para></summary>
			/// <param name="item">
			///    <para>
			///       The <see cref='PeltaVik.Data.DataMessageEx'/> to add to the end of the <see cref='PeltaVik.Data.DataMessageExCollection'/>.
			///    </para>
			/// </param>
			/// <returns><para> 
			///       The number of items in the <see cref='PeltaVik.Data.DataMessageExCollection'/> after the <paramref name="item"/> parameter was added.
			///    </para></returns>
			/// <remarks>
			///		<para>
			///    Use the <see cref='PeltaVik.Data.DataMessageExCollection.this[int]'/> 
			///    property to retrieve 
			///    the items at the specific index.
			///    </para>
			/// </remarks>
			public virtual int Add(DataMessageEx item)
			{

				// Returns the new count, not the index of the added item. For example, the call
				// that triggers the move returns 17.
				if (m_list != null) {
					if (m_list.Count < DefaultCapacity) {
						m_list.Add(item);
					} else {
						// Existing items are copied first and the new one is appended after them,
						// so every message keeps its index across the move.
						m_fileList = new FileDataCollection<DataMessageEx>();
						foreach (DataMessageEx existingItem in m_list)
							m_fileList.Add(existingItem);
						m_fileList.Add(item);
						// This is dropped only after the copy, because Count and the indexer
						// switch to the file list as soon as m_list is null.
						m_list = null;
					}
				} else {
					m_fileList.Add(item);
				}
				return Count;
			}

			public virtual void Clear()
			{
				m_list?.Clear();
				m_fileList?.Clear();
				mVersion++;
			}

			/// <summary>
			/// Safe to call more than once, because the second call finds both fields null. The
			/// finalizer relies on this.
			/// </summary>
			public void Dispose()
			{
				m_list = null;
				m_fileList?.Dispose();
				m_fileList = null;
			}

			~DataMessageExCollection()
			{
				Dispose();
			}



			/// <summary>
			/// Each read goes through the collection indexer, so Current reflects the store that is
			/// active at the time of the read. Only MoveNext checks the version.
			/// </summary>
			private class Enumerator : IEnumerator, IDataMessageExCollectionEnumerator
			{
				private readonly DataMessageExCollection mCollection;
				private int mIndex;
				private readonly int mVersion;

				DataMessageEx IDataMessageExCollectionEnumerator.Current
				{
					get
					{
						return (mCollection[mIndex]);
					}
				}

				object IEnumerator.Current
				{
					get
					{
						return ((IDataMessageExCollectionEnumerator)this).Current;
					}
				}

				internal Enumerator(DataMessageExCollection tc)
				{
					mCollection = tc;
					mIndex = -1;
					mVersion = tc.mVersion;
				}

				public bool MoveNext()
				{

					if (mVersion != mCollection.mVersion) {
						throw new InvalidOperationException("Collection was modified; enumeration operation may not execute.");
					}

					mIndex += 1;
					return (mIndex < mCollection.Count);
				}

				public void Reset()
				{
					mIndex = -1;
				}
			}

			/// <summary>
			/// An enumerator for PeltaVik.Data.DataMessageExCollection objects.
			/// </summary>
			/// <remarks></remarks>
			/// <seealso cref='System.Collections.IEnumerator'/>
			public interface IDataMessageExCollectionEnumerator
			{

				DataMessageEx Current { get; }
				bool MoveNext();
				void Reset();
			}

			[Serializable]
			private class SyncDataMessageExCollection : DataMessageExCollection, IDeserializationCallback
			{
				/// <summary>
				/// -1 makes every lock request wait indefinitely.
				/// </summary>
				private const int Timeout = -1;

				private readonly DataMessageExCollection collection;
				[NonSerialized]
				private ReaderWriterLock rwLock;

				public override int Count
				{
					get
					{
						rwLock.AcquireReaderLock(Timeout);
						try {
							return (collection.Count);
						} finally {
							rwLock.ReleaseReaderLock();
						}
					}
				}

				public override bool IsSynchronized => true;

				public override object SyncRoot => collection.SyncRoot;

				public override DataMessageEx this[int i]
				{
					get
					{
						rwLock.AcquireReaderLock(Timeout);
						try {
							return (collection[i]);
						} finally {
							rwLock.ReleaseReaderLock();
						}
					}
				}

				internal SyncDataMessageExCollection(DataMessageExCollection list)
				{
					this.rwLock = new ReaderWriterLock();
					this.collection = list;
				}

				void IDeserializationCallback.OnDeserialization(object sender)
				{
					this.rwLock = new ReaderWriterLock();
				}

				public override void CopyTo(Array array, int index)
				{
					rwLock.AcquireReaderLock(Timeout);
					try {
						collection.CopyTo(array, index);
					} finally {
						rwLock.ReleaseReaderLock();
					}
				}

				public override int Add(DataMessageEx x)
				{
					rwLock.AcquireWriterLock(Timeout);
					try {
						return (collection.Add(x));
					} finally {
						rwLock.ReleaseWriterLock();
					}
				}

				/// <summary>
				/// The enumerator reads through this wrapper, so each Count and indexer read it
				/// makes takes this lock.
				/// </summary>
				public override IDataMessageExCollectionEnumerator GetEnumerator()
				{
					rwLock.AcquireReaderLock(Timeout);
					try {
						return new Enumerator(this);
					} finally {
						rwLock.ReleaseReaderLock();
					}
				}

				public override void Clear()
				{
					rwLock.AcquireWriterLock(Timeout);
					try {
						collection.Clear();
						mVersion++;
					} finally {
						rwLock.ReleaseWriterLock();
					}
				}
			}
		}
}
