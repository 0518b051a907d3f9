/*
 * Copies the aggregated tables of a DataGroupEx into named target tables with SqlBulkCopy, as a
 * kind of DatabaseExecutioner. InternalExecute returns early unless the Execute option is set and
 * no-exec, parse-only and show-plan settings are off; otherwise it hands over to the base class.
 * InternalDatabaseExecute creates one SqlBulkCopy for the whole run and writes each named table in
 * turn. Errors are recorded into the given data set instead of being thrown, and a per-table row
 * count is stored in RowsCopied. The bulkCopy field is shared with the SqlRowsCopied handler,
 * which aborts the copy once Canceling is set.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using PeltaVik.Data;
using PeltaVik.Diagnostics;
using PeltaVik.Packages;

namespace PeltaVik.Harvest.Engine
{
    public class SqlBulkCopyExecutioner : DatabaseExecutioner
    {
        /// <summary>
        /// Holds a live SqlBulkCopy only while InternalDatabaseExecute runs; it is null before and
        /// after.
        /// </summary>
        private SqlBulkCopy bulkCopy;
        /// <summary> Gets or sets the target table names. </summary>
        /// <value> The target table names. </value>
        public ExplicitTableNameCollection TableNames { get; set; } = new ExplicitTableNameCollection();
        /// <summary> Gets or sets the data group. </summary>
        /// <value> The data group. </value>
        public DataGroupEx DataGroupEx { get; set; }
        public bool ExcludeFakeColumns { get; set; }
        private readonly object bulkCopyLock = new object();
        /// <summary>
        /// Holds one count per TableNames entry, at the same index; it is reallocated on each run.
        /// </summary>
        public long[] RowsCopied { get; protected set; }
        private int sqlBulkBatchSize;
        public int SqlBulkBatchSize
        {
            get { return this.sqlBulkBatchSize; }
            set
            {
                // Zero or negative input is stored as 0, so -5 becomes 0. With 0, SqlBulkCopy
                // sends everything as one batch and NotifyAfter 0 raises no SqlRowsCopied events,
                // so cancellation cannot abort mid-copy.
                this.sqlBulkBatchSize = value<=0 ? 0 : value;
            }
        }

        public SqlBulkCopyOptions SqlBulkCopyOptions { get; set; }

        public SqlBulkCopyExecutioner()
            : this(ServerLimitCheck.TrackAndValidate, null)
        {
          
        }

        /// <summary> Initializes a new instance of the <see cref="SqlBulkCopyExecutioner" /> class. </summary>
        /// <param name="serverLimitCheck"> The server limit check. </param>
        /// <param name="connectionSettings"> The connection settings. </param>
        public SqlBulkCopyExecutioner(ServerLimitCheck serverLimitCheck, ConnectionSettings connectionSettings)
            : base(serverLimitCheck, connectionSettings)
        {
        }

        /// <summary> Bulk copies the aggregated tables to their target tables. </summary>
        /// <param name="connection"> The connection. </param>
        /// <param name="dataSet"> The data set. </param>
        protected override void InternalDatabaseExecute(SqlConnection connection, DataSetEx dataSet)
        {
            // Returning here leaves the data set untouched, so WasCancelled is not set either.
            if (this.DataGroupEx == null ||this.TableNames==null || this.TableNames.Count==0) return;

            #region Create the BulkCopy object
            lock (this.bulkCopyLock)
            {
                this.bulkCopy = new SqlBulkCopy(connection, this.SqlBulkCopyOptions, null)
                {
                    BatchSize = this.SqlBulkBatchSize,
                    NotifyAfter = this.SqlBulkBatchSize,
                    BulkCopyTimeout = ConnectionSettings.Instance.BulkCopyTimeout
                };
                this.bulkCopy.SqlRowsCopied += this.bulkCopy_SqlRowsCopied;
            }
            #endregion
            try
            {
                // Every slot starts at 0; skipped or failed entries keep a count derived in the
                // finally block below.
                this.RowsCopied = new long[this.TableNames.Count];

                for (int i = 0; i < this.TableNames.Count; i++)
                {
                    ExplicitTableName tableName = this.TableNames[i];
                    this.RowsCopied[i] = 0;
                    #region Must have a valid target table
                    // Null or unnamed entries are skipped, and their count stays 0.
                    if (string.IsNullOrEmpty(tableName?.Name)) continue;
                    #endregion Must have a valid target table
                    Boolean catchBlockEntered = false; // Used to adjust the amount of rows actually copied for an exception
                    try
                    {
                        // ID is one-based: ID 1 selects AggregatedTables[0]. A bad ID throws here
                        // and goes to the general catch below.
                        DataTableEx table = this.DataGroupEx.AggregatedTables[tableName.ID - 1];
                        this.bulkCopy.DestinationTableName = tableName.Name;
                        this.bulkCopy.WriteToServer(new DataTableExReader(table, this.ExcludeFakeColumns));
                    }
                    catch (SqlException ex)
                    {
                        // While canceling, an aborted copy records its errors but does not mark
                        // the executioner failed.
                        if (!this.Canceling)
                        {
                            this.IsFailed = true;
                        }
                        dataSet.HasErrors = true;
                        foreach (SqlError item in ex.Errors)
                        {
                            dataSet.Messages.Add(new DataMessageEx(item, 0));
                        }
                        catchBlockEntered = true;
                    }
                    catch (System.Exception ex)
                    {
                        // Exceptions that IsCatchableException rejects are rethrown; the outer
                        // finally still closes bulkCopy.
                        if (ExceptionEx.IsCatchableException(ex))
                        {
                            if (!this.Canceling)
                            {
                                this.IsFailed = true;
                            }
                            dataSet.HasErrors = true;
                            dataSet.Messages.Add(new DataMessageEx(string.Format("An error occurred while bulk copying the data to '{0}':\r\n  - {1}", tableName.Name, Lawg.GetExceptionMessages(ex))));
                            catchBlockEntered = true;
                        }
                        else
                        {
                            throw;
                        }
                    }
                    finally
                    {
                        // Reads the library's private _rowsCopied field by name through
                        // reflection.
                        this.RowsCopied[i]= TypeEx.GetFieldValue<SqlBulkCopy, Int32>(this.bulkCopy, "_rowsCopied");
                        if (catchBlockEntered)
                        {
                            // After an error the rows of the unfinished batch are not counted.
                            // With BatchSize 0 the whole copy is one batch, so the count is 0.
                            if (this.bulkCopy.BatchSize == 0)
                            {
                                this.RowsCopied[i] = 0;
                            }
                            else
                            {
                                // For example, with BatchSize 1000, 2500 copied gives 1500, while
                                // 500 copied gives -500, which is clamped to 0.
                                this.RowsCopied[i] -= this.bulkCopy.BatchSize;
                                if (this.RowsCopied[i] <0) this.RowsCopied[i] = 0;
                            }
                        }
                    }
                }
            }
            finally
            {
                // Runs on every exit, including rethrown exceptions, so the data set always
                // reflects the cancel state.
                dataSet.WasCancelled = this.Canceling;
                lock (this.bulkCopyLock)
                {
                    // Closing and clearing happen under the same lock as creation.
                    this.bulkCopy.Close();
                    this.bulkCopy = null;
                }
            }
        }
        /// <summary> Runs the bulk copy when execution is enabled. </summary>
        /// <param name="state"> The state. </param>
        protected override void InternalExecute(object state)
        {
            #region Must have executions options and be enabled
            // Flag test: ExecutionOptions of TestConnect alone (0x08) ANDed with Execute (0x01)
            // gives 0, so nothing runs.
            if ((DatabaseExecutionOptions.Execute & this.ExecutionOptions) == 0
                || ConnectionSettings.NoExec
                || ConnectionSettings.ParseOnly
                || ConnectionSettings.ShowPlanText) return;
            #endregion
            base.InternalExecute(state);
        }

        private void bulkCopy_SqlRowsCopied(object sender, SqlRowsCopiedEventArgs e)
        {
            // Setting Abort makes WriteToServer throw, and the catches above record that exception
            // as an error for the current table.
            if (this.Canceling)
            {
                e.Abort = true;
            }
        }
    }
}
