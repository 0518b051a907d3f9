using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using Microsoft.SqlServer.Server;

namespace PeltaVik.Packages.Repository
{
  /// <summary>
  /// Represents a repository for the dbo.uspGetPackageDeployments stored procedure
  /// </summary>
  public class uspGetPackageDeployments : ICancelable
  {
    /// <summary>
    /// Gets the connection string that should be used for the internal <see cref="System.Data.SqlClient.SqlConnection"/>.
    /// </summary>
    /// <value>The connection string to use for network requests</value>
    /// <remarks>This property must be set when the <see cref="Connection"/> is <c>null</c>.</remarks>
    public string ConnectionString
    {
      get { return _connectionString; }
      set { _connectionString = value; }
    }

    /// <summary>
    /// Gets or sets the connection that should be used for this network request.
    /// </summary>
    /// <value>The connection that should be used</value>
    /// <remarks>This property must be set to a Non-null reference when the <see cref="Transaction"/> is  <c>non-Null</c>.</remarks>
    public SqlConnection Connection
    {
      get { return _connection; }
      set { _connection = value; }
    }

    /// <summary>
    /// Gets or sets the transaction that this network requests will execute within.
    /// </summary>
    /// <value>The transaction.</value>
    /// <remarks>
    /// This transaction will only succeed if the supplied connection is connected to the same database that the transaction was originally created within.
    /// </remarks>
    public SqlTransaction Transaction
    {
      get { return _transaction; }
      set { _transaction = value; }
    }

    /// <summary>
    /// Gets the return value from the SqlCommand after it has been executed.
    /// </summary>
    /// <value>The return value; 0 typically signifies success. After <c>ExecuteReader()</c> it arrives once the reader has been closed.</value>
    public int ReturnValue
    {
      get { return null != _returnParam && _returnParam.Value is int ? (int)_returnParam.Value : _returnValue; }
    }
    
    /// <summary>
    /// Gets the number of records that were affected by the last statement.
    /// </summary>
    /// <value>The number of records that were affected by tht last statement.</value>
    public int RecordsAffected
    {
      get { return _recordsAffected; }
    }

    /// <summary>
    /// Sets the value to be used for the @topCount SQL parameter.
    /// </summary>
    /// <value>The value to send as the @topCount parameter.</value>
    public SqlInt32 topCount
    {
      get { return _topCount; }
      set { _topCount = value; _topCountSet = true; }
    }

    /// <summary>
    /// Sets the value to be used for the @startDate SQL parameter.
    /// </summary>
    /// <value>The value to send as the @startDate parameter.</value>
    public SqlDateTime startDate
    {
      get { return _startDate; }
      set { _startDate = value; _startDateSet = true; }
    }

    /// <summary>
    /// Sets the value to be used for the @endDate SQL parameter.
    /// </summary>
    /// <value>The value to send as the @endDate parameter.</value>
    public SqlDateTime endDate
    {
      get { return _endDate; }
      set { _endDate = value; _endDateSet = true; }
    }

    /// <summary>
    /// Sets the value to be used for the @sqlString SQL parameter.
    /// </summary>
    /// <value>The value to send as the @sqlString parameter.</value>
    public SqlString sqlString
    {
      get { return _sqlString; }
      set { _sqlString = value; _sqlStringSet = true; }
    }

    /// <summary>
    /// Sets the value to be used for the @serverName SQL parameter.
    /// </summary>
    /// <value>The value to send as the @serverName parameter.</value>
    public SqlString serverName
    {
      get { return _serverName; }
      set { _serverName = value; _serverNameSet = true; }
    }

    /// <summary>
    /// Sets the value to be used for the @dbName SQL parameter.
    /// </summary>
    /// <value>The value to send as the @dbName parameter.</value>
    public SqlString dbName
    {
      get { return _dbName; }
      set { _dbName = value; _dbNameSet = true; }
    }

    /// <summary>
    /// Sets the value to be used for the @environmentName SQL parameter.
    /// </summary>
    /// <value>The value to send as the @environmentName parameter.</value>
    public SqlString environmentName
    {
      get { return _environmentName; }
      set { _environmentName = value; _environmentNameSet = true; }
    }

    /// <summary>
    /// Sets the value to be used for the @sqlLoginName SQL parameter.
    /// </summary>
    /// <value>The value to send as the @sqlLoginName parameter.</value>
    public SqlString sqlLoginName
    {
      get { return _sqlLoginName; }
      set { _sqlLoginName = value; _sqlLoginNameSet = true; }
    }

    /// <summary>
    /// Sets the value to be used for the @winUserName SQL parameter.
    /// </summary>
    /// <value>The value to send as the @winUserName parameter.</value>
    public SqlString winUserName
    {
      get { return _winUserName; }
      set { _winUserName = value; _winUserNameSet = true; }
    }

