/*
 * Holds one result row of uspGetPackageByDeploymentID, filled by LoadFromReader from the reader's
 * current row, or left all Null by the parameterless constructor.
 */
#pragma warning disable 1591

namespace PeltaVik.Packages.Repository {
	
	
	/// <summary>
	/// Data Transfer Object (DTO) for the result rows of 'uspGetPackageByDeploymentID'.
	/// </summary>
	/// <remarks>
	/// auto generated
	/// </remarks>
	[System.Serializable()]
	public class uspGetPackageByDeploymentIDRow {
		
		public System.Data.SqlTypes.SqlString DeploymentID {
			get {
				return _deploymentID;
			}
			set {
				_deploymentID = value;
			}
		}
		
		public System.Data.SqlTypes.SqlString CombinePackageStream {
			get {
				return _combinePackageStream;
			}
			set {
				_combinePackageStream = value;
			}
		}
		protected System.Data.SqlTypes.SqlString _deploymentID = System.Data.SqlTypes.SqlString.Null;
		protected System.Data.SqlTypes.SqlString _combinePackageStream = System.Data.SqlTypes.SqlString.Null;

		public uspGetPackageByDeploymentIDRow() {
		}

		public uspGetPackageByDeploymentIDRow(System.Data.SqlClient.SqlDataReader reader) {
			this.LoadFromReader(reader);
		}
		
		/// <summary>
		/// Reads columns by position: column 0 is the deployment ID, column 1 a string, and column
		/// 2 gzip-compressed bytes. A non-null column 2 is decompressed and decoded as UTF-8, and
		/// the result overwrites whatever column 1 gave. Null columns keep SqlString.Null, and a
		/// null or closed reader leaves both fields Null.
		/// </summary>
		protected void LoadFromReader(System.Data.SqlClient.SqlDataReader reader) {
			if (((reader != null) 
						&& (reader.IsClosed == false))) {
				if ((reader.IsDBNull(0) == false)) {
					this._deploymentID = reader.GetString(0);
				}
				if ((reader.IsDBNull(1) == false)) {
					this._combinePackageStream = reader.GetString(1);
				}
				if ((reader.IsDBNull(2) == false)) {
					System.Data.SqlTypes.SqlBinary combinePackageStreamBinary = reader.GetSqlBinary(2);
					using (System.IO.MemoryStream compressed = new System.IO.MemoryStream(combinePackageStreamBinary.Value))
					using (System.IO.MemoryStream decompressed = new System.IO.MemoryStream())
					using (System.IO.Compression.GZipStream zip = new System.IO.Compression.GZipStream(compressed, System.IO.Compression.CompressionMode.Decompress))
					{
						// The decompressed bytes are collected in full before UTF-8 decoding, so
						// the text is decoded as one unit.
						zip.CopyTo(decompressed);
						this._combinePackageStream = System.Text.Encoding.UTF8.GetString(decompressed.ToArray());
						return;
					}
				}
			}
		}
	}
}
#pragma warning restore 1591
