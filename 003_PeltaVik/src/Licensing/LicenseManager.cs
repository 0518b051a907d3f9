using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using Microsoft.Win32;

namespace PeltaVik.Licensing
{
	/// <summary>
	/// Checks the product's licence and keeps track of the servers the product connects to.
	/// </summary>
	/// <remarks>
	/// The licence is the file Combine.lic in the program's folder or in the common application
	/// data folder (PeltaVik\Combine). It holds the licensee, the kind (Full or Trial), the expiry
	/// date and the server limit, signed with the maker's RSA key (SHA-256, PKCS #1). Only the
	/// public half of that key is here, so a licence can be checked but not made.
	/// </remarks>
	public static class LicenseManager
	{
		private const string LicenseFileName = "Combine.lic";

		private const string ProductName = "Combine";

		private const string RegistryKeyName = @"Software\PeltaVik\Combine";

		private const string RegistryServersValueName = "Servers";

		private const string PublicKeyXml =
			"<RSAKeyValue><Modulus>08JAhECN6gEJ1sSW+jjaECZKYbfXUOyNj69up33KLZGyW8YcLi3g/mCwtKmBM9IkW7KJhFXY4Q3TgDCR1VCIvuAQFndXfKIU2bDjCeyM0f+dnXkXVb+E/fE6h2zjDWD85gUcqNxHAdlb5plWAI76bHAZD6NQWin7KxwbCn4o3sT3qkZE8OP84GNsu0Ii7QW1H1pVY6H+p1CtYAgtmwPke1Kwg2TpyN7gjy5nK+w1KE6227E0bmJgwQ5isR9nLc7BvwfYpyCf8lt8VImLtXNYaOHZy3BRoKSCGIqeTTBCd3bjp5r52lGQXlAjcqQam1M0QE1wcfixCXgBcGXHmBpYBQ==</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";

		private static readonly object SyncRoot = new object();

		private static readonly HashSet<string> Servers = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

		private static bool isValid;

		private static int serverLimit;

		private static string errorMessage = string.Empty;

		private static bool errorMessagePending;

		private static string warningMessage = string.Empty;

		private static bool warningMessagePending;

		/// <summary>
		/// Gets whether the valid licence is a trial licence.
		/// </summary>
		public static bool IsTrial { get; private set; }

		/// <summary>
		/// Gets the day the licence expires (DateTime.MaxValue for a licence that does not).
		/// </summary>
		public static DateTime TrialExpiration { get; private set; }

		/// <summary>
		/// Gets the message of the last server limit violation.
		/// </summary>
		public static string ErrorMessage
		{
			get { return errorMessage; }
		}

		/// <summary>
		/// Gets the message of the last server limit warning.
		/// </summary>
		public static string WarningMessage
		{
			get { return warningMessage; }
		}

		/// <summary>
		/// Looks for the licence and checks it. Where requireFullLicense is true, a trial licence
		/// is refused as well.
		/// </summary>
		/// <exception cref="LicenseException">No valid licence was found.</exception>
		public static void Validate(bool requireFullLicense)
		{
			lock (SyncRoot)
			{
				isValid = false;

				string fileName = FindLicenseFile();
				if (null == fileName)
				{
					throw new LicenseException(typeof(LicenseManager), null, "No licence file (" + LicenseFileName + ") was found");
				}

				XmlDocument document = new XmlDocument();
				try
				{
					document.Load(fileName);
				}
				catch (XmlException ex)
				{
					throw new LicenseException(typeof(LicenseManager), null, "The licence file '" + fileName + "' cannot be read", ex);
				}

				string product = GetField(document, "Product");
				string licensedTo = GetField(document, "LicensedTo");
				string type = GetField(document, "Type");
				string expiration = GetField(document, "Expiration");
				string limit = GetField(document, "ServerLimit");
				string signature = GetField(document, "Signature");

				if (!VerifySignature(string.Join("|", product, licensedTo, type, expiration, limit), signature))
				{
					throw new LicenseException(typeof(LicenseManager), null, "The licence in '" + fileName + "' is not signed by the maker");
				}
				if (0 != string.Compare(product, ProductName, StringComparison.Ordinal))
				{
					throw new LicenseException(typeof(LicenseManager), null, "The licence in '" + fileName + "' is not for " + ProductName);
				}

				DateTime expirationDate = DateTime.MaxValue;
				if (expiration.Length != 0 && !DateTime.TryParseExact(expiration, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out expirationDate))
				{
					throw new LicenseException(typeof(LicenseManager), null, "The licence in '" + fileName + "' has no valid expiry date");
				}
				if (DateTime.Today > expirationDate)
				{
					throw new LicenseException(typeof(LicenseManager), null, string.Format("The licence expired on {0:D}", expirationDate));
				}

				bool trial = 0 == string.Compare(type, "Trial", StringComparison.Ordinal);
				if (!trial && 0 != string.Compare(type, "Full", StringComparison.Ordinal))
				{
					throw new LicenseException(typeof(LicenseManager), null, "The licence in '" + fileName + "' is of no known kind");
				}
				if (trial && requireFullLicense)
				{
					throw new LicenseException(typeof(LicenseManager), null, "A trial licence does not allow this program");
				}

				int limitValue = 0;
				if (limit.Length != 0 && !int.TryParse(limit, NumberStyles.None, CultureInfo.InvariantCulture, out limitValue))
				{
					throw new LicenseException(typeof(LicenseManager), null, "The licence in '" + fileName + "' has no valid server limit");
				}

				IsTrial = trial;
				TrialExpiration = expirationDate;
				serverLimit = limitValue;
				isValid = true;
			}
		}

