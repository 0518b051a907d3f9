using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using Microsoft.SqlServer.Server;

namespace PeltaVik.Packages.Repository
{
  /// <summary>
  /// Represents a repository for the dbo.uspUpdatePackageDeploymentDetail stored procedure
  /// </summary>
  public class uspUpdatePackageDeploymentDetail : ICancelable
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
    /// <value>The return value; 0 typically signifies success</value>
    /// <remarks>This value is only available after ExecuteNonQuery() has been called.</remarks>
    public int ReturnValue
    {
      get { return _returnValue; }
    }
    
    /// <summary>
    /// Gets the number of records that were affected by the last statement.
    /// </summary>
    /// <value>The number of records that were affected by tht last statement.</value>
    /// <remarks>This value is only available after ExecuteNonQuery() has been called.</remarks>
    public int RecordsAffected
    {
      get { return _recordsAffected; }
    }

    /// <summary>
    /// Sets the value to be used for the @deploymentDetailID SQL parameter.
    /// </summary>
    /// <value>The value to send as the @deploymentDetailID parameter.</value>
    public SqlInt32 deploymentDetailID
    {
      get { return _deploymentDetailID; }
      set { _deploymentDetailID = value; _deploymentDetailIDSet = true; }
    }

    /// <summary>
    /// Sets the value to be used for the @postVariableScript SQL parameter.
    /// </summary>
    /// <value>The value to send as the @postVariableScript parameter.</value>
    public SqlString postVariableScript
    {
      get { return _postVariableScript; }
      set { _postVariableScript = value; _postVariableScriptSet = true; }
    }

    /// <summary>
    /// Sets the value to be used for the @variableReplacements SQL parameter.
    /// </summary>
    /// <value>The value to send as the @variableReplacements parameter.</value>
    public SqlString variableReplacements
    {
      get { return _variableReplacements; }
      set { _variableReplacements = value; _variableReplacementsSet = true; }
    }

    /// <summary>
    /// Sets the value to be used for the @deploymentEndTime SQL parameter.
    /// </summary>
    /// <value>The value to send as the @deploymentEndTime parameter.</value>
    public SqlDateTime deploymentEndTime
    {
      get { return _deploymentEndTime; }
      set { _deploymentEndTime = value; _deploymentEndTimeSet = true; }
    }

    /// <summary>
    /// Sets the value to be used for the @hadErrors SQL parameter.
    /// </summary>
    /// <value>The value to send as the @hadErrors parameter.</value>
    public SqlBoolean hadErrors
    {
      get { return _hadErrors; }
      set { _hadErrors = value; _hadErrorsSet = true; }
    }

    /// <summary>
    /// Sets the value to be used for the @wasCancelled SQL parameter.
    /// </summary>
    /// <value>The value to send as the @wasCancelled parameter.</value>
    public SqlBoolean wasCancelled
    {
      get { return _wasCancelled; }
      set { _wasCancelled = value; _wasCancelledSet = true; }
    }

    /// <summary>
    /// Sets the value to be used for the @outputMessages SQL parameter.
    /// </summary>
    /// <value>The value to send as the @outputMessages parameter.</value>
    public SqlString outputMessages
    {
      get { return _outputMessages; }
      set { _outputMessages = value; _outputMessagesSet = true; }
    }

    protected string _connectionString = string.Empty;
    protected bool _ownsConnection = true;
    /// <summary>
    /// Holds -1 until Execute has reached ExecuteNonQuery.
    /// </summary>
    protected int _recordsAffected = -1;
    protected SqlConnection _connection;
    protected SqlTransaction _transaction;
    protected int _returnValue;
    protected SqlCommand _currentCommand;
    protected volatile bool _currentCommandStop = false;
    protected SqlInt32 _deploymentDetailID = SqlInt32.Null;
    protected SqlString _postVariableScript = SqlString.Null;
    protected SqlString _variableReplacements = SqlString.Null;
    protected SqlDateTime _deploymentEndTime = SqlDateTime.Null;
    protected SqlBoolean _hadErrors = SqlBoolean.Null;
    protected SqlBoolean _wasCancelled = SqlBoolean.Null;
    protected SqlString _outputMessages = SqlString.Null;
    protected bool _deploymentDetailIDSet;
    protected bool _postVariableScriptSet;
    protected bool _variableReplacementsSet;
    protected bool _deploymentEndTimeSet;
    protected bool _hadErrorsSet;
    protected bool _wasCancelledSet;
    protected bool _outputMessagesSet;

    /// <summary>
    /// Creates a repository instance that will use the specified connection for all network interactions.
    /// </summary>
    /// <param name="connection">The connection to use.</param>
    /// <param name="transaction">The transaction to enlist in.</param>
    public uspUpdatePackageDeploymentDetail(SqlConnection connection,SqlTransaction transaction)
    {
      // Connection may be null, in which case ConnectionString is used. Transaction must belong to
      // the supplied connection.
      Connection = connection;
      Transaction = transaction;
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
      // The flag is set before reading the command so that a request arriving before execution is
      // honoured at the next checkpoint.
      _currentCommandStop = true;
      // Uses a local copy because Execute clears the field in its finally block.
      SqlCommand cmd = _currentCommand;
      if (null != cmd)
      {
        try
        {
          // Any failure from Cancel is swallowed, so this call never throws.
          cmd.Cancel();
        }
        catch(Exception)
        {
        }
      }
    }

