using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;

namespace PeltaVik.Containers.Repository
{
    /// <summary>
    /// Stored procedure [dbo].[uspDeleteEnvironment]
    /// </summary>
    public class uspDeleteEnvironment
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

        private SqlInt32 _environmentID = SqlInt32.Null;
        private bool _environmentIDSet;
        /// <summary>
        /// Parameter '@environmentID' description...
        /// </summary>
        public SqlInt32 environmentID
        {
            get { return _environmentID; }
            // Setting the property, even to SqlInt32.Null, marks the parameter as supplied, so an
            // explicit null is still sent.
            set { _environmentID = value; _environmentIDSet = true; }
        }
        
        private SqlInt64 _version = SqlInt64.Null;
        private bool _versionSet;
        /// <summary>
        /// Parameter '@version' description...
        /// </summary>
        public SqlInt64 version
        {
            get { return _version; }
            // Unlike the other delete wrappers, @version here is input only, so this property is
            // never updated by Execute.
            set { _version = value; _versionSet = true; }
        }
        
        /// <summary>
        /// class constructor 
        /// </summary>
        public uspDeleteEnvironment()
        {            
        }

        /// <summary>
        /// class constructor passing in a connection string
        /// </summary>
         public uspDeleteEnvironment(string connectionString)
        {
            this.ConnectionString = connectionString;
         }
        
        /// <summary>
        /// class constructor passing in an open connection
        /// </summary>
        public uspDeleteEnvironment(SqlConnection connection)
        {
            this.Connection = connection;
        }
        
        /// <summary>
        /// class constructor passing in an open connection and transaction
        /// </summary>
        public uspDeleteEnvironment(SqlConnection connection, SqlTransaction transaction)
        {
            this.Connection = connection;
            this.Transaction = transaction;
        }
        
        /// <summary>
        /// Static procedure call which handles connection and calls the stored procedure with all parameters
        /// </summary>
        /// <param name="connectionString">The connection string to be used when calling SP</param>
        public static void Execute(string connectionString, SqlInt32 environmentID, SqlInt64 version)
        {
            // The object initializer runs the setters, so both parameters count as supplied even
            // when the arguments are null.
            uspDeleteEnvironment procedure = new uspDeleteEnvironment
            {
                ConnectionString = connectionString,
                environmentID = environmentID,
                version = version 
            };
            // version is passed by value and nothing is read back, so the caller gets no new
            // version.
            procedure.Execute();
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

                cmd.CommandText = "[dbo].[uspDeleteEnvironment]";
                cmd.CommandType = CommandType.StoredProcedure;

                SqlParameter param;
                param = cmd.Parameters.Add("@RETURN_VALUE", SqlDbType.Int);
                param.Direction = ParameterDirection.ReturnValue;

                param = cmd.Parameters.Add("@environmentID", SqlDbType.Int);
                param.Direction = ParameterDirection.Input;
                if (_environmentIDSet || !environmentID.IsNull)
                {
                    param.Value = environmentID;
                }

                param = cmd.Parameters.Add("@version", SqlDbType.BigInt);
                // Input only: the procedure receives the version but cannot return one through
                // this parameter.
                param.Direction = ParameterDirection.Input;
                if (_versionSet || !version.IsNull)
                {
                    param.Value = version;
                }

                // A borrowed connection may already be open; opening it again would throw.
                if (connection.State != ConnectionState.Open)
                {
                    connection.Open();
                }
                // The return value is only filled in after execution.
                this.RecordsAffected = cmd.ExecuteNonQuery();

                // ReturnValue keeps its earlier value when the procedure returns nothing.
                if (cmd.Parameters["@RETURN_VALUE"].Value != null && cmd.Parameters["@RETURN_VALUE"].Value != DBNull.Value) 
                {
                    this.ReturnValue = (int) cmd.Parameters["@RETURN_VALUE"].Value;
                }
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
