using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using Microsoft.SqlServer.Server;

using System.IO;
using System.IO.Compression;
using System.Text;

namespace PeltaVik.Packages.Repository
{
  /// <summary>
  /// Represents a repository for the dbo.uspUpdatePackageDeployment stored procedure
  /// </summary>
  public class uspUpdatePackageDeployment : ICancelable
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
    /// Sets the value to be used for the @deploymentID SQL parameter.
    /// </summary>
    /// <value>The value to send as the @deploymentID parameter.</value>
    public SqlString deploymentID
    {
      get { return _deploymentID; }
      set { _deploymentID = value; _deploymentIDSet = true; }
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
    /// Sets the value to be used for the @environmentVariables SQL parameter.
    /// </summary>
    /// <value>The value to send as the @environmentVariables parameter.</value>
    public SqlString environmentVariables
    {
      get { return _environmentVariables; }
      set { _environmentVariables = value; _environmentVariablesSet = true; }
    }

    /// <summary>
    /// Sets the value to be used for the @combineResultsStream SQL parameter.
    /// </summary>
    /// <value>The value to send as the @combineResultsStream parameter.</value>
    public string combineResultsStream
	{
		get { return _combineResultsStream; }
		set { _combineResultsStream = value; _combineResultsStreamSet = true; }
	}

    /// <summary>
    /// Sets the value to be used for the @combinePackageStream SQL parameter.
    /// </summary>
    /// <value>The value to send as the @combinePackageStream parameter.</value>
    public string combinePackageStream
	{
		get { return _combinePackageStream; }
		set { _combinePackageStream = value; _combinePackageStreamSet = true; }
	}

    protected string _connectionString = string.Empty;
    protected bool _ownsConnection = true;
    /// <summary>
    /// Holds -1 until ExecuteNonQuery has run.
    /// </summary>
    protected int _recordsAffected = -1;
    protected SqlConnection _connection;
    protected SqlTransaction _transaction;
    protected int _returnValue;
    protected SqlCommand _currentCommand;
    protected volatile bool _currentCommandStop = false;
    protected SqlString _deploymentID = SqlString.Null;
    protected SqlDateTime _deploymentEndTime = SqlDateTime.Null;
    protected SqlBoolean _hadErrors = SqlBoolean.Null;
    protected SqlBoolean _wasCancelled = SqlBoolean.Null;
    protected SqlString _environmentVariables = SqlString.Null;
    protected bool _deploymentIDSet;
    protected bool _deploymentEndTimeSet;
    protected bool _hadErrorsSet;
    protected bool _wasCancelledSet;
    protected bool _environmentVariablesSet;
    /// <summary>
    /// These two are plain strings rather than SqlString, because their text is either sent as it
    /// is or gzip-compressed, depending on the Execute argument.
    /// </summary>
    protected string _combineResultsStream;
    protected bool _combineResultsStreamSet;
    protected string _combinePackageStream;
    protected bool _combinePackageStreamSet;

    /// <summary>
    /// Creates a repository instance that will use the specified connection for all network interactions.
    /// </summary>
    /// <param name="connection">The connection to use.</param>
    /// <param name="transaction">The transaction to enlist in.</param>
    public uspUpdatePackageDeployment(SqlConnection connection,SqlTransaction transaction)
    {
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
    public virtual void Execute(bool compressData)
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
        
        _currentCommand.CommandText = "[dbo].[uspUpdatePackageDeployment]";
        _currentCommand.CommandType = CommandType.StoredProcedure;

        SqlParameter p;
        p = _currentCommand.Parameters.Add( "@RETURN_VALUE", SqlDbType.Int);
        p.Direction = ParameterDirection.ReturnValue;
        SqlParameter returnParam = p;
        // @deploymentID is VarChar here but NVarChar in the lookup procedure, so non-ASCII
        // characters may not round-trip.
        p = _currentCommand.Parameters.Add( "@deploymentID", SqlDbType.VarChar);
        p.Direction = ParameterDirection.Input;
        p.Size = 64;
        // Assigned whenever the property was set, even to Null. Left without a value when never
        // set.
        if (_deploymentIDSet || !deploymentID.IsNull)
        {
            p.Value = deploymentID;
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
        p = _currentCommand.Parameters.Add( "@environmentVariables", SqlDbType.NText);
        p.Direction = ParameterDirection.Input;
        p.Size = 1073741823;
        if (_environmentVariablesSet || !environmentVariables.IsNull)
        {
            p.Value = environmentVariables;
        }
        // Each stream has a text parameter and a binary parameter. When a value is given, exactly
        // one of the two carries it and the other is sent as a database null.
        SqlParameter combineResultsStreamSqlParam = _currentCommand.Parameters.Add( "@combineResultsStream", SqlDbType.NText);
        combineResultsStreamSqlParam.Direction = ParameterDirection.Input;
        
        SqlParameter combineResultsStreamZIPSqlParam = _currentCommand.Parameters.Add( "@combineResultsZipStream", SqlDbType.VarBinary);
        combineResultsStreamZIPSqlParam.Direction = ParameterDirection.Input;
        
        // A value is sent when the property was set or is non-null. When neither holds, both
        // parameters are left without a value.
        if (_combineResultsStreamSet || this.combineResultsStream != null)
		{
            
			if(compressData && this.combineResultsStream != null)
			{
			    // With compression, the text is encoded as UTF-8 and then gzipped. An explicit
			    // null takes the plain path below and is sent as a database null.
			    byte[] combineResultsStreamZipBytes = System.Text.Encoding.UTF8.GetBytes(this.combineResultsStream);
				using (MemoryStream compressStream = new MemoryStream())
				{
					// leaveOpen is true so that disposing the GZipStream flushes the gzip footer
					// without closing the MemoryStream, whose bytes are read next.
					using (GZipStream stream = new GZipStream(compressStream, CompressionMode.Compress, true))
					{
						stream.Write(combineResultsStreamZipBytes, 0, combineResultsStreamZipBytes.Length);
					}
					// ToArray must come after the GZipStream is disposed. Read earlier, the output
					// is truncated and cannot be decompressed.
					combineResultsStreamZIPSqlParam.Value = compressStream.ToArray();                
                    combineResultsStreamSqlParam.Value = DBNull.Value;
				}
				}
			else
			{
			    // Uncompressed text can be up to 2^30 - 1 characters, the NText maximum.
			    combineResultsStreamSqlParam.Size = 1073741823;
				combineResultsStreamSqlParam.Value = (object)combineResultsStream ?? DBNull.Value;
                combineResultsStreamZIPSqlParam.Value = DBNull.Value;
			}
		}
        
        // Same text-or-gzip scheme as the results stream above.
        SqlParameter combinePackageStreamSqlParam = _currentCommand.Parameters.Add( "@combinePackageStream", SqlDbType.NText);
        combinePackageStreamSqlParam.Direction = ParameterDirection.Input;
        
        SqlParameter combinePackageZIPStreamSqlParam = _currentCommand.Parameters.Add( "@combinePackageZipStream", SqlDbType.VarBinary);
        combinePackageZIPStreamSqlParam.Direction = ParameterDirection.Input;
        
        if (_combinePackageStreamSet || this.combinePackageStream != null)
		{
            
			if(compressData && this.combinePackageStream != null)
			{
			    // An explicit null takes the plain path below and is sent as a database null.
			    byte[] combinePackageStreamZipBytes = System.Text.Encoding.UTF8.GetBytes(this.combinePackageStream);
				using (MemoryStream compressStream = new MemoryStream())
				{
					// leaveOpen keeps the MemoryStream readable after the gzip stream is flushed
					// by its dispose.
					using (GZipStream stream = new GZipStream(compressStream, CompressionMode.Compress, true))
					{
						stream.Write(combinePackageStreamZipBytes, 0, combinePackageStreamZipBytes.Length);
					}
					combinePackageZIPStreamSqlParam.Value = compressStream.ToArray();                
                    combinePackageStreamSqlParam.Value = DBNull.Value;
				}
				}
			else
			{
			    combinePackageStreamSqlParam.Size = 1073741823;
				combinePackageStreamSqlParam.Value = (object)combinePackageStream ?? DBNull.Value;
                combinePackageZIPStreamSqlParam.Value = DBNull.Value;
			}
		}

        // Cancel checkpoint, reached after any compression work and before the connection is
        // opened.
        if (_currentCommandStop) return;
        if (cn.State != ConnectionState.Open)
        {
          cn.Open();
        }
        // Second checkpoint after a possibly slow open. A cancelled call writes nothing.
        if (_currentCommandStop) return;
        _recordsAffected = _currentCommand.ExecuteNonQuery();
        // Copied only when the provider has filled the return value.
        if (returnParam.Value != null && returnParam.Value != System.DBNull.Value) _returnValue = (int)returnParam.Value;
      }
      finally
      {
       // A connection passed in by the caller is left open for its transaction. Only a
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
