/*
 * A table whose rows are supplied by an AggregatedDataRowExCollection over other tables. AddTable
 * keeps the column set and the row source in step with the tables held. Serialization writes the
 * member tables rather than columns or rows.
 */
using System;
using System.Linq;
using System.Xml.Serialization;

namespace PeltaVik.Data {
    [Serializable]
    [XmlSerializerAssembly("PeltaVik.XmlSerializers")]
    public class AggregatedDataTableEx : DataTableEx {
        public virtual DataTableExCollection Tables {
            // Gives null if Rows is not an AggregatedDataRowExCollection. The constructor supplies
            // one, so this holds unless Rows is replaced.
            get { return (Rows as AggregatedDataRowExCollection)?.Tables; }
        }

        public AggregatedDataTableEx() : base(new AggregatedDataRowExCollection()) { }

        ~AggregatedDataTableEx(){
            Dispose(false);
        }

        public override bool ShouldSerialize() {
            return base.ShouldSerialize() || ShouldSerializeTables();
        }

        public override bool ShouldSerializeColumns(){
            return (false);
        }

        public override bool ShouldSerializeRows(){
            return (false);
        }

        public virtual bool ShouldSerializeTables() {
            return Tables != null && Tables.Count != 0;
        }

        public bool AddTable(DataTableEx table) {
            return AddTable(table, false);
        }

        public bool AddTable(DataTableEx table, bool ignoreBatchId) {
            if (table == null) return false;
            // The first table sets this table's BatchID. Later tables must match it unless
            // ignoreBatchId is true.
            if (Tables.Count == 0) {
                BatchID = table.BatchID;
            } else if (!ignoreBatchId && BatchID != table.BatchID) {
                throw new InvalidOperationException("Cannot aggregate tables from different batches");
            }
            // Columns are merged before the table joins Tables.
            Columns.Merge(table.Columns);
            Tables.Add(table);
            return true;
        }

        /// <summary>
        /// Rebuilds columns from scratch by merging every member table in order. With no tables the
        /// columns stay reset, and the property descriptor cache is not refreshed.
        /// </summary>
        public void UpdateColumns() {
            ResetColumns();
            if (Tables.Count == 0) return;
            foreach (DataTableEx table in Tables) {
                Columns.Merge(table.Columns);
            }
            UpdatePropertyDescriptorCache();
        }
    }
}
