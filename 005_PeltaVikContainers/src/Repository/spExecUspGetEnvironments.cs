using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;

namespace PeltaVik.Containers.Repository
{
	/// <summary>
	/// Runs dbo.uspGetEnvironments and returns its rows as an open reader, a DataSet or a
	/// collection of uspGetEnvironmentsRow.
	/// </summary>
	public class uspGetEnvironments
	{
		/// <summary>
		/// Becomes false the first time GetConnection sees a Connection, and true again when it makes
		/// its own connection.
		/// </summary>
		private bool _ownsConnection = true;
        /// <summary>
        /// Get/Set Connection
        /// </summary>
        public SqlConnection Connection { get; set; }
        /// <summary>
        /// Gets/Sets Transaction
        /// </summary>
        public SqlTransaction Transaction { get; set; }
		/// <summary>
        /// Gets RecordsAffected
		/// </summary>
		public int RecordsAffected { get; private set; } = -1;
        /// <summary>
        /// Gets/Sets ConnectionString
        /// </summary>
        public string ConnectionString { get; set; } = string.Empty;
        /// <summary>
        /// Gets Return Value. After ExecuteReader it is the procedure's, which arrives once the reader has been closed.
        /// </summary>
        public int ReturnValue
        {
            get { return _readerReturnValue != null && _readerReturnValue.Value is int ? (int)_readerReturnValue.Value : _returnValue; }
            private set { _returnValue = value; _readerReturnValue = null; }
        }
        private int _returnValue;
        private SqlParameter _readerReturnValue;

		#region Constructor

		/// <summary>
		/// Set Connection or ConnectionString before executing.
		/// </summary>
		public uspGetEnvironments()
		{
		}
        /// <summary>
        /// Constructor with supplied connection string
        /// </summary>
        /// <param name="connectionString">A string that contains the connection string that is used to connect to a Microsoft SQL Server database.</param>
        public uspGetEnvironments(string connectionString)
		{
			ConnectionString = connectionString;
		}

        /// <summary>
        /// Constructor with supplied <see cref="SqlConnection"/>
        /// </summary>
        /// <param name="connection">An instance of <see cref="SqlConnection"/>.</param>
        public uspGetEnvironments(SqlConnection connection)
		{	
			Connection = connection;
		}

        /// <summary>
        /// Constructor with supplied <see cref="SqlConnection"/> and <see cref="SqlTransaction"/>
        /// </summary>
        /// <param name="connection">An instance of <see cref="SqlConnection"/>.</param>
        /// <param name="transaction">An instance of <see cref="SqlTransaction"/>.</param>
        public uspGetEnvironments(SqlConnection connection, SqlTransaction transaction)
		{
			Connection = connection ;
			Transaction = transaction ;
		}

        #endregion

        #region Static Methods
        /// <summary>
        /// Returns a populated, unclosed instance of <see cref="SqlDataReader"/>.
        /// </summary>
        /// <param name="connectionString">A string that contains the connection string that is used to connect to a Microsoft SQL Server database.</param>
        /// <returns>An unclosed instance of <see cref="SqlDataReader"/>.</returns>
        public static SqlDataReader ExecuteReader(string connectionString)
		{
			// This instance opens its own connection, which the returned reader closes when the
			// reader is closed.
			uspGetEnvironments u = new uspGetEnvironments{ ConnectionString = connectionString } ;
			SqlDataReader result = u.ExecuteReader() ;
			return result ;
		}

        /// <summary>
        /// Returns a populated instance of <see cref="DataSet"/>.
        /// </summary>
        /// <param name="connectionString">A string that contains the connection string that is used to connect to a Microsoft SQL Server database.</param>
        /// <returns>A <see cref="DataSet"/> containing the result set from the execution of the procedure.</returns>
        public static DataSet ExecuteDataSet(string connectionString)
		{
			uspGetEnvironments u = new uspGetEnvironments{ ConnectionString = connectionString } ;
			DataSet result = u.ExecuteDataSet() ;
			return result ;
		}

