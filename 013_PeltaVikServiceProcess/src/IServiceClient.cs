using System.ServiceProcess;

namespace PeltaVik.ServiceProcess
{
	/// <summary>
	/// Interface for components that need to be notified when information about a particular service changes.
	/// </summary>
	public interface IServiceClient :
		IServiceClientInfo
	{
		/// <summary>
		/// Allows service clients to validate that the service that they are monitoring exist and update
		/// their status accordingly.
		/// </summary>
		/// <param name="status"></param>
		/// <returns></returns>
		bool ResetServiceInfo(ServiceStatus status);

		/// <summary>
		/// Update service information.
		/// </summary>
		/// <param name="service"></param>
		/// <returns></returns>
		bool UpdateServiceInfo(ServiceController service);
	}
}
