/*
 * Represents an SMO database role as a browser node with rename, drop, owner, fixed-role status
 * and creation and modification dates. The two dates are cached as formatted strings with loaded
 * flags. They load on first read, or eagerly in LocalRefresh when ShouldRetrievePropertiesResolved
 * is true. LocalRefresh clears the flags first, so a refresh forces a new read. Sorting puts fixed
 * roles ahead of other roles before falling back to the base comparison.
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
	public class DatabaseRole : MsSqlNamedSource
	{
		/// <summary>
		/// Date Created
		/// </summary>
		[NonSerialized]
		private string dateCreated = string.Empty;
		/// <summary>
		/// True after any load attempt, including a failed one, so the getter does not retry until
		/// LocalRefresh resets the flag.
		/// </summary>
		[NonSerialized]
		private bool dateCreatedLoaded = false;
		/// <summary>
		/// Date Last Modified
		/// </summary>
		[NonSerialized]
		private string dateLastModified = string.Empty;
		[NonSerialized]
		private bool dateLastModifiedLoaded = false;

		private readonly Microsoft.SqlServer.Management.Smo.DatabaseRole smoDatabaseRole;

		#region Public Properties

		[Browsable( false )]
		public override bool CanDelete
		{
			get { return true; }
		}

		[Browsable( false )]
		public override bool CanRename
		{
			get { return true; }
		}

		[Browsable( false )]
		[System.Xml.Serialization.XmlIgnore]
		public override bool ContainsDynamicItems
		{
			get { return false; }
		}

		public override string Name
		{
			get
			{
				return base.Name;
			}
			set
			{
				string name = value ?? string.Empty;
				name = name.Trim();

				// The input is null-coalesced and trimmed before it is compared with the server
				// name. An equal name raises no events and sends nothing to the server.
				if ( SMODatabaseRole != null && name != SMODatabaseRole.Name )
				{
					BeforeNameChangedEventArgs beforeRename = new BeforeNameChangedEventArgs( SMODatabaseRole.Name, name, ValidateResult.Valid );
					OnBeforeNameChanged( beforeRename );

					if ( !beforeRename.Cancel )
					{
						// The rename uses NewName from the event args. Refresh then updates the
						// node before OnAfterNameChanged runs and the node is marked modified.
						SMODatabaseRole.Rename( beforeRename.NewName );
						Refresh();
						OnAfterNameChanged();
						Modified = true;
					}
				}
			}
		}

		[Browsable( false )]
		[System.Xml.Serialization.XmlIgnore]
		public virtual Microsoft.SqlServer.Management.Smo.DatabaseRole SMODatabaseRole
		{
			get { return smoDatabaseRole; }
		}

		#endregion

		#region Extended Properties

		[DisplayName( "Date Created" )]
		public string DateCreated
		{
			get
			{
				if ( !dateCreatedLoaded )
				{
					LoadDateCreated();
				}

				// An empty cache after loading means the read failed, which is shown as "N/A".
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
				if ( !dateLastModifiedLoaded )
				{
					LoadDateLastModified();
				}

				if ( dateLastModified.Length == 0 )
				{
					return "N/A";
				}

				return dateLastModified;
			}
		}

		[DisplayName( "Is Fixed Role" )]
		public bool IsFixedRole
		{
			get
			{
				try
				{
					// Read from SMO on every access. A null SMO object or an SmoException gives
					// false, which also decides the ordering in SortCompare.
					if ( SMODatabaseRole != null )
					{
						return SMODatabaseRole.IsFixedRole;
					}
				}
				catch ( SmoException )
				{
				}

				return false;
			}
		}

		public string Owner
		{
			get
			{
				try
				{
					if ( SMODatabaseRole != null )
					{
						return SMODatabaseRole.Owner;
					}
				}
				catch ( SmoException )
				{
				}

				return string.Empty;
			}
		}

		#endregion

		public DatabaseRole( Server server, Microsoft.SqlServer.Management.Smo.DatabaseRole smoDatabaseRole )
			: base( server, smoDatabaseRole )
		{
			this.smoDatabaseRole = smoDatabaseRole;

			LocalRefresh( false, false, false, false );
		}

		#region Public Methods

		public override void Delete()
		{
			if ( SMODatabaseRole != null )
			{
				SMODatabaseRole.Drop();
			}
		}

		public override void Refresh( bool callBaseRefresh, bool removeDynamicItems, bool updateDisplayName, bool refreshSMOObject )
		{
			LocalRefresh( callBaseRefresh, removeDynamicItems, updateDisplayName, refreshSMOObject );
		}

		public override int SortCompare( SourceObjectBase source )
		{
			// Fixed roles sort first: a fixed role compared with a non-fixed one returns -1, and
			// the reverse returns 1. Two roles of the same kind, or a source of another type, fall
			// through to the base comparison.
			if ( source is DatabaseRole )
			{
				DatabaseRole drSource = source as DatabaseRole;

				if ( IsFixedRole && !drSource.IsFixedRole )
				{
					return -1;
				}

				if ( !IsFixedRole && drSource.IsFixedRole )
				{
					return 1;
				}
			}

			return base.SortCompare( source );
		}

		#endregion

		#region Protected Methods

		private void LoadDateCreated()
		{
			try
			{
				// "g" gives the current culture's short date and short time. An SmoException
				// stores the empty string.
				dateCreated = SMODatabaseRole.CreateDate.ToString( "g" );
			}
			catch ( SmoException )
			{
				dateCreated = string.Empty;
			}

			dateCreatedLoaded = true;
		}

		private void LoadDateLastModified()
		{
			try
			{
				dateLastModified = SMODatabaseRole.DateLastModified.ToString( "g" );
			}
			catch ( SmoException )
			{
				dateLastModified = string.Empty;
			}

			dateLastModifiedLoaded = true;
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
				// The base refresh receives only callBaseRefresh, so the other steps do not run
				// twice.
				base.Refresh( callBaseRefresh, false, false, false );
			}
			if ( updateDisplayName )
			{
				UpdateDisplayName();
			}

			if ( SMODatabaseRole != null )
			{
				// Reset flags
				dateCreatedLoaded = false;
				dateLastModifiedLoaded = false;

				// When ShouldRetrievePropertiesResolved is true, both dates are read now,
				// including during construction. Otherwise they wait for the first getter call.
				if ( ShouldRetrievePropertiesResolved )
				{
					LoadDateCreated();
					LoadDateLastModified();
				}
			}
		}

		#endregion
	}
}
