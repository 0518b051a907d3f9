namespace PeltaVik.ServiceProcess
{
	/// <summary>
	/// Interface for acquiring client information.
	/// </summary>
	public interface IServiceClientInfo
	{
		/// <summary>
		/// The name of the machine.
		/// </summary>
		string MachineName { get; }

		/// <summary>
		/// The name of the group that the service belongs to.
		/// </summary>
		string ServiceGroup { get; }

		/// <summary>
		/// The name of the service.
		/// </summary>
		string ServiceName { get; }
	}
}
