#pragma warning disable 1591

namespace PeltaVik.Containers.Repository
{
	using System;
	using System.Data;
	using System.Data.SqlClient;
	using System.Data.SqlTypes;

	/// <summary>
	/// Represents the method and data context in which to execute a Transact-SQL statement or procedure
	/// on a SQL Server database.
	/// </summary>
	public class uspUpdateDatabase
	{
		/// <summary>
		/// Gets or sets the <see cref="SqlConnection"/> used by this instance of the <see cref="uspUpdateDatabase"/> class.
		/// </summary>
		/// <value>The <see cref="SqlConnection"/> used to read data from the database. The default value is null.</value>
		public SqlConnection Connection { get; set; }

		/// <summary>
		/// Gets or sets the <see cref="SqlTransaction"/> used by this instance of the <see cref="uspUpdateDatabase"/> class.
		/// </summary>
		/// <value>The <see cref="SqlTransaction"/> used when executing the procedure. The default value is null.</value>
		public SqlTransaction Transaction { get; set; }

		/// <summary>
		/// Starts true and is cleared by GetConnection only when a caller-supplied Connection
		/// exists; it is set back to true when GetConnection makes its own connection, so that one is
		/// disposed.
		/// </summary>
		private bool _ownsConnection = true;

		private SqlInt32 _databaseID = SqlInt32.Null;
		/// <summary>
		/// Each Set flag records an explicit assignment, even of Null, which decides whether the
		/// parameter value is sent at all.
		/// </summary>
		private bool _databaseIDSet;
		private SqlString _serverName = SqlString.Null;
		private bool _serverNameSet;
		private SqlString _databaseName = SqlString.Null;
		private bool _databaseNameSet;
		private SqlString _description = SqlString.Null;
		private bool _descriptionSet;
		private SqlInt64 _version = SqlInt64.Null;
		private bool _versionSet;

		public string ConnectionString
		{
			get;
			set;
		}
		= string.Empty;

		/// <summary>
		/// Gets the return value of the Transact-SQL statement or procedure.
		/// </summary>
		/// <value>The integer value returned by the execution of this procedure.</value>
		public int ReturnValue { get; private set; }

		/// <summary>
		/// Represents the method and data context in which to execute a Transact-SQL statement or procedure
		/// on a SQL Server database.
		/// </summary>
		public uspUpdateDatabase()
		{
		}

		public uspUpdateDatabase(string connectionString)
		{
			this.ConnectionString = connectionString;
		}

		public uspUpdateDatabase(SqlConnection connection)
		{
			this.Connection = connection;
		}

		public uspUpdateDatabase(SqlConnection connection, SqlTransaction transaction)
		{
			Connection = connection;
			Transaction = transaction;
		}
		
		/// <summary>
		/// Represents the method and data context in which to execute a Transact-SQL statement or procedure
		/// on a SQL Server database.
		/// </summary>
		public SqlInt32 databaseID
		{
			get
			{
				return this._databaseID;
			}
			set
			{
				_databaseID = value;
				this._databaseIDSet = true;
			}
		}

		/// <summary>
		/// Represents the method and data context in which to execute a Transact-SQL statement or procedure
		/// on a SQL Server database.
		/// </summary>
		public SqlString serverName
		{
			get
			{
				return this._serverName;
			}
			set
			{
				_serverName = value;
				this._serverNameSet = true;
			}
		}

		/// <summary>
		/// Represents the method and data context in which to execute a Transact-SQL statement or procedure
		/// on a SQL Server database.
		/// </summary>
		public SqlString databaseName
		{
			get
			{
				return this._databaseName;
			}
			set
			{
				_databaseName = value;
				this._databaseNameSet = true;
			}
		}

		/// <summary>
		/// Represents the method and data context in which to execute a Transact-SQL statement or procedure
		/// on a SQL Server database.
		/// </summary>
		public SqlString description
		{
			get
			{
				return this._description;
			}
			set
			{
				_description = value;
				this._descriptionSet = true;
			}
		}

		/// <summary>
		/// Represents the method and data context in which to execute a Transact-SQL statement or procedure
		/// on a SQL Server database.
		/// </summary>
		public SqlInt64 version
		{
			get
			{
				return this._version;
			}
			set
			{
				_version = value;
				this._versionSet = true;
			}
		}

		/// <summary>
		/// Gets the number of rows affected by the execution of the <see cref="uspUpdateDatabase"/>
		/// instance.
		/// </summary>
		/// <value>The integer count of the number of affected records by the last execution.
		/// A value of -1 indicates that the procedure was not executed.</value>
		public int RecordsAffected { get; private set; }
		= -1;

