/*
 * Holds one result row of uspGetCreByDeploymentID, filled from the reader's current position when
 * built with a reader, or left all Null by the parameterless constructor.
 */
#pragma warning disable 1591

namespace PeltaVik.Packages.Repository {
	
	
	/// <summary>
	/// Data Transfer Object (DTO) for the result rows of 'uspGetCreByDeploymentID'.
	/// </summary>
	/// <remarks>
	/// auto generated
	/// </remarks>
	[System.Serializable()]
	public class uspGetCreByDeploymentIDRow {
		
		public System.Data.SqlTypes.SqlString DeploymentID {
			get {
				return _deploymentID;
			}
			set {
				_deploymentID = value;
			}
		}
		
		public System.Data.SqlTypes.SqlString CombineResultsStream {
			get {
				return _combineResultsStream;
			}
			set {
				_combineResultsStream = value;
			}
		}
		protected System.Data.SqlTypes.SqlString _deploymentID = System.Data.SqlTypes.SqlString.Null;
		protected System.Data.SqlTypes.SqlString _combineResultsStream = System.Data.SqlTypes.SqlString.Null;

		public uspGetCreByDeploymentIDRow() {
		}

		public uspGetCreByDeploymentIDRow(System.Data.SqlClient.SqlDataReader reader) {
			this.LoadFromReader(reader);
		}
		
		/// <summary>
		/// Columns are read by position: column 0 is the deployment ID, column 1 a string, and
		/// column 2 gzip-compressed binary. When column 2 is non-null, it is decompressed, decoded
		/// as UTF-8, and replaces whatever column 1 gave. Null columns leave their field at
		/// SqlString.Null, and a null or closed reader leaves every field Null.
		/// </summary>
		protected void LoadFromReader(System.Data.SqlClient.SqlDataReader reader) {
			if (((reader != null) 
						&& (reader.IsClosed == false))) {
				if ((reader.IsDBNull(0) == false)) {
					this._deploymentID = reader.GetString(0);
				}
				if ((reader.IsDBNull(1) == false)) {
					this._combineResultsStream = reader.GetString(1);
				}
				if ((reader.IsDBNull(2) == false)) {
					System.Data.SqlTypes.SqlBinary combineResultsStreamBinary = reader.GetSqlBinary(2);
					using (System.IO.MemoryStream compressed = new System.IO.MemoryStream(combineResultsStreamBinary.Value))
					using (System.IO.MemoryStream decompressed = new System.IO.MemoryStream())
					using (System.IO.Compression.GZipStream zip = new System.IO.Compression.GZipStream(compressed, System.IO.Compression.CompressionMode.Decompress))
					{
						// The whole decompressed payload is buffered before decoding, so the UTF-8
						// text is decoded in one piece.
						zip.CopyTo(decompressed);
						this._combineResultsStream = System.Text.Encoding.UTF8.GetString(decompressed.ToArray());
						return;
					}
				}
			}
		}
	}
}
#pragma warning restore 1591
