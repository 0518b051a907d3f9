using System;
using System.ComponentModel;
using System.Xml.Serialization;
using Microsoft.SqlServer.Management.Smo;
using Microsoft.SqlServer.Management.Smo.Agent;
using PeltaVik.ComponentModel;
using PeltaVik.Design;
using PeltaVik.ServiceProcess;

namespace PeltaVik.ObjectBrowser.MsSql
{
	/// <summary>
	/// Represents the SQL Server Agent element
	/// </summary>
	[Serializable]
	[Description("SQL Server Agent")]
	[TypeConverter(typeof(ObjectBaseConverter))]
	[XmlSerializerAssembly("PeltaVik.ObjectBrowser.XmlSerializers")]
	[Editor(typeof(PeltaVik.Design.ObjectBaseEditor), typeof(System.Drawing.Design.UITypeEditor))]
	public class JobServer : MsSqlSource, IServiceClient, IServiceClientInfo
	{
		[ Browsable(false) ]
		public override bool CanScriptCreate
		{
			// The agent node is not a scriptable object, so there is no create script to produce.
			get { return false; }
		} //CanScriptCreate

		[ Browsable(false) ]
		public override bool CanScriptDrop
		{
			get { return false; }
		} //CanScriptDrop

		/// <summary>
		/// Holds the display name
		/// of the current <see cref="PeltaVik.ObjectBrowser.MsSql.JobServer"/> object
		/// </summary>
		/// <returns>The <see cref="PeltaVik.ObjectBrowser.MsSql.JobServer"/> display name</returns>
		public override string Name
		{
			get { return "SQL Server Agent"; }
			set {}
		} //Name

		/// <summary>
		/// Pending states map to where the service is heading, e.g. PendingStart shows as running.
		/// </summary>
		public override string State
		{
			get
			{
				// Any status not listed falls back to the plain state.
				switch ( this.ServiceInfo.Status )
				{
					case ServiceStatus.NotInstalled:
						return "normal_notinstalled";

					case ServiceStatus.Stopped:
					case ServiceStatus.StopPending:
						return "normal_stopped";

					case ServiceStatus.Running:
					case ServiceStatus.StartPending:
					case ServiceStatus.ContinuePending:
						return "normal_running";

					case ServiceStatus.Paused:
					case ServiceStatus.PausePending:
						return "normal_paused";

					default:
						return "normal";
				} //switch
			} //get
			set {} //set
		} //State

		/// <summary>
		/// Retrieves information pertaining to the Windows service
		/// assocated with the current <see cref="PeltaVik.ObjectBrowser.MsSql.JobServer"/> item
		/// </summary>
		[ XmlIgnore ]
		[ DisplayName( "SQL Server Agent" )]
		[ Category( "Services" ) ]
		[ Description( "Contains information pertaining to the Windows service associated with the SQL Server Agent." ) ]
		public MonitoredServiceInfo ServiceInfo { get; }

		#region IServiceClientInfo Implementation
		
		/// <summary>
		/// These values are taken from the server's JobServerServiceClient, so both objects follow
		/// the same Windows service.
		/// </summary>
		string IServiceClientInfo.MachineName
		{
			get
			{
				IServiceClient serviceClient = this.Server.JobServerServiceClient;

				// An empty string is returned while the server has no agent client.
				return (serviceClient == null ? string.Empty : ((IServiceClientInfo)serviceClient).MachineName);
			} //get
		} //IServiceClient.MachineName

		string IServiceClientInfo.ServiceGroup
		{
			get
			{
				IServiceClient serviceClient = this.Server.JobServerServiceClient;

				return (serviceClient == null ? string.Empty : ((IServiceClientInfo)serviceClient).ServiceGroup);
			} //get
		} //IServiceClient.ServiceGroup

		string IServiceClientInfo.ServiceName
		{
			get
			{
				IServiceClient serviceClient = this.Server.JobServerServiceClient;

				return (serviceClient == null ? string.Empty : ((IServiceClientInfo)serviceClient).ServiceName);
			} //get
		} //IServiceClient.ServiceName

		#endregion

		/// <summary>
		/// Retrieves the SMO object of the current <see cref="PeltaVik.ObjectBrowser.MsSql.JobServer"/> item
		/// </summary>
		[ Browsable(false) ]
		[ XmlIgnore ]
		public Microsoft.SqlServer.Management.Smo.Agent.JobServer SMOJobServer { get; }

