namespace PeltaVik.Security.Cryptography {
	/// <summary>
	/// Defines the hash algorithm type.
	/// </summary>
	public enum HashAlgorithmType {
		/// <summary>
		/// Uses the MD5 hash algorithm to calulate the hash digest.
		/// </summary>
		MD5 = 0,

		/// <summary>
		/// Uses the SHA1 hash algorithm to calulate the hash digest.
		/// </summary>
		SHA1 = 1,

		/// <summary>
		/// Uses the SHA256 hash algorithm to calulate the hash digest.
		/// </summary>
		SHA256 = 2,

		/// <summary>
		/// Uses the SHA384 hash algorithm to calulate the hash digest.
		/// </summary>
		SHA384 = 3,

		/// <summary>
		/// Uses the SHA512 hash algorithm to calulate the hash digest.
		/// </summary>
		SHA512 = 4,
	}
}
