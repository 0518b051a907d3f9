using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;

namespace PeltaVik.Containers.Repository
{
	/// <summary>
	/// Runs dbo.uspGetDynamicContainers and returns its rows as an open reader, a DataSet or a
	/// collection of uspGetDynamicContainersRow.
	/// </summary>
	public class uspGetDynamicContainers
	{
		/// <summary>
		/// Cleared by GetConnection when a Connection is supplied. It is set again when
		/// GetConnection makes its own connection, so that one is disposed.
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
		/// Either Connection or ConnectionString must be set before executing.
		/// </summary>
		public uspGetDynamicContainers()
		{
		}
        /// <summary>
        /// Constructor with supplied connection string
        /// </summary>
        /// <param name="connectionString">A string that contains the connection string that is used to connect to a Microsoft SQL Server database.</param>
        public uspGetDynamicContainers(string connectionString)
		{
			ConnectionString = connectionString;
		}

        /// <summary>
        /// Constructor with supplied <see cref="SqlConnection"/>
        /// </summary>
        /// <param name="connection">An instance of <see cref="SqlConnection"/>.</param>
        public uspGetDynamicContainers(SqlConnection connection)
		{	
			Connection = connection;
		}

        /// <summary>
        /// Constructor with supplied <see cref="SqlConnection"/> and <see cref="SqlTransaction"/>
        /// </summary>
        /// <param name="connection">An instance of <see cref="SqlConnection"/>.</param>
        /// <param name="transaction">An instance of <see cref="SqlTransaction"/>.</param>
        public uspGetDynamicContainers(SqlConnection connection, SqlTransaction transaction)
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
			// No Connection is set, so the instance owns the connection it opens. The returned
			// reader closes that connection when it is disposed.
			uspGetDynamicContainers u = new uspGetDynamicContainers{ ConnectionString = connectionString } ;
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
			uspGetDynamicContainers u = new uspGetDynamicContainers{ ConnectionString = connectionString } ;
			DataSet result = u.ExecuteDataSet() ;
			return result ;
		}

        /// <summary>
        /// Returns a populated, closed collection of <see cref="uspGetDynamicContainersRow"/>.
        /// </summary>
        /// <param name="connectionString">A string that contains the connection string that is used to connect to a Microsoft SQL Server database.</param>
        /// <returns>A populated, closed collection of <see cref="uspGetDynamicContainersRow"/>.</returns>
        public static Collection<uspGetDynamicContainersRow> Execute(string connectionString)
		{
			uspGetDynamicContainers u = new uspGetDynamicContainers{ ConnectionString = connectionString } ;
			Collection<uspGetDynamicContainersRow> result = u.Execute() ;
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
			// The caller must close the returned reader. For a borrowed connection, that does not
			// close the connection.
			SqlDataReader reader ;
			SqlCommand cmd = new SqlCommand();
			SqlConnection conn = GetConnection();

			try 
			{
				cmd.Connection = conn ; 
				// A supplied Transaction must be on the same connection. Null runs the command
				// outside any transaction.
				cmd.Transaction = Transaction;
				cmd.CommandText = "[dbo].[uspGetDynamicContainers]";
				cmd.CommandType = CommandType.StoredProcedure;

				SqlParameter prmReturnValue = cmd.Parameters.Add("@RETURN_VALUE", SqlDbType.Int);
				prmReturnValue.Direction = ParameterDirection.ReturnValue;

				// An already open borrowed connection is reused without being reopened.
				if (conn.State != ConnectionState.Open) conn.Open() ;

				// CloseConnection is used only for an owned connection, so a borrowed connection
				// outlives the reader.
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
				cmd.CommandText = "[dbo].[uspGetDynamicContainers]";
				cmd.CommandType = CommandType.StoredProcedure;

				SqlParameter prmReturnValue = cmd.Parameters.Add("@RETURN_VALUE", SqlDbType.Int);
				prmReturnValue.Direction = ParameterDirection.ReturnValue;

				if (conn.State != ConnectionState.Open) conn.Open() ;

				// Fill leaves the already open connection open. Closing it is handled in the
				// finally block.
				new SqlDataAdapter(cmd).Fill(result);
				// Assumes at least one result set. Tables[0] throws when the procedure returns
				// none.
				RecordsAffected = result.Tables[0].Rows.Count;

				if (prmReturnValue.Value != null && prmReturnValue.Value != DBNull.Value)
				{
					ReturnValue = (int)prmReturnValue.Value;
				}

			}
			finally
			{
				// A borrowed connection is neither closed nor disposed.
				if (_ownsConnection) {
					if (conn.State == ConnectionState.Open) conn.Close();
					conn.Dispose(); 
				}

                cmd.Dispose();
			}

			return result ;
		}

