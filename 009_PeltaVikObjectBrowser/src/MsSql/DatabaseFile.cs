/*
 * Abstract base for database file nodes that adds rename and drop on top of MsSqlNamedSource. The
 * Name setter renames the file on the server through the stored SMO file object and raises the
 * before and after name events around the rename. Delete drops the file, and the node reports no
 * dynamic items.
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
	public abstract class DatabaseFile : MsSqlNamedSource
	{
		private readonly Microsoft.SqlServer.Management.Smo.DatabaseFile smoDatabaseFile;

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

		public override bool ContainsDynamicItems
		{
			get { return false; }
		}

		/// <summary>
		/// Gets or sets the name of the database file.
		/// </summary>
		[ReadOnly( false )]
		public override string Name
		{
			get
			{
				return base.Name;
			}
			set
			{
				// Null becomes empty and spaces are trimmed, so " data2 " matches a file named
				// "data2" and nothing happens. The comparison is against the SMO name, not
				// base.Name.
				string name = value ?? string.Empty;
				name = name.Trim();

				if ( SMODatabaseFile != null && name != SMODatabaseFile.Name )
				{
					BeforeNameChangedEventArgs beforeRename = new BeforeNameChangedEventArgs( SMODatabaseFile.Name, name, ValidateResult.Valid );
					OnBeforeNameChanged( beforeRename );

					if ( !beforeRename.Cancel )
					{
						// Renames to the NewName held by the event args rather than the local
						// value. The following Refresh runs before the after-name event is raised
						// and the node is marked modified.
						SMODatabaseFile.Rename( beforeRename.NewName );
						Refresh();
						OnAfterNameChanged();
						Modified = true;
					}
				}
			}
		}

		[Browsable( false )]
		[System.Xml.Serialization.XmlIgnore]
		public virtual Microsoft.SqlServer.Management.Smo.DatabaseFile SMODatabaseFile
		{
			get { return smoDatabaseFile; }
		}

		#endregion

		public DatabaseFile( Server server, Microsoft.SqlServer.Management.Smo.DatabaseFile smoDatabaseFile )
			: base( server, smoDatabaseFile )
		{
			this.smoDatabaseFile = smoDatabaseFile;
		}

		#region Public Methods

		public override void Delete()
		{
			if ( SMODatabaseFile != null )
			{
				SMODatabaseFile.Drop();
			}
		}

		#endregion
	}
}