        /// <summary>
        /// Returns a populated, closed collection of <see cref="uspGetEnvironmentsRow"/>.
        /// </summary>
        /// <param name="connectionString">A string that contains the connection string that is used to connect to a Microsoft SQL Server database.</param>
        /// <returns>A populated, closed collection of <see cref="uspGetEnvironmentsRow"/>.</returns>
        public static Collection<uspGetEnvironmentsRow> Execute(string connectionString)
		{
			uspGetEnvironments u = new uspGetEnvironments{ ConnectionString = connectionString } ;
			Collection<uspGetEnvironmentsRow> result = u.Execute() ;
			return result ;
		}
        #endregion

        #region Instance Methods
        /// <summary>
        /// Returns a populated, unclosed instance of <see cref="SqlDataReader"/>.
        /// </summary>
        /// <returns>An unclosed instance of <see cref="SqlDataReader"/>.</returns>
        public virtual SqlDataReader ExecuteReader()
		{
			// The command is disposed in the finally block, but the reader stays open. The caller
			// must close it.
			SqlDataReader reader ;
			SqlCommand cmd = new SqlCommand();
			SqlConnection conn = GetConnection();

			try 
			{
				cmd.Connection = conn ; 
				// Null means no transaction. A non-null Transaction must belong to the connection
				// used.
				cmd.Transaction = Transaction;
				cmd.CommandText = "[dbo].[uspGetEnvironments]";
				cmd.CommandType = CommandType.StoredProcedure;

				SqlParameter prmReturnValue = cmd.Parameters.Add("@RETURN_VALUE", SqlDbType.Int);
				prmReturnValue.Direction = ParameterDirection.ReturnValue;

				// A borrowed connection that is already open is used as it is.
				if (conn.State != ConnectionState.Open) conn.Open() ;

				// Only an owned connection closes with the reader.
				reader = _ownsConnection ? cmd.ExecuteReader(CommandBehavior.CloseConnection) : cmd.ExecuteReader() ;
				// The RETURN status arrives once the reader has been closed, and ReturnValue gives it then.
				_readerReturnValue = prmReturnValue;

			}
			catch
			{
				if (_ownsConnection) conn.Dispose();
				throw;
			}
			finally
			{
				cmd.Dispose();
			}

			return reader ;
		}

        /// <summary>
        /// Returns a populated instance of <see cref="DataSet"/>.
        /// </summary>
        public virtual DataSet ExecuteDataSet()
		{
          	DataSet result = new DataSet();
			SqlCommand cmd = new SqlCommand();
			SqlConnection conn = GetConnection();

			try 
			{
				cmd.Connection = conn ; 
				cmd.Transaction = Transaction;
				cmd.CommandText = "[dbo].[uspGetEnvironments]";
				cmd.CommandType = CommandType.StoredProcedure;

				SqlParameter prmReturnValue = cmd.Parameters.Add("@RETURN_VALUE", SqlDbType.Int);
				prmReturnValue.Direction = ParameterDirection.ReturnValue;

				if (conn.State != ConnectionState.Open) conn.Open() ;

				// Fill uses the open connection and does not close it.
				new SqlDataAdapter(cmd).Fill(result);
				// Counts only the first table. If there is no result set, Tables[0] throws.
				RecordsAffected = result.Tables[0].Rows.Count;

				if (prmReturnValue.Value != null && prmReturnValue.Value != DBNull.Value)
				{
					ReturnValue = (int)prmReturnValue.Value;
				}

			}
			finally
			{
				// Leaves a borrowed connection open and undisposed.
				if (_ownsConnection) {
					if (conn.State == ConnectionState.Open) conn.Close();
					conn.Dispose(); 
				}

                cmd.Dispose();
			}

			return result ;
		}

