namespace PeltaVik.Security.Cryptography {
	/// <summary>
	/// Defines the key type used by the SymmetricService to select the 
	/// cryptographic key used for encryption and decryption.
	/// </summary>
	public enum KeyType {
		/// <summary>
		/// Uses a key specific to the current windows user logon session.
		/// </summary>
		UserKey = 1 << 0,

		/// <summary>
		/// Uses a key specific to the current machine.
		/// </summary>
		MachineKey = 1 << 1
	}
}
