namespace PeltaVik.Data {
    using System;

    /// <summary>
    /// Represents a data cell.
    /// </summary>
    [Serializable()]
    public class DataCellEx : IComparable {
        /// <summary>
        /// Represents an empty cell.
        /// </summary>
        public static readonly DataCellEx Empty = new DataCellEx(string.Empty, true);
        
        /// <summary>
        /// The value held in the cell. It may be null or DBNull, which both display as NULL.
        /// </summary>
        private object data;
        /// <summary>
        /// Caches the text from ToString(). The Data setter clears it so the cache never goes
        /// stale.
        /// </summary>
        private string dataString;
        /// <summary>
        /// Only the shared Empty instance sets this, through the protected constructor. It makes
        /// the cell ignore writes to Data.
        /// </summary>
        private readonly bool isEmpty;

        /// <summary>
        /// Gets the object that describes the data in a particular cell.
        /// </summary>
        /// <value>The object that describes the data in a particular cell.</value>
        public object Data {
            get {
                return data;
            }
            set {
                // Writes to the Empty cell are ignored without an error, so the shared instance
                // cannot be changed by any user of it.
                if (this.IsEmpty == false) {     // Not mutable
                    data = value;
                    // The cached text must be dropped here, or ToString, Equals and GetHashCode
                    // would keep using the old value.
                    dataString = null;
                }
            }
        }

        /// <summary>
        /// Gets whether or not the cell is the empty cell.
        /// </summary>
        /// <value>Whether or not the cell is the empty cell.</value>
        public bool IsEmpty {
            get {
                return isEmpty;
            }
        }

        /// <summary>
        /// [C] Initializes a new instance of the <see cref="DataCellEx"/> class.
        /// </summary>
        public DataCellEx() : this(null, false) {
        }

        /// <summary>
        /// [C] Initializes a new instance of the <see cref="DataCellEx"/> 
        /// class.
        /// </summary>
        /// <param name="data">
        /// The <see cref="System.Object"/> that describes the data in this cell.
        /// </param>
        public DataCellEx(object data) : this(data, false) {
        }

        /// <summary>
        /// [C] Initializes a new instance of the <see cref="DataCellEx"/> 
        /// class.
        /// </summary>
        /// <param name="data">
        /// The <see cref="System.Object"/> that describes the data in this cell.
        /// </param>
        /// <param name="isEmpty">
        /// Whether or not the cell is the empty cell.
        /// </param>
        protected DataCellEx(object data, bool isEmpty) {
            // Data is stored without conversion. Formatting waits until ToString is first called.
            this.data = data;
            this.isEmpty = isEmpty;
        }

        /// <summary>
        /// [M] Determines if an object is greater than, equal to, or less
        /// than another object.
        /// </summary>
        /// <param name="obj">
        /// An <see cref="System.Object"/> that is compared.
        /// </param>
        /// <returns>
        /// Less than zero if this instance is less than <paramref name="obj"/>; 
        /// zero if this instance is equal to <paramref name="obj"/>; greater 
        /// than zero if this instance is greater than <paramref name="obj"/> or 
        /// <paramref name="obj"/> is not a cell.
        /// </returns>
        public int CompareTo(object obj) {
            if (obj is DataCellEx) {
                // Cells are ordered by their display text, compared ordinally, so 10 sorts before
                // 9 and NULL sorts as the word NULL.
                return string.Compare(ToString(), obj.ToString(), StringComparison.Ordinal); 
            }
            // Any non-cell, including null, counts as smaller, so cells sort after it.
            return 1;
        }
        
