using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;

namespace PeltaVik.Containers.Repository
{
	/// <summary>
	/// Represents a stored procedure
	/// </summary>
	public class uspInsertDynamicContainer
	{

	#region Properties


		/// <summary>
		/// Gets or sets the database connection.
		/// </summary>
		/// <value>The connection.</value>
		public System.Data.SqlClient.SqlConnection Connection { get; set; }

		/// <summary>
		/// Gets or sets the database transaction.
		/// </summary>
		/// <value>The transaction.</value>
		public System.Data.SqlClient.SqlTransaction Transaction { get; set; }

		/// <summary>
		/// Holds the procedure's integer return code; it keeps its old value (0 on a fresh
		/// instance) when the return parameter comes back null or DBNull.
		/// </summary>
		public int ReturnValue { get; private set; }


		/// <summary>
		/// Gets or sets the connection string for the server to execute the procedure on.
		/// </summary>
		/// <value>The connection string.</value>
		public string ConnectionString { get; set; } = string.Empty;
		/// <summary>
		/// Gets the number of records affected by the procedure.
		/// </summary>
		/// <value>The records affected.</value>
		public int RecordsAffected { get; private set; } = (-1);

		#region Parameter properties

		/// <summary>
		/// Each parameter has a "set" flag so that assigning SqlString.Null explicitly still sends
		/// NULL, while never assigning leaves the parameter without a value.
		/// </summary>
		private bool _nameSet;
		/// <summary>
		/// Gets or sets the 'name' parameter of the uspInsertDynamicContainer procedure.
		/// This property is part of the <see cref="uspInsertDynamicContainer"/> class.
		/// </summary>
		/// <value>The 'name' parameter value.</value>
		public System.Data.SqlTypes.SqlString name
		{
			get
			{
				return _name;
			}
			set
			{
				_name = value;
				_nameSet = true;
			}
		}
		private bool _descriptionSet;
		/// <summary>
		/// Gets or sets the 'description' parameter of the uspInsertDynamicContainer procedure.
		/// This property is part of the <see cref="uspInsertDynamicContainer"/> class.
		/// </summary>
		/// <value>The 'description' parameter value.</value>
		public System.Data.SqlTypes.SqlString description
		{
			get
			{
				return _description;
			}
			set
			{
				_description = value;
				_descriptionSet = true;
			}
		}
		private bool _querySet;
		/// <summary>
		/// Gets or sets the 'query' parameter of the uspInsertDynamicContainer procedure.
		/// This property is part of the <see cref="uspInsertDynamicContainer"/> class.
		/// </summary>
		/// <value>The 'query' parameter value.</value>
		public System.Data.SqlTypes.SqlString query
		{
			get
			{
				return _query;
			}
			set
			{
				_query = value;
				_querySet = true;
			}
		}
		private bool _referenceContainerPathSet;
		/// <summary>
		/// Gets or sets the 'referenceContainerPath' parameter of the uspInsertDynamicContainer procedure.
		/// This property is part of the <see cref="uspInsertDynamicContainer"/> class.
		/// </summary>
		/// <value>The 'referenceContainerPath' parameter value.</value>
		public System.Data.SqlTypes.SqlString referenceContainerPath
		{
			get
			{
				return _referenceContainerPath;
			}
			set
			{
				_referenceContainerPath = value;
				_referenceContainerPathSet = true;
			}
		}
		private bool _environmentIDSet;
		/// <summary>
		/// Gets or sets the 'environmentID' parameter of the uspInsertDynamicContainer procedure.
		/// This property is part of the <see cref="uspInsertDynamicContainer"/> class.
		/// </summary>
		/// <value>The 'environmentID' parameter value.</value>
		public System.Data.SqlTypes.SqlInt32 environmentID
		{
			get
			{
				return _environmentID;
			}
			set
			{
				_environmentID = value;
				_environmentIDSet = true;
			}
		}
		private bool _parentFolderIDSet;
		/// <summary>
		/// Gets or sets the 'parentFolderID' parameter of the uspInsertDynamicContainer procedure.
		/// This property is part of the <see cref="uspInsertDynamicContainer"/> class.
		/// </summary>
		/// <value>The 'parentFolderID' parameter value.</value>
		public System.Data.SqlTypes.SqlInt32 parentFolderID
		{
			get
			{
				return _parentFolderID;
			}
			set
			{
				_parentFolderID = value;
				_parentFolderIDSet = true;
			}
		}
		private bool _versionSet;
		/// <summary>
		/// Gets or sets the 'version' parameter of the uspInsertDynamicContainer procedure.
		/// This property is part of the <see cref="uspInsertDynamicContainer"/> class.
		/// </summary>
		/// <value>The 'version' parameter value.</value>
		public System.Data.SqlTypes.SqlInt64 version
		{
			get
			{
				return _version;
			}
			set
			{
				_version = value;
				_versionSet = true;
			}
		}
		private bool _containerIDSet;
		/// <summary>
		/// Gets or sets the 'containerID' parameter of the uspInsertDynamicContainer procedure.
		/// This property is part of the <see cref="uspInsertDynamicContainer"/> class.
		/// </summary>
		/// <value>The 'containerID' parameter value.</value>
		public System.Data.SqlTypes.SqlInt32 containerID
		{
			get
			{
				return _containerID;
			}
			set
			{
				_containerID = value;
				_containerIDSet = true;
			}
		}

