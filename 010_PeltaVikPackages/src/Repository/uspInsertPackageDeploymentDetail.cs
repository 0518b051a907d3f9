using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;

namespace PeltaVik.Packages.Repository
{
	/// <summary>
	/// Stored Procedure Command Wrapper Class
	/// </summary>
	public class uspInsertPackageDeploymentDetail : ICancelable
	{
		#region uspInsertPackageDeploymentDetail

		/// <summary>
		/// A connection passed here is used as is and is never closed or disposed by Execute; pass
		/// null and set ConnectionString to have Execute create, open and dispose its own
		/// connection.
		/// </summary>
		public uspInsertPackageDeploymentDetail(SqlConnection connection, SqlTransaction transaction)
		{ 
			this.Connection = connection;
			this.Transaction = transaction; 
		}

		#region Properties

		public string ConnectionString
		{
			get { return _connectionString; }
			set { _connectionString = value; }
		}
		protected string _connectionString = string.Empty;
		/// <summary>
		/// Starts true and is cleared by GetConnection when an external Connection is used; it is
		/// set back to true whenever GetConnection creates its own connection, so that connection
		/// is disposed.
		/// </summary>
		protected bool _ownsConnection = true;

		public SqlConnection Connection
		{
			get { return _connection; }
			set { _connection = value; }
		}
		protected SqlConnection _connection;

		public SqlTransaction Transaction
		{
			get { return _transaction; }
			set { _transaction = value; }
		}
		protected SqlTransaction _transaction;

		/// <summary>
		/// Stays 0 until a call returns a non-null return value, and keeps the previous call's
		/// value if a later call returns none.
		/// </summary>
		protected int _returnValue;
		public int ReturnValue
		{
			get { return _returnValue; }
		}

		/// <summary>
		/// Overwritten by every completed ExecuteNonQuery; a run stopped by Cancel before execution
		/// leaves the previous value.
		/// </summary>
		protected int _recordsAffected = -1;
		/// <summary>
		/// The current value of the RecordsAffected property of the 
		/// previously executed command. This will be -1 until after the command is executed.
		/// </summary>
		/// <seealso cref="Execute()"/>
		public int RecordsAffected
		{
			get { return _recordsAffected; }
		}

		// Local variables to hold the values of the parameter properties.
		protected SqlString _deploymentID = SqlString.Null;
		/// <summary>
		/// Name = @deploymentID, SqlDbType = VarChar, Direction = Input, Default = NULL
		/// </summary>
		public SqlString deploymentID
		{
			get { return _deploymentID; }
			set
			{
				_deploymentID = value;
				_deploymentIDSet = true;
			}
		}
		protected bool _deploymentIDSet;

		protected SqlString _serverName = SqlString.Null;
		/// <summary>
		/// Name = @serverName, SqlDbType = NVarChar, Direction = Input, Default = NULL
		/// </summary>
		public SqlString serverName
		{
			get { return _serverName; }
			set
			{
				_serverName = value;
				_serverNameSet = true;
			}
		}
		protected bool _serverNameSet;

		protected SqlString _databaseName = SqlString.Null;
		/// <summary>
		/// Name = @databaseName, SqlDbType = NVarChar, Direction = Input, Default = NULL
		/// </summary>
		public SqlString databaseName
		{
			get { return _databaseName; }
			set
			{
				_databaseName = value;
				_databaseNameSet = true;
			}
		}
		protected bool _databaseNameSet;

		protected SqlString _authenticationType = SqlString.Null;
		/// <summary>
		/// Name = @authenticationType, SqlDbType = VarChar, Direction = Input, Default = NULL
		/// </summary>
		public SqlString authenticationType
		{
			get { return _authenticationType; }
			set
			{
				_authenticationType = value;
				_authenticationTypeSet = true;
			}
		}
		protected bool _authenticationTypeSet;

		protected SqlString _userOrLoginName = SqlString.Null;
		/// <summary>
		/// Name = @userOrLoginName, SqlDbType = NVarChar, Direction = Input, Default = NULL
		/// </summary>
		public SqlString userOrLoginName
		{
			get { return _userOrLoginName; }
			set
			{
				_userOrLoginName = value;
				_userOrLoginNameSet = true;
			}
		}
		protected bool _userOrLoginNameSet;