		/// <summary>
		/// This method executes the command and populates any output parameters.
		/// </summary>
		public static void Execute(string connectionString, SqlInt32 databaseID, SqlString serverName, SqlString databaseName, SqlString description, ref SqlInt64 version)
		{
			// Assigning every argument through the setters marks all fields as set, so from this
			// path @version is always InputOutput and null inputs go out as explicit NULLs.
			var toolClass = new uspUpdateDatabase()
			{
				ConnectionString = connectionString,
				databaseID = databaseID,
				serverName = serverName,
				databaseName = databaseName,
				description = description,
				version = version
			};

			toolClass.Execute();

			// The ref version is overwritten with the procedure's output, which is Null if it
			// returned none.
			version = toolClass.version;
		}

		/// <summary>
        /// This method executes the command and populates any output parameters.
		/// </summary>
		public virtual void Execute()
		{
			var cmd = new SqlCommand();
			SqlConnection conn = GetConnection();
			try
			{
				cmd.Connection = conn;
				cmd.Transaction = Transaction;
				cmd.CommandText = "[dbo].[uspUpdateDatabase]";
				cmd.CommandType = CommandType.StoredProcedure;

                SqlParameter p;

				// Return Value
				p = cmd.Parameters.Add("@RETURN_VALUE", SqlDbType.Int);
				p.Direction = ParameterDirection.ReturnValue;

				// @databaseID int
				p = cmd.Parameters.Add("@databaseID", SqlDbType.Int);
				p.Direction = ParameterDirection.Input;

				// A parameter whose Value stays unassigned is omitted from the call so the
				// procedure default applies; an assigned Null is sent as an explicit NULL.
				if (this._databaseIDSet || !this.databaseID.IsNull)
				{
					p.Value = databaseID;
				}
				// @serverName nvarchar(128)
				p = cmd.Parameters.Add("@serverName", SqlDbType.NVarChar);
				p.Direction = ParameterDirection.Input;
				p.Size = 128;

				if (this._serverNameSet || !this.serverName.IsNull)
				{
					p.Value = serverName;
				}
				// @databaseName nvarchar(128)
				p = cmd.Parameters.Add("@databaseName", SqlDbType.NVarChar);
				p.Direction = ParameterDirection.Input;
				p.Size = 128;

				if (this._databaseNameSet || !this.databaseName.IsNull)
				{
					p.Value = databaseName;
				}
				// @description nvarchar(1024)
				p = cmd.Parameters.Add("@description", SqlDbType.NVarChar);
				p.Direction = ParameterDirection.Input;
				p.Size = 1024;

				if (this._descriptionSet || !this.description.IsNull)
				{
					p.Value = description;
				}
				// @version bigint
				p = cmd.Parameters.Add("@version", SqlDbType.BigInt);
				// An unassigned version is Output only; once assigned, even to Null, the caller's
				// value is also passed in.
				p.Direction = _versionSet
					? ParameterDirection.InputOutput
					: ParameterDirection.Output;

				if (this._versionSet || !this.version.IsNull)
				{
					p.Value = version;
				}

				// Open the connection if necessary
				if (conn.State != ConnectionState.Open)
				{
					conn.Open();
				}

				// If Open or the procedure throws, the finally block still runs and version,
				// ReturnValue and RecordsAffected keep their earlier values.
				this.RecordsAffected = cmd.ExecuteNonQuery();

				// Get the return value if necessary
				p = cmd.Parameters["@RETURN_VALUE"];

				if (p.Value != null &&
					p.Value != DBNull.Value)
				{
					this.ReturnValue = (int)p.Value;
				}
				
				SqlParameter pTemp;

				// version
				pTemp = cmd.Parameters["@version"];
				if (pTemp.Value != null)
				{
					// Maps a SqlInt64, DBNull or boxed long output to SqlInt64, with DBNull
					// becoming SqlInt64.Null.
					this.version = pTemp.Value is SqlInt64
						? (SqlInt64)pTemp.Value
					    : pTemp.Value == DBNull.Value
					        ? SqlInt64.Null
					        : new SqlInt64((Int64)pTemp.Value);
                }
                else
                {
                    this.version = SqlInt64.Null;
                }
			}
			finally
			{
				// A supplied Connection stays open for the caller; only a connection created here
				// is closed and disposed.
				if (_ownsConnection)
				{
					if (conn.State == ConnectionState.Open)
					{
						conn.Close();
					}

					conn.Dispose();
				}

				cmd.Dispose();
			}
		}
		
		/// <summary>
		/// Returns the available <see cref="SqlConnection"/> to use with the command and
		/// sets a flag whether or not the connection should be disposed once it is no longer needed.
		/// </summary>
		/// <returns>A <see cref="SqlConnection"/>. </returns>
		private SqlConnection GetConnection()
		{
			// Returning the caller's connection lets Transaction apply; a Transaction set with no
			// Connection ends up on a new connection and the command fails.
			_ownsConnection = true;
			if (Connection != null)
			{
				_ownsConnection = false;

				return Connection;
			}

			return new SqlConnection(this.ConnectionString);
		}
	}
}
#pragma warning restore 1591
