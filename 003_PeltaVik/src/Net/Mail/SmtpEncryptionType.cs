namespace PeltaVik.Net.Mail {
	/// <summary>
	/// Summary description for SmtpEncryptionType.
	/// </summary>
	public enum SmtpEncryptionType {
		/// <summary>
		/// Numeric values are fixed; reordering would change saved values.
		/// </summary>
		None = 0,
		SSL = 1,
		TLS = 2
	}
}
