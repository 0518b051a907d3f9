/*
 * Extends a system function that returns a table, so its folders list the returned columns,
 * numbered by position among the added items. PopulateFolder builds the column items under
 * LockConnection, while RefreshFolder and RefreshSMOObject reload SMO's column and check
 * collections.
 */
using System.ComponentModel;

using PeltaVik.Design;

namespace PeltaVik.ObjectBrowser.MsSql
{
	[
	Description( "" ),
	Editor( typeof( ObjectBaseEditor ), typeof( System.Drawing.Design.UITypeEditor ) ),
	TypeConverter( typeof( PeltaVik.ComponentModel.ObjectBaseConverter ) ),
	]
	public class TableValuedSystemFunction : SystemFunction
	{
		#region Constructors

		public TableValuedSystemFunction(Server server, Microsoft.SqlServer.Management.Smo.UserDefinedFunction smoFunction): base( server, smoFunction )
		{
		}

		#endregion

		#region Public Methods - Overrides

		public override void PopulateFolder( SourceFolderBase folder )
		{
			base.PopulateFolder( folder );

			if ( null != this.SMOFunction && this.LockConnection() )
			{
				try
				{
					bool addPrimaryKeyColumn = false;
					bool addForeignKeyColumn = false;
					bool addColumn = false;

					// A Column folder turns on all three kinds; a PrimaryKeyColumn or
					// ForeignKeyColumn folder turns on only its own kind.
					if ( folder.ChildSourceType == typeof( PrimaryKeyColumn ) )
					{
						addPrimaryKeyColumn = true;
					}
					else if ( folder.ChildSourceType == typeof( ForeignKeyColumn ) )
					{
						addForeignKeyColumn = true;
					}
					else if ( folder.ChildSourceType == typeof( Column ) )
					{
						addColumn = addForeignKeyColumn = addPrimaryKeyColumn = true;
					}

					if ( addPrimaryKeyColumn || addForeignKeyColumn || addColumn )
					{
						int sortOrder = 1;
						
						foreach ( Microsoft.SqlServer.Management.Smo.Column column in this.SMOFunction.Columns )
						{
							Column key = null;

							// Branches are tried in order, so a column that is in the primary key
							// and is also a foreign key becomes a PrimaryKeyColumn only.
							if ( addPrimaryKeyColumn && column.InPrimaryKey )
							{
								key = new PrimaryKeyColumn( column );
							}
							else if ( addForeignKeyColumn && column.IsForeignKey )
							{
								key = new ForeignKeyColumn( column );
							}
							else if ( addColumn && !column.InPrimaryKey && !column.IsForeignKey )
							{
								key = new Column( column );
							}

							if ( null != key )
							{
								// SortOrder counts only added columns, starting at 1: for columns
								// A (primary key), B (plain) and C (foreign key), a Column folder
								// numbers them 1, 2 and 3, while a ForeignKeyColumn folder gives C
								// the number 1.
								key.SortOrder = sortOrder++;
								folder.Items.Add( key );
							}
						}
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
			base.RefreshFolder( folder );

			if ( null != this.SMOFunction && this.LockConnection() )
			{
				try
				{
					if ( folder.ChildSourceType == typeof( PrimaryKeyColumn ) || folder.ChildSourceType == typeof( ForeignKeyColumn )
						|| folder.ChildSourceType == typeof( Column ) )
					{
						// Only column folders trigger a reload of the SMO column collection; other
						// folder types leave it untouched.
						this.SMOFunction.Columns.Refresh( true );
					}
				}
				finally
				{
					this.UnlockConnection();
				}
			}
		}

		public override void RefreshSMOObject()
		{
			base.RefreshSMOObject();

			if ( null != this.SMOFunction )
				this.SMOFunction.Checks.Refresh( true );
		}

		#endregion
	}
}
