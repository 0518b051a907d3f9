using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;

namespace PeltaVik.Packages.Repository
{
	/// <summary>
	/// Stored Procedure Command Wrapper Class
	/// </summary>
	public class uspInsertPackageDeployment : ICancelable
	{
		#region uspInsertPackageDeployment

		/// <summary>
		/// A connection passed here is used as is and is never opened-then-closed or disposed by
		/// Execute; pass null and set ConnectionString to have Execute create, open and dispose its
		/// own connection.
		/// </summary>
		public uspInsertPackageDeployment(SqlConnection connection, SqlTransaction transaction)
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
		/// leaves the previous value in place.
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
		/// <summary>
		/// Set by the property setter even when the value assigned is SqlString.Null, so an
		/// explicit null is still sent as a value.
		/// </summary>
		protected bool _deploymentIDSet;

		protected SqlString _packageName = SqlString.Null;
		/// <summary>
		/// Name = @packageName, SqlDbType = NVarChar, Direction = Input, Default = NULL
		/// </summary>
		public SqlString packageName
		{
			get { return _packageName; }
			set
			{
				_packageName = value;
				_packageNameSet = true;
			}
		}
		protected bool _packageNameSet;

		protected SqlString _packageVer = SqlString.Null;
		/// <summary>
		/// Name = @packageVer, SqlDbType = NVarChar, Direction = Input, Default = NULL
		/// </summary>
		public SqlString packageVer
		{
			get { return _packageVer; }
			set
			{
				_packageVer = value;
				_packageVerSet = true;
			}
		}
		protected bool _packageVerSet;

		protected SqlString _packageFileName = SqlString.Null;
		/// <summary>
		/// Name = @packageFileName, SqlDbType = NVarChar, Direction = Input, Default = NULL
		/// </summary>
		public SqlString packageFileName
		{
			get { return _packageFileName; }
			set
			{
				_packageFileName = value;
				_packageFileNameSet = true;
			}
		}
		protected bool _packageFileNameSet;

		protected SqlString _environmentName = SqlString.Null;
		/// <summary>
		/// Name = @environmentName, SqlDbType = NVarChar, Direction = Input, Default = NULL
		/// </summary>
		public SqlString environmentName
		{
			get { return _environmentName; }
			set
			{
				_environmentName = value;
				_environmentNameSet = true;
			}
		}
		protected bool _environmentNameSet;

		protected SqlString _deployedByWinUserName = SqlString.Null;
		/// <summary>
		/// Name = @deployedByWinUserName, SqlDbType = NVarChar, Direction = Input, Default = NULL
		/// </summary>
		public SqlString deployedByWinUserName
		{
			get { return _deployedByWinUserName; }
			set
			{
				_deployedByWinUserName = value;
				_deployedByWinUserNameSet = true;
			}
		}
		protected bool _deployedByWinUserNameSet;

		protected SqlString _deployedByWinDomainName = SqlString.Null;
		/// <summary>
		/// Name = @deployedByWinDomainName, SqlDbType = NVarChar, Direction = Input, Default = NULL
		/// </summary>
		public SqlString deployedByWinDomainName
		{
			get { return _deployedByWinDomainName; }
			set
			{
				_deployedByWinDomainName = value;
				_deployedByWinDomainNameSet = true;
			}
		}
		protected bool _deployedByWinDomainNameSet;

		protected SqlString _deployedFromMachineName = SqlString.Null;
		/// <summary>
		/// Name = @deployedFromMachineName, SqlDbType = NVarChar, Direction = Input, Default = NULL
		/// </summary>
		public SqlString deployedFromMachineName
		{
			get { return _deployedFromMachineName; }
			set
			{
				_deployedFromMachineName = value;
				_deployedFromMachineNameSet = true;
			}
		}
		protected bool _deployedFromMachineNameSet;

		protected SqlString _deployedFromIPAddress = SqlString.Null;
		/// <summary>
		/// Name = @deployedFromIPAddress, SqlDbType = NVarChar, Direction = Input, Default = NULL
		/// </summary>
		public SqlString deployedFromIPAddress
		{
			get { return _deployedFromIPAddress; }
			set
			{
				_deployedFromIPAddress = value;
				_deployedFromIPAddressSet = true;
			}
		}
		protected bool _deployedFromIPAddressSet;

		protected SqlBoolean _deployedByCpaExec = SqlBoolean.Null;
		/// <summary>
		/// Name = @deployedByCpaExec, SqlDbType = Bit, Direction = Input, Default = NULL
		/// </summary>
		public SqlBoolean deployedByCpaExec
		{
			get { return _deployedByCpaExec; }
			set
			{
				_deployedByCpaExec = value;
				_deployedByCpaExecSet = true;
			}
		}
		protected bool _deployedByCpaExecSet;