    /// <summary>
    /// Invokes <c>ExecuteNonQuery()</c> on the underlying <see cref="System.Data.SqlClient.SqlConnection"/> using the SQL statement represented by this repository.
    /// </summary>
    public virtual void Execute()
    {
      // Published in the field so that Cancel on another thread can reach the command that is
      // running. The stop flag is reset next so an old request does not abort this call.
      _currentCommand = new SqlCommand();
      _currentCommandStop = false;
      SqlConnection cn = GetConnection();
      try
      {
        _currentCommand.Connection = cn;
        _currentCommand.Transaction = this.Transaction;
        
         
        _currentCommand.CommandText = "[dbo].[uspUpdatePackageDeploymentDetail]";
        _currentCommand.CommandType = CommandType.StoredProcedure;

        SqlParameter p;
        p = _currentCommand.Parameters.Add( "@RETURN_VALUE", SqlDbType.Int);
        p.Direction = ParameterDirection.ReturnValue;
        SqlParameter returnParam = p;
        p = _currentCommand.Parameters.Add( "@deploymentDetailID", SqlDbType.Int);
        p.Direction = ParameterDirection.Input;
        p.Size = 64;
        // Assigned whenever the property was set, even to Null, which then goes as a database
        // null. Left without a value when never set. The same rule applies to the parameters
        // below.
        if (_deploymentDetailIDSet || !deploymentDetailID.IsNull)
        {
            p.Value = deploymentDetailID;
        }
        p = _currentCommand.Parameters.Add( "@postVariableScript", SqlDbType.NText);
        p.Direction = ParameterDirection.Input;
        // 1073741823 is 2^30 - 1, the largest character count an NText value can hold.
        p.Size = 1073741823;
        if (_postVariableScriptSet || !postVariableScript.IsNull)
        {
            p.Value = postVariableScript;
        }
        p = _currentCommand.Parameters.Add( "@variableReplacements", SqlDbType.NText);
        p.Direction = ParameterDirection.Input;
        p.Size = 1073741823;
        if (_variableReplacementsSet || !variableReplacements.IsNull)
        {
            p.Value = variableReplacements;
        }
        p = _currentCommand.Parameters.Add( "@deploymentEndTime", SqlDbType.DateTime);
        p.Direction = ParameterDirection.Input;
        if (_deploymentEndTimeSet || !deploymentEndTime.IsNull)
        {
            p.Value = deploymentEndTime;
        }
        p = _currentCommand.Parameters.Add( "@hadErrors", SqlDbType.Bit);
        p.Direction = ParameterDirection.Input;
        if (_hadErrorsSet || !hadErrors.IsNull)
        {
            p.Value = hadErrors;
        }
        p = _currentCommand.Parameters.Add( "@wasCancelled", SqlDbType.Bit);
        p.Direction = ParameterDirection.Input;
        if (_wasCancelledSet || !wasCancelled.IsNull)
        {
            p.Value = wasCancelled;
        }
        p = _currentCommand.Parameters.Add( "@outputMessages", SqlDbType.NText);
        p.Direction = ParameterDirection.Input;
        p.Size = 1073741823;
        if (_outputMessagesSet || !outputMessages.IsNull)
        {
            p.Value = outputMessages;
        }

        // Cancel checkpoint before the connection is opened.
        if (_currentCommandStop) return;
        if (cn.State != ConnectionState.Open)
        {
          cn.Open();
        }
        // Second checkpoint after a possibly slow open. A cancelled call returns without writing,
        // so RecordsAffected and ReturnValue keep their old values.
        if (_currentCommandStop) return;
        _recordsAffected = _currentCommand.ExecuteNonQuery();
        // Copied only when the provider has filled the return value.
        if (returnParam.Value != null && returnParam.Value != System.DBNull.Value) _returnValue = (int)returnParam.Value;
      }
      finally
      {
       // A connection passed in by the caller stays open for the caller's transaction. Only a
       // self-created one is closed and disposed.
       if (_ownsConnection)
       {
        if (cn.State == ConnectionState.Open)
        {
          cn.Close();
        }
        cn.Dispose();
       }
        // Cleared so that a later Cancel does not touch a disposed command.
        _currentCommand.Dispose();
        _currentCommand = null;
        _currentCommandStop = false;
      }
    }

    private SqlConnection GetConnection()
    {
      if (null != this.Connection)
      {
        // A supplied connection is not this instance's own.
        _ownsConnection = false;
        return this.Connection;
      }
      else
      {
        _ownsConnection = true;
        return new SqlConnection(this.ConnectionString);
      }
    }
    }

}