		#endregion
		#region Private members
		/// <summary>
		/// Starts true and is cleared by GetConnection when a caller-supplied connection is used;
		/// it decides whether Execute closes and disposes the connection.
		/// </summary>
		bool _ownsConnection = true; 
		System.Data.SqlTypes.SqlString _name = System.Data.SqlTypes.SqlString.Null; 
		System.Data.SqlTypes.SqlString _description = System.Data.SqlTypes.SqlString.Null; 
		System.Data.SqlTypes.SqlString _query = System.Data.SqlTypes.SqlString.Null; 
		System.Data.SqlTypes.SqlString _referenceContainerPath = System.Data.SqlTypes.SqlString.Null; 
		System.Data.SqlTypes.SqlInt32 _environmentID = System.Data.SqlTypes.SqlInt32.Null; 
		System.Data.SqlTypes.SqlInt32 _parentFolderID = System.Data.SqlTypes.SqlInt32.Null; 
		System.Data.SqlTypes.SqlInt64 _version = System.Data.SqlTypes.SqlInt64.Null; 
		System.Data.SqlTypes.SqlInt32 _containerID = System.Data.SqlTypes.SqlInt32.Null; 

		#endregion


	#endregion

	#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="uspInsertDynamicContainer"/> class.
		/// </summary>
		public uspInsertDynamicContainer()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="uspInsertDynamicContainer"/> class.
		/// </summary>
		/// <param name="connectionString">The connection string.</param>
		public uspInsertDynamicContainer(string connectionString)
		{
			ConnectionString = connectionString;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="uspInsertDynamicContainer"/> class.
		/// </summary>
		/// <param name="connection">The connection.</param>
		public uspInsertDynamicContainer(System.Data.SqlClient.SqlConnection connection)
		{
			Connection = connection;
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="uspInsertDynamicContainer"/> class.
		/// </summary>
		/// <param name="connection">The connection.</param>
		/// <param name="transaction">The transaction.</param>
		public uspInsertDynamicContainer(System.Data.SqlClient.SqlConnection connection, System.Data.SqlClient.SqlTransaction transaction)
		{
			Connection = connection;
			Transaction = transaction;
		}

	#endregion

	#region Static Methods

		/// <summary>
		/// One-call form: always opens a private connection from the connection string. Setting
		/// version and containerID marks them as set, so both go out as InputOutput, and the values
		/// read back are copied into the ref arguments.
		/// </summary>
		public static void Execute(string connectionString, System.Data.SqlTypes.SqlString name, System.Data.SqlTypes.SqlString description, System.Data.SqlTypes.SqlString query, System.Data.SqlTypes.SqlString referenceContainerPath, System.Data.SqlTypes.SqlInt32 environmentID, System.Data.SqlTypes.SqlInt32 parentFolderID, ref System.Data.SqlTypes.SqlInt64 version, ref System.Data.SqlTypes.SqlInt32 containerID)
		{
			uspInsertDynamicContainer sp = new uspInsertDynamicContainer();
			sp.ConnectionString = connectionString;
			sp.name = name;
			sp.description = description;
			sp.query = query;
			sp.referenceContainerPath = referenceContainerPath;
			sp.environmentID = environmentID;
			sp.parentFolderID = parentFolderID;
			sp.version = version;
			sp.containerID = containerID;

			// Execute overwrites sp.version and sp.containerID with the output values, so they
			// must be read after this call, not before.
			sp.Execute();

			version = sp.version;
			containerID = sp.containerID;
		}
		#endregion

		#region Execute Overloads

		/// <summary>
		/// Executes this instance.
		/// </summary>
		public virtual void Execute()
		{
			System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand();
			System.Data.SqlClient.SqlConnection cn = GetConnection();


			try
			{
				cmd.Connection = cn;
				// A supplied Transaction must belong to the supplied Connection; SqlClient rejects
				// a command whose transaction is on another connection.
				cmd.Transaction = Transaction;
				cmd.CommandText = "[dbo].[uspInsertDynamicContainer]";
				cmd.CommandType = System.Data.CommandType.StoredProcedure;


				// The return-value parameter is added first, before the named inputs.
				System.Data.SqlClient.SqlParameter returnValue = cmd.Parameters.Add("@RETURN_VALUE", System.Data.SqlDbType.Int);
				returnValue.Direction = System.Data.ParameterDirection.ReturnValue;


				System.Data.SqlClient.SqlParameter paramname = cmd.Parameters.Add("@name", System.Data.SqlDbType.NVarChar);
				paramname.Direction = System.Data.ParameterDirection.Input;
				// Size caps the value sent, at 128 characters for name; a longer value may be cut
				// or rejected by SqlClient, so this must match the procedure's declared length.
				paramname.Size = 128;
				// A value is assigned only if the property was set or is not null; otherwise Value
				// stays null and no value is sent, so the procedure's own default applies.
				if ((_nameSet || !name.IsNull))
				{
				paramname.Value = name;
				}
				System.Data.SqlClient.SqlParameter paramdescription = cmd.Parameters.Add("@description", System.Data.SqlDbType.NVarChar);
				paramdescription.Direction = System.Data.ParameterDirection.Input;
				paramdescription.Size = 1024;
				if ((_descriptionSet || !description.IsNull))
				{
				paramdescription.Value = description;
				}
				System.Data.SqlClient.SqlParameter paramquery = cmd.Parameters.Add("@query", System.Data.SqlDbType.NVarChar);
				paramquery.Direction = System.Data.ParameterDirection.Input;
				paramquery.Size = 2048;
				if ((_querySet || !query.IsNull))
				{
				paramquery.Value = query;
				}
				System.Data.SqlClient.SqlParameter paramreferenceContainerPath = cmd.Parameters.Add("@referenceContainerPath", System.Data.SqlDbType.NVarChar);
				paramreferenceContainerPath.Direction = System.Data.ParameterDirection.Input;
				paramreferenceContainerPath.Size = 1024;
				if ((_referenceContainerPathSet || !referenceContainerPath.IsNull))
				{
				paramreferenceContainerPath.Value = referenceContainerPath;
				}
				System.Data.SqlClient.SqlParameter paramenvironmentID = cmd.Parameters.Add("@environmentID", System.Data.SqlDbType.Int);
				paramenvironmentID.Direction = System.Data.ParameterDirection.Input;
				if ((_environmentIDSet || !environmentID.IsNull))
				{
				paramenvironmentID.Value = environmentID;
				}
				System.Data.SqlClient.SqlParameter paramparentFolderID = cmd.Parameters.Add("@parentFolderID", System.Data.SqlDbType.Int);
				paramparentFolderID.Direction = System.Data.ParameterDirection.Input;
				if ((_parentFolderIDSet || !parentFolderID.IsNull))
				{
				paramparentFolderID.Value = parentFolderID;
				}
				System.Data.SqlClient.SqlParameter paramversion = cmd.Parameters.Add("@version", System.Data.SqlDbType.BigInt);
				// InputOutput only when the caller set version, so a supplied value reaches the
				// procedure; otherwise Output only and nothing is passed in.
				paramversion.Direction = (_versionSet ? System.Data.ParameterDirection.InputOutput : System.Data.ParameterDirection.Output);
				if ((_versionSet || !version.IsNull))
				{
				paramversion.Value = version;
				}
				System.Data.SqlClient.SqlParameter paramcontainerID = cmd.Parameters.Add("@containerID", System.Data.SqlDbType.Int);
				paramcontainerID.Direction = (_containerIDSet ? System.Data.ParameterDirection.InputOutput : System.Data.ParameterDirection.Output);
				if ((_containerIDSet || !containerID.IsNull))
				{
				paramcontainerID.Value = containerID;
				}

				// A supplied connection may already be open, so it is opened only when not.
				if (cn.State != System.Data.ConnectionState.Open)
				cn.Open();
				
				
				// RecordsAffected stays -1 until this call succeeds; SqlClient also reports -1
				// when the procedure suppresses row counts.
				RecordsAffected = cmd.ExecuteNonQuery();
				
				if (returnValue.Value != null && returnValue.Value != DBNull.Value)
				{
					ReturnValue = (int)returnValue.Value;
				}

				// The output may come back as SqlInt64, as a boxed long, or as DBNull; each case
				// maps to a SqlInt64, with DBNull or null giving SqlInt64.Null.
				if (paramversion.Value != null)
				{
					if (paramversion.Value is System.Data.SqlTypes.SqlInt64)
						version = (System.Data.SqlTypes.SqlInt64)paramversion.Value;
					else
						version = (paramversion.Value != DBNull.Value) ? new System.Data.SqlTypes.SqlInt64((long)paramversion.Value) : System.Data.SqlTypes.SqlInt64.Null;
				}
				else
					version = System.Data.SqlTypes.SqlInt64.Null;
				if (paramcontainerID.Value != null)
				{
					if (paramcontainerID.Value is System.Data.SqlTypes.SqlInt32)
						containerID = (System.Data.SqlTypes.SqlInt32)paramcontainerID.Value;
					else
						containerID = (paramcontainerID.Value != DBNull.Value) ? new System.Data.SqlTypes.SqlInt32((int)paramcontainerID.Value) : System.Data.SqlTypes.SqlInt32.Null;
				}
				else
					containerID = System.Data.SqlTypes.SqlInt32.Null;
			}
			finally
			{
				// A caller-supplied connection is left open for its owner; only a connection
				// created here is closed and disposed.
				if (_ownsConnection)
				{
					if (cn.State == System.Data.ConnectionState.Open)
						cn.Close();
					cn.Dispose();
				}
				cmd.Dispose();
			}
		}
		#endregion// Execute

		#region Private Methods
		/// <summary>
		/// A connection made here is owned, one supplied as Connection is not.
		/// </summary>
		private System.Data.SqlClient.SqlConnection GetConnection()
		{
			_ownsConnection = true;
			if (Connection != null)
			{
				_ownsConnection = false;
				return Connection;
			}
			return new System.Data.SqlClient.SqlConnection(ConnectionString);
		}
		#endregion
	}
}
