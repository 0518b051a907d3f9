using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace PeltaVik.Data
{
    /// <summary>
    /// Reads the rows of a <see cref="DataTableEx"/> forward only, as SqlBulkCopy takes its data.
    /// Fake columns give their text in every row, or are left out where asked.
    /// </summary>
    public class DataTableExReader : DbDataReader
    {
        private readonly DataTableEx table;
        /// <summary>
        /// Ordinals index this list, not table.Columns. When fake columns are left out, ordinal i
        /// can differ from the column's Index.
        /// </summary>
        private readonly List<DataColumnEx> columns = new List<DataColumnEx>();
        /// <summary>
        /// -1 before the first Read; Read moves on, then loads the row.
        /// </summary>
        private int rowIndex = -1;
        private DataRowEx row;
        private bool isClosed;

        public DataTableExReader(DataTableEx table, bool excludeFakeColumns)
        {
            if (null == table)
                throw new ArgumentNullException("table");

            this.table = table;
            for (int i = 0; i < table.Columns.Count; i++)
            {
                DataColumnEx column = table.Columns[i];
                // All columns are kept unless excludeFakeColumns is set and the column is fake.
                if (!(excludeFakeColumns && column is FakeDataColumnEx))
                {
                    this.columns.Add(column);
                }
            }
        }

        public override int Depth
        {
            get { return 0; }
        }

        public override int FieldCount
        {
            get { return this.columns.Count; }
        }

        public override bool HasRows
        {
            get { return this.table.Rows.Count != 0; }
        }

        public override bool IsClosed
        {
            get { return this.isClosed; }
        }

        public override int RecordsAffected
        {
            // -1, as no statement ran.
            get { return -1; }
        }

        public override object this[int ordinal]
        {
            get { return this.GetValue(ordinal); }
        }

        public override object this[string name]
        {
            get { return this.GetValue(this.GetOrdinal(name)); }
        }

        public override void Close()
        {
            // Dropping the row makes GetValue throw afterwards; Read returns false from now on.
            this.isClosed = true;
            this.row = null;
        }

        public override bool Read()
        {
            // With 3 rows and rowIndex 2 this returns false. The index stays put, so later Reads
            // keep returning false.
            if (this.isClosed || this.rowIndex + 1 >= this.table.Rows.Count)
            {
                this.row = null;
                return false;
            }

            this.rowIndex++;
            this.row = this.table.Rows[this.rowIndex];
            return true;
        }

        public override bool NextResult()
        {
            return false;
        }

        public override string GetName(int ordinal)
        {
            return this.columns[ordinal].Name;
        }

        public override int GetOrdinal(string name)
        {
            // Names match ignoring case; the first match wins.
            int index = this.columns.FindIndex(column => 0 == string.Compare(column.Name, name, StringComparison.OrdinalIgnoreCase));
            if (-1 == index)
                throw new IndexOutOfRangeException(string.Format("The column '{0}' does not exist.", name));
            return index;
        }

        public override Type GetFieldType(int ordinal)
        {
            // A column without a type reports object.
            return this.columns[ordinal].Type ?? typeof(object);
        }

        public override string GetDataTypeName(int ordinal)
        {
            return this.GetFieldType(ordinal).Name;
        }

        public override object GetValue(int ordinal)
        {
            if (null == this.row)
                throw new InvalidOperationException("There is no current row.");

            DataColumnEx column = this.columns[ordinal];
            FakeDataColumnEx fakeColumn = column as FakeDataColumnEx;
            if (null != fakeColumn)
                return fakeColumn.Data;

            // Read by the column's own Index in the row; a null item is returned as DBNull.
            object value = this.row.Items[column.Index];
            return value ?? DBNull.Value;
        }

        public override int GetValues(object[] values)
        {
            // Copies no more than either side holds: a 2-slot array and 5 fields give 2.
            int count = Math.Min(values.Length, this.FieldCount);
            for (int i = 0; i < count; i++)
            {
                values[i] = this.GetValue(i);
            }
            return count;
        }

        public override bool IsDBNull(int ordinal)
        {
            return DBNull.Value == this.GetValue(ordinal);
        }

        public override bool GetBoolean(int ordinal)
        {
            // These casts throw on any other type, DBNull included, so IsDBNull must be checked
            // first.
            return (bool)this.GetValue(ordinal);
        }

        public override byte GetByte(int ordinal)
        {
            return (byte)this.GetValue(ordinal);
        }

        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length)
        {
            byte[] data = (byte[])this.GetValue(ordinal);
            // A null buffer asks for the full length.
            if (null == buffer)
                return data.Length;

            // Clamped to what is left: length 10, 6 bytes and offset 4 give 2; an offset past the
            // end gives 0.
            int count = (int)Math.Max(0, Math.Min(length, data.Length - dataOffset));
            Array.Copy(data, dataOffset, buffer, bufferOffset, count);
            return count;
        }

        public override char GetChar(int ordinal)
        {
            return (char)this.GetValue(ordinal);
        }

        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length)
        {
            object value = this.GetValue(ordinal);
            // Values other than char[] are read through ToString.
            char[] data = value as char[] ?? value.ToString().ToCharArray();
            if (null == buffer)
                return data.Length;

            int count = (int)Math.Max(0, Math.Min(length, data.Length - dataOffset));
            Array.Copy(data, dataOffset, buffer, bufferOffset, count);
            return count;
        }

        public override DateTime GetDateTime(int ordinal)
        {
            return (DateTime)this.GetValue(ordinal);
        }

        public override decimal GetDecimal(int ordinal)
        {
            return (decimal)this.GetValue(ordinal);
        }

        public override double GetDouble(int ordinal)
        {
            return (double)this.GetValue(ordinal);
        }

        public override float GetFloat(int ordinal)
        {
            return (float)this.GetValue(ordinal);
        }

        public override Guid GetGuid(int ordinal)
        {
            return (Guid)this.GetValue(ordinal);
        }

        public override short GetInt16(int ordinal)
        {
            return (short)this.GetValue(ordinal);
        }

        public override int GetInt32(int ordinal)
        {
            return (int)this.GetValue(ordinal);
        }

        public override long GetInt64(int ordinal)
        {
            return (long)this.GetValue(ordinal);
        }

        public override string GetString(int ordinal)
        {
            return (string)this.GetValue(ordinal);
        }

        public override IEnumerator GetEnumerator()
        {
            return new DbEnumerator(this);
        }
    }
}
