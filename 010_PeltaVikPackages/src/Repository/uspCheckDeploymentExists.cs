/*
 * Wraps a call to the stored procedure [dbo].[uspCheckDeploymentExists] and exposes its results as
 * properties. A caller sets a connection or connection string, an optional transaction and
 * deploymentID, then calls Execute. Execute builds the command, runs it with ExecuteNonQuery, and
 * copies the return value and the two bit outputs back into ReturnValue, deploymentExists and
 * detailsExists. The static Execute does all of this in one call and passes the flags through ref
 * arguments. Cancel may run on another thread during Execute; the two share _currentCommand and
 * the volatile _currentCommandStop flag.
 */
#pragma warning disable 1591

namespace PeltaVik.Packages.Repository {
	
	
	/// <summary> 
	///This Procedure checks the package and CRE definition tables to see if anything already exists for a given deployment,
	///
	/// Returns:
	///<list type="bullet">
	///<item><term>0</term><description>Success</description></item>
	///</list> 
	/// </summary>
	public class uspCheckDeploymentExists : ICancelable {
		
		public string ConnectionString {
			get {
				return _connectionString;
			}
			set {
				_connectionString = value;
			}
		}
		
		public System.Data.SqlClient.SqlConnection Connection {
			get {
				return _connection;
			}
			set {
				_connection = value;
			}
		}
		
		public System.Data.SqlClient.SqlTransaction Transaction {
			get {
				return _transaction;
			}
			set {
				_transaction = value;
			}
		}
		
		public int ReturnValue {
			get {
				return _returnValue;
			}
		}
		
		public int RecordsAffected {
			get {
				return _recordsAffected;
			}
		}
		
		public System.Data.SqlTypes.SqlString deploymentID {
			get {
				return _deploymentID;
			}
			set {
				_deploymentID = value;
				_deploymentIDSet = true;
			}
		}
		
		public System.Data.SqlTypes.SqlBoolean deploymentExists {
			get {
				return _deploymentExists;
			}
			set {
				_deploymentExists = value;
				_deploymentExistsSet = true;
			}
		}
		
		public System.Data.SqlTypes.SqlBoolean detailsExists {
			get {
				return _detailsExists;
			}
			set {
				_detailsExists = value;
				_detailsExistsSet = true;
			}
		}
		protected string _connectionString = string.Empty;
		/// <summary>
		/// Chosen again on every call by GetConnection; it decides whether the finally block in
		/// Execute closes and disposes the connection.
		/// </summary>
		protected bool _ownsConnection = true;
		protected System.Data.SqlClient.SqlConnection _connection;
		protected System.Data.SqlClient.SqlTransaction _transaction;
		protected int _returnValue;
		/// <summary>
		/// Stays -1 until an Execute reaches ExecuteNonQuery, then holds the count that call
		/// reports.
		/// </summary>
		protected int _recordsAffected = -1;
		protected System.Data.SqlTypes.SqlString _deploymentID = System.Data.SqlTypes.SqlString.Null;
		protected bool _deploymentIDSet;
		protected System.Data.SqlTypes.SqlBoolean _deploymentExists = System.Data.SqlTypes.SqlBoolean.Null;
		protected bool _deploymentExistsSet;
		protected System.Data.SqlTypes.SqlBoolean _detailsExists = System.Data.SqlTypes.SqlBoolean.Null;
		protected bool _detailsExistsSet;
		protected System.Data.SqlClient.SqlCommand _currentCommand;
		/// <summary>
		/// Volatile because Cancel writes it from another thread while Execute reads it between
		/// steps.
		/// </summary>
		protected volatile bool _currentCommandStop;
		
		public uspCheckDeploymentExists() {
		}

		public uspCheckDeploymentExists(string connectionString) {
			ConnectionString = connectionString;
		}

		public uspCheckDeploymentExists(System.Data.SqlClient.SqlConnection connection) {
			Connection = connection;
		}

