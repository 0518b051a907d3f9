/*
 * Holds a machine, group and service name as given, with no null checks, so it can be passed as an
 * IServiceClientInfo.
 */
namespace PeltaVik.ServiceProcess
{
	public class ServiceClientInfo :
		IServiceClientInfo
	{
		public string MachineName { get; }

		public string ServiceGroup { get; }

		public string ServiceName { get; }

		public ServiceClientInfo(string machineName, string serviceGroup, string serviceName)
		{
			MachineName = machineName;
			ServiceGroup = serviceGroup;
			ServiceName = serviceName;
		}
	}
}
