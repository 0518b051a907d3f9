using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;

namespace PeltaVik.Containers.Repository
{
	/// <summary>
	/// Represents a stored procedure
	/// </summary>
	public class uspInsertFolder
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
		/// Gets or sets the 'name' parameter of the uspInsertFolder procedure.
		/// This property is part of the <see cref="uspInsertFolder"/> class.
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
		/// Gets or sets the 'description' parameter of the uspInsertFolder procedure.
		/// This property is part of the <see cref="uspInsertFolder"/> class.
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
		private bool _environmentIDSet;
		/// <summary>
		/// Gets or sets the 'environmentID' parameter of the uspInsertFolder procedure.
		/// This property is part of the <see cref="uspInsertFolder"/> class.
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
		/// Gets or sets the 'parentFolderID' parameter of the uspInsertFolder procedure.
		/// This property is part of the <see cref="uspInsertFolder"/> class.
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
		/// Gets or sets the 'version' parameter of the uspInsertFolder procedure.
		/// This property is part of the <see cref="uspInsertFolder"/> class.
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
		private bool _folderIDSet;
		/// <summary>
		/// Gets or sets the 'folderID' parameter of the uspInsertFolder procedure.
		/// This property is part of the <see cref="uspInsertFolder"/> class.
		/// </summary>
		/// <value>The 'folderID' parameter value.</value>
		public System.Data.SqlTypes.SqlInt32 folderID
		{
			get
			{
				return _folderID;
			}
			set
			{
				_folderID = value;
				_folderIDSet = true;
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
		System.Data.SqlTypes.SqlInt32 _environmentID = System.Data.SqlTypes.SqlInt32.Null; 
		System.Data.SqlTypes.SqlInt32 _parentFolderID = System.Data.SqlTypes.SqlInt32.Null; 
		System.Data.SqlTypes.SqlInt64 _version = System.Data.SqlTypes.SqlInt64.Null; 
		System.Data.SqlTypes.SqlInt32 _folderID = System.Data.SqlTypes.SqlInt32.Null; 

		#endregion


	#endregion

	#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="uspInsertFolder"/> class.
		/// </summary>
		public uspInsertFolder()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="uspInsertFolder"/> class.
		/// </summary>
		/// <param name="connectionString">The connection string.</param>
		public uspInsertFolder(string connectionString)
		{
			ConnectionString = connectionString;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="uspInsertFolder"/> class.
		/// </summary>
		/// <param name="connection">The connection.</param>
		public uspInsertFolder(System.Data.SqlClient.SqlConnection connection)
		{
			Connection = connection;
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="uspInsertFolder"/> class.
		/// </summary>
		/// <param name="connection">The connection.</param>
		/// <param name="transaction">The transaction.</param>
		public uspInsertFolder(System.Data.SqlClient.SqlConnection connection, System.Data.SqlClient.SqlTransaction transaction)
		{
			Connection = connection;
			Transaction = transaction;
		}

	#endregion

	#region Static Methods

		/// <summary>
		/// One-call form on a private connection. Passing parentFolderID as SqlInt32.Null still
		/// sends NULL, because assigning the property marks it as set.
		/// </summary>
		public static void Execute(string connectionString, System.Data.SqlTypes.SqlString name, System.Data.SqlTypes.SqlString description, System.Data.SqlTypes.SqlInt32 environmentID, System.Data.SqlTypes.SqlInt32 parentFolderID, ref System.Data.SqlTypes.SqlInt64 version, ref System.Data.SqlTypes.SqlInt32 folderID)
		{
			uspInsertFolder sp = new uspInsertFolder();
			sp.ConnectionString = connectionString;
			sp.name = name;
			sp.description = description;
			sp.environmentID = environmentID;
			sp.parentFolderID = parentFolderID;
			sp.version = version;
			sp.folderID = folderID;

			// Execute overwrites sp.version and sp.folderID, so they are read after this call.
			sp.Execute();

			version = sp.version;
			folderID = sp.folderID;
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
				cmd.CommandText = "[dbo].[uspInsertFolder]";
				cmd.CommandType = System.Data.CommandType.StoredProcedure;


				System.Data.SqlClient.SqlParameter returnValue = cmd.Parameters.Add("@RETURN_VALUE", System.Data.SqlDbType.Int);
				returnValue.Direction = System.Data.ParameterDirection.ReturnValue;


				System.Data.SqlClient.SqlParameter paramname = cmd.Parameters.Add("@name", System.Data.SqlDbType.NVarChar);
				paramname.Direction = System.Data.ParameterDirection.Input;
				paramname.Size = 128;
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
				System.Data.SqlClient.SqlParameter paramenvironmentID = cmd.Parameters.Add("@environmentID", System.Data.SqlDbType.Int);
				paramenvironmentID.Direction = System.Data.ParameterDirection.Input;
				if ((_environmentIDSet || !environmentID.IsNull))
				{
				paramenvironmentID.Value = environmentID;
				}
				System.Data.SqlClient.SqlParameter paramparentFolderID = cmd.Parameters.Add("@parentFolderID", System.Data.SqlDbType.Int);
				paramparentFolderID.Direction = System.Data.ParameterDirection.Input;
				// A value is assigned only if the property was set or is not null; otherwise no
				// value is sent and the procedure's default applies.
				if ((_parentFolderIDSet || !parentFolderID.IsNull))
				{
				paramparentFolderID.Value = parentFolderID;
				}
				System.Data.SqlClient.SqlParameter paramversion = cmd.Parameters.Add("@version", System.Data.SqlDbType.BigInt);
				paramversion.Direction = (_versionSet ? System.Data.ParameterDirection.InputOutput : System.Data.ParameterDirection.Output);
				if ((_versionSet || !version.IsNull))
				{
				paramversion.Value = version;
				}
				System.Data.SqlClient.SqlParameter paramfolderID = cmd.Parameters.Add("@folderID", System.Data.SqlDbType.Int);
				// InputOutput only when the caller set folderID; otherwise Output only and nothing
				// is passed in.
				paramfolderID.Direction = (_folderIDSet ? System.Data.ParameterDirection.InputOutput : System.Data.ParameterDirection.Output);
				if ((_folderIDSet || !folderID.IsNull))
				{
				paramfolderID.Value = folderID;
				}

				// A supplied connection may already be open, so it is opened only when not.
				if (cn.State != System.Data.ConnectionState.Open)
				cn.Open();
				
				
				RecordsAffected = cmd.ExecuteNonQuery();
				
				if (returnValue.Value != null && returnValue.Value != DBNull.Value)
				{
					ReturnValue = (int)returnValue.Value;
				}

				// The output may come back as SqlInt64, a boxed long, or DBNull; each maps to a
				// SqlInt64, with DBNull or null giving SqlInt64.Null.
				if (paramversion.Value != null)
				{
					if (paramversion.Value is System.Data.SqlTypes.SqlInt64)
						version = (System.Data.SqlTypes.SqlInt64)paramversion.Value;
					else
						version = (paramversion.Value != DBNull.Value) ? new System.Data.SqlTypes.SqlInt64((long)paramversion.Value) : System.Data.SqlTypes.SqlInt64.Null;
				}
				else
					version = System.Data.SqlTypes.SqlInt64.Null;
				if (paramfolderID.Value != null)
				{
					if (paramfolderID.Value is System.Data.SqlTypes.SqlInt32)
						folderID = (System.Data.SqlTypes.SqlInt32)paramfolderID.Value;
					else
						folderID = (paramfolderID.Value != DBNull.Value) ? new System.Data.SqlTypes.SqlInt32((int)paramfolderID.Value) : System.Data.SqlTypes.SqlInt32.Null;
				}
				else
					folderID = System.Data.SqlTypes.SqlInt32.Null;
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
