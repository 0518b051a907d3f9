using System;

namespace PeltaVik.ServiceProcess
{
	/// <summary>
	/// Thrown when a service cannot be controlled or its information cannot be gathered; its
	/// message is shown to the user as it is.
	/// </summary>
	public class ServiceControlException :
		Exception
	{
		public ServiceControlException(string message) :
			base(message)
		{
		}

		public ServiceControlException(string message, Exception innerException) :
			base(message, innerException)
		{
		}
	}
}
