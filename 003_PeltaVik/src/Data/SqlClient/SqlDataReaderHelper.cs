using System;
using System.Data;
using System.Data.SqlClient;
using System.Threading;

namespace PeltaVik.Data.SqlClient
{
    /// <summary>
    /// Converts the resultsets of a <b>SqlDataReader</b> into in-memory data sets.
    /// </summary>
    public class SqlDataReaderHelper
    {
        /// <summary>
        /// Returns a DataSet generated from a DataReader class.
        /// </summary>
        public static DataSet ConvertToDataSet(SqlDataReader reader, ManualResetEvent stopEvent)
        {
            // One table per resultset, in reader order. A statement without a resultset becomes a
            // one-row "RowsAffected" table holding the reader's RecordsAffected.
            DataSet dataSet = new DataSet();
            // The stop event is polled without waiting after each row and after each resultset.
            // When set, rows already read are kept, the rest of the reader is left unread, and no
            // error is raised.
            do
            {
                // Create a new data table...
                DataTable schemaTable = reader.GetSchemaTable();
                DataTable dataTable = new DataTable();

                // If you have a schema table, then this is a result set...
                if (schemaTable != null)
                {
                    // A DataRow represents a column in a DataTable (resultset)...
                    for (int counter = 0; counter < schemaTable.Rows.Count; counter++)
                    {
                        // Create a new column and store the data type...
                        DataRow dataRow = schemaTable.Rows[counter];
                        // An unnamed column gets a default name when added. A name already in the
                        // table gets a numeric suffix.
                        string columnName = (string)dataRow["ColumnName"];
                        for (int suffix = 1; dataTable.Columns.Contains(columnName); suffix++)
                            columnName = (string)dataRow["ColumnName"] + suffix;

                        DataColumn column = new DataColumn(columnName, (Type)dataRow["DataType"]);
                        // Add the column to your new data table...
                        dataTable.Columns.Add(column);
                    }

                    // Assign the table...
                    dataSet.Tables.Add(dataTable);

                    // Pull the values! If there are rows...
                    while (reader.Read())
                    {
                        // Create a new row...
                        DataRow row = dataTable.NewRow();

                        // Iterate the fields/columns and assign the value...
                        for (int counter = 0; counter < reader.FieldCount; counter++)
                            row[counter] = reader.GetValue(counter);

                        // Add the row to the result table...
                        dataTable.Rows.Add(row);

                        // Determine if the stop event has been triggered...
                        if (stopEvent != null && stopEvent.WaitOne(0, false))
                            break;
                    }
                }
                else
                {
                    // Create a new column...
                    DataColumn column = new DataColumn("RowsAffected");
                    // The column has DataColumn's default string type, so the count is stored as
                    // text.
                    dataTable.Columns.Add(column);

                    // Assign the table...
                    dataSet.Tables.Add(dataTable);

                    // Create a new row...
                    DataRow row = dataTable.NewRow();
                    row[0] = reader.RecordsAffected;
                    dataTable.Rows.Add(row);
                }

                // Determine if the stop event has been triggered...
                if (stopEvent != null && stopEvent.WaitOne(0, false))
                    break;

                // Point at the next result set...
            } while (reader.NextResult());
            // The reader is not closed here; the caller still owns it.
            return dataSet;
        }

        /// <summary>
        /// Returns a <see cref="DataSetEx"/> generated from a <see cref="SqlDataReader"/> class.
        /// </summary>
        public static DataSetEx ConvertToDataSetEx(SqlDataReader reader, ManualResetEvent stopEvent)
        {
            // Unlike ConvertToDataSet, statements without a resultset add no table.
            DataSetEx dataSetEx = new DataSetEx();

            // Uses the same stop-event polling after each row and each resultset as
            // ConvertToDataSet.
            do
            {
                // Create a new data table...
                DataTable schemaTable = reader.GetSchemaTable();

                // If you have a schema table, then this is a result set...
                if (schemaTable != null)
                {
                    DataTableEx dataTableEx = new DataTableEx();
                    dataTableEx.SetSchema(schemaTable);

                    dataTableEx.Rows.BeginAdd();
                    // Sized once per resultset and refilled by GetValues for each row.
                    object[] buffer = new object[reader.FieldCount];

                    // Pull the values! If there are rows...
                    while (reader.Read())
                    {
                        // Assign the values...
                        reader.GetValues(buffer);
                        dataTableEx.Rows.Add(buffer);

                        // Determine if the stop event has been triggered...
                        if (stopEvent != null && stopEvent.WaitOne(0, false))
                            break;
                    }
                    // EndAdd runs even when the stop event ends the row loop early.
                    dataTableEx.Rows.EndAdd();

                    // Assign the table...
                    dataSetEx.Tables.Add(dataTableEx);
                }

                // Determine if the stop event has been triggered...
                if (stopEvent != null && stopEvent.WaitOne(0, false))
                    break;

                // Point at the next result set...
            } while (reader.NextResult());

            return dataSetEx;
        }
    }
}
