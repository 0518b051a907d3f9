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
			// Slash, dash and double dash all mark a switch; a value follows after = or as the
			// next argument.
			parser.Parse(new[] { "/AddScript", "/PackageFile=a.cpa", "-Folder", "Scripts", "--verbose" });

			Assert.True(parser.GetBoolean("AddScript", false));
			Assert.Equal("a.cpa", parser.GetString("packagefile", null));
			Assert.Equal("Scripts", parser.GetString("Folder", null));
			Assert.True(parser.GetBoolean("verbose", false));
			// Folder is left out of the allowed names, so it is the one returned.
			Assert.Equal("Folder", parser.VerifyArguments(new[] { "AddScript", "PackageFile", "verbose" }));
		}
	}
}