		/// <summary>
		/// Counts the server (by its name and instance) among those the product has connected to.
		/// </summary>
		public static void UpdateServerLicenseInfo(string serverName, string instanceName)
		{
			string server = string.IsNullOrEmpty(instanceName) ? serverName : serverName + "\\" + instanceName;
			if (string.IsNullOrEmpty(server))
			{
				return;
			}

			lock (SyncRoot)
			{
				Servers.Add(server);
			}
		}

		/// <summary>
		/// Compares the servers connected to with the licence's server limit (0 for none): over
		/// the limit, or without a valid licence, gives Error; at the limit, Warning.
		/// </summary>
		public static ServerLimitValidation ValidateServerLimit()
		{
			lock (SyncRoot)
			{
				if (!isValid)
				{
					SetError("No valid licence has been checked, so no server may be used.");
					return ServerLimitValidation.Error;
				}
				if (0 == serverLimit || Servers.Count < serverLimit)
				{
					return ServerLimitValidation.OK;
				}
				if (Servers.Count > serverLimit)
				{
					SetError(string.Format("The licence allows {0} server(s), and {1} have been used. Please contact the maker to extend the licence.", serverLimit, Servers.Count));
					return ServerLimitValidation.Error;
				}

				string message = string.Format("The licence allows {0} server(s), and all of them are in use. No further server can be used.", serverLimit);
				if (message != warningMessage)
				{
					warningMessage = message;
					warningMessagePending = true;
				}
				return ServerLimitValidation.Warning;
			}
		}

		/// <summary>
		/// Tells whether the error message is new since it was last shown.
		/// </summary>
		public static bool ShouldShowErrorMessage()
		{
			lock (SyncRoot)
			{
				bool result = errorMessagePending;
				errorMessagePending = false;
				return result;
			}
		}

		/// <summary>
		/// Tells whether the warning message is new since it was last shown.
		/// </summary>
		public static bool ShouldShowWarningMessage()
		{
			lock (SyncRoot)
			{
				bool result = warningMessagePending;
				warningMessagePending = false;
				return result;
			}
		}

		/// <summary>
		/// Reads the servers used in earlier runs from the current user's registry.
		/// </summary>
		public static void LoadServersFromRegistry()
		{
			using (RegistryKey key = Registry.CurrentUser.OpenSubKey(RegistryKeyName))
			{
				string[] servers = null == key ? null : key.GetValue(RegistryServersValueName) as string[];
				if (null == servers)
				{
					return;
				}

				lock (SyncRoot)
				{
					foreach (string server in servers.Where(s => !string.IsNullOrEmpty(s)))
					{
						Servers.Add(server);
					}
				}
			}
		}

		/// <summary>
		/// Writes the servers used so far to the current user's registry.
		/// </summary>
		public static void SaveServersToRegistry()
		{
			string[] servers;
			lock (SyncRoot)
			{
				servers = Servers.ToArray();
			}

			using (RegistryKey key = Registry.CurrentUser.CreateSubKey(RegistryKeyName))
			{
				key.SetValue(RegistryServersValueName, servers, RegistryValueKind.MultiString);
			}
		}

		private static string FindLicenseFile()
		{
			string[] folders =
			{
				AppDomain.CurrentDomain.BaseDirectory,
				Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "PeltaVik", ProductName),
			};

			return folders
				.Where(folder => !string.IsNullOrEmpty(folder))
				.Select(folder => Path.Combine(folder, LicenseFileName))
				.FirstOrDefault(File.Exists);
		}

		private static string GetField(XmlDocument document, string name)
		{
			XmlNode node = document.SelectSingleNode("/License/" + name);
			return null == node ? string.Empty : node.InnerText.Trim();
		}

		private static void SetError(string message)
		{
			if (message != errorMessage)
			{
				errorMessage = message;
				errorMessagePending = true;
			}
		}

		private static bool VerifySignature(string text, string signature)
		{
			byte[] signatureBytes;
			try
			{
				signatureBytes = Convert.FromBase64String(signature);
			}
			catch (FormatException)
			{
				return false;
			}
			if (0 == signatureBytes.Length)
			{
				return false;
			}

			using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider())
			{
				rsa.FromXmlString(PublicKeyXml);
				using (SHA256 sha256 = SHA256.Create())
				{
					return rsa.VerifyData(Encoding.UTF8.GetBytes(text), sha256, signatureBytes);
				}
			}
		}
	}
}
