using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;

namespace PeltaVik.Containers.Repository
{
	/// <summary>
	/// Represents a stored procedure
	/// </summary>
	public class uspInsertEnvironmentVariable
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

		private bool _nameSet;
		/// <summary>
		/// Gets or sets the 'name' parameter of the uspInsertEnvironmentVariable procedure.
		/// This property is part of the <see cref="uspInsertEnvironmentVariable"/> class.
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
		/// <summary>
		/// The property named value shadows the setter keyword, so inside this setter "value" is
		/// the incoming argument, not the property.
		/// </summary>
		private bool _valueSet;
		/// <summary>
		/// Gets or sets the 'value' parameter of the uspInsertEnvironmentVariable procedure.
		/// This property is part of the <see cref="uspInsertEnvironmentVariable"/> class.
		/// </summary>
		/// <value>The 'value' parameter value.</value>
		public System.Data.SqlTypes.SqlString value
		{
			get
			{
				return _value;
			}
			set
			{
				// Assigns the incoming argument, which is the setter's implicit parameter, not a
				// recursive call on the property.
				_value = value;
				_valueSet = true;
			}
		}
		private bool _environmentIDSet;
		/// <summary>
		/// Gets or sets the 'environmentID' parameter of the uspInsertEnvironmentVariable procedure.
		/// This property is part of the <see cref="uspInsertEnvironmentVariable"/> class.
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
		/// Gets or sets the 'version' parameter of the uspInsertEnvironmentVariable procedure.
		/// This property is part of the <see cref="uspInsertEnvironmentVariable"/> class.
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
		private bool _variableIDSet;
		/// <summary>
		/// Gets or sets the 'variableID' parameter of the uspInsertEnvironmentVariable procedure.
		/// This property is part of the <see cref="uspInsertEnvironmentVariable"/> class.
		/// </summary>
		/// <value>The 'variableID' parameter value.</value>
		public System.Data.SqlTypes.SqlInt32 variableID
		{
			get
			{
				return _variableID;
			}
			set
			{
				_variableID = value;
				_variableIDSet = true;
			}
		}
		private bool _descriptionSet;
		/// <summary>
		/// Gets or sets the 'description' parameter of the uspInsertEnvironmentVariable procedure.
		/// This property is part of the <see cref="uspInsertEnvironmentVariable"/> class.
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

		#endregion
		#region Private members
		/// <summary>
		/// Starts true and is cleared by GetConnection when a caller-supplied connection is used;
		/// it decides whether Execute closes and disposes the connection.
		/// </summary>
		bool _ownsConnection = true; 
		System.Data.SqlTypes.SqlString _name = System.Data.SqlTypes.SqlString.Null; 
		System.Data.SqlTypes.SqlString _value = System.Data.SqlTypes.SqlString.Null; 
		System.Data.SqlTypes.SqlInt32 _environmentID = System.Data.SqlTypes.SqlInt32.Null; 
		System.Data.SqlTypes.SqlInt64 _version = System.Data.SqlTypes.SqlInt64.Null; 
		System.Data.SqlTypes.SqlInt32 _variableID = System.Data.SqlTypes.SqlInt32.Null; 
		System.Data.SqlTypes.SqlString _description = System.Data.SqlTypes.SqlString.Null; 

		#endregion


	#endregion

