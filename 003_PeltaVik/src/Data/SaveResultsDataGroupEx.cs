using System;
using System.Xml.Serialization;

namespace PeltaVik.Data
{
    /// <summary>
    /// Represents the results of saving a script's results into a container: the messages of the
    /// save and the rows it inserted.
    /// </summary>
    [Serializable()]
    [XmlSerializerAssembly("PeltaVik.XmlSerializers")]
    public class SaveResultsDataGroupEx : DataGroupEx
    {
        private DataTableEx rowsInserted;
        private string text;

        #region Properties Methods

        public DataTableEx RowsInserted
        {
            get { return this.rowsInserted; }
            set { this.rowsInserted = value; }
        }

        /// <summary>
        /// Returns the T-SQL text that saves the results.
        /// </summary>
        public string Text
        {
            get { return this.text; }
            set { this.text = value; }
        }

        #endregion

        #region Reset Methods

        public override void Reset()
        {
            base.Reset();

            // Reset only sets the table to null; ShouldSerializeRowsInserted then returns false.
            this.ResetRowsInserted();
        }

        #endregion

        #region ShouldSerialize Methods

        public override bool ShouldSerialize()
        {
            // The group is written when the base has something to write or when rows were
            // inserted. Text plays no part in this.
            return base.ShouldSerialize() || this.ShouldSerializeRowsInserted();
        }

        #endregion

        #region Protected Methods

        protected override void Dispose(bool disposing)
        {
            // The base is disposed first. The inserted rows are disposed only on explicit
            // disposal, never from a finalizer.
            base.Dispose(disposing);

            if (disposing)
            {
                if (this.RowsInserted != null)
                    this.RowsInserted.Dispose();
            }
        }

        #endregion

        #region ResetXXX Methods

        public void ResetRowsInserted()
        {
            this.RowsInserted = null;
        }

        #endregion

        #region ShouldSerializeXXX Methods

        public bool ShouldSerializeRowsInserted()
        {
            // The ShouldSerialize and property-name pattern is found by name by XmlSerializer and
            // by property grids.
            return this.RowsInserted != null;
        }

        #endregion
    }
}
