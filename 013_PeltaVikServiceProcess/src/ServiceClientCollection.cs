/*
 * Provides a list of IServiceClient with the same three constructors as List.
 */
using System.Collections.Generic;
using System.ServiceProcess;

namespace PeltaVik.ServiceProcess
{
	public class ServiceClientCollection :
		List<IServiceClient>
	{
		public ServiceClientCollection() : base()
		{
		}

		public ServiceClientCollection(IEnumerable<IServiceClient> collection) : base(collection)
		{
		}

		public ServiceClientCollection(int capacity) : base(capacity)
		{
		}
	}
}
