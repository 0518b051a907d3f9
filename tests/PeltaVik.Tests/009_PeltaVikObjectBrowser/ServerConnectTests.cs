using System;
using PeltaVik.ConnectionProperties;
using PeltaVik.Diagnostics;
using PeltaVik.ObjectBrowser.MsSql;
using Xunit;

namespace PeltaVik.Tests.ObjectBrowser
{
	public class ServerConnectTests
	{
		/// <summary>
		/// SMO's SqlClient cannot start its native SNI here (README): connecting a server fails with SqlClient's own
		/// reason, as the object browser's box shows it.
		/// </summary>
		[Fact]
		public void AFailedConnectionNamesSqlClientsReason()
		{
			TestHost.Ensure();
			var properties = new SqlConnectionProperties { DataSource = "127.0.0.1", UserID = "sa", Password = "pw" };
			properties.ConnectionStringBuilder.ConnectTimeout = 1;
			var server = new Server(properties, false);
			Exception failure = Assert.ThrowsAny<Exception>(() => server.Connect());
			Assert.Contains("A network-related or instance-specific error occurred", Lawg.GetExceptionMessages(failure));
		}
	}
}
