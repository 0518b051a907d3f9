/*
 * Calls the dbo.uspUpdateEnvironmentVariable stored procedure through ADO.NET, passing an ID, a
 * name, a value and a description, plus a version that comes back as an output. Callers can set
 * the typed properties on an instance and call Execute. Or they can use the static Execute, which
 * builds an instance from a connection string and copies the returned version into its ref
 * argument. Each property setter records that it was assigned, and Execute reads those flags to
 * decide which parameters get a value and whether version is sent or only received.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;

namespace PeltaVik.Containers.Repository {

	public class uspUpdateEnvironmentVariable {

		public SqlConnection Connection { get; set; }
		public SqlTransaction Transaction { get; set; }
		public String ConnectionString { get; set; } = String.Empty;
		public int ReturnValue { get; private set; }
		public int RecordsAffected { get; private set; } = -1;

		/// <summary>
		/// GetConnection sets this on every Execute. False means the connection came from the
		/// caller, so Execute must not close or dispose it.
		/// </summary>
		bool _ownsConnection = true;
		bool _variableIDSet = false;
		SqlInt32 _variableID = SqlInt32.Null;
		bool _nameSet = false;
		SqlString _name = SqlString.Null;
		bool _valueSet = false;
		SqlString _value = SqlString.Null;
		bool _versionSet = false;
		SqlInt64 _version = SqlInt64.Null;
		bool _descriptionSet = false;
		SqlString _description = SqlString.Null;

		public SqlInt32 variableID {
			get { return _variableID; }
			set { _variableID = value; _variableIDSet = true; }
		}
		public SqlString name {
			get { return _name; }
			set { _name = value; _nameSet = true; }
		}
		public SqlString value {
			get { return _value; }
			set { _value = value; _valueSet = true; }
		}
		public SqlInt64 version {
			get { return _version; }
			set { _version = value; _versionSet = true; }
		}
		public SqlString description {
			get { return _description; }
			set { _description = value; _descriptionSet = true; }
		}

		public uspUpdateEnvironmentVariable() { }
		public uspUpdateEnvironmentVariable(String connectionString) {
			ConnectionString = connectionString; }
		public uspUpdateEnvironmentVariable(SqlConnection connection) {
			Connection = connection; }
		public uspUpdateEnvironmentVariable(SqlConnection connection, SqlTransaction transaction) {
			Connection = connection; Transaction = transaction; }

		public static void Execute(String connectionString, SqlInt32 variableID, SqlString name, SqlString value, ref SqlInt64 version, SqlString description) {
			var procedure = new uspUpdateEnvironmentVariable() {
				ConnectionString = connectionString,
				variableID = variableID,
				name = name,
				value = value,
				version = version,
				description = description
			};
			procedure.Execute();
			// Hands the version the procedure returned back to the caller, ready for the next
			// update.
			version = procedure.version;
		}
		public virtual void Execute() {
			using (var cmd = new SqlCommand()) {
				var conn = GetConnection();
				try {
					cmd.Connection = conn;
					cmd.Transaction = Transaction;
					cmd.CommandText = "[dbo].[uspUpdateEnvironmentVariable]";
					cmd.CommandType = CommandType.StoredProcedure;

					var p0 = cmd.Parameters.Add("@RETURN_VALUE", SqlDbType.Int);
					p0.Direction = ParameterDirection.ReturnValue;
					var p1 = cmd.Parameters.Add("@variableID", SqlDbType.Int);
					p1.Direction = ParameterDirection.Input;
					// A property assigned SqlInt32.Null is still sent as a null. A null property
					// that was never assigned leaves the parameter's Value unset.
					if (this._variableIDSet || !this.variableID.IsNull) {
						p1.Value = this.variableID; }
					var p2 = cmd.Parameters.Add("@name", SqlDbType.NVarChar);
					p2.Direction = ParameterDirection.Input;
					// The name and value parameters are capped at 128 characters, and description
					// at 1024.
					p2.Size = 128;
					if (this._nameSet || !this.name.IsNull) {
						p2.Value = this.name; }
					var p3 = cmd.Parameters.Add("@value", SqlDbType.NVarChar);
					p3.Direction = ParameterDirection.Input;
					p3.Size = 128;
					if (this._valueSet || !this.value.IsNull) {
						p3.Value = this.value; }
					var p4 = cmd.Parameters.Add("@version", SqlDbType.BigInt);
					//on output parameters, don't define value if source var undefined so SQL var won't be overwritten
					p4.Direction = this._versionSet ? ParameterDirection.InputOutput : ParameterDirection.Output;
					// For example, on a fresh instance whose version was never assigned, the
					// parameter is Output only and carries no value. After setting version to 5,
					// it is InputOutput and sends 5.
					if (this._versionSet || !this.version.IsNull) {
						p4.Value = this.version; }
					var p5 = cmd.Parameters.Add("@description", SqlDbType.NVarChar);
					p5.Direction = ParameterDirection.Input;
					p5.Size = 1024;
					if (this._descriptionSet || !this.description.IsNull) {
						p5.Value = this.description; }
					if (conn.State != ConnectionState.Open) {
						conn.Open(); }
					RecordsAffected = cmd.ExecuteNonQuery();
					// ReturnValue keeps its previous value if the procedure returns nothing.
					if ((p0.Value != null) && (p0.Value != DBNull.Value)) {
						ReturnValue = (int)p0.Value; }
					// The output can come back either as a SqlInt64 or as a boxed Int64, and both
					// forms, as well as DBNull, are mapped to a SqlInt64. Writing through the
					// property also sets the version flag, so a second Execute on the same
					// instance sends the returned version as input.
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
					// Only a connection created by GetConnection is closed and disposed here. A
					// connection supplied through Connection stays open for the caller, along with
					// any Transaction on it.
					if (_ownsConnection) {
						if (conn.State == ConnectionState.Open) {
							conn.Close(); }
						conn.Dispose(); }
					cmd.Dispose();
				}
			}
		}

		/// <summary>
		/// A caller-supplied Connection takes priority, and ConnectionString is used only when
		/// Connection is null.
		/// </summary>
		SqlConnection GetConnection() {
			_ownsConnection = true;
			if (Connection != null) {
				_ownsConnection = false;
				return Connection; }
			return new SqlConnection(ConnectionString);
		}
	} //uspUpdateEnvironmentVariable
} //PeltaVik.Containers.Repository