		public uspCheckDeploymentExists(System.Data.SqlClient.SqlConnection connection, System.Data.SqlClient.SqlTransaction transaction) {
			Connection = connection;
			Transaction = transaction;
		}

		/// <summary>
		/// Every argument goes through a property setter, so both flags are always sent as
		/// InputOutput. For example, passing deploymentExists = SqlBoolean.Null sends Null and
		/// marks the flag as set. The connection is always built from connectionString and disposed
		/// before this returns.
		/// </summary>
		public static void Execute(string connectionString, System.Data.SqlTypes.SqlString deploymentID, ref System.Data.SqlTypes.SqlBoolean deploymentExists, ref System.Data.SqlTypes.SqlBoolean detailsExists) {
			uspCheckDeploymentExists uspCheckDeploymentExistsClient = new uspCheckDeploymentExists();
			uspCheckDeploymentExistsClient.ConnectionString = connectionString;
			uspCheckDeploymentExistsClient.deploymentID = deploymentID;
			uspCheckDeploymentExistsClient.deploymentExists = deploymentExists;
			uspCheckDeploymentExistsClient.detailsExists = detailsExists;
			uspCheckDeploymentExistsClient.Execute();
			deploymentExists = uspCheckDeploymentExistsClient.deploymentExists;
			detailsExists = uspCheckDeploymentExistsClient.detailsExists;
		}
		
		/// <summary>
		/// Raises the stop flag, which Execute checks before opening and again before running, then
		/// cancels any command in flight and swallows exceptions from SqlCommand.Cancel. Copying
		/// the field to a local keeps the null check and the call on the same object if Execute
		/// clears the field in between.
		/// </summary>
		public void Cancel() {
            _currentCommandStop = true;
            System.Data.SqlClient.SqlCommand cmd = this._currentCommand;
            if ((cmd != null)) {
                try {
                    cmd.Cancel();
                }
                catch (System.Exception) {
                }
            }
		}
		
