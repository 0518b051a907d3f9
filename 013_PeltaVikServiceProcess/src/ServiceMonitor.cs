using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ServiceProcess;
using System.Threading;

using PeltaVik.Threading.SimpleThreadPool;

namespace PeltaVik.ServiceProcess
{
	/// <summary>
	/// Monitors the status of services.
	/// </summary>
	public class ServiceMonitor
	{
		private static ServiceMonitor instance;

		/// <summary>
		/// Returns an instance of this class
		/// </summary>
		public static ServiceMonitor Instance
		{
			get
			{
				// A plain check first, with a locked second check inside CreateInstance, so only
				// one instance is ever made.
				if (instance == null)
				{
					CreateInstance();
				}
				return instance;
			}
		}

		#region Events

		/// <summary>
		/// The service information changed.
		/// </summary>
		public event EventHandler<EventArgs> ServiceInfoChanged;

		#endregion Events

		#region Private properties and methods

		/// <summary>
		/// Creates an instance of this class
		/// </summary>
		protected static void CreateInstance()
		{
			lock (typeof(ServiceMonitor))
			{
				if (instance == null)
				{
					instance = new ServiceMonitor();
				}
			}
		}

		/// <summary>
		/// Fires the <see cref="ServiceInfoChanged"/> event.
		/// </summary>
		protected virtual void OnServiceInfoChanged()
		{
			EventHandler<EventArgs> eventHandlers = ServiceInfoChanged;
			if (eventHandlers != null)
			{
				EventArgs args = EventArgs.Empty;
				foreach (EventHandler<EventArgs> invokedDelegate in eventHandlers.GetInvocationList())
				{
					// Handlers on UI controls are marshalled to their own thread, since this runs
					// on the monitor thread.
					ISynchronizeInvoke target = (invokedDelegate.Target as ISynchronizeInvoke);
					try
					{
						if (target != null && target.InvokeRequired)
						{
							// Execute the target method asynchronously.
							target.BeginInvoke(invokedDelegate, new object[] { this, args });
						}
						else
						{
							// Execute the target method synchronously.
							invokedDelegate(this, args);
						}
					}
					catch
					{
					}
				}
			}
		}

		#endregion Private properties and methods

		#region Service client management

		/// <summary>
		/// Adds the specified <see cref="IServiceClient"/>.
		/// </summary>
		/// <param name="client"></param>
		public void AddServiceClient(IServiceClient client)
		{
			if (client == null) { throw new ArgumentNullException("client"); }

			lock (clients)
			{
				// Remove then Add prevents duplicates and puts the client at the end of the list.
				clients.Remove(client);
				clients.Add(client);
				// A version bump tells the monitor loop to rebuild its machine map on the next
				// pass.
				++clientsVersion;
			}
		}

		/// <summary>
		/// Removes the specified <see cref="IServiceClient"/>.
		/// </summary>
		/// <param name="client"></param>
		public void RemoveServiceClient(IServiceClient client)
		{
			if (client == null) { throw new ArgumentNullException("client"); }

			lock (clients)
			{
				clients.Remove(client);
				++clientsVersion;
			}
		}

		#endregion Service client management

		/// <summary>
		/// For derived classes.
		/// </summary>
		protected ServiceMonitor()
		{
			clients = new ServiceClientCollection();
			clientsVersion = 0;
			startDelay = 0;
			stopEvent = new ManualResetEvent(false);
		}

		/// <summary>
		/// Starts the <see cref="PeltaVik.ServiceProcess.ServiceMonitor">ServiceMonitor</see>.
		/// </summary>
		public void Start()
		{
			Start(0);
		}

		/// <summary>
		/// Starts the <see cref="PeltaVik.ServiceProcess.ServiceMonitor">ServiceMonitor</see>.
		/// </summary>
		/// <param name="startDelay">The number of milliseconds to wait before starting the monitor.</param>
		public void Start(int startDelay)
		{
			this.startDelay = startDelay;
			stopEvent.Reset();
			// A new thread starts on every call; calling this twice without Stop runs two polling
			// loops.
			Thread serviceMonitorThread = new Thread(MonitorServices);
			serviceMonitorThread.Start();
		}

