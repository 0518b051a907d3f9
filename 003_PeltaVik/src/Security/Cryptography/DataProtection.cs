using System;
using System.Security.Cryptography;
using System.Text;

namespace PeltaVik.Security.Cryptography
{
	/// <summary>
	/// Encrypts data for the current user with the system's data protection (ProtectedData), so
	/// that only the same user can decrypt it. Strings travel as base 64 text.
	/// </summary>
	public static class DataProtection
	{
		public static byte[] Encrypt(byte[] data)
		{
			return ProtectedData.Protect(data, null, DataProtectionScope.CurrentUser);
		}

		public static byte[] Decrypt(byte[] data)
		{
			return ProtectedData.Unprotect(data, null, DataProtectionScope.CurrentUser);
		}

		/// <summary>
		/// Encrypts the text, read as UTF-8, and gives the result as base 64 text.
		/// </summary>
		public static string Encrypt(string text)
		{
			return Convert.ToBase64String(Encrypt(Encoding.UTF8.GetBytes(text)));
		}

		/// <summary>
		/// Decrypts base 64 text that Encrypt(string) gave.
		/// </summary>
		public static string Decrypt(string text)
		{
			return Decrypt(text, Encoding.UTF8);
		}

		/// <summary>
		/// Decrypts base 64 text whose plain text was written in the given encoding.
		/// </summary>
		public static string Decrypt(string text, Encoding encoding)
		{
			return encoding.GetString(Decrypt(Convert.FromBase64String(text)));
		}
	}
}
