/*
 * Runs the dbo.uspGetFolders stored procedure and hands back its rows in one of three shapes: a
 * live SqlDataReader, a filled DataSet, or a Collection with one uspGetFoldersRow per reader row.
 * Each execute method builds its own SqlCommand, which carries only a return-value parameter. It
 * gets a connection from GetConnection and opens it if needed. A connection made here is closed
 * before the method returns, or, for the reader, when the reader closes. A caller-supplied
 * Connection and Transaction are used as given and left open. RecordsAffected and ReturnValue
 * describe the last call on the instance, and the static helpers make a throwaway instance, so
 * callers of those never see them.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Collections.ObjectModel;

namespace PeltaVik.Containers.Repository
{
	/// <summary>
	/// Class which represents the dbo.uspGetFolders stored procedure result set row. To view the definition of the stored procedure, see <see cref="uspGetFolders"/> class.
	/// </summary>
	[Serializable]
	public class uspGetFoldersRow
	{
		public uspGetFoldersRow()
		{
		}

		public uspGetFoldersRow(SqlDataReader reader)
		{
			// Fills the fields from the reader's current row, so the reader must already be
			// positioned by a call to Read.
			LoadFromReader(reader);
		}

		/// <summary>
		/// Reads columns by ordinal 0 to 4, so the procedure must keep the column order ID,
		/// EnvironmentID, Name, Description, ParentFolderID. A NULL column leaves the matching
		/// field at its Null default. A null or closed reader leaves every field at its default
		/// instead of throwing.
		/// </summary>
		protected void LoadFromReader(SqlDataReader reader)
		{
			if (reader != null && !reader.IsClosed)
			{
				if (!reader.IsDBNull(0))
					_iD = reader.GetInt32(0);

				if (!reader.IsDBNull(1))
					_environmentID = reader.GetInt32(1);

				if (!reader.IsDBNull(2))
					_name = reader.GetString(2);

				if (!reader.IsDBNull(3))
					_description = reader.GetString(3);

				if (!reader.IsDBNull(4))
					_parentFolderID = reader.GetInt32(4);
			}
		}

		public SqlInt32 ID
		{
			get { return _iD; }
			set { _iD = value; }
		}
		private SqlInt32 _iD = SqlInt32.Null;

		public SqlInt32 EnvironmentID
		{
			get { return _environmentID; }
			set { _environmentID = value; }
		}
		private SqlInt32 _environmentID = SqlInt32.Null;

		public SqlString Name
		{
			get { return _name; }
			set { _name = value; }
		}
		private SqlString _name = SqlString.Null;

		public SqlString Description
		{
			get { return _description; }
			set { _description = value; }
		}
		private SqlString _description = SqlString.Null;

		public SqlInt32 ParentFolderID
		{
			get { return _parentFolderID; }
			set { _parentFolderID = value; }
		}
		private SqlInt32 _parentFolderID = SqlInt32.Null;
	}

	/// <summary>
	/// Call GetFolders()
	/// </summary>
	public class uspGetFolders
	{
		/// <summary>
		/// This starts true and GetConnection sets it to false once a caller-supplied Connection is
		/// used, and back to true when it makes its own connection.
		/// </summary>
		private bool _ownsConnection = true;

		public string ConnectionString { get; set; } = string.Empty;

		public SqlConnection Connection { get; set; }

		public SqlTransaction Transaction { get; set; }

		/// <summary>
		/// Number of records affected
		/// </summary>
		public int RecordsAffected { get; private set; } = -1;

		/// <summary>
		/// Return Value. After ExecuteReader the procedure's return value arrives only once the
		/// reader has been closed.
		/// </summary>
		public int ReturnValue
		{
			// Prefers the parameter kept by ExecuteReader once its Value is an int. Before the
			// reader closes, that Value is not yet an int, so the getter falls back to
			// _returnValue, which is the value from an earlier call or 0.
			get { return _readerReturnValue != null && _readerReturnValue.Value is int ? (int)_readerReturnValue.Value : _returnValue; }
			// Clearing _readerReturnValue lets a value stored by ExecuteDataSet or Execute take
			// precedence over a parameter left from an earlier ExecuteReader.
			private set { _returnValue = value; _readerReturnValue = null; }
		}
		private int _returnValue;
		private SqlParameter _readerReturnValue;

		public uspGetFolders()
		{
		}

		public uspGetFolders(string connectionString)
		{
			this.ConnectionString = connectionString;
		}

		public uspGetFolders(SqlConnection connection)
		{
			this.Connection = connection;
		}

		public uspGetFolders(SqlConnection connection, SqlTransaction transaction)
		{
			this.Connection = connection;
			this.Transaction = transaction;
		}

		/// <summary>
		/// The instance created here owns its connection, which stays open until the caller closes
		/// the returned reader.
		/// </summary>
		public static SqlDataReader ExecuteReader(string connectionString)
		{
			uspGetFolders command = new uspGetFolders();
			command.ConnectionString = connectionString;
			return command.ExecuteReader();
		}

		public static DataSet ExecuteDataSet(string connectionString)
		{
			uspGetFolders command = new uspGetFolders();
			command.ConnectionString = connectionString;
			return command.ExecuteDataSet();
		}

		public static Collection<uspGetFoldersRow> Execute(string connectionString)
		{
			uspGetFolders command = new uspGetFolders();
			command.ConnectionString = connectionString;
			return command.Execute();
		}

		public virtual SqlDataReader ExecuteReader()
		{
			SqlDataReader reader;
			SqlCommand cmd = new SqlCommand();
			SqlConnection conn = GetConnection();
			try
			{
				cmd.Connection = conn;
				cmd.Transaction = this.Transaction;
				cmd.CommandText = "[dbo].[uspGetFolders]";
				cmd.CommandType = CommandType.StoredProcedure;
				SqlParameter paramReturnValue = cmd.Parameters.Add("@RETURN_VALUE", SqlDbType.Int);
				paramReturnValue.Direction = ParameterDirection.ReturnValue;

				if (conn.State != ConnectionState.Open)
					conn.Open();

				// With an owned connection, CloseConnection ties the connection's lifetime to the
				// reader, so the caller must close or dispose the reader to release it. A
				// caller-supplied connection stays open either way.
				reader = _ownsConnection ? cmd.ExecuteReader(CommandBehavior.CloseConnection) : cmd.ExecuteReader();

				// Kept so ReturnValue can read the return code later. This method never updates
				// RecordsAffected, so it keeps its previous value or -1.
				_readerReturnValue = paramReturnValue;
			}
			catch
			{
				// Only a connection created by GetConnection is disposed when the call fails; a
				// caller-supplied one is left to its owner.
				if (_ownsConnection)
					conn.Dispose();

				throw;
			}
			finally
			{
				cmd.Dispose();
			}

			return reader;
		}

		public virtual DataSet ExecuteDataSet()
		{
			DataSet results = new DataSet();
			SqlCommand cmd = new SqlCommand();
			SqlConnection conn = GetConnection();
			try
			{
				cmd.Connection = conn;
				cmd.Transaction = this.Transaction;
				cmd.CommandText = "[dbo].[uspGetFolders]";
				cmd.CommandType = CommandType.StoredProcedure;
				SqlParameter paramReturnValue = cmd.Parameters.Add("@RETURN_VALUE", SqlDbType.Int);
				paramReturnValue.Direction = ParameterDirection.ReturnValue;

				if (conn.State != ConnectionState.Open)
					conn.Open();

				SqlDataAdapter adapter = new SqlDataAdapter(cmd);
				adapter.Fill(results);
				// Counts the rows of the first table only. The procedure must return at least one
				// result set, since Tables[0] is read.
				RecordsAffected = results.Tables[0].Rows.Count;

				// ReturnValue is overwritten only when the procedure produced a value; otherwise
				// the previous value stays.
				if (paramReturnValue.Value != null && paramReturnValue.Value != System.DBNull.Value)
					ReturnValue = ((int)(paramReturnValue.Value));
			}
			finally
			{
				if (_ownsConnection)
				{
					if (conn.State == ConnectionState.Open)
						conn.Close();

					conn.Dispose();
				}

				cmd.Dispose();
			}

			return results;
		}

		public virtual Collection<uspGetFoldersRow> Execute()
		{
			Collection<uspGetFoldersRow> results = new Collection<uspGetFoldersRow>();
			SqlCommand cmd = new SqlCommand();
			SqlConnection conn = GetConnection();
			try
			{
				cmd.Connection = conn;
				cmd.Transaction = this.Transaction;
				cmd.CommandText = "[dbo].[uspGetFolders]";
				cmd.CommandType = CommandType.StoredProcedure;
				SqlParameter paramReturnValue = cmd.Parameters.Add("@RETURN_VALUE", SqlDbType.Int);
				paramReturnValue.Direction = ParameterDirection.ReturnValue;

				if (conn.State != ConnectionState.Open)
					conn.Open();

				// No CloseConnection here, because the outer finally closes an owned connection
				// itself.
				SqlDataReader reader = cmd.ExecuteReader();
				try
				{
					// Iterate through the results
					while (reader.Read())
					{
						uspGetFoldersRow row = new uspGetFoldersRow(reader);
						results.Add(row);
					}
				}
				finally
				{
					// RecordsAffected is read only after Close, once the reader has consumed all
					// results.
					if (!reader.IsClosed)
					{
						reader.Close();
						RecordsAffected = reader.RecordsAffected;
					}
				}
				// This must come after the inner finally. Before the reader is closed, the
				// parameter holds no value, and ReturnValue would keep its old value.
				if (paramReturnValue.Value != null && paramReturnValue.Value != System.DBNull.Value)
					ReturnValue = ((int)(paramReturnValue.Value));
			}
			finally
			{
				if (_ownsConnection)
				{
					if (conn.State == ConnectionState.Open)
						conn.Close();

					conn.Dispose();
				}

				cmd.Dispose();
			}

			return results;
		}

		private SqlConnection GetConnection()
		{
			// Reset on every call, so a Connection assigned or cleared since the last call is
			// honoured. Without a Connection, a new one is built from ConnectionString. That
			// string stays empty unless set, and in that case Open throws.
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