	#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="uspInsertEnvironmentVariable"/> class.
		/// </summary>
		public uspInsertEnvironmentVariable()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="uspInsertEnvironmentVariable"/> class.
		/// </summary>
		/// <param name="connectionString">The connection string.</param>
		public uspInsertEnvironmentVariable(string connectionString)
		{
			ConnectionString = connectionString;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="uspInsertEnvironmentVariable"/> class.
		/// </summary>
		/// <param name="connection">The connection.</param>
		public uspInsertEnvironmentVariable(System.Data.SqlClient.SqlConnection connection)
		{
			Connection = connection;
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="uspInsertEnvironmentVariable"/> class.
		/// </summary>
		/// <param name="connection">The connection.</param>
		/// <param name="transaction">The transaction.</param>
		public uspInsertEnvironmentVariable(System.Data.SqlClient.SqlConnection connection, System.Data.SqlClient.SqlTransaction transaction)
		{
			Connection = connection;
			Transaction = transaction;
		}

	#endregion

	#region Static Methods

		/// <summary>
		/// Argument order follows the procedure's parameters, with description last after the ref
		/// outputs. Only version and variableID are written back to the caller.
		/// </summary>
		public static void Execute(string connectionString, System.Data.SqlTypes.SqlString name, System.Data.SqlTypes.SqlString value, System.Data.SqlTypes.SqlInt32 environmentID, ref System.Data.SqlTypes.SqlInt64 version, ref System.Data.SqlTypes.SqlInt32 variableID, System.Data.SqlTypes.SqlString description)
		{
			uspInsertEnvironmentVariable sp = new uspInsertEnvironmentVariable();
			sp.ConnectionString = connectionString;
			sp.name = name;
			sp.value = value;
			sp.environmentID = environmentID;
			sp.version = version;
			sp.variableID = variableID;
			sp.description = description;

			// Execute overwrites sp.version and sp.variableID, so they are read after this call.
			sp.Execute();

			version = sp.version;
			variableID = sp.variableID;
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
				cmd.CommandText = "[dbo].[uspInsertEnvironmentVariable]";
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
				System.Data.SqlClient.SqlParameter paramvalue = cmd.Parameters.Add("@value", System.Data.SqlDbType.NVarChar);
				paramvalue.Direction = System.Data.ParameterDirection.Input;
				// The variable value is capped at 128 characters, the same as name and shorter
				// than description's 1024.
				paramvalue.Size = 128;
				// A value is assigned only if the property was set or is not null; otherwise no
				// value is sent and the procedure's default applies.
				if ((_valueSet || !value.IsNull))
				{
				paramvalue.Value = value;
				}
				System.Data.SqlClient.SqlParameter paramenvironmentID = cmd.Parameters.Add("@environmentID", System.Data.SqlDbType.Int);
				paramenvironmentID.Direction = System.Data.ParameterDirection.Input;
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
				System.Data.SqlClient.SqlParameter paramvariableID = cmd.Parameters.Add("@variableID", System.Data.SqlDbType.Int);
				// InputOutput only when the caller set variableID; otherwise Output only and
				// nothing is passed in.
				paramvariableID.Direction = (_variableIDSet ? System.Data.ParameterDirection.InputOutput : System.Data.ParameterDirection.Output);
				if ((_variableIDSet || !variableID.IsNull))
				{
				paramvariableID.Value = variableID;
				}
				System.Data.SqlClient.SqlParameter paramdescription = cmd.Parameters.Add("@description", System.Data.SqlDbType.NVarChar);
				paramdescription.Direction = System.Data.ParameterDirection.Input;
				paramdescription.Size = 1024;
				if ((_descriptionSet || !description.IsNull))
				{
				paramdescription.Value = description;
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

				if (paramversion.Value != null)
				{
					if (paramversion.Value is System.Data.SqlTypes.SqlInt64)
						version = (System.Data.SqlTypes.SqlInt64)paramversion.Value;
					else
						version = (paramversion.Value != DBNull.Value) ? new System.Data.SqlTypes.SqlInt64((long)paramversion.Value) : System.Data.SqlTypes.SqlInt64.Null;
				}
				else
					version = System.Data.SqlTypes.SqlInt64.Null;
				// The output may come back as SqlInt32, a boxed int, or DBNull; each maps to a
				// SqlInt32, with DBNull or null giving SqlInt32.Null.
				if (paramvariableID.Value != null)
				{
					if (paramvariableID.Value is System.Data.SqlTypes.SqlInt32)
						variableID = (System.Data.SqlTypes.SqlInt32)paramvariableID.Value;
					else
						variableID = (paramvariableID.Value != DBNull.Value) ? new System.Data.SqlTypes.SqlInt32((int)paramvariableID.Value) : System.Data.SqlTypes.SqlInt32.Null;
				}
				else
					variableID = System.Data.SqlTypes.SqlInt32.Null;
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