        /// <summary>
        /// Returns a populated, closed collection of <see cref="uspGetDynamicContainersRow"/>.
        /// </summary>
        /// <returns>A closed collection of uspGetDynamicContainers.uspGetDynamicContainersRow.</returns>
        public virtual Collection<uspGetDynamicContainersRow> Execute()
		{
			Collection<uspGetDynamicContainersRow> result = new Collection<uspGetDynamicContainersRow>() ;
			SqlCommand cmd = new SqlCommand();
			SqlConnection conn = GetConnection();

			try 
			{
				cmd.Connection = conn ; 
				cmd.Transaction = Transaction;
				cmd.CommandText = "[dbo].[uspGetDynamicContainers]";
				cmd.CommandType = CommandType.StoredProcedure;

				SqlParameter prmReturnValue = cmd.Parameters.Add("@RETURN_VALUE", SqlDbType.Int);
				prmReturnValue.Direction = ParameterDirection.ReturnValue;

				if (conn.State != ConnectionState.Open) conn.Open() ;

				// Opened without CloseConnection, because the outer finally block closes an owned
				// connection.
				SqlDataReader reader = cmd.ExecuteReader() ;
				try
				{
                	// An empty result gives an empty collection, not null.
                	while (reader.Read())
                	{
                   		uspGetDynamicContainersRow row = new uspGetDynamicContainersRow(reader) ;
                    	result.Add(row) ;
                	}
				}
				finally
				{
					// The reader must be closed before RecordsAffected and the RETURN value are
					// final. A SELECT-only procedure leaves RecordsAffected at -1.
					if (!reader.IsClosed)
					{
						reader.Close() ;
						RecordsAffected = reader.RecordsAffected ;
					}
				}

				// Only valid once the reader is closed above.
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
		/// Returns the borrowed Connection when one is set. Otherwise it builds a new, closed
		/// connection from ConnectionString.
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
	/// Encapsulates an individual dbo.uspGetDynamicContainers record.
    /// </summary>
    [Serializable()]
	public class uspGetDynamicContainersRow
	{
		#region Properties

        /// <summary>
        /// Maps column 0. A database NULL leaves SqlInt32.Null, so check IsNull before reading
        /// Value.
        /// </summary>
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
        public SqlInt32 EnvironmentID
        {
            get 
			{
				return _environmentID;
			}
            set 
			{
				_environmentID = value ;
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
        /// Column 4. It stays SqlInt32.Null when the column is NULL.
        /// </summary>
        public SqlInt32 ParentFolderID
        {
            get 
			{
				return _parentFolderID;
			}
            set 
			{
				_parentFolderID = value ;
			}
        }
        public SqlString Query
        {
            get 
			{
				return _query;
			}
            set 
			{
				_query = value ;
			}
        }
        public SqlString ReferenceContainerPath
        {
            get 
			{
				return _referenceContainerPath;
			}
            set 
			{
				_referenceContainerPath = value ;
			}
        }
        #endregion
		#region Fields

		/// <summary>
		/// Fields start as SQL nulls, so a column that LoadFromReader skips reads as null, not as 0
		/// or an empty string.
		/// </summary>
		private SqlInt32 _iD = SqlInt32.Null;
		private SqlInt32 _environmentID = SqlInt32.Null;
		private SqlString _name = SqlString.Null;
		private SqlString _description = SqlString.Null;
		private SqlInt32 _parentFolderID = SqlInt32.Null;
		private SqlString _query = SqlString.Null;
		private SqlString _referenceContainerPath = SqlString.Null;
        #endregion

        #region Constructor
        /// <summary>
        /// Leaves every property as a SQL null.
        /// </summary>
        public uspGetDynamicContainersRow()
		{
		}

        /// <summary>
        /// Constructs an instance of <see cref="uspGetDynamicContainersRow"/>.
        /// </summary>
        /// <param name="reader">An instance of <see cref="SqlDataReader"/>.</param>
        public uspGetDynamicContainersRow(SqlDataReader reader)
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
			// A null or closed reader leaves all fields null and does not throw. Columns are read
			// by position 0 to 6 in the order ID, EnvironmentID, Name, Description,
			// ParentFolderID, Query, ReferenceContainerPath, so the procedure's column order must
			// match.
			if (reader != null && !reader.IsClosed)
			{
                // GetInt32 throws if the column is not int, so a change of SQL type needs a
                // matching change here.
                if (!reader.IsDBNull(0)) _iD = reader.GetInt32(0);
                if (!reader.IsDBNull(1)) _environmentID = reader.GetInt32(1);
                if (!reader.IsDBNull(2)) _name = reader.GetString(2);
                if (!reader.IsDBNull(3)) _description = reader.GetString(3);
                if (!reader.IsDBNull(4)) _parentFolderID = reader.GetInt32(4);
                if (!reader.IsDBNull(5)) _query = reader.GetString(5);
                if (!reader.IsDBNull(6)) _referenceContainerPath = reader.GetString(6);
			}
		}

		#endregion
	}
}
