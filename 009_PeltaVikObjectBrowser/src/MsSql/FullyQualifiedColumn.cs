/*
 * Shows a column prefixed by its parent's schema and name, and keeps the column fixed: deletion
 * and renaming are refused, the Name setter ignores input, and Delete does nothing.
 */
using System.ComponentModel;
using log4net;
using Microsoft.SqlServer.Management.Smo;
using PeltaVik.ComponentModel;
using PeltaVik.Design;
using SMO = Microsoft.SqlServer.Management.Smo;

namespace PeltaVik.ObjectBrowser.MsSql
{
	[ Description( "" ) ]
	[ Editor( typeof( ObjectBaseEditor ), typeof( System.Drawing.Design.UITypeEditor ) ) ]
	[ TypeConverter( typeof( ObjectBaseConverter ) ) ]
	public class FullyQualifiedColumn : Column
	{
		[ Browsable(false) ]
		public override bool CanDelete
		{
			get { return false; }
		} //CanDelete

		[ Browsable(false) ]
		public override bool CanRename
		{
			get { return false; }
		} //CanRename

		public override string Name
		{
			get { return base.Name; }
			set { }
		} //Name

		public FullyQualifiedColumn ( SMO.Column smoColumn ) : base( smoColumn )
		{
		} //contstructor

		public override void Delete()
		{
		} //Delete

		protected override void UpdateDisplayName()
		{
			string displayName = string.Empty;

			if ( null != this.SMOColumn )
			{
				// Only a parent that is a ScriptSchemaObjectBase adds a prefix; any other parent,
				// or a null column, leaves just the column name.
				SMO.ScriptSchemaObjectBase scriptSchemaObjectBase = this.SMOColumn.Parent as SMO.ScriptSchemaObjectBase;

				if ( null != scriptSchemaObjectBase )
				{
					// Empty parts are skipped: schema dbo, table Orders and column Id give
					// dbo.Orders.Id, while an empty schema gives Orders.Id.
					if ( scriptSchemaObjectBase.Schema.Length > 0 )
					{
						displayName += scriptSchemaObjectBase.Schema + ".";
					} //if

					if ( scriptSchemaObjectBase.Name.Length > 0 )
					{
						displayName += scriptSchemaObjectBase.Name + ".";
					} //if
				} //if
			} //if

			displayName += this.Name;

			SetDisplayName( displayName );
		} //UpdateDisplayName
	} //class FullyQualifiedColumn
} //namespace PeltaVik.ObjectBrowser.MsSql
