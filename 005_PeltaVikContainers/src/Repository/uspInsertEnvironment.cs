using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;

namespace PeltaVik.Containers.Repository
{
	/// <summary>
	/// Represents a stored procedure
	/// </summary>
	public class uspInsertEnvironment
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
		/// Gets or sets the 'name' parameter of the uspInsertEnvironment procedure.
		/// This property is part of the <see cref="uspInsertEnvironment"/> class.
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
		/// Gets or sets the 'description' parameter of the uspInsertEnvironment procedure.
		/// This property is part of the <see cref="uspInsertEnvironment"/> class.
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
		/// Gets or sets the 'environmentID' parameter of the uspInsertEnvironment procedure.
		/// This property is part of the <see cref="uspInsertEnvironment"/> class.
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
		private bool _versionSet;
		/// <summary>
		/// Gets or sets the 'version' parameter of the uspInsertEnvironment procedure.
		/// This property is part of the <see cref="uspInsertEnvironment"/> class.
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
		System.Data.SqlTypes.SqlInt64 _version = System.Data.SqlTypes.SqlInt64.Null; 

		#endregion


	#endregion

	#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="uspInsertEnvironment"/> class.
		/// </summary>
		public uspInsertEnvironment()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="uspInsertEnvironment"/> class.
		/// </summary>
		/// <param name="connectionString">The connection string.</param>
		public uspInsertEnvironment(string connectionString)
		{
			ConnectionString = connectionString;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="uspInsertEnvironment"/> class.
		/// </summary>
		/// <param name="connection">The connection.</param>
		public uspInsertEnvironment(System.Data.SqlClient.SqlConnection connection)
		{
			Connection = connection;
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="uspInsertEnvironment"/> class.
		/// </summary>
		/// <param name="connection">The connection.</param>
		/// <param name="transaction">The transaction.</param>
		public uspInsertEnvironment(System.Data.SqlClient.SqlConnection connection, System.Data.SqlClient.SqlTransaction transaction)
		{
			Connection = connection;
			Transaction = transaction;
		}

	#endregion

	#region Static Methods

		/// <summary>
		/// Setting environmentID and version marks them as set, so both go out as InputOutput with
		/// the caller's values; the outputs are copied back into the ref arguments.
		/// </summary>
		public static void Execute(string connectionString, System.Data.SqlTypes.SqlString name, System.Data.SqlTypes.SqlString description, ref System.Data.SqlTypes.SqlInt32 environmentID, ref System.Data.SqlTypes.SqlInt64 version)
		{
			uspInsertEnvironment sp = new uspInsertEnvironment();
			sp.ConnectionString = connectionString;
			sp.name = name;
			sp.description = description;
			sp.environmentID = environmentID;
			sp.version = version;

			// Execute overwrites sp.environmentID and sp.version, so they are read after this
			// call.
			sp.Execute();

			environmentID = sp.environmentID;
			version = sp.version;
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
				cmd.CommandText = "[dbo].[uspInsertEnvironment]";
				cmd.CommandType = System.Data.CommandType.StoredProcedure;


				System.Data.SqlClient.SqlParameter returnValue = cmd.Parameters.Add("@RETURN_VALUE", System.Data.SqlDbType.Int);
				returnValue.Direction = System.Data.ParameterDirection.ReturnValue;


				System.Data.SqlClient.SqlParameter paramname = cmd.Parameters.Add("@name", System.Data.SqlDbType.NVarChar);
				paramname.Direction = System.Data.ParameterDirection.Input;
				paramname.Size = 128;
				// A value is assigned only if the property was set or is not null; otherwise no
				// value is sent and the procedure's default applies.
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
				// Here environmentID is an output, unlike the other three wrappers where it is an
				// input; it is InputOutput only when the caller set it.
				paramenvironmentID.Direction = (_environmentIDSet ? System.Data.ParameterDirection.InputOutput : System.Data.ParameterDirection.Output);
				if ((_environmentIDSet || !environmentID.IsNull))
				{
				paramenvironmentID.Value = environmentID;
				}
				System.Data.SqlClient.SqlParameter paramversion = cmd.Parameters.Add("@version", System.Data.SqlDbType.BigInt);
				paramversion.Direction = (_versionSet ? System.Data.ParameterDirection.InputOutput : System.Data.ParameterDirection.Output);
				if ((_versionSet || !version.IsNull))
				{
				paramversion.Value = version;
				}

				// A supplied connection may already be open, so it is opened only when not.
				if (cn.State != System.Data.ConnectionState.Open)
				cn.Open();
				
				
				RecordsAffected = cmd.ExecuteNonQuery();
				
				if (returnValue.Value != null && returnValue.Value != DBNull.Value)
				{
					ReturnValue = (int)returnValue.Value;
				}

				// The output may come back as SqlInt32, a boxed int, or DBNull; each maps to a
				// SqlInt32, with DBNull or null giving SqlInt32.Null.
				if (paramenvironmentID.Value != null)
				{
					if (paramenvironmentID.Value is System.Data.SqlTypes.SqlInt32)
						environmentID = (System.Data.SqlTypes.SqlInt32)paramenvironmentID.Value;
					else
						environmentID = (paramenvironmentID.Value != DBNull.Value) ? new System.Data.SqlTypes.SqlInt32((int)paramenvironmentID.Value) : System.Data.SqlTypes.SqlInt32.Null;
				}
				else
					environmentID = System.Data.SqlTypes.SqlInt32.Null;
				if (paramversion.Value != null)
				{
					if (paramversion.Value is System.Data.SqlTypes.SqlInt64)
						version = (System.Data.SqlTypes.SqlInt64)paramversion.Value;
					else
						version = (paramversion.Value != DBNull.Value) ? new System.Data.SqlTypes.SqlInt64((long)paramversion.Value) : System.Data.SqlTypes.SqlInt64.Null;
				}
				else
					version = System.Data.SqlTypes.SqlInt64.Null;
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