		protected SqlString _scriptName = SqlString.Null;
		/// <summary>
		/// Name = @scriptName, SqlDbType = NVarChar, Direction = Input, Default = NULL
		/// </summary>
		public SqlString scriptName
		{
			get { return _scriptName; }
			set
			{
				_scriptName = value;
				_scriptNameSet = true;
			}
		}
		protected bool _scriptNameSet;

		protected SqlString _scriptRelativePath = SqlString.Null;
		/// <summary>
		/// Name = @scriptRelativePath, SqlDbType = NVarChar, Direction = Input, Default = NULL
		/// </summary>
		public SqlString scriptRelativePath
		{
			get { return _scriptRelativePath; }
			set
			{
				_scriptRelativePath = value;
				_scriptRelativePathSet = true;
			}
		}
		protected bool _scriptRelativePathSet;

		protected SqlString _objectName = SqlString.Null;
		/// <summary>
		/// Name = @objectName, SqlDbType = NVarChar, Direction = Input, Default = NULL
		/// </summary>
		public SqlString objectName
		{
			get { return _objectName; }
			set
			{
				_objectName = value;
				_objectNameSet = true;
			}
		}
		protected bool _objectNameSet;

		protected SqlString _objectType = SqlString.Null;
		/// <summary>
		/// Name = @objectType, SqlDbType = NVarChar, Direction = Input, Default = NULL
		/// </summary>
		public SqlString objectType
		{
			get { return _objectType; }
			set
			{
				_objectType = value;
				_objectTypeSet = true;
			}
		}
		protected bool _objectTypeSet;

		protected SqlString _objectVer = SqlString.Null;
		/// <summary>
		/// Name = @objectVer, SqlDbType = NVarChar, Direction = Input, Default = NULL
		/// </summary>
		public SqlString objectVer
		{
			get { return _objectVer; }
			set
			{
				_objectVer = value;
				_objectVerSet = true;
			}
		}
		protected bool _objectVerSet;

		protected SqlDateTime _deploymentStartTime = SqlDateTime.Null;
		/// <summary>
		/// Name = @deploymentStartTime, SqlDbType = DateTime, Direction = Input, Default = NULL
		/// </summary>
		public SqlDateTime deploymentStartTime
		{
			get { return _deploymentStartTime; }
			set
			{
				_deploymentStartTime = value;
				_deploymentStartTimeSet = true;
			}
		}
		protected bool _deploymentStartTimeSet;

		protected SqlString _originalScript = SqlString.Null;
		/// <summary>
		/// Name = @originalScript, SqlDbType = NText, Direction = Input, Default = NULL
		/// </summary>
		public SqlString originalScript
		{
			get { return _originalScript; }
			set
			{
				_originalScript = value;
				_originalScriptSet = true;
			}
		}
		protected bool _originalScriptSet;

		/// <summary>
		/// Filled from the output parameter after each completed Execute; reset to null when the
		/// procedure returns no value.
		/// </summary>
		protected SqlInt32 _deploymentDetailID = SqlInt32.Null;
		/// <summary>
		/// Name = @deploymentDetailID, SqlDbType = Int, Direction = InputOutput, Default = NULL
		/// </summary>
		public SqlInt32 deploymentDetailID
		{
			get { return _deploymentDetailID; }
			set
			{
				_deploymentDetailID = value;
				_deploymentDetailIDSet = true;
			}
		}
		/// <summary>
		/// Once true, later runs send the current value as input, including the ID written back by
		/// the previous run.
		/// </summary>
		protected bool _deploymentDetailIDSet;

		#endregion

		#region Methods

		/// <summary>
		/// May be called from another thread. The flag covers the time before the command starts;
		/// SqlCommand.Cancel covers a running command. Exceptions from Cancel are swallowed because
		/// the command may already be done.
		/// </summary>
		public void Cancel()
		{
			// If the property is set,
			// then the command will check it
			// and stop at an appropriate time.
			_currentCommandStop = true;

			// If it is currently executing,
			// then cancel it explicitly.
			SqlCommand command = _currentCommand;
			if( null != command )
			{
				try
				{ command.Cancel(); }
				catch( Exception ) { }
			}
		}

		/// <summary>
		/// Non-null only while Execute runs; Cancel copies it to a local because the finally block
		/// nulls it.
		/// </summary>
		protected SqlCommand _currentCommand;
		/// <summary>
		/// Volatile so a stop set on another thread is seen by the checks in Execute.
		/// </summary>
		protected volatile bool _currentCommandStop;

