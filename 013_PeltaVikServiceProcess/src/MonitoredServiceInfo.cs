using System.ComponentModel;
using System.ServiceProcess;

namespace PeltaVik.ServiceProcess
{
	/// <summary>
	/// How PeltaVik periodically monitors the status of a <see cref="T:System.ServiceProcess.ServiceController">ServiceController</see>.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class MonitoredServiceInfo
	{
		/// <summary>
		/// Gets a value indicating whether the service can be paused and resumed.
		/// </summary>
		/// <value><see langword="true"/> if the service can be paused and resumed; otherwise, <see langword="false"/>.</value>
		[Browsable(false)]
		[Category("Control")]
		[Description("Indicates whether the service can be paused and resumed.")]
		[DisplayName("Can Pause and Continue")]
		public bool CanPauseAndContinue { get; private set; }

		/// <summary>
		/// Gets a value indicating whether the service should be notified when the system is shutting down.
		/// </summary>
		/// <value><see langword="true"/> if the service should be notified when the system is shutting down; otherwise, <see langword="false"/>. The default is <see langword="false"/>.</value>
		[Browsable(false)]
		[Category("Control")]
		[Description("Indicates whether the service should be notified when the system is shutting down.")]
		[DisplayName("Can Shutdown")]
		public bool CanShutdown { get; private set; }

		/// <summary>
		/// Gets a value indicating whether the service can be stopped after it has started.
		/// </summary>
		/// <value><see langword="true"/> if the service can be stopped after it has started; otherwise, <see langword="false"/>.</value>
		[Browsable(false)]
		[Category("Control")]
		[Description("Indicates whether the service can be stopped after it has started.")]
		[DisplayName("Can Stop")]
		public bool CanStop { get; private set; }

		/// <summary>
		/// Gets or sets a friendly name for the service.
		/// </summary>
		/// <value>The friendly name that can be used in a user interface to identify the service to customers.</value>
		[Category("(General)")]
		[Description("Indicates a friendly name for the service.")]
		[DisplayName("Display Name")]
		public string DisplayName { get; private set; }

		/// <summary>
		/// Gets or sets the name of the computer on which this service resides.
		/// </summary>
		/// <value>The name of a computer on which the service resides.</value>
		[Category("(General)")]
		[Description("Indicates the name of the computer on which this service resides.")]
		[DisplayName("Machine Name")]
		public string MachineName { get; private set; }

		/// <summary>
		/// Gets or sets the name of the service.
		/// </summary>
		/// <value>The service name for the service this <see cref="T:System.ServiceProcess.ServiceController">ServiceController</see> instance references.</value>
		[Category("(General)")]
		[Description("Indicates the name of the service.")]
		[DisplayName("Service Name")]
		public string ServiceName { get; private set; }

		/// <summary>
		/// Gets the status of the service.
		/// </summary>
		/// <value>One of the <see cref="T:System.ServiceProcess.ServiceControllerStatus">ServiceControllerStatus</see> values.</value>
		[Category("(General)")]
		[Description("Indicates the status of the service.")]
		[DisplayName("Status")]
		public ServiceStatus Status { get; private set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="MonitoredServiceInfo"/> class.
		/// </summary>
		public MonitoredServiceInfo()
		{
			// Sets every field to its empty or unknown value, so a new instance never holds nulls.
			Reset();
		}

		/// <summary>
		/// Returns the description of the service status, or a notice that monitoring is disabled.
		/// </summary>
		/// <returns>
		/// A <see langword="string"/> describing the current status of the service.
		/// </returns>
		public override string ToString()
		{
			// While monitoring is off, the text shows that instead of a stale status.
			if (Configuration.ServiceSettings.Instance.MonitorEnabled)
			{
				return EnumEx.GetDescription(Status);
			}
			return "Monitoring is disabled";
		}

		/// <summary>
		/// Merges the specified <see cref="T:System.ServiceProcess.ServiceController">ServiceController</see>
		/// containing the new state information into this <see cref="T:System.ServiceProcess.ServiceController">ServiceController</see> instance
		/// and returns <see langword="true" /> if any of the information changed, otherwise <see langword="false" />
		/// </summary>
		/// <returns></returns>
		public bool Merge(ServiceController service)
		{
			// Each field is compared and copied on its own; the result is true if any one of them
			// differed.
			bool anythingChanged = false;

			// preserve information
			if (CanPauseAndContinue != service.CanPauseAndContinue)
			{
				CanPauseAndContinue = service.CanPauseAndContinue;
				anythingChanged = true;
			}
			if (CanShutdown != service.CanShutdown)
			{
				CanShutdown = service.CanShutdown;
				anythingChanged = true;
			}
			if (CanStop != service.CanStop)
			{
				CanStop = service.CanStop;
				anythingChanged = true;
			}
			if (DisplayName != service.DisplayName)
			{
				DisplayName = service.DisplayName;
				anythingChanged = true;
			}
			if (MachineName != service.MachineName)
			{
				MachineName = service.MachineName;
				anythingChanged = true;
			}
			if (ServiceName != service.ServiceName)
			{
				ServiceName = service.ServiceName;
				anythingChanged = true;
			}
			// The library status is cast straight to ServiceStatus, so the two enums must keep
			// matching values.
			var newStatus = (ServiceStatus)service.Status;
			if (Status != newStatus)
			{
				Status = newStatus;
				anythingChanged = true;
			}

			return anythingChanged;
		}

		/// <summary>
		/// Reset the current state of the service to an unknown state and returns <see langword="true" />
		/// if any of the information changed, otherwise <see langword="false" />
		/// </summary>
		/// <returns></returns>
		public bool Reset()
		{
			return Reset(ServiceStatus.Unknown);
		}

		/// <summary>
		/// Reset the current state of the service to the specified status and returns <see langword="true" />
		/// if any of the information changed, otherwise <see langword="false" />
		/// </summary>
		/// <returns></returns>
		public bool Reset(ServiceStatus status)
		{
			// Names are cleared to empty strings, not null, which keeps Merge comparisons free of
			// null checks.
			bool anythingChanged = false;

			// preserve information
			if (CanPauseAndContinue)
			{
				CanPauseAndContinue = false;
				anythingChanged = true;
			}
			if (CanShutdown)
			{
				CanShutdown = false;
				anythingChanged = true;
			}
			if (CanStop)
			{
				CanStop = false;
				anythingChanged = true;
			}
			if (DisplayName != string.Empty)
			{
				DisplayName = string.Empty;
				anythingChanged = true;
			}
			if (MachineName != string.Empty)
			{
				MachineName = string.Empty;
				anythingChanged = true;
			}
			if (ServiceName != string.Empty)
			{
				ServiceName = string.Empty;
				anythingChanged = true;
			}
			// The status is set to the one given, such as NotInstalled, instead of always Unknown.
			if (Status != status)
			{
				Status = status;
				anythingChanged = true;
			}

			return anythingChanged;
		}
	}
}
