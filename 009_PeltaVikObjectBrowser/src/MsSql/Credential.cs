/*
 * Wraps an SMO server credential as a browser node that shows its identity and its creation and
 * modification dates, and lets the credential be dropped. The constructor stores the SMO object
 * and runs LocalRefresh with every flag off, which reads both dates at once. Later Refresh calls
 * go through the same LocalRefresh. The dates are kept as preformatted strings, while Identity is
 * read from SMO on each access.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;

using Microsoft.SqlServer.Management.Smo;

using PeltaVik;
using PeltaVik.Design;

namespace PeltaVik.ObjectBrowser.MsSql
{
	[
	Serializable(),
	Description( "" ),
	Editor( typeof( ObjectBaseEditor ), typeof( System.Drawing.Design.UITypeEditor ) ),
	System.Xml.Serialization.XmlSerializerAssembly( "PeltaVik.ObjectBrowser.XmlSerializers" ),
	TypeConverter( typeof( PeltaVik.ComponentModel.ObjectBaseConverter ) )
	]
	public class Credential : MsSqlNamedSource
	{
		/// <summary>
		/// Date Created
		/// </summary>
		private string dateCreated = string.Empty;
		/// <summary>
		/// Date Last Modified
		/// </summary>
		private string dateLastModified = string.Empty;

		/// <summary>
		/// Set once in the constructor. The properties here read through SMOCredential, so a null
		/// object makes them return empty text or "N/A".
		/// </summary>
		private readonly Microsoft.SqlServer.Management.Smo.Credential smoCredential;

		#region Overridden Properties

		[Browsable( false )]
		public override bool CanDelete
		{
			get { return true; }
		}

		#endregion

		#region Non-Browsable Properties

		[Browsable( false )]
		[System.Xml.Serialization.XmlIgnore]
		public Microsoft.SqlServer.Management.Smo.Credential SMOCredential
		{
			get { return smoCredential; }
		}

		#endregion

		#region Extended Properties

		[DisplayName( "Identity" )]
		public string Identity
		{
			get
			{
				// An SmoException while reading the identity is swallowed and falls through to the
				// empty string, the same result as a null SMO object.
				try
				{
					if ( SMOCredential != null )
					{
						return SMOCredential.Identity;
					}
				}
				catch ( SmoException )
				{
				}
				
				return string.Empty;
			}
		}

		[DisplayName( "Date Created" )]
		public string DateCreated
		{
			get
			{
				// An empty string marks a date whose read failed or never ran, so the grid shows
				// "N/A" instead of a blank.
				if ( dateCreated.Length == 0 )
				{
					return "N/A";
				}

				return dateCreated;
			}
		}

		[DisplayName( "Date Last Modified" )]
		public string DateLastModified
		{
			get
			{
				if ( dateLastModified.Length == 0 )
				{
					return "N/A";
				}

				return dateLastModified;
			}
		}

		#endregion

		public Credential( Microsoft.SqlServer.Management.Smo.Credential smoCredential )
			: base( smoCredential )
		{
			this.smoCredential = smoCredential;
			LocalRefresh( false, false, false, false );
		}

		#region Public Method Overrides

		public override void Delete()
		{
			if ( SMOCredential != null )
			{
				// Drop removes the credential on the server; with a null SMO object this method
				// does nothing.
				SMOCredential.Drop();
			}
		}

		public override void Refresh( bool callBaseRefresh, bool removeDynamicItems, bool updateDisplayName, bool refreshSMOObject )
		{
			LocalRefresh( callBaseRefresh, removeDynamicItems, updateDisplayName, refreshSMOObject );
		}

		#endregion

		#region Private Methods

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
				// Only callBaseRefresh is passed on, so the base refresh does not repeat the
				// removal, SMO refresh or display name update done just above.
				base.Refresh( callBaseRefresh, false, false, false );
			}
			if ( updateDisplayName )
			{
				UpdateDisplayName();
			}

			// Unlike the lazily loaded siblings, both dates are read on every refresh. "g" gives
			// the current culture's short date and short time, and a failed read stores the empty
			// string, which is shown as "N/A".
			if ( SMOCredential != null )
			{
				try
				{
					dateCreated = SMOCredential.CreateDate.ToString( "g" );
				}
				catch ( SmoException )
				{
					dateCreated = string.Empty;
				}

				try
				{
					dateLastModified = SMOCredential.DateLastModified.ToString( "g" );
				}
				catch ( SmoException )
				{
					dateLastModified = string.Empty;
				}
			}
		}

		#endregion
	}
}
