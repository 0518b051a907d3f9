using System;
using System.IO;
using System.Security.Cryptography;

namespace PeltaVik.Security.Cryptography
{
	/// <summary>
	/// Encrypts data with a password: the key comes from the password and a random salt, and the
	/// result holds the salt and the initialization vector before the encrypted bytes.
	/// </summary>
	public static class SymmetricAlgorithmEx
	{
		private const int SaltSize = 16;

		private const int Iterations = 1000;

		public static byte[] Encrypt(byte[] data, string password)
		{
			byte[] salt = new byte[SaltSize];
			using (RandomNumberGenerator random = RandomNumberGenerator.Create())
			{
				random.GetBytes(salt);
			}

			using (Rijndael algorithm = CreateAlgorithm(password, salt))
			{
				algorithm.GenerateIV();
				using (MemoryStream stream = new MemoryStream())
				{
					stream.Write(salt, 0, salt.Length);
					stream.Write(algorithm.IV, 0, algorithm.IV.Length);
					using (CryptoStream cryptoStream = new CryptoStream(stream, algorithm.CreateEncryptor(), CryptoStreamMode.Write))
					{
						cryptoStream.Write(data, 0, data.Length);
					}
					return stream.ToArray();
				}
			}
		}

		/// <summary>
		/// Decrypts what Encrypt gave with the same password; a wrong password throws a
		/// CryptographicException.
		/// </summary>
		public static byte[] Decrypt(byte[] data, string password)
		{
			byte[] salt = new byte[SaltSize];
			Array.Copy(data, 0, salt, 0, SaltSize);

			using (Rijndael algorithm = CreateAlgorithm(password, salt))
			{
				byte[] iv = new byte[algorithm.BlockSize / 8];
				Array.Copy(data, SaltSize, iv, 0, iv.Length);
				algorithm.IV = iv;

				int offset = SaltSize + iv.Length;
				using (MemoryStream stream = new MemoryStream())
				{
					using (CryptoStream cryptoStream = new CryptoStream(stream, algorithm.CreateDecryptor(), CryptoStreamMode.Write))
					{
						cryptoStream.Write(data, offset, data.Length - offset);
					}
					return stream.ToArray();
				}
			}
		}

		private static Rijndael CreateAlgorithm(string password, byte[] salt)
		{
			Rijndael algorithm = Rijndael.Create();
			using (Rfc2898DeriveBytes deriveBytes = new Rfc2898DeriveBytes(password ?? string.Empty, salt, Iterations))
			{
				algorithm.Key = deriveBytes.GetBytes(algorithm.KeySize / 8);
			}
			return algorithm;
		}
	}
}
