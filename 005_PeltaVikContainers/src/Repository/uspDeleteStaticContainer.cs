using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;

namespace PeltaVik.Containers.Repository
{
    /// <summary>
    /// Stored procedure [dbo].[uspDeleteStaticContainer]
    /// </summary>
    public class uspDeleteStaticContainer
    {
        /// <summary>
        /// Represents the return code (if any) from the stored procedure
        /// </summary>
        public int ReturnValue { get; private set; }
        
        /// <summary>
        /// The string used to create the connection
        /// </summary>
        public string ConnectionString { get; set; } = string.Empty;

        /// <summary>
        /// The connection used for the procedure call (optional)
        /// </summary>
        public SqlConnection Connection { get; set; }

        /// <summary>
        /// The transaction used for the procedure call (optional)
        /// </summary>
        public SqlTransaction Transaction { get; set; }

        /// <summary>
        /// Record Affected from last execution
        /// </summary>
        public int RecordsAffected { get; private set; } = -1;

        /// <summary>
        /// Starts true and becomes false only when GetConnection returns a caller-supplied
        /// Connection, so only connections this class created are closed and disposed.
        /// </summary>
        private bool _ownsConnection = true;

        private SqlInt32 _containerID = SqlInt32.Null;
        private bool _containerIDSet;
        /// <summary>
        /// Parameter '@containerID' description...
        /// </summary>
        public SqlInt32 containerID
        {
            get { return _containerID; }
            // Setting the property, even to SqlInt32.Null, marks the parameter as supplied, so an
            // explicit null is still sent.
            set { _containerID = value; _containerIDSet = true; }
        }
        
        private SqlInt64 _version = SqlInt64.Null;
        private bool _versionSet;
        /// <summary>
        /// Parameter '@version' description...
        /// </summary>
        public SqlInt64 version
        {
            get { return _version; }
            // The set flag also chooses the direction of @version: InputOutput once set, Output
            // otherwise, so the server's version is always read back.
            set { _version = value; _versionSet = true; }
        }
        
        /// <summary>
        /// class constructor 
        /// </summary>
        public uspDeleteStaticContainer()
        {            
        }

        /// <summary>
        /// class constructor passing in a connection string
        /// </summary>
         public uspDeleteStaticContainer(string connectionString)
        {
            this.ConnectionString = connectionString;
         }
        
        /// <summary>
        /// class constructor passing in an open connection
        /// </summary>
        public uspDeleteStaticContainer(SqlConnection connection)
        {
            this.Connection = connection;
        }
        
        /// <summary>
        /// class constructor passing in an open connection and transaction
        /// </summary>
        public uspDeleteStaticContainer(SqlConnection connection, SqlTransaction transaction)
        {
            this.Connection = connection;
            this.Transaction = transaction;
        }
        
        /// <summary>
        /// Static procedure call which handles connection and calls the stored procedure with all parameters
        /// </summary>
        /// <param name="connectionString">The connection string to be used when calling SP</param>
        public static void Execute(string connectionString, SqlInt32 containerID, ref SqlInt64 version)
        {
            // The object initializer runs the setters, so both parameters count as supplied even
            // when the arguments are null.
            uspDeleteStaticContainer procedure = new uspDeleteStaticContainer
            {
                ConnectionString = connectionString,
                containerID = containerID,
                version = version 
            };
            procedure.Execute();
            // Copies the version the procedure returned back to the caller through the ref
            // argument.
            version = procedure.version;
        }

        /// <summary>
        /// Call stored procedure using instance properities to call stored procedure
        /// </summary>
        /// <exception cref="System.Exception">A connection failure or other error occurs</exception>
        public virtual void Execute()
        {
            SqlCommand cmd = new SqlCommand();
            // The connection is fetched before the try block, so a failure here leaves nothing to
            // clean up.
            SqlConnection connection = this.GetConnection();            
            try
            {
                cmd.Connection = connection;
                // This must be the transaction active on the borrowed connection, or null when no
                // transaction is used.
                cmd.Transaction = this.Transaction;

                cmd.CommandText = "[dbo].[uspDeleteStaticContainer]";
                cmd.CommandType = CommandType.StoredProcedure;

                SqlParameter param;
                param = cmd.Parameters.Add("@RETURN_VALUE", SqlDbType.Int);
                param.Direction = ParameterDirection.ReturnValue;

                param = cmd.Parameters.Add("@containerID", SqlDbType.Int);
                param.Direction = ParameterDirection.Input;
                if (_containerIDSet || !containerID.IsNull)
                {
                    param.Value = containerID;
                }

                param = cmd.Parameters.Add("@version", SqlDbType.BigInt);
                // Output-only when never set, so the procedure can still return a version the
                // caller did not supply.
                param.Direction = _versionSet ? ParameterDirection.InputOutput : ParameterDirection.Output;
                if (_versionSet || !version.IsNull)
                {
                    param.Value = version;
                }

                // A borrowed connection may already be open; opening it again would throw.
                if (connection.State != ConnectionState.Open)
                {
                    connection.Open();
                }
                // Output and return values are only filled in after execution, so they are read
                // below and not before.
                this.RecordsAffected = cmd.ExecuteNonQuery();

                // ReturnValue keeps its earlier value when the procedure returns nothing.
                if (cmd.Parameters["@RETURN_VALUE"].Value != null && cmd.Parameters["@RETURN_VALUE"].Value != DBNull.Value) 
                {
                    this.ReturnValue = (int) cmd.Parameters["@RETURN_VALUE"].Value;
                }

                // The value may still be the SqlInt64 that was sent, or a boxed Int64 or DBNull
                // from the server; DBNull and null both become SqlInt64.Null.
                if (cmd.Parameters["@version"].Value != null) 
                {
                    if (cmd.Parameters["@version"].Value is SqlInt64)
                        this.version = (SqlInt64)cmd.Parameters["@version"].Value;
                    else
                        this.version = (cmd.Parameters["@version"].Value != DBNull.Value) ? new SqlInt64((Int64)cmd.Parameters["@version"].Value) : SqlInt64.Null;
                }
                else
                    this.version = SqlInt64.Null;
            }
            finally
            {
                // A caller-supplied connection is left open and undisposed so the caller can keep
                // using it and its transaction.
                if (_ownsConnection)
                {
                    if (connection.State == ConnectionState.Open)
                    {
                        connection.Close();
                    }
                    connection.Dispose();
                }                
                cmd.Dispose();
            }
        }

        /// <summary>
        /// Returns the instance connection or a new connection
        /// </summary>
        /// <returns>A SqlConnection object</returns>
        private SqlConnection GetConnection()
        {
            _ownsConnection = true;
            if (this.Connection != null) 
            {
                _ownsConnection = false;
                return this.Connection;
            }
            return new SqlConnection(this.ConnectionString);
        }
    }
}
