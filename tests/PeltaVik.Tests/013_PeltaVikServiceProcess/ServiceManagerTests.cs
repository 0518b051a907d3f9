using System;
using PeltaVik.ServiceProcess;
using Xunit;

namespace PeltaVik.Tests.ServiceProcess
{
	public class ServiceManagerTests
	{
		[Fact]
		public void GroupsClientsByMachineAndServiceIgnoringCase()
		{
			var manager = new ServiceManager();
			var agent = new ServiceClientInfo("SQLBOX", "SQL Server", "SQLSERVERAGENT");
			// Machine and service names match without case, and the same client object added twice
			// counts once.
			manager.AddClient(new ServiceClientInfo("sqlbox", "SQL Server", "MSSQLSERVER"));
			manager.AddClient(agent);
			manager.AddClient(new ServiceClientInfo("SqlBox", "SQL Server", "sqlserveragent"));
			manager.AddClient(agent);
			manager.AddClient(new ServiceClientInfo("APPBOX", "SQL Server", "MSSQLSERVER"));

			// Machines are kept in name order; names are upper-cased before comparing, since the
			// first spelling added may be the one kept.
			Assert.Equal(new[] { "APPBOX", "SQLBOX" }, Array.ConvertAll(new[] { manager.Machines[0], manager.Machines[1] }, m => m.Name.ToUpper()));
			ManagedMachine sqlBox = manager.Machines[1];
			Assert.Equal(new[] { "MSSQLSERVER", "SQLSERVERAGENT" }, new[] { sqlBox.Services[0].Name, sqlBox.Services[1].Name.ToUpper() });
			Assert.Equal(2, sqlBox.Services[1].Clients.Count);
			// Three distinct services: two on SQLBOX and one on APPBOX.
			Assert.Equal(3, manager.GetServiceCount());
		}

		[Fact]
		public void LocalMachineIsOneMachineWhetherNamedEmptyOrDot()
		{
			var manager = new ServiceManager();
			// An empty name and "." both mean the local machine, which is kept as "." and shown as
			// "(local)".
			manager.AddClient(new ServiceClientInfo("", "SQL Server", "MSSQLSERVER"));
			manager.AddClient(new ServiceClientInfo("", "SQL Server", "SQLSERVERAGENT"));
			manager.AddClient(new ServiceClientInfo(".", "SQL Server", "MSSQLSERVER"));

			ManagedMachine local = Assert.Single(manager.Machines);
			Assert.Equal("(local)", local.DisplayName);
			Assert.Equal(".", local.Name);
			Assert.Equal(2, local.Services[0].Clients.Count);
		}

		[Fact]
		public void RemovingClientsKeepsTheServiceCountedAndIgnoresUnknownMachines()
		{
			var manager = new ServiceManager();
			var client = new ServiceClientInfo("SQLBOX", "SQL Server", "MSSQLSERVER");
			manager.AddClient(client);

			// Removing the last client keeps its service and machine, and removing from an unknown
			// machine does nothing.
			manager.RemoveClient(client);
			manager.RemoveClient(new ServiceClientInfo("OTHER", "SQL Server", "MSSQLSERVER"));

			Assert.Empty(manager.Machines[0].Services[0].Clients);
			Assert.Single(manager.Machines);
			Assert.Equal(1, manager.GetServiceCount());
		}

		[Fact]
		public void ClientWithoutMachineOrServiceIsRefused()
		{
			var manager = new ServiceManager();

			// A null machine or an empty service name is refused with ArgumentNullException.
			Assert.Throws<ArgumentNullException>(() => manager.AddClient(new ServiceClientInfo(null, "SQL Server", "MSSQLSERVER")));
			Assert.Throws<ArgumentNullException>(() => manager.AddClient(new ServiceClientInfo("SQLBOX", "SQL Server", "")));
		}
	}

	public class MonitoredServiceInfoTests
	{
		[Fact]
		public void ResetReportsAChangeOnlyWhenTheStatusDiffers()
		{
			var info = new MonitoredServiceInfo();

			Assert.Equal(ServiceStatus.Unknown, info.Status);
			// Reset with no argument goes to Unknown, which is already the status, so it reports
			// no change.
			Assert.False(info.Reset());
			Assert.True(info.Reset(ServiceStatus.NotInstalled));
			Assert.Equal(ServiceStatus.NotInstalled, info.Status);
			Assert.False(info.Reset(ServiceStatus.NotInstalled));
		}
	}
}
