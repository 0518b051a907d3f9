/*
 * Presents the rows of several DataTableEx tables as one continuous row sequence, laid end to end
 * in the order the tables appear in Tables. Count sums the row counts of every table, and GetRow
 * turns a flat index into a table plus a local index, so nothing is copied.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Xml.Serialization;

namespace PeltaVik.Data {
    [Serializable]
    [XmlSerializerAssembly("PeltaVik.XmlSerializers")]
    public class AggregatedDataRowExCollection : DataRowExCollection {
        public override int Count {
            get { return Tables.Cast<DataTableEx>().Sum(table => table.Rows.Count); }
        }

        public DataTableExCollection Tables {
            get { return tables; }
            set { tables = value; }
        }

        ~AggregatedDataRowExCollection(){
            Dispose(false);
        }

        public override int Add(DataRowEx row) {
            return 0;
        }

        public override string GetListName(PropertyDescriptor[] listAccessors) {
            return "Aggregated Table";
        }

        /// <summary>
        /// Walks the tables while keeping a running total. For tables of 3 and 5 rows, index 4
        /// passes the first table (total 3), then falls inside the second (total 8), so it returns
        /// that table's row 4 - 3 = 1. A negative index, or one at or past the total, reaches the
        /// throw.
        /// </summary>
        public override DataRowEx GetRow(int index) {
            if (0 <= index) {
                int stop_row = 0;
                int current_stop_row = 0;
                foreach (DataTableEx table in Tables) {
                    current_stop_row += table.Rows.Count;
                    if (index < current_stop_row) {
                        return table.Rows[index - stop_row];
                    }
                    stop_row = current_stop_row;
                }
            }
            throw new ArgumentOutOfRangeException("Index was out of range.  Must be non-negative and less than the size of the collection.", index, "Specified argument was out of the range of valid values.");
        }

        /// <summary>
        /// Swaps in a new empty table collection, dropping any tables already held.
        /// </summary>
        protected override void Initialize() {
            tables = new DataTableExCollection();
        }

        private DataTableExCollection tables = new DataTableExCollection();
    }
}
