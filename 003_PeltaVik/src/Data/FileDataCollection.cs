/*
 * Stores an append-only list of items in two temporary files rather than in memory. The data file
 * holds BinaryFormatter-serialized items, and the index file holds one 8-byte offset per item.
 * Each file is opened twice, once for writing and once for reading. Add appends and flushes
 * through the writers, and the indexer reads an item's offset from the index and deserializes the
 * item from the data reader. Clear and Dispose close all four streams, which deletes the files,
 * and Clear then opens a fresh pair. The nested enumerator walks positions 0 to Count-1 through
 * the indexer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using PeltaVik.Diagnostics;

namespace PeltaVik.Data
{
    public class FileDataCollection<T> : ICollection, IDisposable
    {
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private readonly BinaryFormatter readerData = new BinaryFormatter();
        private readonly BinaryFormatter writerData = new BinaryFormatter();
        private BinaryReader readerIndex;
        private Stream streamReaderData;
        private BinaryWriter writerIndex;
        private Stream streamWriterData;

        public FileDataCollection()
        {
            this.Initialize();
        }

        public int Count { get; private set; }

        public object SyncRoot => this;

        public bool IsSynchronized => false;

        public T this[int index]
        {
            get
            {
                this.ValidateIndex(index);
                try
                {
                    // Offsets are Int64, so the offset of item 3 sits at bytes 24 to 31 of the
                    // index file.
                    this.readerIndex.BaseStream.Seek(8 * index, SeekOrigin.Begin);
                    this.streamReaderData.Seek(this.readerIndex.ReadInt64(), SeekOrigin.Begin);
                    return (T) this.readerData.Deserialize(this.streamReaderData);
                }
                catch (Exception e)
                {
                    Lawg.Error(Log, e);
                    throw;
                }
            }
        }

        public int Add(T item)
        {
            this.BeginAdd();
            // The data stream's end position is recorded before serializing and becomes the new
            // item's offset. If the data file is 120 bytes long, the index gains the value 120 and
            // the item is written from there.
            this.writerIndex.Write(this.streamWriterData.Position);
            this.writerData.Serialize(this.streamWriterData, item);
            this.EndAdd();

            // Returns the new count, which is one more than the added item's position.
            return ++Count;
        }

        public IFileDataCollectionEnumerator GetEnumerator()
        {
            return new Enumerator(this);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return (IEnumerator)this.GetEnumerator();
        }

        public void CopyTo(Array array, int index)
        {
            // Copies only what fits. With Count 5, an array of length 4 and index 1, three items
            // land at positions 1 to 3.
            var numToCopy = Math.Min(this.Count, array.Length - index);
            for (var i = 0; i < numToCopy; ++i)
            {
                array.SetValue(this[i], index + i);
            }
        }

        public interface IFileDataCollectionEnumerator
        {
            T Current { get; }

            bool MoveNext();

            void Reset();
        }

        public void Clear()
        {
            if (Count != 0)
            {
                this.Dispose();
                this.Initialize();
            }
        }

        public void Dispose()
        {
            this.Count = 0;
            this.streamReaderData?.Dispose();
            this.streamWriterData?.Dispose();
            this.readerIndex?.Dispose();
            this.writerIndex?.Dispose();
        }

        ~FileDataCollection()
        {
            this.Dispose();
        }

        private void BeginAdd()
        {
            // Flushing first and then seeking both writers to the end keeps every write an append,
            // so earlier offsets stay valid.
            this.EndAdd();

            this.streamWriterData.Seek(0, SeekOrigin.End);
            this.writerIndex.Seek(0, SeekOrigin.End);
        }

        private void EndAdd()
        {
            // Flushing pushes buffered bytes to the files so that the separate reader streams can
            // see a just-added item.
            this.streamWriterData.Flush();
            this.writerIndex.Flush();
        }

        private void ValidateIndex(int index)
        {
            // With Count 0, every index is rejected.
            if (index < 0 || index > this.Count - 1)
            {
                throw new ArgumentOutOfRangeException(
                    "Index was out of range. Must be non-negative and less than the size of the collection.", index,
                    "Specified argument was out of the range of valid values.");
            }
        }

        private void Initialize()
        {
            this.Count = 0;

            // Generate file names for the temp files
            var ns = Guid.NewGuid();
            var dataFile = Path.Combine(Path.GetTempPath(), $"data_{ns}.ctp");
            var indexFile = Path.Combine(Path.GetTempPath(), $"index_{ns}.ctp");

            // Setup the data and index streams
            this.streamWriterData = new FileStream(dataFile, FileMode.Create, FileAccess.Write,
                FileShare.Read | FileShare.Write | FileShare.Delete, 4 * 1024, FileOptions.DeleteOnClose);
            this.writerIndex = new BinaryWriter(new FileStream(indexFile, FileMode.Create, FileAccess.Write,
                FileShare.Read | FileShare.Write | FileShare.Delete, 4 * 1024, FileOptions.DeleteOnClose));

            this.streamReaderData = new FileStream(dataFile, FileMode.Open, FileAccess.Read,
                FileShare.Read | FileShare.Write | FileShare.Delete, 4 * 1024, FileOptions.DeleteOnClose);
            this.readerIndex = new BinaryReader(new FileStream(indexFile, FileMode.Open, FileAccess.Read,
                FileShare.Read | FileShare.Write | FileShare.Delete, 4 * 1024, FileOptions.DeleteOnClose));
        }

        private class Enumerator : IEnumerator, IFileDataCollectionEnumerator
        {
            private readonly FileDataCollection<T> mCollection;
            private int mIndex;

            internal Enumerator(FileDataCollection<T> tc)
            {
                this.mCollection = tc;
                // Starts before the first item, so the first MoveNext moves to 0. Reading Current
                // before that fails index validation.
                this.mIndex = -1;
            }

            /// <summary>
            /// Each read of Current seeks and deserializes from disk again.
            /// </summary>
            public T Current => this.mCollection[this.mIndex];

            object IEnumerator.Current => this.Current;

            public bool MoveNext()
            {
                this.mIndex++;
                return this.mIndex < this.mCollection.Count;
            }

            public void Reset()
            {
                this.mIndex = -1;
            }
        }
    }
}
