using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;

namespace PeltaVik.Containers.Repository
{
	/// <summary>
	/// Runs dbo.uspGetDatabases and returns its rows as an open reader, a DataSet or a typed
	/// collection. The class either borrows a caller's connection or opens and closes its own.
	/// </summary>
	public class uspGetDatabases
	{
		/// <summary>
		/// Starts true and is set to false by GetConnection once a Connection is supplied. It is
		/// set back when GetConnection makes its own connection, so that one is disposed.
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
		/// Leaves ConnectionString empty, so Connection or ConnectionString must be set before any
		/// Execute method is called.
		/// </summary>
		public uspGetDatabases()
		{
		}
        /// <summary>
        /// Constructor with supplied connection string
        /// </summary>
        /// <param name="connectionString">A string that contains the connection string that is used to connect to a Microsoft SQL Server database.</param>
        public uspGetDatabases(string connectionString)
		{
			ConnectionString = connectionString;
		}

        /// <summary>
        /// Constructor with supplied <see cref="SqlConnection"/>
        /// </summary>
        /// <param name="connection">An instance of <see cref="SqlConnection"/>.</param>
        public uspGetDatabases(SqlConnection connection)
		{	
			Connection = connection;
		}

        /// <summary>
        /// Constructor with supplied <see cref="SqlConnection"/> and <see cref="SqlTransaction"/>
        /// </summary>
        /// <param name="connection">An instance of <see cref="SqlConnection"/>.</param>
        /// <param name="transaction">An instance of <see cref="SqlTransaction"/>.</param>
        public uspGetDatabases(SqlConnection connection, SqlTransaction transaction)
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
			// The temporary instance has no Connection, so it always opens its own connection from
			// the string.
			uspGetDatabases u = new uspGetDatabases{ ConnectionString = connectionString } ;
			// The reader is opened with CloseConnection, so disposing it is the only way the new
			// connection gets closed.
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
			uspGetDatabases u = new uspGetDatabases{ ConnectionString = connectionString } ;
			DataSet result = u.ExecuteDataSet() ;
			return result ;
		}

        /// <summary>
        /// Returns a populated, closed collection of <see cref="uspGetDatabasesRow"/>.
        /// </summary>
        /// <param name="connectionString">A string that contains the connection string that is used to connect to a Microsoft SQL Server database.</param>
        /// <returns>A populated, closed collection of <see cref="uspGetDatabasesRow"/>.</returns>
        public static Collection<uspGetDatabasesRow> Execute(string connectionString)
		{
			uspGetDatabases u = new uspGetDatabases{ ConnectionString = connectionString } ;
			Collection<uspGetDatabasesRow> result = u.Execute() ;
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
			// The command is disposed before returning, but the reader stays usable. Closing the
			// reader, and the connection if it is owned, is the caller's job.
			SqlDataReader reader ;
			SqlCommand cmd = new SqlCommand();
			SqlConnection conn = GetConnection();

			try 
			{
				cmd.Connection = conn ; 
				// A null Transaction leaves the command outside any transaction. When a
				// Transaction is set, it must belong to the same connection.
				cmd.Transaction = Transaction;
				cmd.CommandText = "[dbo].[uspGetDatabases]";
				cmd.CommandType = CommandType.StoredProcedure;

				SqlParameter prmReturnValue = cmd.Parameters.Add("@RETURN_VALUE", SqlDbType.Int);
				prmReturnValue.Direction = ParameterDirection.ReturnValue;

				// A borrowed connection that is already open is used as it is, and is left open
				// afterwards.
				if (conn.State != ConnectionState.Open) conn.Open() ;

				// An owned connection is tied to the reader's lifetime. A borrowed one is never
				// closed here.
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
          	// Each call starts with a new DataSet. Every result set the procedure returns becomes
          	// one table in it.
          	DataSet result = new DataSet();
			SqlCommand cmd = new SqlCommand();
			SqlConnection conn = GetConnection();

			try 
			{
				cmd.Connection = conn ; 
				cmd.Transaction = Transaction;
				cmd.CommandText = "[dbo].[uspGetDatabases]";
				cmd.CommandType = CommandType.StoredProcedure;

				SqlParameter prmReturnValue = cmd.Parameters.Add("@RETURN_VALUE", SqlDbType.Int);
				prmReturnValue.Direction = ParameterDirection.ReturnValue;

				if (conn.State != ConnectionState.Open) conn.Open() ;

				// The connection is already open, so Fill does not open or close it.
				new SqlDataAdapter(cmd).Fill(result);
				// Counts rows of the first table only. If the procedure returns no result set,
				// Tables[0] throws.
				RecordsAffected = result.Tables[0].Rows.Count;

				if (prmReturnValue.Value != null && prmReturnValue.Value != DBNull.Value)
				{
					ReturnValue = (int)prmReturnValue.Value;
				}

			}
			finally
			{
				// Only a connection created by GetConnection is closed and disposed here. A
				// borrowed connection keeps its state.
				if (_ownsConnection) {
					if (conn.State == ConnectionState.Open) conn.Close();
					conn.Dispose(); 
				}

                cmd.Dispose();
			}

			return result ;
		}

        /// <summary>
        /// Returns a populated, closed collection of <see cref="uspGetDatabasesRow"/>.
        /// </summary>
        /// <returns>A closed collection of uspGetDatabases.uspGetDatabasesRow.</returns>
        public virtual Collection<uspGetDatabasesRow> Execute()
		{
			Collection<uspGetDatabasesRow> result = new Collection<uspGetDatabasesRow>() ;
			SqlCommand cmd = new SqlCommand();
			SqlConnection conn = GetConnection();

			try 
			{
				cmd.Connection = conn ; 
				cmd.Transaction = Transaction;
				cmd.CommandText = "[dbo].[uspGetDatabases]";
				cmd.CommandType = CommandType.StoredProcedure;

				SqlParameter prmReturnValue = cmd.Parameters.Add("@RETURN_VALUE", SqlDbType.Int);
				prmReturnValue.Direction = ParameterDirection.ReturnValue;

				if (conn.State != ConnectionState.Open) conn.Open() ;

				// Opened without CloseConnection, so the owned connection is closed in the outer
				// finally block, after the reader.
				SqlDataReader reader = cmd.ExecuteReader() ;
				try
				{
                	// Yields one row object per record of the first result set. Any further result
                	// sets are ignored.
                	while (reader.Read())
                	{
                   		uspGetDatabasesRow row = new uspGetDatabasesRow(reader) ;
                    	result.Add(row) ;
                	}
				}
				finally
				{
					// Closing the reader first is what makes RecordsAffected and the return value
					// available. For a plain SELECT, RecordsAffected stays -1.
					if (!reader.IsClosed)
					{
						reader.Close() ;
						RecordsAffected = reader.RecordsAffected ;
					}
				}

				// Read after the reader closes, when SQL Server has delivered the RETURN status.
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
		/// A non-null Connection wins over ConnectionString and marks the connection as borrowed.
		/// Otherwise a new, unopened connection is built from the string each call.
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
}
