using System;
using System.Xml.Serialization;

namespace PeltaVik.Data
{
    /// <summary>
    /// The rows of a table kept in temporary files (through <see cref="FileDataCollection{T}"/>)
    /// rather than in memory, so that large results do not fill the memory.
    /// </summary>
    [Serializable]
    [XmlSerializerAssembly("PeltaVik.XmlSerializers")]
    public class FileDataRowExCollection : DataRowExCollection
    {
        [NonSerialized]
        private FileDataCollection<DataRowEx> rows;

        ~FileDataRowExCollection()
        {
            Dispose(false);
        }

        public override int Count
        {
            get { return rows.Count; }
        }

        /// <summary>
        /// Writes the row to the file; the row is stored without its table, which it gets back
        /// when it is read.
        /// </summary>
        public override int Add(DataRowEx row)
        {
            DataTableEx rowTable = row.Table;
            row.Table = null;
            try
            {
                // FileDataCollection.Add returns the new count.
                return rows.Add(row) - 1;
            }
            finally
            {
                row.Table = rowTable;
            }
        }

        /// <summary>
        /// Adds a row of the given values; the values are written at once, so the array may be
        /// reused for the next row.
        /// </summary>
        public override int Add(object[] items)
        {
            return Add(new DataRowEx { Items = items });
        }

        public override void EndAdd()
        {
            FireListReset();
        }

        public override DataRowEx GetRow(int index)
        {
            DataRowEx row = rows[index];
            row.Table = Table;
            return row;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && rows != null)
            {
                rows.Dispose();
            }
        }

        protected override void Initialize()
        {
            rows = new FileDataCollection<DataRowEx>();
        }
    }
}
