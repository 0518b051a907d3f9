namespace PeltaVik.Security.Cryptography {
	/// <summary>
	/// Defines the supported symmetric algorithms.
	/// </summary>
	public enum SymmetricAlgorithmType {
		/// <summary>
		/// Uses the Data Encryption Standard (DES) encryption technology for 
		/// encryption or decryption.
		/// </summary>
		DES = 0,

		/// <summary>
		/// Uses the RC2 encryption technology for encryption or decryption.
		/// </summary>
		RC2 = 1,

		/// <summary>
		/// Uses the Rijndael encryption technology for encryption or decryption.
		/// </summary>
		Rijndael = 2,

		/// <summary>
		/// Uses the TripleDES encryption technology for encryption or decryption.
		/// </summary>
		TripleDES = 3
	}
}
