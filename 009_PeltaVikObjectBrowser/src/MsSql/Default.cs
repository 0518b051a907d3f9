/*
 * Represents an SMO default as a browser node. It adds a lazily cached creation date to the drop
 * and bound-object listing inherited from DefaultRuleBase. The constructor runs LocalRefresh with
 * every flag off, which clears the cache flag and preloads the date only when
 * ShouldRetrievePropertiesResolved is true.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;

using Microsoft.SqlServer.Management.Smo;

using PeltaVik.Design;

namespace PeltaVik.ObjectBrowser.MsSql
{
	[
	Description( "" ),
	Editor( typeof( ObjectBaseEditor ), typeof( System.Drawing.Design.UITypeEditor ) ),
	TypeConverter( typeof( PeltaVik.ComponentModel.ObjectBaseConverter ) )
	]
	public class Default : DefaultRuleBase
	{
		/// <summary>
		/// Date Created
		/// </summary>
		[NonSerialized]
		private string dateCreated = string.Empty;
		[NonSerialized]
		private bool dateCreatedLoaded = false;

		private readonly Microsoft.SqlServer.Management.Smo.Default smoDefault;

		#region Extended Properties

		[DisplayName( "Date Created" )]
		public string DateCreated
		{
			get
			{
				// The date is read from SMO on first access and then cached. A failed read caches
				// the empty string, which is shown as "N/A" until the next refresh.
				if ( !dateCreatedLoaded )
				{
					LoadDateCreated();
				}

				if ( dateCreated.Length == 0 )
				{
					return "N/A";
				}

				return dateCreated;
			}
		}

		#endregion

		#region Non-Browsable Properties

		[Browsable( false )]
		[System.Xml.Serialization.XmlIgnore]
		public virtual Microsoft.SqlServer.Management.Smo.Default SMODefault
		{
			get { return smoDefault; }
		}

		#endregion

		public Default( Server server, Microsoft.SqlServer.Management.Smo.Default smoDefault )
			: base( server, smoDefault )
		{
			this.smoDefault = smoDefault;

			LocalRefresh( false, false, false, false );
		}

		public override void Refresh( bool callBaseRefresh, bool removeDynamicItems, bool updateDisplayName, bool refreshSMOObject )
		{
			LocalRefresh( callBaseRefresh, removeDynamicItems, updateDisplayName, refreshSMOObject );
		}

		#region Protected Methods

		private void LoadDateCreated()
		{
			try
			{
				dateCreated = SMODefault.CreateDate.ToString( "g" );
			}
			catch ( SmoException )
			{
				dateCreated = string.Empty;
			}

			dateCreatedLoaded = true;
		}

		private void LocalRefresh( bool callBaseRefresh, bool removeDynamicItems, bool updateDisplayName, bool refreshSMOObject )
		{
			if ( removeDynamicItems )
			{
				RemoveDynamicItems();
			}
			if ( refreshSMOObject )
			{
				RefreshSMOObject();
			}
			if ( callBaseRefresh )
			{
				// Only callBaseRefresh is forwarded, so the base refresh does not redo the earlier
				// steps.
				base.Refresh( callBaseRefresh, false, false, false );
			}
			if ( updateDisplayName )
			{
				UpdateDisplayName();
			}

			if ( SMODefault != null )
			{
				// Reset flags
				dateCreatedLoaded = false;

				// The date loads eagerly only when ShouldRetrievePropertiesResolved is set;
				// otherwise the getter loads it on demand.
				if ( ShouldRetrievePropertiesResolved )
				{
					LoadDateCreated();
				}
			}
		}

		#endregion
	}
}