		/// <summary>
		/// Execute a stored procedure via a command. 
		/// Results can be retrieved from public properties and 
		/// the ReturnValue, if the procedure defines them.
		/// </summary>
		/// <remarks>Only public properties set by the user are included in 
		/// the command call.</remarks>
		public virtual void Execute()
		{
			// Resetting the flag here means a Cancel made before Execute does not stop this run.
			_currentCommand = new SqlCommand();
			_currentCommandStop = false;

			// Fixes connection ownership for the finally block; kept outside the try so cleanup
			// never sees a missing connection.
			SqlConnection currentConnection = GetConnection();
			try
			{
				_currentCommand.Connection = currentConnection;
				_currentCommand.Transaction = this.Transaction;
				_currentCommand.CommandText = "[dbo].[uspInsertPackageDeploymentDetail]";
				_currentCommand.CommandType = CommandType.StoredProcedure;

				// Parameters
				SqlParameter sqlParameterRETURN_VALUE = _currentCommand.Parameters.Add("@RETURN_VALUE", SqlDbType.Int);
				sqlParameterRETURN_VALUE.Direction = ParameterDirection.ReturnValue;

				SqlParameter sqlParameter_deploymentID = _currentCommand.Parameters.Add("@deploymentID", SqlDbType.VarChar);
				sqlParameter_deploymentID.Direction = ParameterDirection.Input;
				sqlParameter_deploymentID.Size = 64;
				// An unset parameter has no Value, so the procedure applies its own default rather
				// than an explicit NULL.
				if( _deploymentIDSet || (!deploymentID.IsNull) )
				{
					sqlParameter_deploymentID.Value = deploymentID;
				}

				SqlParameter sqlParameter_serverName = _currentCommand.Parameters.Add("@serverName", SqlDbType.NVarChar);
				sqlParameter_serverName.Direction = ParameterDirection.Input;
				sqlParameter_serverName.Size = 128;
				if( _serverNameSet || (!serverName.IsNull) )
				{
					sqlParameter_serverName.Value = serverName;
				}

				SqlParameter sqlParameter_databaseName = _currentCommand.Parameters.Add("@databaseName", SqlDbType.NVarChar);
				sqlParameter_databaseName.Direction = ParameterDirection.Input;
				sqlParameter_databaseName.Size = 128;
				if( _databaseNameSet || (!databaseName.IsNull) )
				{
					sqlParameter_databaseName.Value = databaseName;
				}

				SqlParameter sqlParameter_authenticationType = _currentCommand.Parameters.Add("@authenticationType", SqlDbType.VarChar);
				sqlParameter_authenticationType.Direction = ParameterDirection.Input;
				// Only 8 characters; longer authentication type names are truncated by SqlClient.
				sqlParameter_authenticationType.Size = 8;
				if( _authenticationTypeSet || (!authenticationType.IsNull) )
				{
					sqlParameter_authenticationType.Value = authenticationType;
				}

				SqlParameter sqlParameter_userOrLoginName = _currentCommand.Parameters.Add("@userOrLoginName", SqlDbType.NVarChar);
				sqlParameter_userOrLoginName.Direction = ParameterDirection.Input;
				sqlParameter_userOrLoginName.Size = 128;
				if( _userOrLoginNameSet || (!userOrLoginName.IsNull) )
				{
					sqlParameter_userOrLoginName.Value = userOrLoginName;
				}

				SqlParameter sqlParameter_scriptName = _currentCommand.Parameters.Add("@scriptName", SqlDbType.NVarChar);
				sqlParameter_scriptName.Direction = ParameterDirection.Input;
				sqlParameter_scriptName.Size = 256;
				if( _scriptNameSet || (!scriptName.IsNull) )
				{
					sqlParameter_scriptName.Value = scriptName;
				}

				SqlParameter sqlParameter_scriptRelativePath = _currentCommand.Parameters.Add("@scriptRelativePath", SqlDbType.NVarChar);
				sqlParameter_scriptRelativePath.Direction = ParameterDirection.Input;
				sqlParameter_scriptRelativePath.Size = 256;
				if( _scriptRelativePathSet || (!scriptRelativePath.IsNull) )
				{
					sqlParameter_scriptRelativePath.Value = scriptRelativePath;
				}

				SqlParameter sqlParameter_objectName = _currentCommand.Parameters.Add("@objectName", SqlDbType.NVarChar);
				sqlParameter_objectName.Direction = ParameterDirection.Input;
				sqlParameter_objectName.Size = 256;
				if( _objectNameSet || (!objectName.IsNull) )
				{
					sqlParameter_objectName.Value = objectName;
				}

				SqlParameter sqlParameter_objectType = _currentCommand.Parameters.Add("@objectType", SqlDbType.NVarChar);
				sqlParameter_objectType.Direction = ParameterDirection.Input;
				sqlParameter_objectType.Size = 64;
				if( _objectTypeSet || (!objectType.IsNull) )
				{
					sqlParameter_objectType.Value = objectType;
				}

				SqlParameter sqlParameter_objectVer = _currentCommand.Parameters.Add("@objectVer", SqlDbType.NVarChar);
				sqlParameter_objectVer.Direction = ParameterDirection.Input;
				sqlParameter_objectVer.Size = 32;
				if( _objectVerSet || (!objectVer.IsNull) )
				{
					sqlParameter_objectVer.Value = objectVer;
				}

				SqlParameter sqlParameter_deploymentStartTime = _currentCommand.Parameters.Add("@deploymentStartTime", SqlDbType.DateTime);
				sqlParameter_deploymentStartTime.Direction = ParameterDirection.Input;
				if( _deploymentStartTimeSet || (!deploymentStartTime.IsNull) )
				{
					sqlParameter_deploymentStartTime.Value = deploymentStartTime;
				}

				SqlParameter sqlParameter_originalScript = _currentCommand.Parameters.Add("@originalScript", SqlDbType.NText);
				sqlParameter_originalScript.Direction = ParameterDirection.Input;
				// 1073741823 is the largest length NText allows (2^30 - 1 characters), so the full
				// script text fits.
				sqlParameter_originalScript.Size = 1073741823;
				if( _originalScriptSet || (!originalScript.IsNull) )
				{
					sqlParameter_originalScript.Value = originalScript;
				}

				SqlParameter sqlParameter_deploymentDetailID = _currentCommand.Parameters.Add("@deploymentDetailID", SqlDbType.Int);
				// Output only unless the caller assigned an ID, so no input value is sent for a
				// fresh insert.
				sqlParameter_deploymentDetailID.Direction = (_deploymentDetailIDSet ? ParameterDirection.InputOutput : ParameterDirection.Output);
				if( _deploymentDetailIDSet || (!deploymentDetailID.IsNull) )
				{
					sqlParameter_deploymentDetailID.Value = deploymentDetailID;
				}

				// Checked before and after Open, because a Cancel may arrive while the connection
				// is opening.
				if( _currentCommandStop )
					return;
				if( currentConnection.State != ConnectionState.Open )
					currentConnection.Open();
				if( _currentCommandStop )
					return;

				_recordsAffected = _currentCommand.ExecuteNonQuery();

				if( (sqlParameterRETURN_VALUE.Value != null) && (sqlParameterRETURN_VALUE.Value != DBNull.Value) )
				{
					_returnValue = (int)sqlParameterRETURN_VALUE.Value;
				}

				// Output values are available only after ExecuteNonQuery has finished. Setting the
				// property here also marks it as set, so the next run uses InputOutput.
				if( (null != sqlParameter_deploymentDetailID) && (null != sqlParameter_deploymentDetailID.Value) )
				{
					if( sqlParameter_deploymentDetailID.Value is SqlInt32 )
						deploymentDetailID = (SqlInt32)sqlParameter_deploymentDetailID.Value;
					else
						deploymentDetailID = (sqlParameter_deploymentDetailID.Value != DBNull.Value) ? new SqlInt32((int)sqlParameter_deploymentDetailID.Value) : SqlInt32.Null;
				}
				else
				{
					deploymentDetailID = SqlInt32.Null;
				}


			}
			finally
			{
				// An external connection is left open so the caller's transaction can continue on
				// it.
				if( _ownsConnection )
				{
					if( currentConnection.State == ConnectionState.Open )
						currentConnection.Close();
					currentConnection.Dispose();
				}
				// Runs on an early stop as well, so the command is always disposed and the flag
				// reset.
				_currentCommand.Dispose();
				_currentCommand = null;
				_currentCommandStop = false;
			}
		}

		private SqlConnection GetConnection()
		{
			if( null != Connection )
			{
				_ownsConnection = false;
				return Connection;
			}

			_ownsConnection = true;
			return new SqlConnection(ConnectionString);
		}
		#endregion

		#endregion
	}

}
