/*
 * Tracks the Windows service behind a Server's SQL Server Agent, so the JobServer node can read
 * its machine, group and service name through Server.JobServerServiceClient. Construction
 * registers the object with the shared ServiceMonitor, and Dispose unregisters it. The monitor's
 * reset and update calls change only the owned MonitoredServiceInfo and report whether it changed.
 */
using log4net;
using PeltaVik.ServiceProcess;

namespace PeltaVik.ObjectBrowser.MsSql
{
	public class JobServerServiceClient : DisposableObject, IServiceClient, IServiceClientInfo
	{
		/// <summary>
		/// Can be replaced through the Server setter; while it is null, each IServiceClientInfo
		/// member returns an empty string.
		/// </summary>
		private Server server;
		private readonly MonitoredServiceInfo serviceInfo;

		public Server Server
		{
			get { return this.server; }
			set { this.server = value; }
		} //Server

		public MonitoredServiceInfo ServiceInfo
		{
			get { return this.serviceInfo; }
		} //ServiceInfo

		#region IServiceClientInfo Implementation
		
		string IServiceClientInfo.MachineName
		{
			get
			{
				IServiceClient serviceClient = this.Server;

				return (serviceClient == null ? string.Empty : ((IServiceClientInfo)serviceClient).MachineName);
			} //get
		} //IServiceClient.MachineName

		string IServiceClientInfo.ServiceGroup
		{
			get
			{
				IServiceClient serviceClient = this.Server;

				return (serviceClient == null ? string.Empty : ((IServiceClientInfo)serviceClient).ServiceGroup);
			} //get
		} //IServiceClient.ServiceGroup

		string IServiceClientInfo.ServiceName
		{
			get
			{
				Server server = this.Server;

				if ( null != server )
				{
					string instanceName = server.InstanceName;

					// A default instance (null or empty name) maps to SQLServerAgent; an instance
					// named SALES maps to SQLAgent$SALES.
					return ( string.IsNullOrEmpty( instanceName ) ? "SQLServerAgent" : "SQLAgent$" + instanceName );
				} //if
				else
				{
					return string.Empty;
				} //else
			} //get
		} //IServiceClient.ServiceName

		#endregion

		public JobServerServiceClient ( Server server )
		{
			this.server = server;
			// Set before registration, so any monitor call on this client finds serviceInfo in
			// place.
			this.serviceInfo = new MonitoredServiceInfo( );

			ServiceMonitor.Instance.AddServiceClient( this );
		} //constructor

		#region IServiceClient Implementation

		bool IServiceClient.ResetServiceInfo ( ServiceStatus status )
		{
			return this.serviceInfo.Reset( status );
		} //IServiceClient.ResetServiceInfo

		bool IServiceClient.UpdateServiceInfo ( System.ServiceProcess.ServiceController service )
		{
			return this.serviceInfo.Merge( service );
		} //IServiceClient.UpdateServiceInfo

		#endregion

		protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
				ServiceMonitor.Instance.RemoveServiceClient( this );
			} //if
		} //Dispose
	} //class JobServerServiceClient
} //namespace PeltaVik.ObjectBrowser.MsSql