		/// <summary>
		/// Class constructor
		/// </summary>
		public JobServer ( Server server, Microsoft.SqlServer.Management.Smo.Agent.JobServer smoJobServer) : base( server, smoJobServer)
		{
			// ServiceInfo is set before registration, because the monitor may call Reset or Merge
			// right away.
			this.ServiceInfo = new MonitoredServiceInfo( );
			this.SMOJobServer = smoJobServer;

			// All flags are false, so nothing is refreshed or renamed while the object is being
			// built.
			LocalRefresh( false, false, false, false );

			// The monitor keeps this object until Dispose removes it.
			ServiceMonitor.Instance.AddServiceClient( this );
		} //constructor

		#region IServiceClient Implementation

		bool IServiceClient.ResetServiceInfo ( ServiceStatus status )
		{
			// The display name is redrawn only when the status actually changed.
			bool updated = this.ServiceInfo.Reset( status );

			if ( updated )
			{
				this.UpdateDisplayName( );
			} //if

			return updated;
		} //IServiceClient.ResetServiceInfo

		bool IServiceClient.UpdateServiceInfo ( System.ServiceProcess.ServiceController service )
		{
			bool updated = this.ServiceInfo.Merge( service );

			if ( updated )
			{
				this.UpdateDisplayName( );
			} //if

			return updated;
		} //IServiceClient.UpdateServiceInfo

		#endregion

		/// <summary>
		/// Refreshes the current <see cref="PeltaVik.ObjectBrowser.MsSql.JobServer"/> object
		/// </summary>
		/// <param name="callBaseRefresh">Indicates if the <see cref="PeltaVik.ObjectBrowser.MsSql.JobServer"/> base class
		/// method refresh should be called. If true, calls the base class method.</param>
		/// <param name="removeDynamicItems">Indicates if the <see cref="JobServer"/> dynamic items should be removed.
		/// If true, removes dynamic items.</param>
		/// <param name="updateDisplayName">Indicates if the <see cref="PeltaVik.ObjectBaseContainer"/> display should
		/// be updated. If true, updates the display name.</param>
		/// <param name="refreshSMOObject">Indicates if the SMO object of this <see cref="PeltaVik.ObjectBaseContainer"/>
		/// should be refreshed. If true, refreshes the SMO object.</param>
		public override void Refresh(bool callBaseRefresh, bool removeDynamicItems, bool updateDisplayName, bool refreshSMOObject)
		{
			this.LocalRefresh( callBaseRefresh, removeDynamicItems, updateDisplayName, refreshSMOObject );
		} //Refresh

		protected override void Dispose( bool disposing )
		{
			// The base is disposed first, and then the object leaves the monitor.
			base.Dispose( disposing );

			if ( disposing )
			{
				ServiceMonitor.Instance.RemoveServiceClient( this );
			} //if
		} //Dispose

		/// <summary>
		/// Pending states add a suffix, e.g. "SQL Server Agent (starting...)"; settled states are
		/// shown through State instead.
		/// </summary>
		protected override void UpdateDisplayName( )
		{
			string displayName = this.Name;

			switch ( this.ServiceInfo.Status )
			{
				case ServiceStatus.ContinuePending:
					displayName += " (continuing...)";
					break;

				case ServiceStatus.StartPending:
					displayName += " (starting...)";
					break;

				case ServiceStatus.StopPending:
					displayName += " (stopping...)";
					break;

				case ServiceStatus.PausePending:
					displayName += " (pausing...)";
					break;
			} //switch

			SetDisplayName( displayName );
		} //UpdateDisplayName

		/// <summary>
		/// Dynamic items are removed and the SMO object reloaded before the base refresh and the
		/// display name update.
		/// </summary>
		private void LocalRefresh (bool callBaseRefresh, bool removeDynamicItems, bool updateDisplayName, bool refreshSMOObject)
		{
			//Remove dynamic items?
			if( removeDynamicItems )
			{
				this.RemoveDynamicItems( );
			}//if

			//Refresh SMO object?
			if( refreshSMOObject )
			{
				this.RefreshSMOObject( );
			}//if

			//Call base refresh?
			if( callBaseRefresh )
			{
				// The base refresh gets false for the other flags, because this method already
				// handled them.
				base.Refresh( callBaseRefresh, false, false, false );
			}//if

			//Update display name?
			if( updateDisplayName )
			{
				this.UpdateDisplayName( );
			}//if
		} //LocalRefresh
	} //class JobServer
} //namespace PeltaVik.ObjectBrowser.MsSql
