/*
 * Wraps a call to the [dbo].[ufnGetVersion] database routine as a stored-procedure command and
 * captures its integer return value and the affected-row count. A caller supplies either a
 * connection, optionally with a transaction, which is left open afterward, or a connection string,
 * from which a connection is created, opened and disposed within Execute. The environmentID, name
 * and description setters each record their value and a flag marking it as set.
 */
namespace PeltaVik.Containers.Repository 
{
	using System;
	using System.Data;
	using System.Data.SqlClient;
	using System.Data.SqlTypes;
	using PeltaVik.Security.Cryptography;

	public class ufnGetVersion
	{
		public string ConnectionString{ get; set; } = string.Empty;
		public SqlConnection Connection{ get; set; }
		public SqlTransaction Transaction{ get; set; }
		/// <summary>
		/// Stays at its previous value, 0 on a new instance, when the routine returns null.
		/// </summary>
		public int ReturnValue{ get; private set; }
		/// <summary>
		/// -1 until Execute has run the command.
		/// </summary>
		public int RecordsAffected{ get; private set; } = -1;

		public SqlInt32 environmentID
		{
			get { return _environmentID; }
			set 
			{ 
				_environmentID = value;
				_environmentIDSet = true;
			}
		}

		private bool _environmentIDSet;

		public SqlString name
		{
			get { return _name; }
			set 
			{ 
				_name = value;
				_nameSet = true;
			}
		}

		private bool _nameSet;

		public SqlString description
		{
			get { return _description; }
			set 
			{ 
				_description = value;
				_descriptionSet = true;
			}
		}

		private bool _descriptionSet;

		private bool _ownsConnection = true;
		private SqlInt32 _environmentID = SqlInt32.Null;
		private SqlString _name = SqlString.Null;
		private SqlString _description = SqlString.Null;

		public ufnGetVersion()
		{
		}

		public ufnGetVersion(string connectionString)
		{
			ConnectionString = connectionString;
		}

		public ufnGetVersion(SqlConnection connection)
		{
			Connection = connection;
		}

		public ufnGetVersion(SqlConnection connection, SqlTransaction transaction)
		{
			Connection = connection;
			Transaction = transaction;
		}

		/// <summary>
		/// Builds an instance from a connection string, so the connection is always created and
		/// disposed inside Execute; the results are not passed back to the caller.
		/// </summary>
		public static void Execute( 
			string connectionString, 
			SqlInt32 environmentID, 
			SqlString name, 
			SqlString description)
		{
			ufnGetVersion command = new ufnGetVersion
			{
				ConnectionString = connectionString,
				environmentID = environmentID, 
				name = name, 
				description = description, 
			};
			command.Execute();
		}
		
		public virtual void Execute()
		{
			SqlCommand command = new SqlCommand();
			// GetConnection sets _ownsConnection first, so the finally block closes and disposes
			// only connections created by this call; a supplied connection is opened if needed and
			// left open.
			SqlConnection connection = GetConnection();
			try
			{
				command.Connection = connection;
				command.Transaction = Transaction;
				command.CommandText = "[dbo].[ufnGetVersion]";
				command.CommandType = CommandType.StoredProcedure;
				SqlParameter returnValue = command.Parameters.Add("@RETURN_VALUE", SqlDbType.Int);
				returnValue.Direction = ParameterDirection.ReturnValue;
				if (connection.State != ConnectionState.Open)
					connection.Open();
				RecordsAffected = command.ExecuteNonQuery();
				if (returnValue.Value != null && returnValue.Value != DBNull.Value)
					ReturnValue = (int) returnValue.Value;
			}
			finally
			{
				if (_ownsConnection)
				{
					if (connection.State == ConnectionState.Open)
						connection.Close();
					connection.Dispose();
				}
                command.Dispose();
			} // finally
		}
		
		/// <summary>
		/// Ownership is reset on every call, so an instance whose Connection is cleared between
		/// calls goes back to creating its own connection.
		/// </summary>
		private SqlConnection GetConnection()
		{
			// Use the provided connection
			_ownsConnection = true;
			if (Connection != null)
			{
				_ownsConnection = false;
				return Connection;
			}
			// Default to creating a new connection using the provided connection string
			return new SqlConnection(ConnectionString);
		}
	}

}
