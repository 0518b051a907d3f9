using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ServiceProcess;

namespace PeltaVik.ServiceProcess
{

	/// <summary>
	/// Used to wrap the API ServiceController class and control the service.
	/// </summary>
	public class ManagedServiceInfo :
		IEquatable<ManagedServiceInfo>
	{
		#region Service control lock object

		/// <summary>
		/// Static, so status checks and control requests are serialized across every instance and
		/// every service, not per service.
		/// </summary>
		private static readonly object controlLock = new object();

		#endregion Service control lock object

		#region Data members

		private readonly List<ManagedServiceInfo> dependentServices;
		private readonly List<ManagedServiceInfo> servicesDependedOn;

		#endregion Data members

		#region Properties

		/// <summary>
		/// Indicates whether the service can be paused and resumed.
		/// </summary>
		public bool CanPauseAndContinue { get; }

		/// <summary>
		/// Indicates whether the service should be notified when the system is shutting down.
		/// </summary>
		public bool CanShutdown { get; }

		/// <summary>
		/// Indicates whether the service can be stopped after it has started.
		/// </summary>
		public bool CanStop { get; }

		/// <summary>
		/// Retrieves the services that depend on this service.
		/// </summary>
		public ReadOnlyCollection<ManagedServiceInfo> DependentServices
		{
			get
			{
				// Null, rather than an empty collection, when dependents were not queried or none
				// exist.
				return dependentServices?.AsReadOnly();
			}
		}

		/// <summary>
		/// Retrieves a service name that can be used in user interfaces.
		/// </summary>
		public string DisplayName { get; }

		/// <summary>
		/// Retrieves the name of the computer on which the service exists.
		/// </summary>
		public string MachineName { get; }

		/// <summary>
		/// Retrieves the friendly name of the service.
		/// </summary>
		public string ServiceName { get; }

		/// <summary>
		/// Retrieves the services this service depends on. The services in the returned
		/// collection must be started before this service can run.
		/// </summary>
		public ReadOnlyCollection<ManagedServiceInfo> ServicesDependedOn
		{
			get
			{
				// Null, rather than an empty collection, when not queried or there are no
				// dependencies.
				return servicesDependedOn?.AsReadOnly();
			}
		}

		/// <summary>
		/// Retrieves the current status of the service.
		/// </summary>
		public ServiceStatus Status { get; }

		#endregion Properties

		public ManagedServiceInfo(ServiceController service) :
			this(service, true, true)
		{
		}

		public ManagedServiceInfo(ServiceController service, bool queryDependentServices, bool queryServicesDependedOn)
		{
			CanPauseAndContinue = service.CanPauseAndContinue;
			CanShutdown = service.CanShutdown;
			CanStop = service.CanStop;
			DisplayName = service.DisplayName;
			MachineName = service.MachineName;
			ServiceName = service.ServiceName;
			Status = (ServiceStatus)service.Status;

			// An empty array from the API is stored as null so that callers only need one check.
			dependentServices = null;
			if (queryDependentServices)
			{
				ServiceController[] serviceControllers = service.DependentServices;
				if (serviceControllers != null && serviceControllers.Length > 0)
				{
					dependentServices = new List<ManagedServiceInfo>(serviceControllers.Length);
					foreach (ServiceController dependentService in serviceControllers)
					{
						// Dependents are taken one level deep only, with neither of their lists
						// queried.
						dependentServices.Add(new ManagedServiceInfo(dependentService, false, false));
					}
				}
			}

			servicesDependedOn = null;
			if (queryServicesDependedOn)
			{
				ServiceController[] serviceControllers = service.ServicesDependedOn;
				if (serviceControllers != null && serviceControllers.Length > 0)
				{
					servicesDependedOn = new List<ManagedServiceInfo>(serviceControllers.Length);
					foreach (ServiceController serviceDependedOn in serviceControllers)
					{
						// Dependencies are followed recursively through the whole chain, but each
						// level skips its dependents.
						servicesDependedOn.Add(new ManagedServiceInfo(serviceDependedOn, false, true));
					}
				}
			}
		}

		#region IEquatable Members

		/// <summary>
		/// Implements the interface System.IEquatable&lt;ManagedServiceInfo&gt;.Equals.
		/// </summary>
		/// <param name="other"></param>
		/// <returns></returns>
		public bool Equals(ManagedServiceInfo other)
		{
			if (other == null)
			{
				return false;
			}

			// Equality ignores case and looks only at machine and service name, never at status or
			// capabilities.
			return (string.Compare(MachineName, other.MachineName, true) == 0
				&& string.Compare(ServiceName, other.ServiceName, true) == 0);
		}

		#endregion IEquatable Members

		/// <summary>
		/// Determines whether the service is paused or pausing based on the object's status.
		/// </summary>
		/// <returns></returns>
		public bool IsPausedOrPausing()
		{
			return (ServiceStatus.Paused == Status || ServiceStatus.PausePending == Status);
		}

		/// <summary>
		/// Determines whether the service is running or starting based on the object's status.
		/// </summary>
		/// <returns></returns>
		public bool IsRunningOrStarting()
		{
			// ContinuePending counts as running because a resumed service ends in the Running
			// state.
			return (ServiceStatus.Running == Status
				|| ServiceStatus.StartPending == Status
				|| ServiceStatus.ContinuePending == Status);
		}

		/// <summary>
		/// Determines whether the service is stopped or stopping.
		/// </summary>
		/// <returns></returns>
		public bool IsStoppedOrStopping()
		{
			return (ServiceStatus.Stopped == Status || ServiceStatus.StopPending == Status);
		}

		/// <summary>
		/// Pause the service.
		/// </summary>
		/// <exception cref="PeltaVik.ServiceProcess.ServiceControlException"></exception>
		public ManagedServicePauseResult Pause()
		{
			ServiceController service = null;
			try
			{
				lock (controlLock)
				{
					// A fresh controller reads the live status rather than the snapshot in Status.
					service = new ServiceController(ServiceName, MachineName);
					switch (service.Status)
					{
						case ServiceControllerStatus.ContinuePending:
							throw new ServiceControlException("Service is currently continuing");
						case ServiceControllerStatus.StartPending:
							throw new ServiceControlException("Service is currently starting");
						case ServiceControllerStatus.StopPending:
							throw new ServiceControlException("Service is currently stopping");
						case ServiceControllerStatus.Stopped:
							throw new ServiceControlException("Service is currently stopped");
						case ServiceControllerStatus.PausePending:
							// A pause already in progress or already done is returned as a result,
							// not raised as an error.
							return ManagedServicePauseResult.AlreadyPausing;
						case ServiceControllerStatus.Paused:
							return ManagedServicePauseResult.AlreadyPaused;
						case ServiceControllerStatus.Running:
							// Continue with pausing
							if (!service.CanPauseAndContinue)
							{
								throw new ServiceControlException("Service does not support pausing");
							}
							service.Pause();
							break;
					}
				}

				// The wait happens outside the lock, so other control calls are not held up for
				// the whole timeout.
				try
				{
					// ServiceControlTimeout is in minutes; for example, 2 gives a 2-minute wait.
					TimeSpan timeout = new TimeSpan(0, Configuration.ServiceSettings.Instance.ServiceControlTimeout, 0);
					service.WaitForStatus(ServiceControllerStatus.Paused, timeout);
				}
				catch (System.ServiceProcess.TimeoutException exception)
				{
					throw new ServiceControlException("Timed out waiting for service to pause", exception);
				}
			}
			finally
			{
				// The controller is disposed on every path, including the early returns inside the
				// switch.
				service?.Dispose();
			}

			return ManagedServicePauseResult.Paused;
		}

		/// <summary>
		/// Start the service.
		/// </summary>
		/// <exception cref="PeltaVik.ServiceProcess.ServiceControlException"></exception>
		public ManagedServiceStartResult Start()
		{
			ServiceController service = null;
			try
			{
				lock (controlLock)
				{
					service = new ServiceController(ServiceName, MachineName);
					switch (service.Status)
					{
						case ServiceControllerStatus.PausePending:
							throw new ServiceControlException("Service is currently pausing");
						case ServiceControllerStatus.StopPending:
							throw new ServiceControlException("Service is currently stopping");
						case ServiceControllerStatus.ContinuePending:
							return ManagedServiceStartResult.AlreadyContinuing;
						case ServiceControllerStatus.Running:
							return ManagedServiceStartResult.AlreadyRunning;
						case ServiceControllerStatus.StartPending:
							return ManagedServiceStartResult.AlreadyStarting;
						case ServiceControllerStatus.Paused:
							// A paused service is resumed with Continue instead of Start, and both
							// then wait for Running.
							service.Continue();
							break;
						case ServiceControllerStatus.Stopped:
							service.Start();
							break;
					}
				}

				try
				{
					TimeSpan timeout = new TimeSpan(0, Configuration.ServiceSettings.Instance.ServiceControlTimeout, 0);
					service.WaitForStatus(ServiceControllerStatus.Running, timeout);
				}
				catch (System.ServiceProcess.TimeoutException exception)
				{
					throw new ServiceControlException("Timed out waiting for service to start", exception);
				}
			}
			finally
			{
				service?.Dispose();
			}

			return ManagedServiceStartResult.Started;
		}

		/// <summary>
		/// Stop the service.
		/// </summary>
		/// <exception cref="PeltaVik.ServiceProcess.ServiceControlException"></exception>
		public ManagedServiceStopResult Stop()
		{
			ServiceController service = null;
			try
			{
				lock (controlLock)
				{
					service = new ServiceController(ServiceName, MachineName);
					switch (service.Status)
					{
						case ServiceControllerStatus.ContinuePending:
							throw new ServiceControlException("Service is currently continuing");
						case ServiceControllerStatus.PausePending:
							throw new ServiceControlException("Service is currently pausing");
						case ServiceControllerStatus.StartPending:
							throw new ServiceControlException("Service is currently starting");
						case ServiceControllerStatus.StopPending:
							return ManagedServiceStopResult.AlreadyStopping;
						case ServiceControllerStatus.Stopped:
							return ManagedServiceStopResult.AlreadyStopped;
						case ServiceControllerStatus.Running:
						// A paused service can be stopped directly, with no need to resume it
						// first.
						case ServiceControllerStatus.Paused:
							service.Stop();
							break;
					}
				}

				try
				{
					TimeSpan timeout = new TimeSpan(0, Configuration.ServiceSettings.Instance.ServiceControlTimeout, 0);
					service.WaitForStatus(ServiceControllerStatus.Stopped, timeout);
				}
				catch (System.ServiceProcess.TimeoutException exception)
				{
					throw new ServiceControlException("Timed out waiting for service to stop", exception);
				}
			}
			finally
			{
				service?.Dispose();
			}

			return ManagedServiceStopResult.Stopped;
		}

		/// <summary>
		/// Check the statuses of the services that are dependent on this service.
		/// </summary>
		/// <exception cref="ServiceControlException">Thrown if a status indicates that the dependentent service should not be stopped.</exception>
		public void VerifyDependentServicesCanStop()
		{
			// Stopped, running or stopping dependents are allowed; only those in a pending start,
			// pause or continue block the stop.
			if (DependentServices != null)
			{
				// This checks the snapshot taken at construction, so the statuses may already be
				// out of date.
				foreach (ManagedServiceInfo dependentService in DependentServices)
				{
					string message = string.Format("Cannot stop service while the service {0}", dependentService.ServiceName);
					switch (dependentService.Status)
					{
						case ServiceStatus.ContinuePending:
							throw new ServiceControlException(message + " is continuing");
						case ServiceStatus.PausePending:
							throw new ServiceControlException(message + " is pausing");
						case ServiceStatus.StartPending:
							throw new ServiceControlException(message + " is starting");
					}
				}
			}
		}

		/// <summary>
		/// Check the statuses of the services that this service is dependent on.
		/// </summary>
		/// <exception cref="ServiceControlException">Thrown if a status indicates that the service cannot be started.</exception>
		public void VerifyServicesDependedOnCanStart()
		{
			// A Stopped dependency does not block the start, because starting this service also
			// starts it.
			if (ServicesDependedOn != null)
			{
				foreach (ManagedServiceInfo serviceDependedOn in ServicesDependedOn)
				{
					string message = string.Format("Cannot start service while the service {0}", serviceDependedOn.ServiceName);
					switch (serviceDependedOn.Status)
					{
						// NotInstalled is only reached if the snapshot status was set to that
						// value.
						case ServiceStatus.NotInstalled:
							throw new ServiceControlException(message + " is not installed");
						case ServiceStatus.Paused:
							throw new ServiceControlException(message + " is paused");
						case ServiceStatus.PausePending:
							throw new ServiceControlException(message + " is pausing");
						case ServiceStatus.StopPending:
							throw new ServiceControlException(message + " is stopping");
					}
				}
			}
		}
	}
}
