using System;
using System.Linq;
using PeltaVik.ServiceProcess.UI;
using Xunit;

namespace PeltaVik.Tests.ServiceProcessUI
{
	public class ArgsDecoderTests
	{
		[Fact]
		public void ReadsTheOperationAndEachMachineGroupAndService()
		{
			// After the operation the arguments come in threes: machine, group, service. Quotes
			// around an argument are dropped when decoding.
			var decoder = new ArgsDecoder(new[] { "stop", "db1", "\"SQL Server\"", "MSSQLSERVER", "db2", "Agent", "SQLAgent" });

			Assert.Equal("stop", decoder.Operation);
			Assert.Equal(new[] { "db1/SQL Server/MSSQLSERVER", "db2/Agent/SQLAgent" },
				decoder.Services.Select(s => s.MachineName + "/" + s.ServiceGroup + "/" + s.ServiceName));
			// Encode leaves the operation bare and puts every machine, group and service part in
			// quotes.
			Assert.Equal("stop \"db1\" \"SQL Server\" \"MSSQLSERVER\" \"db2\" \"Agent\" \"SQLAgent\"", ArgsDecoder.Encode("stop", decoder.Services));
		}

		[Fact]
		public void RefusesAnIncompleteServiceList()
		{
			// Only two arguments follow the operation, which is not a full triple, so construction
			// throws.
			var error = Assert.Throws<ArgumentException>(() => new ArgsDecoder(new[] { "start", "db1", "SQL Server" }));
			Assert.Equal("Should be type of operation and set of service infos", error.Message);
		}
	}
}