		protected SqlString _timeZoneName = SqlString.Null;
		/// <summary>
		/// Name = @timeZoneName, SqlDbType = NVarChar, Direction = Input, Default = NULL
		/// </summary>
		public SqlString timeZoneName
		{
			get { return _timeZoneName; }
			set
			{
				_timeZoneName = value;
				_timeZoneNameSet = true;
			}
		}
		protected bool _timeZoneNameSet;

		protected SqlInt32 _timeZoneOffset = SqlInt32.Null;
		/// <summary>
		/// Name = @timeZoneOffset, SqlDbType = Int, Direction = Input, Default = NULL
		/// </summary>
		public SqlInt32 timeZoneOffset
		{
			get { return _timeZoneOffset; }
			set
			{
				_timeZoneOffset = value;
				_timeZoneOffsetSet = true;
			}
		}
		protected bool _timeZoneOffsetSet;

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

		#endregion

		#region Methods

		/// <summary>
		/// May be called from another thread while Execute runs. The flag covers the window before
		/// the command starts; SqlCommand.Cancel covers the window while it runs. Any exception
		/// from Cancel is swallowed, since the command may already be finished or disposed.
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
		/// Non-null only for the duration of Execute; Cancel reads it into a local first because
		/// the finally block nulls it.
		/// </summary>
		protected SqlCommand _currentCommand;
		/// <summary>
		/// Volatile so a stop requested from another thread is seen by the checks in Execute
		/// without caching.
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
			// Clearing the stop flag here means a Cancel issued before Execute starts has no
			// effect on this run.
			_currentCommand = new SqlCommand();
			_currentCommandStop = false;

