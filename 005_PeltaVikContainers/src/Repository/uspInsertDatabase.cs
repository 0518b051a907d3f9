/*
 * Runs the dbo.uspInsertDatabase stored procedure with three string inputs, a container ID, and
 * two values that can flow both ways, version and databaseID. Afterwards it copies the two
 * returned values back into the instance's properties. Each property setter records that it was
 * assigned. Execute uses those flags to decide whether a parameter gets a value and whether
 * version and databaseID are sent as InputOutput or only as Output. GetConnection and
 * _ownsConnection decide whether the connection is closed afterwards, and the static Execute wraps
 * one call, passing values in and out through ref arguments.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;

namespace PeltaVik.Containers.Repository
{
	public class uspInsertDatabase
	{
		private bool _ownsConnection = true;

		public string ConnectionString { get; set; } = string.Empty;

		public SqlConnection Connection { get; set; }

		public SqlTransaction Transaction { get; set; }

		public int RecordsAffected { get; private set; } = -1;

		public int ReturnValue { get; private set; }

		public SqlString serverName
		{
			get { return _serverName; }
			set
			{
				_serverName = value;
				// Assigning marks the value as set even when it is SqlString.Null, so an assigned
				// Null is sent as SQL NULL instead of leaving the parameter without a value.
				_serverNameSet = true;
			}
		}

		public SqlString databaseName
		{
			get { return _databaseName; }
			set
			{
				_databaseName = value;
				_databaseNameSet = true;
			}
		}

		public SqlString description
		{
			get { return _description; }
			set
			{
				_description = value;
				_descriptionSet = true;
			}
		}

		public SqlInt32 containerID
		{
			get { return _containerID; }
			set
			{
				_containerID = value;
				_containerIDSet = true;
			}
		}

		public SqlInt64 version
		{
			get { return _version; }
			set
			{
				_version = value;
				// Execute also writes through this setter when it copies the output back. After
				// one call, version therefore counts as assigned, and a second call on the same
				// instance sends the returned number back as InputOutput.
				_versionSet = true;
			}
		}

		public SqlInt32 databaseID
		{
			get { return _databaseID; }
			set
			{
				_databaseID = value;
				_databaseIDSet = true;
			}
		}

		public uspInsertDatabase()
		{
		}

		public uspInsertDatabase(string connectionString)
		{
			this.ConnectionString = connectionString;
		}

		public uspInsertDatabase(SqlConnection connection)
		{
			this.Connection = connection;
		}

		public uspInsertDatabase(SqlConnection connection, SqlTransaction transaction)
		{
			this.Connection = connection;
			this.Transaction = transaction;
		}

		/// <summary>
		/// Copying the ref arguments in marks every property as set, so this path always sends
		/// version and databaseID as InputOutput, even when they are Null. After the call, the refs
		/// receive the procedure's output values.
		/// </summary>
		public static void Execute(string connectionString, 
			SqlString serverName, 
			SqlString databaseName, 
			SqlString description, 
			SqlInt32 containerID, 
			ref SqlInt64 version, 
			ref SqlInt32 databaseID)
		{
			uspInsertDatabase command = new uspInsertDatabase();
			command.ConnectionString = connectionString;
			command.serverName = serverName;
			command.databaseName = databaseName;
			command.description = description;
			command.containerID = containerID;
			command.version = version;
			command.databaseID = databaseID;
			command.Execute();
			version = command.version;
			databaseID = command.databaseID;
		}

		/// <summary>
		/// The fields change only through the property setters. Any non-null field therefore has
		/// its flag set, and the flags mainly separate an assigned Null from a value never touched.
		/// </summary>
		private bool _serverNameSet = false;
		private bool _databaseNameSet = false;
		private bool _descriptionSet = false;
		private bool _containerIDSet = false;
		private bool _versionSet = false;
		private bool _databaseIDSet = false;
		private SqlString _serverName = SqlString.Null;
		private SqlString _databaseName = SqlString.Null;
		private SqlString _description = SqlString.Null;
		private SqlInt32 _containerID = SqlInt32.Null;
		private SqlInt64 _version = SqlInt64.Null;
		private SqlInt32 _databaseID = SqlInt32.Null;
		public virtual void Execute()
		{
			SqlCommand cmd = new SqlCommand();
			SqlConnection conn = GetConnection();
			try
			{
				cmd.Connection = conn;
				cmd.Transaction = this.Transaction;
				cmd.CommandText = "[dbo].[uspInsertDatabase]";
				cmd.CommandType = CommandType.StoredProcedure;
				SqlParameter paramReturnValue = cmd.Parameters.Add("@RETURN_VALUE", SqlDbType.Int);
				paramReturnValue.Direction = ParameterDirection.ReturnValue;
				SqlParameter paramserverName = cmd.Parameters.Add("@serverName", SqlDbType.NVarChar);
				paramserverName.Direction = ParameterDirection.Input;
				// SqlParameter truncates input longer than Size, so a server name over 128
				// characters reaches the procedure cut to 128.
				paramserverName.Size = 128;
				// When the value was never assigned, Value stays null. SqlClient then treats the
				// parameter as not supplied, and the procedure's default for it applies.
				if (_serverNameSet || (!serverName.IsNull))
				{
					paramserverName.Value = serverName;
				}
				SqlParameter paramdatabaseName = cmd.Parameters.Add("@databaseName", SqlDbType.NVarChar);
				paramdatabaseName.Direction = ParameterDirection.Input;
				paramdatabaseName.Size = 128;
				if (_databaseNameSet || (!databaseName.IsNull))
				{
					paramdatabaseName.Value = databaseName;
				}
				SqlParameter paramdescription = cmd.Parameters.Add("@description", SqlDbType.NVarChar);
				paramdescription.Direction = ParameterDirection.Input;
				// Description is capped at 1024 characters in the same way as the names.
				paramdescription.Size = 1024;
				if (_descriptionSet || (!description.IsNull))
				{
					paramdescription.Value = description;
				}
				SqlParameter paramcontainerID = cmd.Parameters.Add("@containerID", SqlDbType.Int);
				paramcontainerID.Direction = ParameterDirection.Input;
				if (_containerIDSet || (!containerID.IsNull))
				{
					paramcontainerID.Value = containerID;
				}
				SqlParameter paramversion = cmd.Parameters.Add("@version", SqlDbType.BigInt);
				// An unassigned version is Output only, so nothing is sent and the procedure's
				// value is just read back. An assigned one, even Null, is sent as InputOutput.
				paramversion.Direction = _versionSet ? ParameterDirection.InputOutput : ParameterDirection.Output;
				if (_versionSet || (!version.IsNull))
				{
					paramversion.Value = version;
				}
				SqlParameter paramdatabaseID = cmd.Parameters.Add("@databaseID", SqlDbType.Int);
				paramdatabaseID.Direction = _databaseIDSet ? ParameterDirection.InputOutput : ParameterDirection.Output;
				if (_databaseIDSet || (!databaseID.IsNull))
				{
					paramdatabaseID.Value = databaseID;
				}

				if (conn.State != ConnectionState.Open)
					conn.Open();

				// If this throws, the finally block still releases an owned connection, and
				// version and databaseID keep their input values.
				RecordsAffected = cmd.ExecuteNonQuery();

				if (paramReturnValue.Value != null && paramReturnValue.Value != System.DBNull.Value)
					ReturnValue = ((int)(paramReturnValue.Value));
				
				if(paramversion.Value != null)
				{
					// The Value is accepted either as a SqlInt64 or as a boxed long. DBNull and a
					// null Value both map to SqlInt64.Null.
					if(paramversion.Value is SqlInt64)
						version = (SqlInt64)(paramversion.Value);
					else
						version = (paramversion.Value != System.DBNull.Value) ? new SqlInt64((Int64)paramversion.Value) : SqlInt64.Null;
				}
				else
					version = SqlInt64.Null;

				if(paramdatabaseID.Value != null)
				{
					// Same mapping as version: a boxed int 42 becomes new SqlInt32(42), and DBNull
					// becomes SqlInt32.Null. The setter also marks databaseID as set for later
					// calls.
					if(paramdatabaseID.Value is SqlInt32)
						databaseID = (SqlInt32)(paramdatabaseID.Value);
					else
						databaseID = (paramdatabaseID.Value != System.DBNull.Value) ? new SqlInt32((Int32)paramdatabaseID.Value) : SqlInt32.Null;
				}
				else
					databaseID = SqlInt32.Null;
			}
			finally
			{
				// Only a connection created by GetConnection is closed and disposed; a
				// caller-supplied Connection stays open for its Transaction.
				if (_ownsConnection)
				{
					if (conn.State == ConnectionState.Open)
						conn.Close();

					conn.Dispose();
				}

				cmd.Dispose();
			}
		}

		private SqlConnection GetConnection()
		{
			// Recomputed on each call, so switching between Connection and ConnectionString
			// between calls changes who closes the connection.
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
