/*
 * Two encryption methods, given the single-bit values 1 and 2.
 */
namespace PeltaVik.Security.Cryptography
{
	public enum EncryptionType
	{
		DataProtection = 1 << 0,
		SymmetricAlgorithm = 1 << 1
	}
}
