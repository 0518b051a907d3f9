using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;

namespace PeltaVik.Containers.Repository
{
	/// <summary>
	/// Runs dbo.uspGetEnvironmentVariables and returns its rows as an open reader, a DataSet or a
	/// collection of uspGetEnvironmentVariablesRow.
	/// </summary>
	public class uspGetEnvironmentVariables
	{
		/// <summary>
		/// Set to false by GetConnection when a Connection is supplied. It is set again when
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
		/// Connection or ConnectionString must be set before executing.
		/// </summary>
		public uspGetEnvironmentVariables()
		{
		}
        /// <summary>
        /// Constructor with supplied connection string
        /// </summary>
        /// <param name="connectionString">A string that contains the connection string that is used to connect to a Microsoft SQL Server database.</param>
        public uspGetEnvironmentVariables(string connectionString)
		{
			ConnectionString = connectionString;
		}

        /// <summary>
        /// Constructor with supplied <see cref="SqlConnection"/>
        /// </summary>
        /// <param name="connection">An instance of <see cref="SqlConnection"/>.</param>
        public uspGetEnvironmentVariables(SqlConnection connection)
		{	
			Connection = connection;
		}

        /// <summary>
        /// Constructor with supplied <see cref="SqlConnection"/> and <see cref="SqlTransaction"/>
        /// </summary>
        /// <param name="connection">An instance of <see cref="SqlConnection"/>.</param>
        /// <param name="transaction">An instance of <see cref="SqlTransaction"/>.</param>
        public uspGetEnvironmentVariables(SqlConnection connection, SqlTransaction transaction)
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
			// Uses an owned connection that is closed when the returned reader is closed.
			uspGetEnvironmentVariables u = new uspGetEnvironmentVariables{ ConnectionString = connectionString } ;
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
			uspGetEnvironmentVariables u = new uspGetEnvironmentVariables{ ConnectionString = connectionString } ;
			DataSet result = u.ExecuteDataSet() ;
			return result ;
		}

        /// <summary>
        /// Returns a populated, closed collection of <see cref="uspGetEnvironmentVariablesRow"/>.
        /// </summary>
        /// <param name="connectionString">A string that contains the connection string that is used to connect to a Microsoft SQL Server database.</param>
        /// <returns>A populated, closed collection of <see cref="uspGetEnvironmentVariablesRow"/>.</returns>
        public static Collection<uspGetEnvironmentVariablesRow> Execute(string connectionString)
		{
			uspGetEnvironmentVariables u = new uspGetEnvironmentVariables{ ConnectionString = connectionString } ;
			Collection<uspGetEnvironmentVariablesRow> result = u.Execute() ;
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
			// The returned reader outlives the disposed command. The caller must close it.
			SqlDataReader reader ;
			SqlCommand cmd = new SqlCommand();
			SqlConnection conn = GetConnection();

			try 
			{
				cmd.Connection = conn ; 
				// A supplied Transaction must be on the same connection. Null runs without a
				// transaction.
				cmd.Transaction = Transaction;
				cmd.CommandText = "[dbo].[uspGetEnvironmentVariables]";
				cmd.CommandType = CommandType.StoredProcedure;

				SqlParameter prmReturnValue = cmd.Parameters.Add("@RETURN_VALUE", SqlDbType.Int);
				prmReturnValue.Direction = ParameterDirection.ReturnValue;

				// An already open borrowed connection is not reopened.
				if (conn.State != ConnectionState.Open) conn.Open() ;

				// Ties closing the connection to the reader only when the connection is owned.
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
				cmd.CommandText = "[dbo].[uspGetEnvironmentVariables]";
				cmd.CommandType = CommandType.StoredProcedure;

				SqlParameter prmReturnValue = cmd.Parameters.Add("@RETURN_VALUE", SqlDbType.Int);
				prmReturnValue.Direction = ParameterDirection.ReturnValue;

				if (conn.State != ConnectionState.Open) conn.Open() ;

				// Fill does not close the already open connection.
				new SqlDataAdapter(cmd).Fill(result);
				// Assumes the procedure returns a result set. Tables[0] throws otherwise.
				RecordsAffected = result.Tables[0].Rows.Count;

				if (prmReturnValue.Value != null && prmReturnValue.Value != DBNull.Value)
				{
					ReturnValue = (int)prmReturnValue.Value;
				}

			}
			finally
			{
				// A borrowed connection is left as the caller gave it.
				if (_ownsConnection) {
					if (conn.State == ConnectionState.Open) conn.Close();
					conn.Dispose(); 
				}

                cmd.Dispose();
			}

			return result ;
		}