    /// <summary>
    /// Sets the value to be used for the @packageName SQL parameter.
    /// </summary>
    /// <value>The value to send as the @packageName parameter.</value>
    public SqlString packageName
    {
      get { return _packageName; }
      set { _packageName = value; _packageNameSet = true; }
    }

    /// <summary>
    /// Sets the value to be used for the @packageFileName SQL parameter.
    /// </summary>
    /// <value>The value to send as the @packageFileName parameter.</value>
    public SqlString packageFileName
    {
      get { return _packageFileName; }
      set { _packageFileName = value; _packageFileNameSet = true; }
    }

    /// <summary>
    /// Sets the value to be used for the @environmentVariableName SQL parameter.
    /// </summary>
    /// <value>The value to send as the @environmentVariableName parameter.</value>
    public SqlString environmentVariableName
    {
      get { return _environmentVariableName; }
      set { _environmentVariableName = value; _environmentVariableNameSet = true; }
    }

    /// <summary>
    /// Sets the value to be used for the @machineName SQL parameter.
    /// </summary>
    /// <value>The value to send as the @machineName parameter.</value>
    public SqlString machineName
    {
      get { return _machineName; }
      set { _machineName = value; _machineNameSet = true; }
    }

    /// <summary>
    /// Sets the value to be used for the @ipAddress SQL parameter.
    /// </summary>
    /// <value>The value to send as the @ipAddress parameter.</value>
    public SqlString ipAddress
    {
      get { return _ipAddress; }
      set { _ipAddress = value; _ipAddressSet = true; }
    }

    /// <summary>
    /// Sets the value to be used for the @clientWinUserName SQL parameter.
    /// </summary>
    /// <value>The value to send as the @clientWinUserName parameter.</value>
    public SqlString clientWinUserName
    {
      get { return _clientWinUserName; }
      set { _clientWinUserName = value; _clientWinUserNameSet = true; }
    }

    /// <summary>
    /// Sets the value to be used for the @deploymentID SQL parameter.
    /// </summary>
    /// <value>The value to send as the @deploymentID parameter.</value>
    public SqlString deploymentID
    {
      get { return _deploymentID; }
      set { _deploymentID = value; _deploymentIDSet = true; }
    }

    /// <summary>
    /// Sets the value to be used for the @getDetails SQL parameter.
    /// </summary>
    /// <value>The value to send as the @getDetails parameter.</value>
    public SqlInt32 getDetails
    {
      get { return _getDetails; }
      set { _getDetails = value; _getDetailsSet = true; }
    }

    protected string _connectionString = string.Empty;
    protected bool _ownsConnection = true;
    protected int _recordsAffected = -1;
    protected SqlConnection _connection;
    protected SqlTransaction _transaction;
    protected int _returnValue;
    protected SqlParameter _returnParam;
    protected SqlCommand _currentCommand;
    protected volatile bool _currentCommandStop = false;
    protected SqlInt32 _topCount = SqlInt32.Null;
    protected SqlDateTime _startDate = SqlDateTime.Null;
    protected SqlDateTime _endDate = SqlDateTime.Null;
    protected SqlString _sqlString = SqlString.Null;
    protected SqlString _serverName = SqlString.Null;
    protected SqlString _dbName = SqlString.Null;
    protected SqlString _environmentName = SqlString.Null;
    protected SqlString _sqlLoginName = SqlString.Null;
    protected SqlString _winUserName = SqlString.Null;
    protected SqlString _packageName = SqlString.Null;
    protected SqlString _packageFileName = SqlString.Null;
    protected SqlString _environmentVariableName = SqlString.Null;
    protected SqlString _machineName = SqlString.Null;
    protected SqlString _ipAddress = SqlString.Null;
    protected SqlString _clientWinUserName = SqlString.Null;
    protected SqlString _deploymentID = SqlString.Null;
    protected SqlInt32 _getDetails = SqlInt32.Null;
    protected bool _topCountSet;
    protected bool _startDateSet;
    protected bool _endDateSet;
    protected bool _sqlStringSet;
    protected bool _serverNameSet;
    protected bool _dbNameSet;
    protected bool _environmentNameSet;
    protected bool _sqlLoginNameSet;
    protected bool _winUserNameSet;
    protected bool _packageNameSet;
    protected bool _packageFileNameSet;
    protected bool _environmentVariableNameSet;
    protected bool _machineNameSet;
    protected bool _ipAddressSet;
    protected bool _clientWinUserNameSet;
    protected bool _deploymentIDSet;
    protected bool _getDetailsSet;

