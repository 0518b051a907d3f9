/*
 * Represents an SMO file group as a browser node with rename, drop, default and read-only flags,
 * and a cached size. The size string loads on the first read of Size, or eagerly in LocalRefresh
 * when ShouldRetrievePropertiesResolved is true. LocalRefresh clears the loaded flag, so each
 * refresh forces a new read. The Name setter renames the file group on the server and raises the
 * before and after name events.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;

using Microsoft.SqlServer.Management.Smo;

using PeltaVik.Design;
using PeltaVik.IO;

namespace PeltaVik.ObjectBrowser.MsSql
{
	[
	Description( "" ),
	Editor( typeof( ObjectBaseEditor ), typeof( System.Drawing.Design.UITypeEditor ) ),
	TypeConverter( typeof( PeltaVik.ComponentModel.ObjectBaseConverter ) )
	]
	public class FileGroup : MsSqlNamedSource
	{

		/// <summary>
		/// Size (MB)
		/// </summary>
		[NonSerialized]
		private string size = string.Empty;
		/// <summary>
		/// Set after any load attempt, so a failed load shows "Unknown" until the next refresh
		/// instead of being retried.
		/// </summary>
		[NonSerialized]
		private bool sizeLoaded = false;

		private readonly Microsoft.SqlServer.Management.Smo.FileGroup smoFileGroup;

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

		/// <summary>
		/// Gets or sets the name of the file group.
		/// </summary>
		public override string Name
		{
			get
			{
				return base.Name;
			}
			set
			{
				string name = value ?? string.Empty;
				// Null becomes empty and surrounding spaces are trimmed. If the result equals the
				// server name, no event is raised and no rename is sent.
				name = name.Trim();

				if ( SMOFileGroup != null && name != SMOFileGroup.Name )
				{
					BeforeNameChangedEventArgs beforeRename = new BeforeNameChangedEventArgs( SMOFileGroup.Name, name, ValidateResult.Valid );
					OnBeforeNameChanged( beforeRename );

					if ( !beforeRename.Cancel )
					{
						// Uses the NewName held by the event args. The node then refreshes before
						// the after-name event is raised and the node is marked modified.
						SMOFileGroup.Rename( beforeRename.NewName );
						Refresh();
						OnAfterNameChanged();
						Modified = true;
					}
				}
			}
		}

		[Browsable( false )]
		[System.Xml.Serialization.XmlIgnore]
		public virtual Microsoft.SqlServer.Management.Smo.FileGroup SMOFileGroup
		{
			get { return smoFileGroup; }
		}

		[DisplayName( "Is Default" )]
		public bool IsDefault
		{
			get
			{
				try
				{
					if ( SMOFileGroup != null )
					{
						return SMOFileGroup.IsDefault;
					}
				}
				catch ( SmoException )
				{
				}
				
				return false;
			}
		}

		[DisplayName( "Is Read-only" )]
		public bool IsReadOnly
		{
			get
			{
				try
				{
					if ( SMOFileGroup != null )
					{
						// Read from SMO on every access. A null SMO object or an SmoException
						// yields false.
						return SMOFileGroup.ReadOnly;
					}
				}
				catch ( SmoException )
				{
				}
				
				return false;
			}
		}

		public string Size
		{
			get
			{
				if ( !sizeLoaded )
				{
					LoadSize();
				}

				if ( size.Length == 0 )
				{
					return "Unknown";
				}

				return size;
			}
		}

		#endregion

		public FileGroup( Server server, Microsoft.SqlServer.Management.Smo.FileGroup smoFileGroup )
			: base( server, smoFileGroup )
		{
			this.smoFileGroup = smoFileGroup;

			LocalRefresh( false, false, false, false );
		}

		#region Public Methods

		public override void Delete()
		{
			if ( SMOFileGroup != null )
			{
				SMOFileGroup.Drop();
			}
		}

		public override void Refresh( bool callBaseRefresh, bool removeDynamicItems, bool updateDisplayName, bool refreshSMOObject )
		{
			LocalRefresh( callBaseRefresh, removeDynamicItems, updateDisplayName, refreshSMOObject );
		}

		#endregion

		#region Protected Methods

		private void LoadSize()
		{
			// For example, a reported 2048 is divided down to 2 before being passed to the
			// megabyte formatter.
			try
			{
				// SMO reports the size in kilobytes; it is converted to megabytes here. Any exception,
				// not only SmoException, leaves the value empty.
				size = FileSizeEx.ConvertMegabyteToString( SMOFileGroup.Size / 1024 );
			}
			catch ( Exception )
			{
				size = string.Empty;
			}

			sizeLoaded = true;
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
				// Only callBaseRefresh is forwarded, so the base does not repeat the removal, SMO
				// refresh or display name update.
				base.Refresh( callBaseRefresh, false, false, false );
			}
			if ( updateDisplayName )
			{
				UpdateDisplayName();
			}

			if ( SMOFileGroup != null )
			{
				// Reset flags
				sizeLoaded = false;

				// Preloads the size when ShouldRetrievePropertiesResolved is true; otherwise the
				// first read of Size triggers LoadSize.
				if ( ShouldRetrievePropertiesResolved )
				{
					LoadSize();
				}
			}
		}

		#endregion
	}
}