        /// <summary>
        /// Returns a populated, closed collection of <see cref="uspGetEnvironmentsRow"/>.
        /// </summary>
        /// <returns>A closed collection of uspGetEnvironments.uspGetEnvironmentsRow.</returns>
        public virtual Collection<uspGetEnvironmentsRow> Execute()
		{
			Collection<uspGetEnvironmentsRow> result = new Collection<uspGetEnvironmentsRow>() ;
			SqlCommand cmd = new SqlCommand();
			SqlConnection conn = GetConnection();

			try 
			{
				cmd.Connection = conn ; 
				cmd.Transaction = Transaction;
				cmd.CommandText = "[dbo].[uspGetEnvironments]";
				cmd.CommandType = CommandType.StoredProcedure;

				SqlParameter prmReturnValue = cmd.Parameters.Add("@RETURN_VALUE", SqlDbType.Int);
				prmReturnValue.Direction = ParameterDirection.ReturnValue;

				if (conn.State != ConnectionState.Open) conn.Open() ;

				// Opened without CloseConnection, because the outer finally block handles an owned
				// connection.
				SqlDataReader reader = cmd.ExecuteReader() ;
				try
				{
                	// No rows gives an empty collection.
                	while (reader.Read())
                	{
                   		uspGetEnvironmentsRow row = new uspGetEnvironmentsRow(reader) ;
                    	result.Add(row) ;
                	}
				}
				finally
				{
					// Closing the reader makes RecordsAffected and the return value final.
					// RecordsAffected stays -1 for a pure SELECT.
					if (!reader.IsClosed)
					{
						reader.Close() ;
						RecordsAffected = reader.RecordsAffected ;
					}
				}

				// Read after the reader is closed, when the RETURN status has arrived.
				if (prmReturnValue.Value != null && prmReturnValue.Value != DBNull.Value)
				{
					ReturnValue = (int)prmReturnValue.Value;
				}

			}
			finally
			{
				if (_ownsConnection) {
					if (conn.State == ConnectionState.Open) conn.Close();
					conn.Dispose(); 
				}

                cmd.Dispose();
			}

			return result ;
		}
		#endregion

		#region Private
		/// <summary>
		/// Prefers the supplied Connection and marks it as borrowed. Otherwise a new, unopened
		/// connection is created from ConnectionString.
		/// </summary>
		private SqlConnection GetConnection()
		{
			_ownsConnection = true;
			if (Connection != null)
			{
				_ownsConnection = false;
				return Connection ;
			}
			else
				return new SqlConnection(ConnectionString) ;
		}
		#endregion
	}

	/// <summary>
	/// Encapsulates an individual dbo.uspGetEnvironments record.
    /// </summary>
    [Serializable()]
	public class uspGetEnvironmentsRow
	{
		#region Properties

        public SqlInt32 ID
        {
            get 
			{
				return _iD;
			}
            set 
			{
				_iD = value ;
			}
        }
        public SqlString Name
        {
            get 
			{
				return _name;
			}
            set 
			{
				_name = value ;
			}
        }
        public SqlString Description
        {
            get 
			{
				return _description;
			}
            set 
			{
				_description = value ;
			}
        }
        /// <summary>
        /// Read with GetInt64, so column 3 must be bigint.
        /// </summary>
        public SqlInt64 Version
        {
            get 
			{
				return _version;
			}
            set 
			{
				_version = value ;
			}
        }
        #endregion
		#region Fields

		/// <summary>
		/// Every field starts as a SQL null, which is what a NULL column leaves in place.
		/// </summary>
		private SqlInt32 _iD = SqlInt32.Null;
		private SqlString _name = SqlString.Null;
		private SqlString _description = SqlString.Null;
		private SqlInt64 _version = SqlInt64.Null;
        #endregion

        #region Constructor
        /// <summary>
        /// Creates a row with every property null.
        /// </summary>
        public uspGetEnvironmentsRow()
		{
		}

        /// <summary>
        /// Constructs an instance of <see cref="uspGetEnvironmentsRow"/>.
        /// </summary>
        /// <param name="reader">An instance of <see cref="SqlDataReader"/>.</param>
        public uspGetEnvironmentsRow(SqlDataReader reader)
		{
		    LoadFromReader(reader) ;
		}

		#endregion

		#region LoadFromReader

        /// <summary>
        /// Loads properties for this class from <see cref="SqlDataReader"/>. 
        /// </summary>
        /// <param name="reader">An instance of <see cref="SqlDataReader"/>.</param>
        protected void LoadFromReader(SqlDataReader reader)
		{
			// A null or closed reader leaves the row all-null without throwing. Columns are read
			// by position 0 to 3 as ID, Name, Description, Version, so the procedure's output
			// order must not change.
			if (reader != null && !reader.IsClosed)
			{
                if (!reader.IsDBNull(0)) _iD = reader.GetInt32(0);
                if (!reader.IsDBNull(1)) _name = reader.GetString(1);
                if (!reader.IsDBNull(2)) _description = reader.GetString(2);
                // Column 3 must be bigint, or GetInt64 throws an InvalidCastException.
                if (!reader.IsDBNull(3)) _version = reader.GetInt64(3);
			}
		}

		#endregion
	}
}