		/// <summary>
		/// Stops the <see cref="PeltaVik.ServiceProcess.ServiceMonitor">ServiceMonitor</see>.
		/// </summary>
		public void Stop()
		{
			stopEvent.Set();
		}

		/// <summary>
		/// Monitors the state of the service.
		/// </summary>
		/// <param name="state"></param>
		/// <returns></returns>
		private void MonitorService(object state)
		{
			MonitoredMachine machine = state as MonitoredMachine;
			if (machine == null) { return; }

			// check for service info changes
			if (machine.Monitor())
			{
				lock (changedLock)
				{
					// Set from pool threads and read by the loop, so it is guarded by changedLock.
					changed = true;
				}
			}
		}

		/// <summary>
		/// Worker thread to monitor the state of the service.
		/// </summary>
		private void MonitorServices()
		{
			// wait before starting
			if (startDelay > 0)
			{
				Thread.Sleep(startDelay);
			}

			// iteratively check the status of service clients
			int monitorVersion = -1;
			Dictionary<string, MonitoredMachine> machines = null;
			do
			{
				// see if the service should terminate
				if (stopEvent.WaitOne(0, false))
				{
					break;
				}

				// update status of clients if needed
				if (Configuration.ServiceSettings.Instance.MonitorEnabled)
				{
					lock (clients)
					{
						if (monitorVersion < clientsVersion || machines == null)
						{
							// The previous map is kept so that existing machines, and their skip
							// times, can be reused.
							Dictionary<string, MonitoredMachine> previousMachines = machines;
							machines = new Dictionary<string, MonitoredMachine>(StringComparer.CurrentCultureIgnoreCase);
							foreach (IServiceClient client in clients)
							{
								string machineName = client.MachineName;
								MonitoredMachine machine = null;
								if (!machines.TryGetValue(machineName, out machine))
								{
									// if a monitored machine exist then clear the service information and use it
									if (previousMachines != null && previousMachines.TryGetValue(machineName, out machine))
									{
										// The old clients are cleared because every client is
										// added back again below.
										machine.ClearServiceClients();
									}
									else
									{
										machine = new MonitoredMachine(machineName);
									}
									machines.Add(machineName, machine);
								}
								machine.AddServiceClient(client);
							}
							monitorVersion = clientsVersion;
						}
					}

					if (machines != null && machines.Count != 0)
					{
						// queue up a work item for each machine
						SimpleThreadPool monitorThreadPool = new SimpleThreadPool(Configuration.ServiceSettings.Instance.MonitorThreadCount);
						foreach (KeyValuePair<string, MonitoredMachine> mapping in machines)
						{
							monitorThreadPool.QueueUserWorkItem(MonitorService, mapping.Value);
							if (stopEvent.WaitOne(0, false))
							{
								monitorThreadPool.Stop();
								break;
							}
						}
						// Waits in 100 ms steps so that a stop request can cut the wait short.
						while (!monitorThreadPool.WaitUntilCompleted(100))
						{
							if (stopEvent.WaitOne(0, false))
							{
								monitorThreadPool.Stop();
								break;
							}
						}
					}

					if (stopEvent.WaitOne(0, false))
					{
						break;
					}

					// notify subscribers of changes
					bool fireServiceInfoChanged = false;
					lock (changedLock)
					{
						if (changed)
						{
							fireServiceInfoChanged = true;
							changed = false;
						}
					}
					if (fireServiceInfoChanged)
					{
						OnServiceInfoChanged();
					}
				}
				else
				{
					// Dropping the map forces a rebuild, with new machines and no skip times, once
					// monitoring is turned on again.
					machines = null;

					// reset clients when monitor is disabled
					bool serviceInfoChanged = false;
					lock (clients)
					{
						foreach (IServiceClient client in clients)
						{
							serviceInfoChanged |= client.ResetServiceInfo(ServiceStatus.Unknown);
						}
					}
					if (serviceInfoChanged)
					{
						OnServiceInfoChanged();
					}
				}
			} while (!stopEvent.WaitOne((Configuration.ServiceSettings.Instance.PollInterval * 1000), false));
		}

		private readonly object changedLock = new object();
		private bool changed;

		private readonly ServiceClientCollection clients;
		private int clientsVersion;

		private int startDelay;
		private readonly ManualResetEvent stopEvent;
	}
}
