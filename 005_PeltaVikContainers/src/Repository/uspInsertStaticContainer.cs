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
	public class uspInsertStaticContainer
	{
		/// <summary>
		/// Gets or sets the <see cref="SqlConnection"/> used by this instance of the <see cref="uspInsertStaticContainer"/> class.
		/// </summary>
		/// <value>The <see cref="SqlConnection"/> used to read data from the database. The default value is null.</value>
		public SqlConnection Connection { get; set; }

		/// <summary>
		/// Gets or sets the <see cref="SqlTransaction"/> used by this instance of the <see cref="uspInsertStaticContainer"/> class.
		/// </summary>
		/// <value>The <see cref="SqlTransaction"/> used when executing the procedure. The default value is null.</value>
		public SqlTransaction Transaction { get; set; }

		/// <summary>
		/// Starts true and is cleared by GetConnection only when a caller-supplied Connection
		/// exists; it is set back to true when GetConnection makes its own connection, so that one is
		/// disposed.
		/// </summary>
		private bool _ownsConnection = true;

		private SqlString _name = SqlString.Null;
		/// <summary>
		/// Each Set flag records that the property was assigned, even to a null value, so Execute
		/// can tell "explicitly null" apart from "never touched".
		/// </summary>
		private bool _nameSet;
		private SqlString _description = SqlString.Null;
		private bool _descriptionSet;
		private SqlInt32 _environmentID = SqlInt32.Null;
		private bool _environmentIDSet;
		private SqlInt32 _parentFolderID = SqlInt32.Null;
		private bool _parentFolderIDSet;
		private SqlInt64 _version = SqlInt64.Null;
		private bool _versionSet;
		private SqlInt32 _containerID = SqlInt32.Null;
		private bool _containerIDSet;

		/// <summary>
		/// Used only when Connection is null; an empty string yields a connection that cannot open,
		/// and the failure surfaces from conn.Open inside Execute.
		/// </summary>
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
		public uspInsertStaticContainer()
		{
		}

		public uspInsertStaticContainer(string connectionString)
		{
			this.ConnectionString = connectionString;
		}

		public uspInsertStaticContainer(SqlConnection connection)
		{
			this.Connection = connection;
		}

		public uspInsertStaticContainer(SqlConnection connection, SqlTransaction transaction)
		{
			Connection = connection;
			Transaction = transaction;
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
		public SqlInt32 environmentID
		{
			get
			{
				return this._environmentID;
			}
			set
			{
				_environmentID = value;
				this._environmentIDSet = true;
			}
		}

		/// <summary>
		/// Represents the method and data context in which to execute a Transact-SQL statement or procedure
		/// on a SQL Server database.
		/// </summary>
		public SqlInt32 parentFolderID
		{
			get
			{
				return this._parentFolderID;
			}
			set
			{
				_parentFolderID = value;
				this._parentFolderIDSet = true;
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
		/// Gets the number of rows affected by the execution of the <see cref="uspInsertStaticContainer"/>
		/// instance.
		/// </summary>
		/// <value>The integer count of the number of affected records by the last execution.
		/// A value of -1 indicates that the procedure was not executed.</value>
		public int RecordsAffected { get; private set; }
		= -1;

		/// <summary>
		/// This method executes the command and populates any output parameters.
		/// </summary>
		public static void Execute(string connectionString, SqlString name, SqlString description, SqlInt32 environmentID, SqlInt32 parentFolderID, ref SqlInt64 version, ref SqlInt32 containerID)
		{
			// Assigning every argument through the property setters marks all fields as set, so
			// from this path @version and @containerID always go out as InputOutput, even when the
			// caller passes SqlInt64.Null or SqlInt32.Null.
			var toolClass = new uspInsertStaticContainer()
			{
				ConnectionString = connectionString,
				name = name,
				description = description,
				environmentID = environmentID,
				parentFolderID = parentFolderID,
				version = version,
				containerID = containerID
			};

			toolClass.Execute();

			// The ref arguments are overwritten with whatever the procedure returned, including
			// Null when it returned nothing.
			version = toolClass.version;
			containerID = toolClass.containerID;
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
				cmd.CommandText = "[dbo].[uspInsertStaticContainer]";
				cmd.CommandType = CommandType.StoredProcedure;

                SqlParameter p;

				// Return Value
				p = cmd.Parameters.Add("@RETURN_VALUE", SqlDbType.Int);
				p.Direction = ParameterDirection.ReturnValue;

				// @name nvarchar(128)
				p = cmd.Parameters.Add("@name", SqlDbType.NVarChar);
				p.Direction = ParameterDirection.Input;
				p.Size = 128;

				// A parameter whose Value stays unassigned is left out of the call, so the
				// procedure default applies; an assigned SqlString.Null is sent as an explicit
				// NULL instead.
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
				// @environmentID int
				p = cmd.Parameters.Add("@environmentID", SqlDbType.Int);
				p.Direction = ParameterDirection.Input;

				if (this._environmentIDSet || !this.environmentID.IsNull)
				{
					p.Value = environmentID;
				}
				// @parentFolderID int
				p = cmd.Parameters.Add("@parentFolderID", SqlDbType.Int);
				p.Direction = ParameterDirection.Input;

				if (this._parentFolderIDSet || !this.parentFolderID.IsNull)
				{
					p.Value = parentFolderID;
				}
				// @version bigint
				p = cmd.Parameters.Add("@version", SqlDbType.BigInt);
				// An unassigned version is sent as Output only, so the procedure sees no input
				// value; assigning it, even to Null, makes it InputOutput.
				p.Direction = _versionSet
					? ParameterDirection.InputOutput
					: ParameterDirection.Output;

				if (this._versionSet || !this.version.IsNull)
				{
					p.Value = version;
				}

				// @containerID int
				p = cmd.Parameters.Add("@containerID", SqlDbType.Int);
				p.Direction = _containerIDSet
					? ParameterDirection.InputOutput
					: ParameterDirection.Output;

				if (this._containerIDSet || !this.containerID.IsNull)
				{
					p.Value = containerID;
				}

				// Open the connection if necessary
				if (conn.State != ConnectionState.Open)
				{
					conn.Open();
				}

				// Any failure from Open or the procedure propagates after the finally block runs,
				// leaving version, containerID, ReturnValue and RecordsAffected at their previous
				// values.
				this.RecordsAffected = cmd.ExecuteNonQuery();

				// Get the return value if necessary
				p = cmd.Parameters["@RETURN_VALUE"];

				// ReturnValue keeps its previous value, zero on a fresh instance, when the
				// procedure returns no value.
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
					// The output may come back as a SqlInt64, as DBNull or as a boxed long; each
					// form is mapped to SqlInt64, with DBNull becoming SqlInt64.Null.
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

				// containerID
				pTemp = cmd.Parameters["@containerID"];
				if (pTemp.Value != null)
				{
					this.containerID = pTemp.Value is SqlInt32
						? (SqlInt32)pTemp.Value
					    : pTemp.Value == DBNull.Value
					        ? SqlInt32.Null
					        : new SqlInt32((Int32)pTemp.Value);
                }
                else
                {
                    this.containerID = SqlInt32.Null;
                }
			}
			finally
			{
				// A connection supplied through Connection is left open and undisposed so the
				// caller and its Transaction can keep using it.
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
			// Returning the caller's connection makes the command run inside the caller's
			// Transaction; a Transaction set without Connection goes to a fresh connection it does
			// not belong to, and the command fails.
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