        /// <summary>
        /// Returns a populated, closed collection of <see cref="uspGetEnvironmentVariablesRow"/>.
        /// </summary>
        /// <returns>A closed collection of uspGetEnvironmentVariables.uspGetEnvironmentVariablesRow.</returns>
        public virtual Collection<uspGetEnvironmentVariablesRow> Execute()
		{
			Collection<uspGetEnvironmentVariablesRow> result = new Collection<uspGetEnvironmentVariablesRow>() ;
			SqlCommand cmd = new SqlCommand();
			SqlConnection conn = GetConnection();

			try 
			{
				cmd.Connection = conn ; 
				cmd.Transaction = Transaction;
				cmd.CommandText = "[dbo].[uspGetEnvironmentVariables]";
				cmd.CommandType = CommandType.StoredProcedure;

				SqlParameter prmReturnValue = cmd.Parameters.Add("@RETURN_VALUE", SqlDbType.Int);
				prmReturnValue.Direction = ParameterDirection.ReturnValue;

				if (conn.State != ConnectionState.Open) conn.Open() ;

				// The outer finally block closes an owned connection, so CloseConnection is not
				// used here.
				SqlDataReader reader = cmd.ExecuteReader() ;
				try
				{
                	// An empty result yields an empty collection.
                	while (reader.Read())
                	{
                   		uspGetEnvironmentVariablesRow row = new uspGetEnvironmentVariablesRow(reader) ;
                    	result.Add(row) ;
                	}
				}
				finally
				{
					// RecordsAffected and the RETURN value are final only after the reader is
					// closed. A SELECT leaves RecordsAffected at -1.
					if (!reader.IsClosed)
					{
						reader.Close() ;
						RecordsAffected = reader.RecordsAffected ;
					}
				}

				// Valid only after the reader is closed above.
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
		/// A set Connection is borrowed and takes precedence. Otherwise a new, closed connection is
		/// built from ConnectionString.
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
	/// Encapsulates an individual dbo.uspGetEnvironmentVariables record.
    /// </summary>
    [Serializable()]
	public class uspGetEnvironmentVariablesRow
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
        /// <summary>
        /// Column 3. It stays SqlString.Null when the database value is NULL.
        /// </summary>
        public SqlString Value
        {
            get 
			{
				return _value;
			}
            set 
			{
				_value = value ;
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
        #endregion
		#region Fields

		/// <summary>
		/// SQL-null defaults let NULL columns and the parameterless constructor leave properties
		/// null.
		/// </summary>
		private SqlInt32 _iD = SqlInt32.Null;
		private SqlInt32 _environmentID = SqlInt32.Null;
		private SqlString _name = SqlString.Null;
		private SqlString _value = SqlString.Null;
		private SqlString _description = SqlString.Null;
        #endregion

        #region Constructor
        /// <summary>
        /// All properties start as SQL nulls.
        /// </summary>
        public uspGetEnvironmentVariablesRow()
		{
		}

        /// <summary>
        /// Constructs an instance of <see cref="uspGetEnvironmentVariablesRow"/>.
        /// </summary>
        /// <param name="reader">An instance of <see cref="SqlDataReader"/>.</param>
        public uspGetEnvironmentVariablesRow(SqlDataReader reader)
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
			// A null or closed reader leaves the row all-null. Columns are read by position 0 to 4
			// as ID, EnvironmentID, Name, Value, Description, so the procedure must keep that
			// order.
			if (reader != null && !reader.IsClosed)
			{
                // GetInt32 requires an int column and throws on any other type.
                if (!reader.IsDBNull(0)) _iD = reader.GetInt32(0);
                if (!reader.IsDBNull(1)) _environmentID = reader.GetInt32(1);
                if (!reader.IsDBNull(2)) _name = reader.GetString(2);
                if (!reader.IsDBNull(3)) _value = reader.GetString(3);
                if (!reader.IsDBNull(4)) _description = reader.GetString(4);
			}
		}

		#endregion
	}
}
