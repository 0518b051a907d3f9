/*
 * Wraps an SMO table for the object browser and supplies the child items shown in its key and
 * constraint folders. Check constraints, foreign keys and default constraints are built on demand
 * into read-only lists under LockConnection. They stay cached until RefreshFolder or
 * RefreshSMOObject clears them through the protected setters. Space and date values are fetched
 * only by RetrieveProperties, with flags that let the display tell "Not Retrieved" apart from a
 * failed read, and every Refresh clears those flags again. Most other properties read SMO on each
 * get and turn an SmoException into false, zero or an empty string.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;

using PeltaVik.ComponentModel;
using PeltaVik.Design;
using PeltaVik.IO;


namespace PeltaVik.ObjectBrowser.MsSql
{
	[
	Description( "Table" ),
	Editor( typeof( ObjectBaseEditor ), typeof( System.Drawing.Design.UITypeEditor ) ),
	TypeConverter( typeof( ObjectBaseConverter ) ),
	]
	public class Table : TableViewBase
	{
		#region Private Member Variables

		/// <summary>
		/// Assigned once by the constructor; a null value leaves every SMO-backed property at its
		/// fallback value and skips folder population.
		/// </summary>
		private readonly Microsoft.SqlServer.Management.Smo.Table smoTable = null;

		[NonSerialized]
		private IList<CheckConstraint> checkConstraints = null; // Checks

		/// <summary>
		/// The four Loaded flags are set by the Load methods and cleared by LocalRefresh; while a
		/// flag is false, the matching property shows "Not Retrieved" whatever its string holds.
		/// </summary>
		[NonSerialized]
		private bool dataSpaceUsedLoaded = false;

		[NonSerialized]
		private bool dateCreatedLoaded = false;

		[NonSerialized]
		private bool dateLastModifiedLoaded = false;

		[NonSerialized]
		private IList<DefaultConstraint> defaultConstraints = null; // Columns

		[NonSerialized]
		private IList<ForeignKey> foreignKeys = null;

		[NonSerialized]
		private bool indexSpaceUsedLoaded = false;

		/// <summary>
		/// Empty after a failed read, which the property shows as "Unknown"; the date fields use
		/// "N/A" for the same case.
		/// </summary>
		private string dataSpaceUsed = string.Empty;
		
		private string dateCreated = string.Empty;
		
		private string dateLastModified = string.Empty;

		private string indexSpaceUsed = string.Empty;

		#endregion

		#region Public Properties

		[Browsable( false )]
		public override bool IsSystemObject
		{
			get
			{
				try
				{
					// A missing wrapper or an SMO read error reports false, the same answer as for
					// a non-system table.
					if ( null != this.SMOTable )
						return this.SMOTable.IsSystemObject;
				}
				catch ( Microsoft.SqlServer.Management.Smo.SmoException ) { }

				return false;
			}
		}
		
		[Browsable( false )]
		[XmlIgnore]
		public virtual Microsoft.SqlServer.Management.Smo.Table SMOTable
		{
			get
			{
				return this.smoTable;
			}
		}
		
		[Browsable( false )]
		[XmlIgnore]
		public IList<CheckConstraint> CheckConstraints
		{
			get
			{
				// The null test is repeated after LockConnection succeeds, so a list filled by
				// another caller in between is not rebuilt; if the lock is not obtained the getter
				// returns the current value, which is null on first use.
				if ( null == this.checkConstraints && this.LockConnection() )
				{
					try
					{
						if ( null == this.checkConstraints && null != this.SMOTable )
						{
							List<CheckConstraint> constraints = new List<CheckConstraint>();

							foreach ( Microsoft.SqlServer.Management.Smo.Check check in this.SMOTable.Checks )
							{
								CheckConstraint constraint = new CheckConstraint( check );
								constraint.Server = this.Server;
								
								constraints.Add( constraint );
							}

							// The list is exposed read-only, so callers cannot add or remove
							// constraints; it is replaced as a whole rather than edited.
							this.checkConstraints = constraints.AsReadOnly();
						}
					}
					finally
					{
						this.UnlockConnection();
					}
				}

				return this.checkConstraints;
			}
			// The assigned value is never stored: any set, whatever its value, only drops the
			// cached list so the next get rebuilds it from SMO.
			protected set
			{
				if ( null != this.checkConstraints && this.LockConnection() )
				{
					try
					{
						if ( null != this.checkConstraints )
							this.checkConstraints = null;
					}
					finally
					{
						this.UnlockConnection();
					}
				}
			}
		}
		
		[DisplayName( "Data Space Used" )]
		public string DataSpaceUsed
		{
			get
			{
				// Three states: "Not Retrieved" before RetrieveProperties or after a refresh,
				// "Unknown" when the load failed, and otherwise the converted size text.
				if ( !this.dataSpaceUsedLoaded )
					return "Not Retrieved";

				if ( 0 == this.dataSpaceUsed.Length )
					return "Unknown";

				return this.dataSpaceUsed;
			}
		}
		
		[DisplayName( "Date Created" )]
		public string DateCreated
		{
			get
			{
				if ( !this.dateCreatedLoaded )
					return "Not Retrieved";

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
				if ( !this.dateLastModifiedLoaded )
					return "Not Retrieved";

				if ( 0 == this.dateLastModified.Length )
					return "N/A";

				return this.dateLastModified;
			}
		}
		
		[
		Category( "File Groups" ),
		DisplayName( "File Group" )
		]
		public string FileGroup
		{
			get
			{
				try
				{
					if ( null != this.SMOTable )
						return this.SMOTable.FileGroup;
				}
				catch ( Microsoft.SqlServer.Management.Smo.SmoException ) { }

				return string.Empty;
			}
		}
		
		[Browsable( false )]
		[XmlIgnore]
		public IList<DefaultConstraint> DefaultConstraints
		{
			get
			{
				// Loading goes through the public LoadDefaultConstraints, which callers can also
				// invoke directly to fill the cache.
				if ( null == this.defaultConstraints )
					this.LoadDefaultConstraints();
				
				return this.defaultConstraints;
			}
			protected set
			{
				if ( null != this.defaultConstraints && this.LockConnection() )
				{
					try
					{
						if ( null != this.defaultConstraints )
							this.defaultConstraints = null;
					}
					finally
					{
						this.UnlockConnection();
					}
				}
			}
		}

		[Browsable( false )]
		[XmlIgnore]
		public IList<ForeignKey> ForeignKeys
		{
			get
			{
				if ( null == this.foreignKeys && this.LockConnection() )
				{
					try
					{
						// Built the same way as the check list, under the lock with a second null
						// test, then frozen read-only.
						if ( null == this.foreignKeys && null != this.SMOTable )
						{
							List<ForeignKey> keys = new List<ForeignKey>();
							
							foreach ( Microsoft.SqlServer.Management.Smo.ForeignKey key in this.SMOTable.ForeignKeys )
							{
								ForeignKey constraint = new ForeignKey( key );
								constraint.Server = this.Server;
								
								keys.Add( constraint );
							}

							this.foreignKeys = keys.AsReadOnly();
						}
					}
					finally
					{
						this.UnlockConnection();
					}
				}

				return this.foreignKeys;
			}
			protected set
			{
				// As with CheckConstraints, the set only clears the cache.
				if ( null != this.foreignKeys && this.LockConnection() )
				{
					try
					{
						if ( null != this.foreignKeys )
							this.foreignKeys = null;
					}
					finally
					{
						this.UnlockConnection();
					}
				}
			}
		}

		[
		Category( "Triggers" ),
		DisplayName( "Has After Trigger" )
		]
		public bool HasAfterTrigger
		{
			get
			{
				try
				{
					if ( null != this.SMOTable )
						return this.SMOTable.HasAfterTrigger;
				}
				catch ( Microsoft.SqlServer.Management.Smo.SmoException ) { }

				return false;
			}
		}

		[
		Category( "Indexes" ),
		DisplayName( "Has Clustered Index" )
		]
		public bool HasClusteredIndex
		{
			get
			{
				try
				{
					if ( null != this.SMOTable )
						return this.SMOTable.HasClusteredIndex;
				}
				catch ( Microsoft.SqlServer.Management.Smo.SmoException ) { }

				return false;
			}
		}
		
		[
		Category( "Triggers" ),
		DisplayName( "Has Delete Trigger" )
		]
		public bool HasDeleteTrigger
		{
			get
			{
				try
				{
					if ( null != this.SMOTable )
						return this.SMOTable.HasDeleteTrigger;
				}
				catch ( Microsoft.SqlServer.Management.Smo.SmoException ) { }

				return false;
			}
		}

		[
		Category( "Indexes" ),
		DisplayName( "Has Index" )
		]
		public bool HasIndex
		{
			get
			{
				try
				{
					if ( null != this.SMOTable )
						return this.SMOTable.HasIndex;
				}
				catch ( Microsoft.SqlServer.Management.Smo.SmoException ) { }

				return false;
			}
		}

		[
		Category( "Triggers" ),
		DisplayName( "Has Insert Trigger" )
		]
		public bool HasInsertTrigger
		{
			get
			{
				try
				{
					if ( null != this.SMOTable )
						return this.SMOTable.HasInsertTrigger;
				}
				catch ( Microsoft.SqlServer.Management.Smo.SmoException ) { }

				return false;
			}
		}

		[
		Category( "Triggers" ),
		DisplayName( "Has Instead Of Trigger" )
		]
		public bool HasInsteadOfTrigger
		{
			get
			{
				try
				{
					if ( null != this.SMOTable )
						return this.SMOTable.HasInsteadOfTrigger;
				}
				catch ( Microsoft.SqlServer.Management.Smo.SmoException ) { }

				return false;
			}
		}
		
		[
		Category( "Triggers" ),
		DisplayName( "Has Update Trigger" )
		]
		public bool HasUpdateTrigger
		{
			get
			{
				try
				{
					if ( null != this.SMOTable )
						return this.SMOTable.HasUpdateTrigger;
				}
				catch ( Microsoft.SqlServer.Management.Smo.SmoException ) { }

				return false;
			}
		}

		[
		Category( "Indexes" ),
		DisplayName( "Index Space Used" )
		]
		public string IndexSpaceUsed
		{
			get
			{
				if ( !this.indexSpaceUsedLoaded )
					return "Not Retrieved";

				if ( 0 == this.indexSpaceUsed.Length )
					return "Unknown";

				return this.indexSpaceUsed;
			}
		}
		
		[
		Category( "Indexes" ),
		DisplayName( "Is Indexable" )
		]
		public bool IsIndexable
		{
			get
			{
				try
				{
					if ( null != this.SMOTable )
						return this.SMOTable.IsIndexable;
				}
				catch ( Microsoft.SqlServer.Management.Smo.SmoException ) { }

				return false;
			}
		}
		
		[DisplayName( "Is Partitioned" )]
		public bool IsPartitioned
		{
			get
			{
				try
				{
					if ( null != this.SMOTable )
						return this.SMOTable.IsPartitioned;
				}
				catch ( Microsoft.SqlServer.Management.Smo.SmoException ) { }

				return false;
			}
		}

		[DisplayName( "Replicated" )]
		public bool Replicated
		{
			get
			{
				try
				{
					if ( null != this.SMOTable )
						return this.SMOTable.Replicated;
				}
				catch ( Microsoft.SqlServer.Management.Smo.SmoException ) { }

				return false;
			}
		}
		
		[DisplayName( "Row Count" )]
		public long RowCount
		{
			get
			{
				try
				{
					// RowCount is read from SMO on each get; zero is returned for an empty table
					// and also when the read fails or no wrapper exists.
					if ( null != this.SMOTable )
						return this.SMOTable.RowCount;
				}
				catch ( Microsoft.SqlServer.Management.Smo.SmoException ) { }

				return 0;
			}
		}
		
		[
		Category( "File Groups" ),
		DisplayName( "Text File Group" )
		]
		public string TextFileGroup
		{
			get
			{
				try
				{
					if ( null != this.SMOTable )
						return this.SMOTable.TextFileGroup;
				}
				catch ( Microsoft.SqlServer.Management.Smo.SmoException ) { }

				return string.Empty;
			}
		}

		#endregion

		#region Constructors

		public Table( Server server, Microsoft.SqlServer.Management.Smo.Table smoTable ): base( server, smoTable )
		{
			this.smoTable = smoTable;
			// With every flag false, this only leaves the four Loaded flags false, so space and
			// dates show "Not Retrieved" until RetrieveProperties runs.
			this.LocalRefresh( false, false, false, false );
		}

		#endregion

		#region Public Methods - Overrides

		public override void PopulateFolder( SourceFolderBase folder )
		{
			// The base class fills its own items first; this method then appends key and
			// constraint items for the folder's child type.
			base.PopulateFolder( folder );

			if ( null != this.SMOTable && this.LockConnection() )
			{
				try
				{
					bool addPrimaryKey = false;
					bool addForeignKey = false;
					bool addUniqueKey = false;
					bool addCheckConstraint = false;
					bool addDefaultConstraint = false;

					// The folder's child type selects which groups to add: IndexKey adds primary
					// and foreign keys, Key adds primary, unique and foreign keys, and Constraint
					// adds check and default constraints; any other type adds nothing here.
					if ( folder.ChildSourceType == typeof( PrimaryKey ) )
					{
						addPrimaryKey = true;
					}
					else if ( folder.ChildSourceType == typeof( ForeignKey ) )
					{
						addForeignKey = true;
					}
					else if ( folder.ChildSourceType == typeof( UniqueKey ) )
					{
						addUniqueKey = true;
					}
					else if ( folder.ChildSourceType == typeof( IndexKey ) )
					{
						addPrimaryKey = addForeignKey = true;
					}
					else if ( folder.ChildSourceType == typeof( Key ) )
					{
						addUniqueKey = addForeignKey = addPrimaryKey = true;
					}
					else if ( folder.ChildSourceType == typeof( CheckConstraint ) )
					{
						addCheckConstraint = true;
					}
					else if ( folder.ChildSourceType == typeof( DefaultConstraint ) )
					{
						addDefaultConstraint = true;
					}
					else if ( folder.ChildSourceType == typeof( Constraint ) )
					{
						addCheckConstraint = addDefaultConstraint = true;
					}

					if ( addPrimaryKey || addUniqueKey )
					{
						// Primary and unique keys come from the table's indexes: for a Key folder,
						// an index of type DriPrimaryKey becomes a PrimaryKey, one of type
						// DriUniqueKey becomes a UniqueKey, and every other index is skipped.
						foreach ( Microsoft.SqlServer.Management.Smo.Index index in this.SMOTable.Indexes )
						{
							IndexKey key = null;

							if ( addPrimaryKey && Microsoft.SqlServer.Management.Smo.IndexKeyType.DriPrimaryKey == index.IndexKeyType )
							{
								key = new PrimaryKey( index );
							}
							else if ( addUniqueKey && Microsoft.SqlServer.Management.Smo.IndexKeyType.DriUniqueKey == index.IndexKeyType )
							{
								key = new UniqueKey( index );
							}

							if ( null != key )
								folder.Items.Add( key );
						}
					}

					if ( addForeignKey )
					{
						// Foreign, check and default items reuse the cached lists, so populating
						// again without a refresh shows the same wrapper objects.
						foreach ( ForeignKey key in this.ForeignKeys )
							folder.Items.Add( key );
					}

					if ( addCheckConstraint )
					{
						foreach ( CheckConstraint constraint in this.CheckConstraints )
							folder.Items.Add( constraint );
					}

					if ( addDefaultConstraint )
					{
						foreach ( DefaultConstraint constraint in this.DefaultConstraints )
							folder.Items.Add( constraint );
					}
				}
				finally
				{
					this.UnlockConnection();
				}
			}
		}

		public override void RefreshFolder( SourceFolderBase folder )
		{
			// Refreshing follows the same type groups as PopulateFolder: the matching SMO
			// collection cache is dropped and the local list set to null, so the next populate
			// reads fresh data.
			base.RefreshFolder( folder );

			if ( null != this.SMOTable && this.LockConnection() )
			{
				try
				{
					if ( folder.ChildSourceType == typeof( PrimaryKey ) || folder.ChildSourceType == typeof( UniqueKey )
						|| folder.ChildSourceType == typeof( IndexKey ) || folder.ChildSourceType == typeof( Key ) )
					{
						// When SetFieldValue returns false, the SMO collection's Refresh is called
						// as the fallback.
						if ( !TypeEx.SetFieldValue<Microsoft.SqlServer.Management.Smo.TableViewBase>( this.SMOTable, "m_Indexes", null ) )
							this.SMOTable.Indexes.Refresh();

						this.Indexes = null;
					}

					if ( folder.ChildSourceType == typeof( ForeignKey )
						|| folder.ChildSourceType == typeof( IndexKey ) || folder.ChildSourceType == typeof( Key ) )
					{
						if ( !TypeEx.SetFieldValue<Microsoft.SqlServer.Management.Smo.Table>( this.SMOTable, "m_ForeignKeys", null ) )
							this.SMOTable.ForeignKeys.Refresh();

						this.ForeignKeys = null;
					}

					if ( folder.ChildSourceType == typeof( CheckConstraint ) || folder.ChildSourceType == typeof( Constraint ) )
					{
						if ( !TypeEx.SetFieldValue<Microsoft.SqlServer.Management.Smo.Table>( this.SMOTable, "m_Checks", null ) )
							this.SMOTable.Checks.Refresh();

						this.CheckConstraints = null;
					}

					if ( folder.ChildSourceType == typeof( DefaultConstraint ) || folder.ChildSourceType == typeof( Constraint ) )
					{
						// Default constraints hang off columns, so a DefaultConstraint or
						// Constraint folder resets the column collection rather than a constraint
						// collection.
						if ( !TypeEx.SetFieldValue<Microsoft.SqlServer.Management.Smo.TableViewBase>( this.SMOTable, "m_Columns", null ) )
							this.SMOTable.Columns.Refresh();

						this.DefaultConstraints = null;
					}
				}
				finally
				{
					this.UnlockConnection();
				}
			}
		}

		public override void Refresh( bool callBaseRefresh, bool removeDynamicItems, bool updateDisplayName, bool refreshSMOObject )
		{
			this.LocalRefresh( callBaseRefresh, removeDynamicItems, updateDisplayName, refreshSMOObject );
		}

		public override void RetrieveProperties()
		{
			// Nothing is loaded unless ShouldRetrievePropertiesResolved is true and a wrapped
			// table exists; Initialize(true) asks SMO to fetch all properties up front, before the
			// four loaders read them.
			if ( this.ShouldRetrievePropertiesResolved && null != this.SMOTable )
			{
				this.SMOTable.Initialize( true );

				this.LoadDataSpaceUsed();
				this.LoadDateCreated();
				this.LoadDateLastModified();
				this.LoadIndexSpaceUsed();
			}
		}

		public override void RefreshSMOObject()
		{
			// Each cache reset sits in its own try block, so a failure in one does not stop the
			// others; any exception is swallowed here.
			base.RefreshSMOObject();

			if ( null != this.SMOTable )
			{
				try
				{
					if ( !TypeEx.SetFieldValue<Microsoft.SqlServer.Management.Smo.Table>( this.SMOTable, "m_Checks", null ) )
						this.SMOTable.Checks.Refresh();

					this.CheckConstraints = null;
				}
				catch ( Exception ) { }

				try
				{
					// Only the local default list is dropped here; the SMO column collection is
					// left as it is, unlike in RefreshFolder.
					this.DefaultConstraints = null;
				}
				catch ( Exception ) { }

				try
				{
					if ( !TypeEx.SetFieldValue<Microsoft.SqlServer.Management.Smo.Table>( this.SMOTable, "m_ForeignKeys", null ) )
						this.SMOTable.ForeignKeys.Refresh();

					this.ForeignKeys = null;
				}
				catch ( Exception ) { }
			}
		}

		#endregion

		#region Public Methods

		public void LoadDefaultConstraints()
		{
			if ( null == this.defaultConstraints && this.LockConnection() )
			{
				try
				{
					if ( null == this.defaultConstraints )
					{
						List<DefaultConstraint> constraints = new List<DefaultConstraint>();

						// Only columns with a DefaultConstraint produce an item; a table with no
						// defaults ends with an empty read-only list rather than null, so the load
						// is not repeated.
						foreach ( Microsoft.SqlServer.Management.Smo.Column column in this.SMOTable.Columns )
						{
							if ( null != column.DefaultConstraint )
							{
								DefaultConstraint constraint = new DefaultConstraint( column.DefaultConstraint );
								constraint.Server = this.Server;
								constraints.Add( constraint );
							}
						}

						this.defaultConstraints = constraints.AsReadOnly();
					}
				}
				finally
				{
					this.UnlockConnection();
				}
			}
		}

		#endregion

		#region Private Methods

		private void LoadDataSpaceUsed()
		{
			// A SmoException leaves the field empty, but the Loaded flag is still set, so the
			// property reports "Unknown" rather than "Not Retrieved".
			try { this.dataSpaceUsed = FileSizeEx.ConvertKilobyteToString( this.SMOTable.DataSpaceUsed ); }
			catch ( Microsoft.SqlServer.Management.Smo.SmoException ) { this.dataSpaceUsed = string.Empty; }

			this.dataSpaceUsedLoaded = true;
		}

		private void LoadDateCreated()
		{
			// "g" formats with the current culture's short date and short time patterns; a failed
			// read stores an empty string, shown as "N/A".
			try { this.dateCreated = this.SMOTable.CreateDate.ToString( "g" ); }
			catch ( Microsoft.SqlServer.Management.Smo.SmoException ) { this.dateCreated = string.Empty; }

			this.dateCreatedLoaded = true;
		}
		
		private void LoadDateLastModified()
		{
			try { this.dateLastModified = this.SMOTable.DateLastModified.ToString( "g" ); }
			catch ( Microsoft.SqlServer.Management.Smo.SmoException ) { this.dateLastModified = string.Empty; }

			this.dateLastModifiedLoaded = true;
		}
		
		private void LoadIndexSpaceUsed()
		{
			try { this.indexSpaceUsed = FileSizeEx.ConvertKilobyteToString( this.SMOTable.IndexSpaceUsed ); }
			catch ( Microsoft.SqlServer.Management.Smo.SmoException ) { this.indexSpaceUsed = string.Empty; }

			this.indexSpaceUsedLoaded = true;
		}

		private void LocalRefresh( bool callBaseRefresh, bool removeDynamicItems, bool updateDisplayName, bool refreshSMOObject )
		{
			if ( removeDynamicItems )
				this.RemoveDynamicItems();

			if ( refreshSMOObject )
				this.RefreshSMOObject();

			// Only callBaseRefresh is passed on; the base call gets false for the other flags, and
			// those steps run only here.
			if ( callBaseRefresh )
				base.Refresh( callBaseRefresh, false, false, false );

			if ( updateDisplayName )
				this.UpdateDisplayName();

			// Clearing the flags on every refresh makes the space and date properties show "Not
			// Retrieved" until RetrieveProperties loads them again.
			this.dataSpaceUsedLoaded = false;
			this.dateCreatedLoaded = false;
			this.dateLastModifiedLoaded = false;
			this.indexSpaceUsedLoaded = false;
		}

		#endregion
	}
}
