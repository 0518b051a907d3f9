/*
 * Runs [dbo].[uspGetPackageByDeploymentID] for one deploymentID and returns a collection of
 * uspGetPackageByDeploymentIDRow, each read from the reader's current row. Execute builds the
 * stored-procedure command and opens the connection when it is not already open. It reads rows
 * until the reader is exhausted or the stop flag is raised, then stores RecordsAffected and the
 * return value. Cancel can run on another thread: it shares _currentCommand and the volatile
 * _currentCommandStop with Execute.
 */
#pragma warning disable 1591

namespace PeltaVik.Packages.Repository {
	
	
	/// <summary> 
	///
	/// Returns:
	///<list type="bullet">
	///<item><term>0</term><description>Success</description></item>
	///</list> 
	/// </summary>
	public class uspGetPackageByDeploymentID : ICancelable {
		
		public string ConnectionString {
			get {
				return _connectionString;
			}
			set {
				_connectionString = value;
			}
		}
		protected string _connectionString = string.Empty;
		
		public System.Data.SqlClient.SqlConnection Connection {
			get {
				return _connection;
			}
			set {
				_connection = value;
			}
		}
		protected System.Data.SqlClient.SqlConnection _connection;
		/// <summary>
		/// Recomputed by GetConnection on every Execute; decides whether the connection is closed
		/// and disposed in the final block.
		/// </summary>
		protected bool _ownsConnection = true;
		
		public System.Data.SqlClient.SqlTransaction Transaction {
			get {
				return _transaction;
			}
			set {
				_transaction = value;
			}
		}
		protected System.Data.SqlClient.SqlTransaction _transaction;
		
		public int ReturnValue {
			get {
				return _returnValue;
			}
		}
		protected int _returnValue;
		
		public int RecordsAffected {
			get {
				return _recordsAffected;
			}
		}
		protected int _recordsAffected = -1;
		
		public System.Data.SqlTypes.SqlString deploymentID {
			get {
				return _deploymentID;
			}
			set {
				_deploymentID = value;
				_deploymentIDSet = true;
			}
		}
		protected System.Data.SqlTypes.SqlString _deploymentID = System.Data.SqlTypes.SqlString.Null;
		protected bool _deploymentIDSet;
        
        protected System.Data.SqlClient.SqlCommand _currentCommand;
        
        protected volatile bool _currentCommandStop;

		/// <summary>
		/// Only a connection can be passed in. A null connection makes Execute build a new one from
		/// ConnectionString, which defaults to an empty string.
		/// </summary>
		public uspGetPackageByDeploymentID(System.Data.SqlClient.SqlConnection connection) {
			Connection = connection;
		}
        /// <summary>
        /// Sets the stop flag and cancels the active command, ignoring any exception
        /// SqlCommand.Cancel throws. The field is copied first so the null check and Cancel act on
        /// the same command.
        /// </summary>
        public void Cancel()
        {
            _currentCommandStop = true;
            System.Data.SqlClient.SqlCommand cmd = this._currentCommand;
            if ((cmd != null))
            {
                try
                {
                    cmd.Cancel();
                }
                catch (System.Exception)
                {
                }
            }
        }
		
		public virtual System.Collections.ObjectModel.Collection<uspGetPackageByDeploymentIDRow> Execute() {
			System.Collections.ObjectModel.Collection<uspGetPackageByDeploymentIDRow> _resultCollection = new System.Collections.ObjectModel.Collection<uspGetPackageByDeploymentIDRow>();
			this._currentCommand = new System.Data.SqlClient.SqlCommand();
			// Cleared here, so a Cancel issued before Execute begins does not stop this run.
			this._currentCommandStop = false;
			System.Data.SqlClient.SqlConnection cn = this.GetConnection();
			try {
				_currentCommand.Connection = cn;
				_currentCommand.Transaction = this.Transaction;
				_currentCommand.CommandText = "[dbo].[uspGetPackageByDeploymentID]";
				_currentCommand.CommandType = System.Data.CommandType.StoredProcedure;
				System.Data.SqlClient.SqlParameter retval = _currentCommand.Parameters.Add("@RETURN_VALUE", System.Data.SqlDbType.Int);
				retval.Direction = System.Data.ParameterDirection.ReturnValue;
				System.Data.SqlClient.SqlParameter spdeploymentID = _currentCommand.Parameters.Add("@deploymentID", System.Data.SqlDbType.VarChar, 64);
				spdeploymentID.Direction = System.Data.ParameterDirection.Input;
				if ((this._deploymentIDSet || (this.deploymentID.IsNull == false))) {
					spdeploymentID.Value = this.deploymentID;
				}
				// A cancel before the query runs returns null rather than an empty collection; the
				// finally block still releases the command and any owned connection.
				if (this._currentCommandStop) { return null; }
                if ((cn.State != System.Data.ConnectionState.Open)) {
                    cn.Open();
                }
				if (this._currentCommandStop) { return null; }
                System.Data.SqlClient.SqlDataReader reader = _currentCommand.ExecuteReader();
				try {
					while (reader.Read()) {
						// A cancel while reading stops the loop but returns the rows already
						// collected, so the result may be partial yet non-null.
						if (this._currentCommandStop) { break; }
						uspGetPackageByDeploymentIDRow rEntity = new uspGetPackageByDeploymentIDRow(reader);
                        _resultCollection.Add(rEntity);
                    }
                }
                finally {
                    // RecordsAffected is taken after Close, when the reader's count is settled; if
                    // the reader was already closed, the old value remains.
                    if ((reader.IsClosed == false)) {
                        reader.Close();
                        this._recordsAffected = reader.RecordsAffected;
                    }
                }
				// The return value arrives only once the reader is closed, which is why it is read
				// after the finally block above.
				if (((retval.Value != null) 
							&& (retval.Value != System.DBNull.Value))) {
					this._returnValue = ((int)(retval.Value));
				}
            }
            finally {
                // A caller's Connection is left open or closed as it stands; only a connection
                // created here is closed and disposed.
                if ((this._ownsConnection 
                            && (cn.State == System.Data.ConnectionState.Open))) {
                    cn.Close();
                }
                if ((this._ownsConnection == true)) {
                    cn.Dispose();
                }
                _currentCommand.Dispose();
                this._currentCommand = null;
                this._currentCommandStop = false;
            }
            return _resultCollection;
		}
		
		/// <summary>
		/// A supplied Connection clears _ownsConnection; a connection made here sets it again.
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
