using System;
using LicenseException = System.ComponentModel.LicenseException;
using System.IO;
using PeltaVik.Licensing;
using Xunit;

namespace PeltaVik.Tests.Core
{
	public class LicenseManagerTests
	{
		/// <summary>
		/// The licence file sits next to the test binaries. Each test writes or deletes it there.
		/// </summary>
		private static readonly string LicenseFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Combine.lic");

		[Fact]
		public void RefusesWithoutALicence()
		{
			// File.Delete does not throw when the file is missing, so this gives a start with no
			// licence either way.
			File.Delete(LicenseFile);

			Assert.Throws<LicenseException>(() => LicenseManager.Validate(false));
			// The server limit check reports Error instead of throwing.
			Assert.Equal(ServerLimitValidation.Error, LicenseManager.ValidateServerLimit());
		}

		[Fact]
		public void RefusesALicenceNotSignedByTheMaker()
		{
			// A well-formed licence whose signature is not the maker's, so the message names the
			// signature.
			File.WriteAllText(LicenseFile,
				"<License><Product>Combine</Product><LicensedTo>Someone</LicensedTo><Type>Full</Type>" +
				"<Expiration></Expiration><ServerLimit>0</ServerLimit><Signature>AAAA</Signature></License>");
			try
			{
				var e = Assert.Throws<LicenseException>(() => LicenseManager.Validate(false));
				Assert.Contains("not signed", e.Message);
			}
			finally
			{
				File.Delete(LicenseFile);
			}
		}
	}
}