			// Decides connection ownership for the finally block below; must come before the try
			// so a failure here does not reach cleanup with no connection.
			SqlConnection currentConnection = GetConnection();
			try
			{
				_currentCommand.Connection = currentConnection;
				// Must be the transaction opened on this same connection when one is supplied, or
				// SqlClient rejects the command.
				_currentCommand.Transaction = this.Transaction;
				_currentCommand.CommandText = "[dbo].[uspInsertPackageDeployment]";
				_currentCommand.CommandType = CommandType.StoredProcedure;

				// Parameters
				SqlParameter sqlParameterRETURN_VALUE = _currentCommand.Parameters.Add("@RETURN_VALUE", SqlDbType.Int);
				sqlParameterRETURN_VALUE.Direction = ParameterDirection.ReturnValue;

				SqlParameter sqlParameter_deploymentID = _currentCommand.Parameters.Add("@deploymentID", SqlDbType.VarChar);
				sqlParameter_deploymentID.Direction = ParameterDirection.Input;
				// Sizes match the stored procedure's declared lengths; a longer value is truncated
				// by SqlClient to this size rather than raising an error.
				sqlParameter_deploymentID.Size = 64;
				// A parameter whose Value is never set is sent without a value, so the procedure
				// applies its own default instead of NULL.
				if( _deploymentIDSet || (!deploymentID.IsNull) )
				{
					sqlParameter_deploymentID.Value = deploymentID;
				}

				SqlParameter sqlParameter_packageName = _currentCommand.Parameters.Add("@packageName", SqlDbType.NVarChar);
				sqlParameter_packageName.Direction = ParameterDirection.Input;
				sqlParameter_packageName.Size = 256;
				if( _packageNameSet || (!packageName.IsNull) )
				{
					sqlParameter_packageName.Value = packageName;
				}

				SqlParameter sqlParameter_packageVer = _currentCommand.Parameters.Add("@packageVer", SqlDbType.NVarChar);
				sqlParameter_packageVer.Direction = ParameterDirection.Input;
				sqlParameter_packageVer.Size = 32;
				if( _packageVerSet || (!packageVer.IsNull) )
				{
					sqlParameter_packageVer.Value = packageVer;
				}

				SqlParameter sqlParameter_packageFileName = _currentCommand.Parameters.Add("@packageFileName", SqlDbType.NVarChar);
				sqlParameter_packageFileName.Direction = ParameterDirection.Input;
				sqlParameter_packageFileName.Size = 1024;
				if( _packageFileNameSet || (!packageFileName.IsNull) )
				{
					sqlParameter_packageFileName.Value = packageFileName;
				}

				SqlParameter sqlParameter_environmentName = _currentCommand.Parameters.Add("@environmentName", SqlDbType.NVarChar);
				sqlParameter_environmentName.Direction = ParameterDirection.Input;
				sqlParameter_environmentName.Size = 128;
				if( _environmentNameSet || (!environmentName.IsNull) )
				{
					sqlParameter_environmentName.Value = environmentName;
				}

				SqlParameter sqlParameter_deployedByWinUserName = _currentCommand.Parameters.Add("@deployedByWinUserName", SqlDbType.NVarChar);
				sqlParameter_deployedByWinUserName.Direction = ParameterDirection.Input;
				sqlParameter_deployedByWinUserName.Size = 128;
				if( _deployedByWinUserNameSet || (!deployedByWinUserName.IsNull) )
				{
					sqlParameter_deployedByWinUserName.Value = deployedByWinUserName;
				}

				SqlParameter sqlParameter_deployedByWinDomainName = _currentCommand.Parameters.Add("@deployedByWinDomainName", SqlDbType.NVarChar);
				sqlParameter_deployedByWinDomainName.Direction = ParameterDirection.Input;
				sqlParameter_deployedByWinDomainName.Size = 128;
				if( _deployedByWinDomainNameSet || (!deployedByWinDomainName.IsNull) )
				{
					sqlParameter_deployedByWinDomainName.Value = deployedByWinDomainName;
				}

				SqlParameter sqlParameter_deployedFromMachineName = _currentCommand.Parameters.Add("@deployedFromMachineName", SqlDbType.NVarChar);
				sqlParameter_deployedFromMachineName.Direction = ParameterDirection.Input;
				sqlParameter_deployedFromMachineName.Size = 128;
				if( _deployedFromMachineNameSet || (!deployedFromMachineName.IsNull) )
				{
					sqlParameter_deployedFromMachineName.Value = deployedFromMachineName;
				}

				SqlParameter sqlParameter_deployedFromIPAddress = _currentCommand.Parameters.Add("@deployedFromIPAddress", SqlDbType.NVarChar);
				sqlParameter_deployedFromIPAddress.Direction = ParameterDirection.Input;
				sqlParameter_deployedFromIPAddress.Size = 64;
				if( _deployedFromIPAddressSet || (!deployedFromIPAddress.IsNull) )
				{
					sqlParameter_deployedFromIPAddress.Value = deployedFromIPAddress;
				}

				SqlParameter sqlParameter_deployedByCpaExec = _currentCommand.Parameters.Add("@deployedByCpaExec", SqlDbType.Bit);
				sqlParameter_deployedByCpaExec.Direction = ParameterDirection.Input;
				if( _deployedByCpaExecSet || (!deployedByCpaExec.IsNull) )
				{
					sqlParameter_deployedByCpaExec.Value = deployedByCpaExec;
				}

				SqlParameter sqlParameter_timeZoneName = _currentCommand.Parameters.Add("@timeZoneName", SqlDbType.NVarChar);
				sqlParameter_timeZoneName.Direction = ParameterDirection.Input;
				sqlParameter_timeZoneName.Size = 256;
				if( _timeZoneNameSet || (!timeZoneName.IsNull) )
				{
					sqlParameter_timeZoneName.Value = timeZoneName;
				}

				SqlParameter sqlParameter_timeZoneOffset = _currentCommand.Parameters.Add("@timeZoneOffset", SqlDbType.Int);
				sqlParameter_timeZoneOffset.Direction = ParameterDirection.Input;
				if( _timeZoneOffsetSet || (!timeZoneOffset.IsNull) )
				{
					sqlParameter_timeZoneOffset.Value = timeZoneOffset;
				}

				SqlParameter sqlParameter_deploymentStartTime = _currentCommand.Parameters.Add("@deploymentStartTime", SqlDbType.DateTime);
				sqlParameter_deploymentStartTime.Direction = ParameterDirection.Input;
				if( _deploymentStartTimeSet || (!deploymentStartTime.IsNull) )
				{
					sqlParameter_deploymentStartTime.Value = deploymentStartTime;
				}

				// Checked both before and after opening, because Open can take a while and a
				// Cancel may arrive during it.
				if( _currentCommandStop )
					return;
				if( currentConnection.State != ConnectionState.Open )
					currentConnection.Open();
				if( _currentCommandStop )
					return;

				// ExecuteNonQuery returns -1 when the procedure runs with NOCOUNT ON.
				_recordsAffected = _currentCommand.ExecuteNonQuery();

				// The return value is read only after ExecuteNonQuery has finished, because output
				// and return values are filled in only then.
				if( (sqlParameterRETURN_VALUE.Value != null) && (sqlParameterRETURN_VALUE.Value != DBNull.Value) )
				{
					_returnValue = (int)sqlParameterRETURN_VALUE.Value;
				}

			}
			finally
			{
				// An external connection is left open and undisposed so the caller can keep using
				// it in its transaction.
				if( _ownsConnection )
				{
					if( currentConnection.State == ConnectionState.Open )
						currentConnection.Close();
					currentConnection.Dispose();
				}
				// Runs even after an early return on stop, so the command is always disposed and
				// the stop flag reset for the next call.
				_currentCommand.Dispose();
				_currentCommand = null;
				_currentCommandStop = false;
			}
		}

		/// <summary>
		/// A supplied Connection takes priority over ConnectionString.
		/// </summary>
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
