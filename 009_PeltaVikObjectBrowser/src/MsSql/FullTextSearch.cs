using System;
using System.ComponentModel;
using System.Xml.Serialization;
using log4net;
using Microsoft.SqlServer.Management.Smo;
using PeltaVik.ComponentModel;
using PeltaVik.Design;
using PeltaVik.ServiceProcess;

namespace PeltaVik.ObjectBrowser.MsSql
{
	/// <summary>
	/// Represents the Full-Text Search service of a <see cref="PeltaVik.ObjectBrowser.MsSql.Server"/>
	/// </summary>
	[Serializable]
	[Description( "Full Text Search" )]
	[TypeConverter(typeof(ObjectBaseConverter))]
	[XmlSerializerAssembly("PeltaVik.ObjectBrowser.XmlSerializers")]
	[Editor(typeof(PeltaVik.Design.ObjectBaseEditor), typeof(System.Drawing.Design.UITypeEditor))]
	public class FullTextSearch : MsSqlNamedSource, IServiceClient, IServiceClientInfo
	{
		/// <summary>
		/// Kept apart from the status so the monitor can reset or merge it in place; the tree only
		/// reads it.
		/// </summary>
		private readonly MonitoredServiceInfo serviceInfo;

		[ Browsable(false) ]
		public override bool CanScriptCreate
		{
			// The service item is not a database object, so there is no create script to produce.
			get { return false; }
		} //CanScriptCreate

		[ Browsable(false) ]
		public override bool CanScriptDrop
		{
			get { return false; }
		} //CanScriptDrop

		[ Browsable(false) ]
		[ XmlIgnore ]
		public FullTextService SMOFullTextService { get; }

		/// <summary>
		/// Holds the display name
		/// of the current <see cref="PeltaVik.ObjectBrowser.MsSql.FullTextSearch"/> object
		/// </summary>
		public override string Name
		{
			// The name is fixed and the setter ignores input, so the item cannot be renamed from
			// the tree.
			get { return "Full Text Search"; }
			set {}
		} //Name

		/// <summary>
		/// Maps the service status to a state key; pending states take the state they are moving
		/// toward, so a stopping service already shows as stopped.
		/// </summary>
		public override string State
		{
			get
			{
				switch ( ServiceInfo.Status )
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

					// Any status not listed, including ones added to ServiceStatus later, falls
					// back to the plain state.
					default:
						return "normal";
				}
			} //get
			set {}
		} //State

		/// <summary>
		/// Retrieves information pertaining to the Windows service
		/// assocated with the current <see cref="PeltaVik.ObjectBrowser.MsSql.FullTextSearch"/> item
		/// </summary>
		[ XmlIgnore ]
		[ DisplayName( "SQL Server Full Text" )]
		[ Category( "Services" ) ]
		[ Description( "Contains information pertaining to the Windows service associated with the SQL Server Full Text." ) ]
		public MonitoredServiceInfo ServiceInfo
		{
			get
			{
				return serviceInfo;
			} //get
		} //ServiceInfo

		#region IServiceClientInfo Implementation
		
		/// <summary>
		/// Machine, group and service name come from the server's shared service client, so this
		/// item and that client always describe the same Windows service.
		/// </summary>
		string IServiceClientInfo.MachineName
		{
			get
			{
				IServiceClient serviceClient = this.Server.FullTextSearchServiceClient;

				// With no shared client yet, an empty string is returned rather than throwing.
				return (serviceClient == null ? string.Empty : ((IServiceClientInfo)serviceClient).MachineName);
			} //get
		} //IServiceClient.MachineName

		string IServiceClientInfo.ServiceGroup
		{
			get
			{
				IServiceClient serviceClient = this.Server.FullTextSearchServiceClient;

				return (serviceClient == null ? string.Empty : ((IServiceClientInfo)serviceClient).ServiceGroup);
			} //get
		} //IServiceClient.ServiceGroup

		string IServiceClientInfo.ServiceName
		{
			get
			{
				IServiceClient serviceClient = this.Server.FullTextSearchServiceClient;

				return (serviceClient == null ? string.Empty : ((IServiceClientInfo)serviceClient).ServiceName);
			} //get
		} //IServiceClient.ServiceName

		#endregion

		/// <summary>
		/// Class constructor
		/// </summary>
		public FullTextSearch ( Server server, FullTextService smoFullTextService ) : base( server, smoFullTextService )
		{
			// The info object must exist before registration, because the monitor may call back
			// into Reset or Merge as soon as the client is added.
			this.serviceInfo = new MonitoredServiceInfo( );
			this.SMOFullTextService = smoFullTextService;

			// All flags are false, so construction touches neither the SMO object nor the display
			// name.
			LocalRefresh( false, false, false, false );

			// Registration is undone only in Dispose; an item that is never disposed stays in the
			// monitor and keeps receiving updates.
			ServiceMonitor.Instance.AddServiceClient( this );
		} //constructor

		#region IServiceClient Implementation

		bool IServiceClient.ResetServiceInfo ( ServiceStatus status )
		{
			// The display name is rebuilt only when the status really changed, which saves redraws
			// on every poll.
			bool updated = this.serviceInfo.Reset( status );

			if ( updated )
			{
				this.UpdateDisplayName( );
			} //if

			return updated;
		} //IServiceClient.ResetServiceInfo

		bool IServiceClient.UpdateServiceInfo ( System.ServiceProcess.ServiceController service )
		{
			bool updated = this.serviceInfo.Merge( service );

			if ( updated )
			{
				this.UpdateDisplayName( );
			} //if

			return updated;
		} //IServiceClient.UpdateServiceInfo

		#endregion

		/// <summary>
		/// Refreshes the current <see cref="PeltaVik.ObjectBrowser.MsSql.FullTextSearch"/> object
		/// </summary>
		/// <param name="callBaseRefresh">Indicates if the <see cref="PeltaVik.ObjectBrowser.MsSql.FullTextSearch"/> base class
		/// method refresh should be called. If true, calls the base class method.</param>
		/// <param name="removeDynamicItems">Indicates if the <see cref="FullTextSearch"/> dynamic items should be removed.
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
			// The base is disposed first, then the item leaves the monitor; a status callback can
			// still arrive between the two steps.
			base.Dispose( disposing );

			if ( disposing )
			{
				ServiceMonitor.Instance.RemoveServiceClient( this );
			} //if
		} //Dispose

		/// <summary>
		/// Adds a progress suffix only for pending states, e.g. "Full Text Search (stopping...)";
		/// settled states show the bare name because State already carries them.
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
		/// Order matters: dynamic items are removed and the SMO object reloaded before the base
		/// refresh and the display name read from it.
		/// </summary>
		private void LocalRefresh(bool callBaseRefresh, bool removeDynamicItems, bool updateDisplayName, bool refreshSMOObject)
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
				// The base gets only the flag that made it run; the other steps are done here, so
				// they are not repeated.
				base.Refresh( callBaseRefresh, false, false, false );
			}//if

			//Update display name?
			if( updateDisplayName )
			{
				this.UpdateDisplayName( );
			}//if
		} //LocalRefresh
	} //class FullTextSearch
} //namespace PeltaVik.ObjectBrowser.MsSql
