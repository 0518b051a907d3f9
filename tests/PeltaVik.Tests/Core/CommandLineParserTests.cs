using PeltaVik;
using Xunit;

namespace PeltaVik.Tests.Core
{
	public class CommandLineParserTests
	{
		[Fact]
		public void ReadsSwitchesAndTheirValues()
		{
			var parser = new CommandLineParser();
			parser.Parse(new[] { "/AddScript", "/PackageFile=a.cpa", "-Folder", "Scripts", "--verbose" });

			Assert.True(parser.GetBoolean("AddScript", false));
			Assert.Equal("a.cpa", parser.GetString("packagefile", null));
			Assert.Equal("Scripts", parser.GetString("Folder", null));
			Assert.True(parser.GetBoolean("verbose", false));
			Assert.Equal("Folder", parser.VerifyArguments(new[] { "AddScript", "PackageFile", "verbose" }));
		}

		[Fact]
		public void KeepsASeparateValueHoldingAColonOrAnEqualsSign()
		{
			var parser = new CommandLineParser();
			parser.Parse(new[] { "/PackageFile", @"C:\Deploy\a.cpa", "/s", "Description=nightly", "/e:Store\\Name" });

			Assert.Equal(@"C:\Deploy\a.cpa", parser.GetString("PackageFile", null));
			Assert.Equal("Description=nightly", parser.GetString("s", null));
			Assert.Equal("Store\\Name", parser.GetString("e", null));
			Assert.Null(parser.VerifyArguments(new[] { "PackageFile", "s", "e" }));
		}
	}
}
