/*
 * Tracks the service clients of one machine, grouped by service name, and refreshes them when
 * polled. Monitor opens a ServiceController for each service name and passes it to that service's
 * clients, or resets those clients when the query fails. It returns true when any client reports a
 * change. The name-to-clients map is shared by add, remove, clear and Monitor, so every access
 * goes through a lock on it. skipTillDateTime makes Monitor return false early for a time after a
 * service is found missing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.ServiceProcess;

namespace PeltaVik.ServiceProcess
{
	internal class MonitoredMachine
	{
		private const int ERROR_SERVICE_DOES_NOT_EXIST = 1060;

		private readonly Dictionary<string, ServiceClientCollection> serviceNameToClientsMap;

		public string Name { get; }

		private DateTime skipTillDateTime = DateTime.MinValue;

		public MonitoredMachine(string name)
		{
			// Keys ignore case under the current culture, so "Spooler" and "spooler" share one
			// collection.
			serviceNameToClientsMap = new Dictionary<string, ServiceClientCollection>(StringComparer.CurrentCultureIgnoreCase);
			Name = name ?? throw new ArgumentNullException("name");
		}

		public void AddServiceClient(IServiceClient client)
		{
			if (client == null) { throw new ArgumentNullException("client"); }
			if (string.Compare(Name, client.MachineName, true) != 0)
			{
				throw new InvalidOperationException("Client cannot be added because it does not reside on the associated machine");
			}

			lock (serviceNameToClientsMap)
			{
				// remove client if it already exist, avoid duplicates
				foreach (KeyValuePair<string, ServiceClientCollection> mapping in serviceNameToClientsMap)
				{
					// Taking the client out of every collection first means that a client whose
					// service name changed ends up only under its new name. Collections left empty
					// stay in the map.
					mapping.Value.Remove(client);
				}

				// build list of unique clients
				string serviceName = client.ServiceName;
				ServiceClientCollection clients = null;
				if (!serviceNameToClientsMap.TryGetValue(serviceName, out clients))
				{
					clients = new ServiceClientCollection();
					serviceNameToClientsMap.Add(serviceName, clients);
				}
				clients.Add(client);
			}
		}

		public void ClearServiceClients()
		{
			lock (serviceNameToClientsMap)
			{
				serviceNameToClientsMap.Clear();
			}
		}

		public bool Monitor()
		{
			return Monitor(false);
		}

		/// <summary>
		/// When resetSkipTillDateTime is true, any pending skip window is cleared and the machine
		/// is queried at once.
		/// </summary>
		public bool Monitor(bool resetSkipTillDateTime)
		{
			// wait until skip date time has passed
			if (!resetSkipTillDateTime)
			{
				if (skipTillDateTime > DateTime.Now)
				{
					return false;
				}
			}
			else
			{
				skipTillDateTime = DateTime.MinValue;
			}

			// prepare machine name
			string machineName = Name;
			// An empty name stands for the local machine, which ServiceController addresses as
			// ".".
			if (string.IsNullOrEmpty(Name))
			{
				machineName = ".";
			}

			// get current status for each service
			bool serviceInfoChanged = false;
			lock (serviceNameToClientsMap)
			{
				foreach (KeyValuePair<string, ServiceClientCollection> mapping in serviceNameToClientsMap)
				{
					ServiceStatus resetServiceStatus = ServiceStatus.Unknown;
					bool resetServicesInfo = false;
					ServiceController service = null;
					try
					{
						service = new ServiceController(mapping.Key, machineName);
						foreach (IServiceClient client in mapping.Value)
						{
							// The non-short-circuit |= still updates every client after one has
							// already reported a change.
							serviceInfoChanged |= client.UpdateServiceInfo(service);
						}
					}
					catch (Exception exception)
					{
						resetServicesInfo = true;
						Win32Exception win32Exception = exception.InnerException as Win32Exception;
						// Only this error code marks the service NotInstalled. Any other failure
						// resets the clients to Unknown.
						if (win32Exception != null && ERROR_SERVICE_DOES_NOT_EXIST == win32Exception.NativeErrorCode)
						{
							resetServiceStatus = ServiceStatus.NotInstalled;
						}
					}
					finally
					{
						service?.Dispose();
					}

					// downgrade information
					if (resetServicesInfo)
					{
						// Aggregate with | calls ResetServiceInfo on every client while folding
						// any change into the result.
						serviceInfoChanged = mapping.Value.Aggregate(serviceInfoChanged, (current, client)
							=> current | client.ResetServiceInfo(resetServiceStatus));

						// check to see if we should skip attempting to query this service for a while
						if (resetServiceStatus == ServiceStatus.NotInstalled)
						{
							// A missing service pauses the whole machine. A call at 10:00 sets the
							// skip until 10:15, and plain Monitor calls before then return false.
							// The break also leaves the remaining services unqueried on this pass.
							skipTillDateTime = DateTime.Now.AddMinutes(15);
							break;
						}
					}
				}
			}

			return serviceInfoChanged;
		}

		public void RemoveServiceClient(IServiceClient client)
		{
			if (client == null) { throw new ArgumentNullException("client"); }

			lock (serviceNameToClientsMap)
			{
				foreach (KeyValuePair<string, ServiceClientCollection> mapping in serviceNameToClientsMap)
				{
					mapping.Value.Remove(client);
				}
			}
		}
	}
}
