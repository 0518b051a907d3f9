/*
 * Calls the dbo.uspUpdateFolder stored procedure through ADO.NET to update a folder's name and
 * description by ID, passing a version that is also read back as an output. Property setters
 * record whether each value was assigned, and Execute uses those flags to decide which parameters
 * carry a value and the direction of the version parameter. The static Execute wraps an instance
 * built from a connection string and returns the new version through its ref argument. An instance
 * either borrows Connection, with an optional Transaction, or opens and disposes its own
 * connection on each call.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;

namespace PeltaVik.Containers.Repository {

	public class uspUpdateFolder {

		public SqlConnection Connection { get; set; }
		public SqlTransaction Transaction { get; set; }
		public String ConnectionString { get; set; } = String.Empty;
		public int ReturnValue { get; private set; }
		public int RecordsAffected { get; private set; } = -1;

		/// <summary>
		/// GetConnection resets this on each Execute. It is false when the connection belongs to
		/// the caller.
		/// </summary>
		bool _ownsConnection = true;
		bool _folderIDSet = false;
		SqlInt32 _folderID = SqlInt32.Null;
		bool _nameSet = false;
		SqlString _name = SqlString.Null;
		bool _descriptionSet = false;
		SqlString _description = SqlString.Null;
		bool _versionSet = false;
		SqlInt64 _version = SqlInt64.Null;

		public SqlInt32 folderID {
			get { return _folderID; }
			set { _folderID = value; _folderIDSet = true; }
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

		public uspUpdateFolder() { }
		public uspUpdateFolder(String connectionString) {
			ConnectionString = connectionString; }
		public uspUpdateFolder(SqlConnection connection) {
			Connection = connection; }
		public uspUpdateFolder(SqlConnection connection, SqlTransaction transaction) {
			Connection = connection; Transaction = transaction; }

		public static void Execute(String connectionString, SqlInt32 folderID, SqlString name, SqlString description, ref SqlInt64 version) {
			var procedure = new uspUpdateFolder() {
				ConnectionString = connectionString,
				folderID = folderID,
				name = name,
				description = description,
				version = version
			};
			procedure.Execute();
			// The version the procedure wrote back replaces the caller's value.
			version = procedure.version;
		}
		public virtual void Execute() {
			using (var cmd = new SqlCommand()) {
				var conn = GetConnection();
				try {
					cmd.Connection = conn;
					cmd.Transaction = Transaction;
					cmd.CommandText = "[dbo].[uspUpdateFolder]";
					cmd.CommandType = CommandType.StoredProcedure;

					var p0 = cmd.Parameters.Add("@RETURN_VALUE", SqlDbType.Int);
					p0.Direction = ParameterDirection.ReturnValue;
					var p1 = cmd.Parameters.Add("@folderID", SqlDbType.Int);
					p1.Direction = ParameterDirection.Input;
					// An explicit null assignment still sends a null. An untouched null property
					// leaves the parameter's Value unset.
					if (this._folderIDSet || !this.folderID.IsNull) {
						p1.Value = this.folderID; }
					var p2 = cmd.Parameters.Add("@name", SqlDbType.NVarChar);
					p2.Direction = ParameterDirection.Input;
					p2.Size = 128;
					if (this._nameSet || !this.name.IsNull) {
						p2.Value = this.name; }
					// The description parameter allows up to 1024 characters, and name allows up
					// to 128.
					var p3 = cmd.Parameters.Add("@description", SqlDbType.NVarChar);
					p3.Direction = ParameterDirection.Input;
					p3.Size = 1024;
					if (this._descriptionSet || !this.description.IsNull) {
						p3.Value = this.description; }
					var p4 = cmd.Parameters.Add("@version", SqlDbType.BigInt);
					//on output parameters, don't define value if source var undefined so SQL var won't be overwritten
					p4.Direction = this._versionSet ? ParameterDirection.InputOutput : ParameterDirection.Output;
					// For example, if version was never assigned, the parameter is Output only
					// with no value. Once version is set, for example to 3, it becomes InputOutput
					// and sends 3.
					if (this._versionSet || !this.version.IsNull) {
						p4.Value = this.version; }
					if (conn.State != ConnectionState.Open) {
						conn.Open(); }
					RecordsAffected = cmd.ExecuteNonQuery();
					if ((p0.Value != null) && (p0.Value != DBNull.Value)) {
						ReturnValue = (int)p0.Value; }
					// The output is read back as either SqlInt64 or a boxed Int64, with DBNull or
					// null becoming SqlInt64.Null. Assigning through the property marks version as
					// set, so running Execute again on the same instance sends that version back
					// as input.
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
					// A connection passed in by the caller is left open and undisposed.
					if (_ownsConnection) {
						if (conn.State == ConnectionState.Open) {
							conn.Close(); }
						conn.Dispose(); }
					cmd.Dispose();
				}
			}
		}

		/// <summary>
		/// Connection is preferred over ConnectionString whenever it is non-null.
		/// </summary>
		SqlConnection GetConnection() {
			_ownsConnection = true;
			if (Connection != null) {
				_ownsConnection = false;
				return Connection; }
			return new SqlConnection(ConnectionString);
		}
	} //uspUpdateFolder
} //PeltaVik.Containers.Repository
