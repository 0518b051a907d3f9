/*
 * Abstract base shared by SMO defaults and rules that adds dropping and fills folders with the
 * objects the default or rule is bound to. PopulateFolder takes the connection lock and checks the
 * folder's child type. It then adds either bound columns or bound user-defined data types, and
 * releases the lock in a finally block.
 */
using System.ComponentModel;

using Microsoft.SqlServer.Management.Smo;

using PeltaVik.Design;

namespace PeltaVik.ObjectBrowser.MsSql
{
	[
	Description( "" ),
	Editor( typeof( ObjectBaseEditor ), typeof( System.Drawing.Design.UITypeEditor ) ),
	TypeConverter( typeof( PeltaVik.ComponentModel.ObjectBaseConverter ) )
	]
	public abstract class DefaultRuleBase : MsSqlSchemaSource
	{
		private readonly Microsoft.SqlServer.Management.Smo.DefaultRuleBase smoDefaultRuleBase;

		#region Public Properties

		[Browsable( false )]
		public override bool CanDelete
		{
			get { return true; }
		}

		[Browsable( false )]
		[System.Xml.Serialization.XmlIgnore]
		public virtual Microsoft.SqlServer.Management.Smo.DefaultRuleBase SMODefaultRuleBase
		{
			get { return smoDefaultRuleBase; }
		}

		#endregion

		public DefaultRuleBase( Server server, Microsoft.SqlServer.Management.Smo.DefaultRuleBase smoDefaultRuleBase )
			: base( server, smoDefaultRuleBase )
		{
			this.smoDefaultRuleBase = smoDefaultRuleBase;
		}

		#region Public Methods

		public override void Delete()
		{
			if ( SMODefaultRuleBase != null )
			{
				SMODefaultRuleBase.Drop();
			}
		}

		public override void PopulateFolder( SourceFolderBase folder )
		{
			// If the SMO object is null or LockConnection returns false, the folder is left
			// untouched and no unlock happens.
			if ( SMODefaultRuleBase != null && LockConnection() )
			{
				try
				{
					bool loadColumns = false;
					bool loadDataTypes = false;

					// Only one list is loaded per call, chosen by the folder's child type; any
					// other child type adds nothing.
					if ( folder.ChildSourceType == typeof( Column ) )
					{
						loadColumns = true;
					}
					else if ( folder.ChildSourceType == typeof( UserDefinedDataType ) )
					{
						loadDataTypes = true;
					}

					if ( loadColumns )
					{
						try
						{
							SqlSmoObject[] boundColumns = SMODefaultRuleBase.EnumBoundColumns();
							foreach ( SqlSmoObject boundObject in boundColumns )
							{
								// Entries that are not SMO columns are skipped. An SmoException
								// during enumeration stops loading but keeps the items already
								// added.
								Microsoft.SqlServer.Management.Smo.Column smoColumn = boundObject as Microsoft.SqlServer.Management.Smo.Column;
								if ( smoColumn != null )
								{
									FullyQualifiedColumn column = new FullyQualifiedColumn( smoColumn );
									folder.Items.Add( column );
								}
							}
						}
						catch ( SmoException )
						{
						}
					}

					if ( loadDataTypes )
					{
						try
						{
							SqlSmoObject[] boundDataTypes = SMODefaultRuleBase.EnumBoundDataTypes();
							foreach ( SqlSmoObject boundObject in boundDataTypes )
							{
								Microsoft.SqlServer.Management.Smo.UserDefinedDataType smoDataType = boundObject as Microsoft.SqlServer.Management.Smo.UserDefinedDataType;
								if ( smoDataType != null )
								{
									UserDefinedDataType dataType = new UserDefinedDataType( smoDataType );
									folder.Items.Add( dataType );
								}
							}
						}
						catch ( SmoException )
						{
						}
					}
				}
				finally
				{
					// Runs only when the lock was taken, so each successful LockConnection is
					// paired with one unlock even if adding items throws.
					UnlockConnection();
				}
			}
		}

		#endregion
	}
}
