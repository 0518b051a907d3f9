/*
 * Calls the dbo.uspUpdateStaticContainer stored procedure through ADO.NET to change a container's
 * name and description by ID, passing a version that the procedure also returns. Each typed
 * property records in a flag that it was assigned, and Execute reads those flags to choose which
 * parameters receive values and whether version is sent as well as received. The static Execute
 * builds an instance from a connection string, runs it, and writes the returned version into its
 * ref argument. A connection comes either from the Connection property, possibly with a
 * Transaction, or is created from ConnectionString and disposed afterwards.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;

namespace PeltaVik.Containers.Repository {

	public class uspUpdateStaticContainer {

		public SqlConnection Connection { get; set; }
		public SqlTransaction Transaction { get; set; }
		public String ConnectionString { get; set; } = String.Empty;
		public int ReturnValue { get; private set; }
		public int RecordsAffected { get; private set; } = -1;

		/// <summary>
		/// Decided afresh by GetConnection on every Execute. True only when the connection was
		/// created from ConnectionString.
		/// </summary>
		bool _ownsConnection = true;
		bool _containerIDSet = false;
		SqlInt32 _containerID = SqlInt32.Null;
		bool _nameSet = false;
		SqlString _name = SqlString.Null;
		bool _descriptionSet = false;
		SqlString _description = SqlString.Null;
		bool _versionSet = false;
		SqlInt64 _version = SqlInt64.Null;

		public SqlInt32 containerID {
			get { return _containerID; }
			set { _containerID = value; _containerIDSet = true; }
		}
		public SqlString name {
			get { return _name; }
			set { _name = value; _nameSet = true; }
		}
		public SqlString description {
			get { return _description; }
			set { _description = value; _descriptionSet = true; }
		}
		public SqlInt64 version {
			get { return _version; }
			set { _version = value; _versionSet = true; }
		}

		public uspUpdateStaticContainer() { }
		public uspUpdateStaticContainer(String connectionString) {
			ConnectionString = connectionString; }
		public uspUpdateStaticContainer(SqlConnection connection) {
			Connection = connection; }
		public uspUpdateStaticContainer(SqlConnection connection, SqlTransaction transaction) {
			Connection = connection; Transaction = transaction; }

		public static void Execute(String connectionString, SqlInt32 containerID, SqlString name, SqlString description, ref SqlInt64 version) {
			var procedure = new uspUpdateStaticContainer() {
				ConnectionString = connectionString,
				containerID = containerID,
				name = name,
				description = description,
				version = version
			};
			procedure.Execute();
			// Returns the procedure's output version through the ref parameter.
			version = procedure.version;
		}
		public virtual void Execute() {
			using (var cmd = new SqlCommand()) {
				var conn = GetConnection();
				try {
					cmd.Connection = conn;
					cmd.Transaction = Transaction;
					cmd.CommandText = "[dbo].[uspUpdateStaticContainer]";
					cmd.CommandType = CommandType.StoredProcedure;

					var p0 = cmd.Parameters.Add("@RETURN_VALUE", SqlDbType.Int);
					p0.Direction = ParameterDirection.ReturnValue;
					var p1 = cmd.Parameters.Add("@containerID", SqlDbType.Int);
					p1.Direction = ParameterDirection.Input;
					// Assigning SqlInt32.Null explicitly sends a null. Leaving a null property
					// unassigned leaves the parameter's Value unset.
					if (this._containerIDSet || !this.containerID.IsNull) {
						p1.Value = this.containerID; }
					var p2 = cmd.Parameters.Add("@name", SqlDbType.NVarChar);
					p2.Direction = ParameterDirection.Input;
					p2.Size = 128;
					if (this._nameSet || !this.name.IsNull) {
						p2.Value = this.name; }
					var p3 = cmd.Parameters.Add("@description", SqlDbType.NVarChar);
					p3.Direction = ParameterDirection.Input;
					// The description can be up to 1024 characters, and name up to 128.
					p3.Size = 1024;
					if (this._descriptionSet || !this.description.IsNull) {
						p3.Value = this.description; }
					var p4 = cmd.Parameters.Add("@version", SqlDbType.BigInt);
					//on output parameters, don't define value if source var undefined so SQL var won't be overwritten
					p4.Direction = this._versionSet ? ParameterDirection.InputOutput : ParameterDirection.Output;
					// For example, a new instance with version untouched gets an Output-only
					// parameter with no value. Setting version to 7 first makes it InputOutput and
					// sends 7.
					if (this._versionSet || !this.version.IsNull) {
						p4.Value = this.version; }
					if (conn.State != ConnectionState.Open) {
						conn.Open(); }
					RecordsAffected = cmd.ExecuteNonQuery();
					// If no return value comes back, ReturnValue is left as it was.
					if ((p0.Value != null) && (p0.Value != DBNull.Value)) {
						ReturnValue = (int)p0.Value; }
					// Both a SqlInt64 and a boxed Int64 are accepted, and DBNull or null becomes
					// SqlInt64.Null. Because this assignment goes through the property, a repeated
					// Execute on the same instance sends the returned version back in.
					if (p4.Value != null) {
						if (p4.Value is SqlInt64) {
							version = (SqlInt64)p4.Value; }
						else {
							version = (p4.Value != DBNull.Value) ? new SqlInt64((System.Int64)p4.Value) : SqlInt64.Null; }
					}
					else {
						version = SqlInt64.Null; }
				}
				finally {
					// Caller-supplied connections are not closed or disposed here.
					if (_ownsConnection) {
						if (conn.State == ConnectionState.Open) {
							conn.Close(); }
						conn.Dispose(); }
					cmd.Dispose();
				}
			}
		}

		/// <summary>
		/// Falls back to a new connection from ConnectionString only when Connection is null.
		/// </summary>
		SqlConnection GetConnection() {
			_ownsConnection = true;
			if (Connection != null) {
				_ownsConnection = false;
				return Connection; }
			return new SqlConnection(ConnectionString);
		}
	} //uspUpdateStaticContainer
} //PeltaVik.Containers.Repository