		public virtual void Execute() {
			this._currentCommand = new System.Data.SqlClient.SqlCommand();
			// Resetting here means a Cancel made before Execute starts has no effect on this run.
			this._currentCommandStop = false;
			System.Data.SqlClient.SqlConnection cn = this.GetConnection();
			try {
				_currentCommand.Connection = cn;
				_currentCommand.Transaction = this.Transaction;
				_currentCommand.CommandText = "[dbo].[uspCheckDeploymentExists]";
				_currentCommand.CommandType = System.Data.CommandType.StoredProcedure;
				System.Data.SqlClient.SqlParameter retval = _currentCommand.Parameters.Add("@RETURN_VALUE", System.Data.SqlDbType.Int);
				retval.Direction = System.Data.ParameterDirection.ReturnValue;
				System.Data.SqlClient.SqlParameter spdeploymentID = _currentCommand.Parameters.Add("@deploymentID", System.Data.SqlDbType.VarChar, 64);
				spdeploymentID.Direction = System.Data.ParameterDirection.Input;
				// The ID is sent if it was ever set or is non-null, so a value set explicitly to
				// Null is still sent as Null.
				if ((this._deploymentIDSet || (this.deploymentID.IsNull == false))) {
					spdeploymentID.Value = this.deploymentID;
				}
				System.Data.SqlClient.SqlParameter spdeploymentExists = _currentCommand.Parameters.Add("@deploymentExists", System.Data.SqlDbType.Bit);
				// Set flag gives InputOutput, unset gives Output. For example, a fresh object with
				// only deploymentID set sends @deploymentExists as Output with no value.
				spdeploymentExists.Direction = (this._deploymentExistsSet ? System.Data.ParameterDirection.InputOutput : System.Data.ParameterDirection.Output);
				if ((this._deploymentExistsSet || (this.deploymentExists.IsNull == false))) {
					spdeploymentExists.Value = this.deploymentExists;
				}
				System.Data.SqlClient.SqlParameter spdetailsExists = _currentCommand.Parameters.Add("@detailsExists", System.Data.SqlDbType.Bit);
				spdetailsExists.Direction = (this._detailsExistsSet ? System.Data.ParameterDirection.InputOutput : System.Data.ParameterDirection.Output);
				if ((this._detailsExistsSet || (this.detailsExists.IsNull == false))) {
					spdetailsExists.Value = this.detailsExists;
				}
				// An early return still passes through finally, so the command is disposed and an
				// owned connection is released; outputs and ReturnValue keep their earlier values.
				if (this._currentCommandStop) { return; }
                // A supplied connection that is already open is reused. A supplied connection
                // opened here stays open afterwards, because it is not owned.
                if ((cn.State != System.Data.ConnectionState.Open)) {
                    cn.Open();
                }
				if (this._currentCommandStop) { return; }
				this._recordsAffected = _currentCommand.ExecuteNonQuery();
				// ReturnValue keeps its previous value when the procedure yields no return value.
				if (((retval.Value != null) 
							&& (retval.Value != System.DBNull.Value))) {
					this._returnValue = ((int)(retval.Value));
				}
				if (((spdeploymentExists != null) 
							&& (spdeploymentExists.Value != null))) {
					// The output value is handled either as a SqlBoolean or as a bool or DBNull,
					// and DBNull is mapped to SqlBoolean.Null.
					if ((spdeploymentExists.Value is System.Data.SqlTypes.SqlBoolean)) {
						// This assignment goes through the property setter, which sets
						// _deploymentExistsSet. A second Execute on the same object therefore
						// sends this result back as InputOutput.
						deploymentExists = ((System.Data.SqlTypes.SqlBoolean)(spdeploymentExists.Value));
					}
					else {
						deploymentExists = ((spdeploymentExists.Value != System.DBNull.Value) 
									? new System.Data.SqlTypes.SqlBoolean(((bool)(spdeploymentExists.Value))) 
									: System.Data.SqlTypes.SqlBoolean.Null);
					}
				}
				else {
					deploymentExists = System.Data.SqlTypes.SqlBoolean.Null;
				}
				if (((spdetailsExists != null) 
							&& (spdetailsExists.Value != null))) {
					if ((spdetailsExists.Value is System.Data.SqlTypes.SqlBoolean)) {
						detailsExists = ((System.Data.SqlTypes.SqlBoolean)(spdetailsExists.Value));
					}
					else {
						detailsExists = ((spdetailsExists.Value != System.DBNull.Value) 
									? new System.Data.SqlTypes.SqlBoolean(((bool)(spdetailsExists.Value))) 
									: System.Data.SqlTypes.SqlBoolean.Null);
					}
				}
				else {
					detailsExists = System.Data.SqlTypes.SqlBoolean.Null;
				}
            }
            finally {
                // Only a connection that GetConnection created here is closed and disposed; a
                // supplied Connection is left in whatever state Execute brought it to.
                if ((this._ownsConnection 
                            && (cn.State == System.Data.ConnectionState.Open))) {
                    cn.Close();
                }
                if ((this._ownsConnection == true)) {
                    cn.Dispose();
                }
                // Nulling the field after disposal means a later Cancel finds no command to
                // cancel, and the stop flag is cleared for the next call.
                _currentCommand.Dispose();
                this._currentCommand = null;
                this._currentCommandStop = false;
            }
		}
		
		/// <summary>
		/// Supplying a Connection clears _ownsConnection; a connection made here sets it again, so
		/// that one is disposed.
		/// </summary>
		private System.Data.SqlClient.SqlConnection GetConnection() {
			if ((this.Connection != null)) {
				this._ownsConnection = false;
				return this.Connection;
			}
			this._ownsConnection = true;
			return new System.Data.SqlClient.SqlConnection(this.ConnectionString);
		}
	}
}
#pragma warning restore 1591