    /// <summary>
    /// Creates a repository instance that will use the specified connection for all network interactions.
    /// </summary>
    /// <param name="connection">The connection to use.</param>
    public uspGetPackageDeployments(SqlConnection connection)
    {
      Connection = connection;
    }

    /// <summary>
    /// Cancels any network interaction currently being performed.
    /// </summary>
    /// <remarks>
    /// <para>
    /// This method calls <see cref="System.Data.SqlClient.SqlCommand.Cancel()"/> on the current command in an attempt to cancel any active network interaction.  If the command does not implement this method, it does nothing.
    /// </para>
    /// <para>   
    /// While the command being cancelled is executing, it will throw a <see cref="System.Data.SqlClient.SqlException"/> with a message of Operation Canceled.
    /// </para>
    /// </remarks>
    public void Cancel()
    {
      // Raising the flag first means that a call landing before the command is sent still stops
      // execution at the next checkpoint.
      _currentCommandStop = true;
      // Copied to a local because the executing thread sets the field to null in its finally block
      // while this runs.
      SqlCommand cmd = _currentCommand;
      if (null != cmd)
      {
        try
        {
          // Any exception from Cancel is discarded, so cancelling is best effort and never throws
          // to the caller.
          cmd.Cancel();
        }
        catch(Exception)
        {
        }
      }
    }

