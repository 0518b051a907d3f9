/*
 * Stores one row of values as an object array tied to a DataTableEx, with lazily built DataCellEx
 * wrappers for display. Values can be read by position or by column name. Name lookups go through
 * the table's columns and return a fake column's own Data instead of reading the array. Only Items
 * is serialized, and the XmlArrayItem list tells XmlSerializer which element types the array may
 * hold.
 */
using System;
using System.Xml.Serialization;


namespace PeltaVik.Data {
    [Serializable]
    [XmlSerializerAssemblyAttribute( "PeltaVik.XmlSerializers" )]
    public class DataRowEx {
        /// <summary>
        /// Cache of wrappers for Items, built on the first read of Cells and cleared whenever Items
        /// is replaced.
        /// </summary>
        [NonSerialized]
        private DataCellEx[] cells;
        private Object[] items;
        private DataTableEx table;
        [XmlIgnore]
        public DataCellEx[] Cells {
            get {
                // Null Items gives null Cells. Otherwise there is one DataCellEx per item in the
                // same order, reused on later reads.
                if (cells == null && Items != null) {
                    cells = new DataCellEx[Items.Length];
                    for (int i = 0; i < cells.Length; i++) {
                        cells[i] = new DataCellEx( Items[i] );
                    }
                }
                return cells;
            }
        }
        [XmlArrayItem( typeof(bool) )]
        [XmlArrayItem( typeof(byte) )]
        [XmlArrayItem( typeof(byte[]) )]
        [XmlArrayItem( typeof(char) )]
        [XmlArrayItem( typeof(char[]) )]
        [XmlArrayItem( typeof(DateTime) )]
        [XmlArrayItem( typeof(DBNull) )]
        [XmlArrayItem( typeof(Decimal) )]
        [XmlArrayItem( typeof(Double) )]
        [XmlArrayItem( typeof(Guid) )]
        [XmlArrayItem( typeof(Int16) )]
        [XmlArrayItem( typeof(Int32) )]
        [XmlArrayItem( typeof(Int64) )]
        [XmlArrayItem( typeof(Single) )]
        [XmlArrayItem( typeof(String) )]
        public Object[] Items {
            get {
                return items;
            }
            set {
                items = value;
                // Drops the cached cells so they are rebuilt from the new values.
                cells = null;
            }
        }
        [XmlIgnore]
        public DataTableEx Table {
            get {
                return table;
            }
            // Settable only inside the assembly or by subclasses. While it is null, every
            // name-based lookup returns null or an empty string.
            protected internal set {
                table = value;
            }
        }
        /// <summary>
        /// No bounds check here: an out-of-range index throws just as the array access does.
        /// </summary>
        public virtual Object this[int index] {
            get {
                return Items[index];
            }
        }
        public virtual Object this[String columnName] {
            get {
                DataColumnEx column;
                if (table != null && table.Columns.TryGet( columnName, out column ) && column != null) {
                    FakeDataColumnEx fakeColumn = column as FakeDataColumnEx;
                    if (fakeColumn != null) {
                        return fakeColumn.Data;
                    }
                    else if (column.Index >= 0 && column.Index < Items.Length) {
                        return Items[column.Index];
                    }
                }
                return null;
            }
        }
        public virtual void Reset() {
            ResetItems();
        }
        public virtual bool ShouldSerialize() {
            return ShouldSerializeItems();
        }
        /// <summary>
        /// Text counterpart of the name indexer with the same lookup, but an unknown column gives
        /// an empty string rather than null, and values come through the cached Cells.
        /// </summary>
        public String GetCellText( String columnName ) {
            DataColumnEx column;
            if (table != null && table.Columns.TryGet( columnName, out column ) && column != null) {
                FakeDataColumnEx fakeColumn = column as FakeDataColumnEx;
                if (fakeColumn != null) {
                    return fakeColumn.Data;
                }
                else if (column.Index >= 0 && column.Index < Cells.Length) {
                    return Cells[column.Index].ToString( false );
                }
            }
            return String.Empty;
        }
        public bool IsNull( int columnIndex ) {
            Object obj = Items[columnIndex];
            // Both a missing value and a database null count as null.
            return obj == null || DBNull.Value == obj;
        }
        public bool IsNull( String columnName ) {
            Object obj = this[columnName];
            return obj == null || DBNull.Value == obj;
        }
        public void ResetItems() {
            Items = null;
        }
        public bool ShouldSerializeItems() {
            return Items != null;
        }
    }
}
