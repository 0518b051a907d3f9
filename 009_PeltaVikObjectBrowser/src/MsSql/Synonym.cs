/*
 * Wraps an SMO synonym so the object browser can show and delete it. The constructor stores the
 * SMO object and reads its two dates at once through LocalRefresh, and Refresh repeats that read.
 * The four base-object properties query SMO on every get, while the dates are cached as formatted
 * strings. Any SmoException during these reads is swallowed and gives an empty string, which the
 * date properties show as "N/A".
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

using PeltaVik.ComponentModel;
using PeltaVik.Design;

namespace PeltaVik.ObjectBrowser.MsSql
{
	[
	Description( "" ),
	Editor( typeof( ObjectBaseEditor ), typeof( System.Drawing.Design.UITypeEditor ) ),
	TypeConverter( typeof( ObjectBaseConverter ) ),
	]
	public class Synonym : MsSqlSchemaSource
	{
		#region Private Member Variables

		/// <summary>
		/// Set once by the constructor; while it is null every property returns its fallback and
		/// Delete does nothing.
		/// </summary>
		private readonly Microsoft.SqlServer.Management.Smo.Synonym smoSynonym = null;

		/// <summary>
		/// Filled by LocalRefresh with the creation time in the "g" pattern of the current culture;
		/// it stays empty until read and is emptied again after a failed read.
		/// </summary>
		private string dateCreated = string.Empty;
		
		private string dateLastModified = string.Empty;

		#endregion

		#region Public Properties

		[Browsable( false )]
		public override bool CanDelete
		{
			get
			{
				// Delete goes straight to Drop on the SMO object, so the synonym is removed from
				// the server, not only from the tree.
				return true;
			}
		}

		[Browsable( false )]
		[XmlIgnore]
		public override bool ContainsDynamicItems
		{
			get
			{
				return false;
			}
		}

		[Browsable( false )]
		[XmlIgnore]
		public virtual Microsoft.SqlServer.Management.Smo.Synonym SMOSynonym
		{
			get
			{
				return this.smoSynonym;
			}
		}

		#endregion

		#region Public Properties - Released to ExtendedProperties

		[
		Category( "Base Object" ),
		DisplayName( "Database Name" )
		]
		public string BaseDatabase
		{
			get
			{
				try
				{
					// Together, the null check and the catch make a missing wrapper and an SMO
					// read error both give an empty string rather than an exception; the next
					// three properties follow the same rule.
					if ( null != this.SMOSynonym )
						return this.SMOSynonym.BaseDatabase;
				}
				catch ( Microsoft.SqlServer.Management.Smo.SmoException ) { }

				return string.Empty;
			}
		}
		
		[
		Category( "Base Object" ),
		DisplayName( "Object Name" )
		]
		public string BaseObject
		{
			get
			{
				try
				{
					if ( null != this.SMOSynonym )
						return this.SMOSynonym.BaseObject;
				}
				catch ( Microsoft.SqlServer.Management.Smo.SmoException ) { }

				return string.Empty;
			}
		}
		
		[
		Category( "Base Object" ),
		DisplayName( "Schema" )
		]
		public string BaseSchema
		{
			get
			{
				try
				{
					if ( null != this.SMOSynonym )
						return this.SMOSynonym.BaseSchema;
				}
				catch ( Microsoft.SqlServer.Management.Smo.SmoException ) { }

				return string.Empty;
			}
		}
		
		[
		Category( "Base Object" ),
		DisplayName( "Server Name" )
		]
		public string BaseServer
		{
			get
			{
				try
				{
					if ( null != this.SMOSynonym )
						return this.SMOSynonym.BaseServer;
				}
				catch ( Microsoft.SqlServer.Management.Smo.SmoException ) { }

				return string.Empty;
			}
		}
		
		[DisplayName( "Date Created" )]
		public string DateCreated
		{
			get
			{
				if ( 0 == this.dateCreated.Length )
					return "N/A";

				return this.dateCreated;
			}
		}

		[DisplayName( "Date Last Modified" )]
		public string DateLastModified
		{
			get
			{
				if ( 0 == this.dateLastModified.Length )
					return "N/A";

				return this.dateLastModified;
			}
		}

		#endregion

		#region Constructors

		public Synonym( Microsoft.SqlServer.Management.Smo.Synonym smoSynonym ): base( smoSynonym )
		{
			this.smoSynonym = smoSynonym;
			// Every flag is false here, so of LocalRefresh only the date read at its end runs.
			this.LocalRefresh( false, false, false, false );
		}

		#endregion

		#region Public Methods - Overrides

		public override void Delete()
		{
			if ( null != this.SMOSynonym )
				this.SMOSynonym.Drop();
		}

		public override void Refresh( bool callBaseRefresh, bool removeDynamicItems, bool updateDisplayName, bool refreshSMOObject )
		{
			this.LocalRefresh( callBaseRefresh, removeDynamicItems, updateDisplayName, refreshSMOObject );
		}

		#endregion

		#region Private Methods

		private void LocalRefresh( bool callBaseRefresh, bool removeDynamicItems, bool updateDisplayName, bool refreshSMOObject )
		{
			if ( removeDynamicItems )
				this.RemoveDynamicItems();

			if ( refreshSMOObject )
				this.RefreshSMOObject();

			if ( callBaseRefresh )
				base.Refresh( callBaseRefresh, false, false, false );

			if ( updateDisplayName )
				this.UpdateDisplayName();

			// When the wrapper is null the previous date strings are kept unchanged; each date is
			// read in its own try so one failed read does not block the other.
			if ( null != this.SMOSynonym )
			{
				try { this.dateCreated = this.SMOSynonym.CreateDate.ToString( "g" ); }
				catch ( Microsoft.SqlServer.Management.Smo.SmoException ) { this.dateCreated = string.Empty; }

				try { this.dateLastModified = this.SMOSynonym.DateLastModified.ToString( "g" ); }
				catch ( Microsoft.SqlServer.Management.Smo.SmoException ) { this.dateLastModified = string.Empty; }
			}
		}

		#endregion
	}
}