    /// <summary>
    /// Invokes <c>ExecuteReader()</c> on the underlying <see cref="System.Data.SqlClient.SqlConnection"/> using the SQL statement represented by this repository.
    /// </summary>
    /// <returns>A Data Reader positioned at the start of the result set.</returns>
    public virtual SqlDataReader ExecuteReader()
    {
      SqlDataReader returnValue = null;
      // Published in the field before execution so that Cancel on another thread can reach the
      // command that is running.
      _currentCommand = new SqlCommand();
      // Clears a stop request left from an earlier call so it cannot abort this one.
      _currentCommandStop = false;
      // GetConnection decides ownership. A supplied Connection is used as is and is not closed
      // here. Otherwise a new connection is built from ConnectionString.
      SqlConnection cn = GetConnection();
      try
      {
        _currentCommand.Connection = cn;
        _currentCommand.Transaction = this.Transaction;
        
         
        _currentCommand.CommandText = "[dbo].[uspGetPackageDeployments]";
        _currentCommand.CommandType = CommandType.StoredProcedure;

        SqlParameter p;
        // The return-value parameter is added first and kept in a local so it can be read after
        // the call.
        p = _currentCommand.Parameters.Add( "@RETURN_VALUE", SqlDbType.Int);
        p.Direction = ParameterDirection.ReturnValue;
        SqlParameter returnParam = p;
        p = _currentCommand.Parameters.Add( "@topCount", SqlDbType.Int);
        p.Direction = ParameterDirection.Input;
        // A value is assigned when the property was set, even to SqlInt32.Null, which then goes as
        // a database null. When it was never set, the parameter is left without a value. The same
        // rule applies to every parameter below.
        if (_topCountSet || !topCount.IsNull)
        {
            p.Value = topCount;
        }
        p = _currentCommand.Parameters.Add( "@startDate", SqlDbType.DateTime);
        p.Direction = ParameterDirection.Input;
        if (_startDateSet || !startDate.IsNull)
        {
            p.Value = startDate;
        }
        p = _currentCommand.Parameters.Add( "@endDate", SqlDbType.DateTime);
        p.Direction = ParameterDirection.Input;
        if (_endDateSet || !endDate.IsNull)
        {
            p.Value = endDate;
        }
        p = _currentCommand.Parameters.Add( "@sqlString", SqlDbType.NVarChar);
        p.Direction = ParameterDirection.Input;
        // Sizes here cap the length in characters for each NVarChar parameter, for example 256 for
        // @sqlString and 128 for the names.
        p.Size = 256;
        if (_sqlStringSet || !sqlString.IsNull)
        {
            p.Value = sqlString;
        }
        p = _currentCommand.Parameters.Add( "@serverName", SqlDbType.NVarChar);
        p.Direction = ParameterDirection.Input;
        p.Size = 128;
        if (_serverNameSet || !serverName.IsNull)
        {
            p.Value = serverName;
        }
        p = _currentCommand.Parameters.Add( "@dbName", SqlDbType.NVarChar);
        p.Direction = ParameterDirection.Input;
        p.Size = 128;
        if (_dbNameSet || !dbName.IsNull)
        {
            p.Value = dbName;
        }
        p = _currentCommand.Parameters.Add( "@environmentName", SqlDbType.NVarChar);
        p.Direction = ParameterDirection.Input;
        p.Size = 128;
        if (_environmentNameSet || !environmentName.IsNull)
        {
            p.Value = environmentName;
        }
        p = _currentCommand.Parameters.Add( "@sqlLoginName", SqlDbType.NVarChar);
        p.Direction = ParameterDirection.Input;
        p.Size = 128;
        if (_sqlLoginNameSet || !sqlLoginName.IsNull)
        {
            p.Value = sqlLoginName;
        }
        p = _currentCommand.Parameters.Add( "@winUserName", SqlDbType.NVarChar);
        p.Direction = ParameterDirection.Input;
        p.Size = 128;
        if (_winUserNameSet || !winUserName.IsNull)
        {
            p.Value = winUserName;
        }
        p = _currentCommand.Parameters.Add( "@packageName", SqlDbType.NVarChar);
        p.Direction = ParameterDirection.Input;
        p.Size = 256;
        if (_packageNameSet || !packageName.IsNull)
        {
            p.Value = packageName;
        }
        p = _currentCommand.Parameters.Add( "@packageFileName", SqlDbType.NVarChar);
        p.Direction = ParameterDirection.Input;
        p.Size = 256;
        if (_packageFileNameSet || !packageFileName.IsNull)
        {
            p.Value = packageFileName;
        }
        p = _currentCommand.Parameters.Add( "@environmentVariableName", SqlDbType.NVarChar);
        p.Direction = ParameterDirection.Input;
        p.Size = 256;
        if (_environmentVariableNameSet || !environmentVariableName.IsNull)
        {
            p.Value = environmentVariableName;
        }
        p = _currentCommand.Parameters.Add( "@machineName", SqlDbType.NVarChar);
        p.Direction = ParameterDirection.Input;
        p.Size = 128;
        if (_machineNameSet || !machineName.IsNull)
        {
            p.Value = machineName;
        }
        p = _currentCommand.Parameters.Add( "@ipAddress", SqlDbType.NVarChar);
        p.Direction = ParameterDirection.Input;
        p.Size = 64;
        if (_ipAddressSet || !ipAddress.IsNull)
        {
            p.Value = ipAddress;
        }
        p = _currentCommand.Parameters.Add( "@clientWinUserName", SqlDbType.NVarChar);
        p.Direction = ParameterDirection.Input;
        p.Size = 128;
        if (_clientWinUserNameSet || !clientWinUserName.IsNull)
        {
            p.Value = clientWinUserName;
        }
        p = _currentCommand.Parameters.Add( "@deploymentID", SqlDbType.NVarChar);
        p.Direction = ParameterDirection.Input;
        p.Size = 64;
        if (_deploymentIDSet || !deploymentID.IsNull)
        {
            p.Value = deploymentID;
        }
        p = _currentCommand.Parameters.Add( "@getDetails", SqlDbType.Int);
        p.Direction = ParameterDirection.Input;
        if (_getDetailsSet || !getDetails.IsNull)
        {
            p.Value = getDetails;
        }

        // Checkpoint for Cancel. A request made while the parameters were being built returns null
        // and never opens the connection.
        if (_currentCommandStop) return null;
        // A supplied connection may already be open. It is opened only when it is not.
        if (cn.State != ConnectionState.Open)
        {
          cn.Open();
        }
        // When this instance owns the connection, the reader is asked to close it when the reader
        // is closed.
        if (_ownsConnection)
        {
          if (_currentCommandStop) return null;
          returnValue = _currentCommand.ExecuteReader(CommandBehavior.CloseConnection);
        }
        else
        {
          if (_currentCommandStop) return null;
          returnValue = _currentCommand.ExecuteReader();
        }
        // The provider fills the return value only once the reader has been closed, so ReturnValue
        // reads it from the parameter then. Until then it gives _returnValue, 0 on a fresh instance.
        _returnParam = returnParam;
      }
      finally
      {
       // Only a connection created by this instance is closed and disposed, and only when no reader
       // was returned; a returned reader closes it. A supplied one is left to its owner.
       if (_ownsConnection && null == returnValue)
       {
        if (cn.State == ConnectionState.Open)
        {
          cn.Close();
        }
        cn.Dispose();
       }
        // The command is disposed and the field cleared so that a later Cancel finds nothing to
        // cancel. The stop flag is also reset for the next call.
        _currentCommand.Dispose();
        _currentCommand = null;
        _currentCommandStop = false;
      }
      return returnValue;
    }

    private SqlConnection GetConnection()
    {
      if (null != this.Connection)
      {
        // A supplied Connection is not this instance's own.
        _ownsConnection = false;
        return this.Connection;
      }
      else
      {
        // ConnectionString must be usable here whenever Connection is null.
        _ownsConnection = true;
        return new SqlConnection(this.ConnectionString);
      }
    }
    }

}
