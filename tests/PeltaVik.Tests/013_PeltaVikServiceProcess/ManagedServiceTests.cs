using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using PeltaVik.ServiceProcess;
using Xunit;

namespace PeltaVik.Tests.ServiceProcess
{
	public class ManagedServiceTests
	{
		[Fact]
		public void StartingAServiceStartsWhatItDependsOnAndTheStateFileSaysRunning()
		{
			TestHost.Ensure();
			string stateFile = Path.GetTempFileName();
			// Each line gives machine, service, display name, status, abilities and dependencies;
			// the status is column 3, counting from 0.
			File.WriteAllLines(stateFile, new[]
			{
				"# machine | service name | display name | status | what it can do | services it depends on",
				"localhost | MSSQLSERVER | SQL Server (MSSQLSERVER) | Stopped | Stop, Shutdown |",
				"localhost | SQLSERVERAGENT | SQL Server Agent (MSSQLSERVER) | Stopped | Stop | MSSQLSERVER",
				"localhost | MSDTC | Distributed Transaction Coordinator | Stopped | Stop |",
			});
			string previous = Environment.GetEnvironmentVariable("PELTAVIK_SERVICES");
			// A process-wide variable names the state file, and the previous value is restored in
			// the finally block.
			Environment.SetEnvironmentVariable("PELTAVIK_SERVICES", stateFile);
			try
			{
				var manager = new ServiceManager();
				manager.AddClient(new ServiceClientInfo("localhost", "SQL Server", "SQLSERVERAGENT"));
				manager.AddClient(new ServiceClientInfo("localhost", "SQL Server", "MSSQLSERVER2"));
				// Services are indexed in name order, so MSSQLSERVER2 is index 0 although it was
				// added after SQLSERVERAGENT.
				ManagedService missing = manager.Machines[0].Services[0], agent = manager.Machines[0].Services[1];

				// As the start dialog does: gather, check the dependencies, start.
				agent.UpdateServiceInfo();
				agent.ServiceInfo.VerifyServicesDependedOnCanStart();
				Assert.Equal("SQL Server (MSSQLSERVER)", Assert.Single(agent.ServiceInfo.ServicesDependedOn).DisplayName);
				Assert.Equal(ManagedServiceStartResult.Started, agent.ServiceInfo.Start());

				// Starting the agent also started MSSQLSERVER, which it depends on; MSDTC stays
				// stopped.
				Assert.Equal(new[] { "Running", "Running", "Stopped" }, File.ReadAllLines(stateFile).Skip(1).Select(l => l.Split('|')[3].Trim()));
				var error = Assert.Throws<ServiceControlException>(() => missing.UpdateServiceInfo());
				// Two exceptions deep lies Win32 error 1060, a service that does not exist.
				Assert.Equal(1060, ((Win32Exception)error.InnerException.InnerException).NativeErrorCode);
			}
			finally
			{
				Environment.SetEnvironmentVariable("PELTAVIK_SERVICES", previous);
				File.Delete(stateFile);
			}
		}
	}
}
