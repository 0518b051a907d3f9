/*
 * Presents a SQL Server Agent job from SMO as a node that can be renamed and deleted. The Name
 * setter renames the SMO job after raising the BeforeNameChanged event. LocalRefresh runs once in
 * the constructor and again on each Refresh; it copies the job's dates into strings and its
 * enabled flag into State, and the getters then serve those values without calling SMO.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using log4net;
using Microsoft.SqlServer.Management.Smo;
using Microsoft.SqlServer.Management.Smo.Agent;
using PeltaVik.ComponentModel;
using PeltaVik.Design;

namespace PeltaVik.ObjectBrowser.MsSql
{
	[Serializable]
	[ Description( "" ) ]
	[TypeConverter(typeof(ObjectBaseConverter))]
	[XmlSerializerAssembly("PeltaVik.ObjectBrowser.XmlSerializers")]
	[Editor(typeof(PeltaVik.Design.ObjectBaseEditor), typeof(System.Drawing.Design.UITypeEditor))]
	public class Job : MsSqlNamedSource
	{
		[ Browsable(false) ]
		public override bool CanDelete
		{
			get
			{
				return true;
			} //get
		} //CanDelete

		[ Browsable(false) ]
		public override bool CanRename
		{
			get
			{
				return true;
			} //get
		} //CanRename

		public override string Name
		{
			get
			{
				return base.Name;
			} //get

			set
			{
				// Null becomes empty and surrounding spaces are dropped, so " Backup " and
				// "Backup" count as the same name.
				string name = ( value ?? string.Empty ).Trim( );

				// A name equal to the SMO job's current name, or a missing SMO job, raises no
				// events and changes nothing.
				if ( ( null != this.SMOJob ) && ( name != this.SMOJob.Name ) )
				{
					BeforeNameChangedEventArgs eventArgs = new BeforeNameChangedEventArgs( this.SMOJob.Name, name, ValidateResult.Valid );

					this.OnBeforeNameChanged( eventArgs );

					if ( false == eventArgs.Cancel )
					{
						// Renames to eventArgs.NewName rather than name, so a BeforeNameChanged
						// handler can substitute another name; setting Cancel skips the rename,
						// the refresh, the after event and the Modified flag.
						this.SMOJob.Rename( eventArgs.NewName );

						this.Refresh( );

						this.OnAfterNameChanged( );

						this.Modified = true;
					} //if
				} //if
			} //set
		} //Name

		public override string State
		{
			get
			{
				return this.state;
			} //get

			set {} //set
		} //State

		[ DisplayName( "Date Created" ) ]
		public string DateCreated
		{
			get
			{
				// An empty cached string, left by a failed load or one that has not run yet, is
				// shown as N/A; the other date getters follow the same rule.
				return ( this.dateCreated.Length > 0 ? this.dateCreated : "N/A" );
			} //get
		} //DateCreated

		private string dateCreated = string.Empty;
		
		[ DisplayName( "Date Last Modified" ) ]
		public string DateLastModified
		{
			get
			{
				return ( this.dateLastModified.Length > 0 ? this.dateLastModified : "N/A" );
			} //get
		} //DateLastModified

		private string dateLastModified = string.Empty;
		
		[ DisplayName( "Date Last Run" ) ]
		public string DateLastRun
		{
			get
			{
				return ( this.dateLastRun.Length > 0 ? this.dateLastRun : "N/A" );
			} //get
		} //DateLastRun

		private string dateLastRun = string.Empty;

		private string state = string.Empty;

		[ Browsable(false) ]
		[ XmlIgnore ]
		public Microsoft.SqlServer.Management.Smo.Agent.Job SMOJob { get { return this.smoJob; } }
		private readonly Microsoft.SqlServer.Management.Smo.Agent.Job smoJob;

		public Job( Microsoft.SqlServer.Management.Smo.Agent.Job smoJob) : base( smoJob)
		{
			this.smoJob = smoJob;

			// With every flag false, only the date and state caching at the end of LocalRefresh
			// runs.
			LocalRefresh( false, false, false, false );
		} //constructor

		public override void Delete( )
		{
			Microsoft.SqlServer.Management.Smo.Agent.Job smoJob = this.SMOJob;
			
			if ( null != smoJob )
			{
				// Drops the job on the server; with no SMO job, Delete does nothing.
				smoJob.Drop( );
			} //if
		} //Delete

		public override void Refresh(bool callBaseRefresh, bool removeDynamicItems, bool updateDisplayName, bool refreshSMOObject)
		{
			this.LocalRefresh( callBaseRefresh, removeDynamicItems, updateDisplayName, refreshSMOObject );
		} //Refresh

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
				base.Refresh( callBaseRefresh, false, false, false );
			}//if

			//Update display name?
			if( updateDisplayName )
			{
				this.UpdateDisplayName( );
			}//if

			if ( null != this.SMOJob )
			{
				// Each value is read in its own try, so one SmoException clears only that field;
				// "g" gives the current culture's short date with short time.
				try { this.dateCreated = this.SMOJob.DateCreated.ToString( "g" ); }
				catch ( SmoException ) { this.dateCreated = string.Empty; }

				try { this.dateLastModified = this.SMOJob.DateLastModified.ToString( "g" ); }
				catch ( SmoException ) { this.dateLastModified = string.Empty; }

				try { this.dateLastRun = this.SMOJob.LastRunDate.ToString( "g" ); }
				catch ( SmoException ) { this.dateLastRun = string.Empty; }

				// Cleared first, so a failed IsEnabled read leaves State empty instead of keeping
				// the previous value.
				this.state = string.Empty;
				
				try { this.state = this.SMOJob.IsEnabled ? "normal" : "disabled"; }
				catch ( SmoException ) {}
			} //if
		} //LocalRefresh
	} //class Job
} //namespace PeltaVik.ObjectBrowser.MsSql