        /// <summary>
        /// [M] Determines whether or not the current 
        /// <see cref="PeltaVik.Data.DataCellEx"/> is 
        /// equal to the specified <see cref="System.Object"/>.
        /// </summary>
        /// <param name="obj">
        /// The <see cref="System.Object"/> to compare against.
        /// </param>
        /// <returns>
        /// True if the current <see cref="PeltaVik.Data.DataCellEx"/> is equal 
        /// to <paramref name="obj"/>; False otherwise.
        /// </returns>
        public override bool Equals(object obj) {
            DataCellEx other = obj as DataCellEx;
            // If obj is null or not a cell, other?.IsEmpty is null and the comparison is false.
            // The && then stops before other.ToString() is reached.
            return (this.IsEmpty == other?.IsEmpty)
                    && (this.ToString() == other.ToString());
        }

        /// <summary>
        /// [M] Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>
        /// A hash code for the current 
        /// <see cref="PeltaVik.Data.DataCellEx"/>.
        /// </returns>
        public override int GetHashCode() {
            // The hash comes from the same text that Equals compares, so equal cells hash the
            // same. A cell whose Data holds 1 and one holding true both read "1", so they are
            // equal.
            return this.ToString().GetHashCode();
        }
        
        /// <summary>
        /// [M] Gets a <see cref="System.String"/> representing the
        /// current <see cref="PeltaVik.Data.DataCellEx"/>.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> representing the current 
        /// <see cref="PeltaVik.Data.DataCellEx"/>.
        /// </returns>
        public override string ToString() {
            // This always converts CRLF to spaces. The text is computed once and reused until Data
            // changes.
            return dataString ?? (dataString = this.ToString(true));
        }

        /// <summary>
        /// [M] Resets the 
        /// <see cref="PeltaVik.Data.DataCellEx"/>.
        /// </summary>
        public virtual void Reset() {
            this.ResetData();
        }

        /// <summary>
        /// [M] Determines whether or not the member variable should be serialized
        /// and writen to the XML file.
        /// </summary>
        /// <returns>
        /// Whether or not the member variable should be serialized.
        /// </returns>
        public virtual bool ShouldSerialize() {
            return (isEmpty == false) 
                && (this.ShouldSerializeData());
        }

        /// <summary>
        /// [M] Converts the cell to a string.
        /// </summary>
        /// <param name="convertCRLFToSpace">
        /// Whether or not to convert CRLFs to spaces.
        /// </param>
        /// <returns>
        /// The cell represented as a string.
        /// </returns>
        public virtual string ToString(bool convertCRLFToSpace) {
            string result = string.Empty;
            // Both a missing value and a database NULL display as NULL, which cannot be told apart
            // from a string that holds the word.
            if (data == null || (data == DBNull.Value)) {
                result = "NULL";
            } else {
                if (data is byte[]) {
                    // Byte arrays are shown in base 16. Their text is never passed through the
                    // CRLF conversion.
                    result = ConvertEx.ToBase16String((byte[])data);
                } else if (data is bool) {
                    // Booleans show as 1 or 0 instead of True or False.
                    result = ((bool)data) ? @"1" : @"0";
                } else {
                    result = data.ToString();
                    if (convertCRLFToSpace) {
                        // Line breaks become spaces so that multi-line text fits on one line in a
                        // grid row.
                        result = StringEx.ConvertCRLFToSpace(result);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// [M] Determines whether or not the cell is null.
        /// </summary>
        /// <returns>
        /// Whether or not the cell is null.
        /// </returns>
        public bool IsNull() {
            // The Empty cell counts as null even though its Data is not null.
            return (IsEmpty || (data == null) || (data == DBNull.Value));
        }

        /// <summary>
        /// [M] Resets the Data string.
        /// </summary>
        public void ResetData() {
            // This goes through the setter, so it has no effect on the Empty cell and it clears
            // the cached text.
            this.Data = null;
        }

        /// <summary>
        /// [M] Determines whether or not the member variable should be serialized
        /// and writen to the XML file.
        /// </summary>
        /// <returns>
        /// Whether or not the member variable should be serialized.
        /// </returns>
        public bool ShouldSerializeData() {
            // Null Data is not written. DBNull is not null, so it still counts as data here.
            return (this.IsEmpty == false) 
                && (this.Data != null);
        }
    }
}
