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
	public class uspUpdateDynamicContainer
	{
		/// <summary>
		/// Gets or sets the <see cref="SqlConnection"/> used by this instance of the <see cref="uspUpdateDynamicContainer"/> class.
		/// </summary>
		/// <value>The <see cref="SqlConnection"/> used to read data from the database. The default value is null.</value>
		public SqlConnection Connection { get; set; }

		/// <summary>
		/// Gets or sets the <see cref="SqlTransaction"/> used by this instance of the <see cref="uspUpdateDynamicContainer"/> class.
		/// </summary>
		/// <value>The <see cref="SqlTransaction"/> used when executing the procedure. The default value is null.</value>
		public SqlTransaction Transaction { get; set; }

		/// <summary>
		/// Starts true and is cleared only when a caller-supplied Connection exists; it is set
		/// back to true when GetConnection makes its own connection, so that one is disposed.
		/// </summary>
		private bool _ownsConnection = true;

		private SqlInt32 _containerID = SqlInt32.Null;
		/// <summary>
		/// Each Set flag marks an explicit assignment, even of Null, so Execute can tell "send
		/// NULL" from "leave to the procedure default".
		/// </summary>
		private bool _containerIDSet;
		private SqlString _name = SqlString.Null;
		private bool _nameSet;
		private SqlString _description = SqlString.Null;
		private bool _descriptionSet;
		private SqlString _query = SqlString.Null;
		private bool _querySet;
		private SqlString _referenceContainerPath = SqlString.Null;
		private bool _referenceContainerPathSet;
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
		public uspUpdateDynamicContainer()
		{
		}

		public uspUpdateDynamicContainer(string connectionString)
		{
			this.ConnectionString = connectionString;
		}

		public uspUpdateDynamicContainer(SqlConnection connection)
		{
			this.Connection = connection;
		}

		public uspUpdateDynamicContainer(SqlConnection connection, SqlTransaction transaction)
		{
			Connection = connection;
			Transaction = transaction;
		}
		
		/// <summary>
		/// Represents the method and data context in which to execute a Transact-SQL statement or procedure
		/// on a SQL Server database.
		/// </summary>
		public SqlInt32 containerID
		{
			get
			{
				return this._containerID;
			}
			set
			{
				_containerID = value;
				this._containerIDSet = true;
			}
		}

		/// <summary>
		/// Represents the method and data context in which to execute a Transact-SQL statement or procedure
		/// on a SQL Server database.
		/// </summary>
		public SqlString name
		{
			get
			{
				return this._name;
			}
			set
			{
				_name = value;
				this._nameSet = true;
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
		public SqlString query
		{
			get
			{
				return this._query;
			}
			set
			{
				_query = value;
				this._querySet = true;
			}
		}

		/// <summary>
		/// Represents the method and data context in which to execute a Transact-SQL statement or procedure
		/// on a SQL Server database.
		/// </summary>
		public SqlString referenceContainerPath
		{
			get
			{
				return this._referenceContainerPath;
			}
			set
			{
				_referenceContainerPath = value;
				this._referenceContainerPathSet = true;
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
		/// Gets the number of rows affected by the execution of the <see cref="uspUpdateDynamicContainer"/>
		/// instance.
		/// </summary>
		/// <value>The integer count of the number of affected records by the last execution.
		/// A value of -1 indicates that the procedure was not executed.</value>
		public int RecordsAffected { get; private set; }
		= -1;

		/// <summary>
		/// This method executes the command and populates any output parameters.
		/// </summary>
		public static void Execute(string connectionString, SqlInt32 containerID, SqlString name, SqlString description, SqlString query, SqlString referenceContainerPath, ref SqlInt64 version)
		{
			// The setters mark every field as set, so from this path each input is sent even when
			// Null and @version is always InputOutput.
			var toolClass = new uspUpdateDynamicContainer()
			{
				ConnectionString = connectionString,
				containerID = containerID,
				name = name,
				description = description,
				query = query,
				referenceContainerPath = referenceContainerPath,
				version = version
			};

			toolClass.Execute();

			// The ref version receives the output value, or Null if the procedure returned none.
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
				cmd.CommandText = "[dbo].[uspUpdateDynamicContainer]";
				cmd.CommandType = CommandType.StoredProcedure;

                SqlParameter p;

				// Return Value
				p = cmd.Parameters.Add("@RETURN_VALUE", SqlDbType.Int);
				p.Direction = ParameterDirection.ReturnValue;

				// @containerID int
				p = cmd.Parameters.Add("@containerID", SqlDbType.Int);
				p.Direction = ParameterDirection.Input;

				// A parameter whose Value stays unassigned is omitted from the call so the
				// procedure default applies; an assigned Null is sent as NULL.
				if (this._containerIDSet || !this.containerID.IsNull)
				{
					p.Value = containerID;
				}
				// @name nvarchar(128)
				p = cmd.Parameters.Add("@name", SqlDbType.NVarChar);
				p.Direction = ParameterDirection.Input;
				p.Size = 128;

				if (this._nameSet || !this.name.IsNull)
				{
					p.Value = name;
				}
				// @description nvarchar(1024)
				p = cmd.Parameters.Add("@description", SqlDbType.NVarChar);
				p.Direction = ParameterDirection.Input;
				p.Size = 1024;

				if (this._descriptionSet || !this.description.IsNull)
				{
					p.Value = description;
				}
				// @query nvarchar(2048)
				p = cmd.Parameters.Add("@query", SqlDbType.NVarChar);
				p.Direction = ParameterDirection.Input;
				// Sizes follow the declared nvarchar lengths: 2048 here, 1024 for description and
				// referenceContainerPath, and 128 for name.
				p.Size = 2048;

				if (this._querySet || !this.query.IsNull)
				{
					p.Value = query;
				}
				// @referenceContainerPath nvarchar(1024)
				p = cmd.Parameters.Add("@referenceContainerPath", SqlDbType.NVarChar);
				p.Direction = ParameterDirection.Input;
				p.Size = 1024;

				if (this._referenceContainerPathSet || !this.referenceContainerPath.IsNull)
				{
					p.Value = referenceContainerPath;
				}
				// @version bigint
				p = cmd.Parameters.Add("@version", SqlDbType.BigInt);
				// An unassigned version is Output only; once assigned, the caller's value is also
				// passed in.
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

				// If Open or the procedure throws, version, ReturnValue and RecordsAffected keep
				// their earlier values while the finally block still cleans up.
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
				// A supplied Connection is left open and undisposed for the caller's continued
				// use.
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
			// Returning the caller's connection makes Transaction apply; a Transaction without
			// Connection lands on a new connection and the command fails.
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
