/*
 * Adds delete and rename to a table node built on Table. Name trims the new value and ignores
 * unchanged names. Otherwise it raises the before-name event, and unless that is cancelled, it
 * renames through SMO, refreshes, raises the after-name event and marks the node modified. Delete
 * drops the table.
 */
using System;
using System.ComponentModel;

using Microsoft.SqlServer.Management.Common;
using Microsoft.SqlServer.Management.Smo;

using PeltaVik.ComponentModel;
using PeltaVik.Design;

namespace PeltaVik.ObjectBrowser.MsSql {
	[Description("")]
	[Editor(typeof(ObjectBaseEditor), typeof(System.Drawing.Design.UITypeEditor))]
	[TypeConverter(typeof(ObjectBaseConverter))]
	public class UserTable : Table {
		#region Properties

		[Browsable(false)]
		public override bool CanDelete {
			get {
				return true;
			}
		}

		[Browsable(false)]
		public override bool CanRename {
			get {
				return true;
			}
		}

		[ReadOnly(false)]
		public override string Name {
			get {
				return base.Name;
			}
			set {
				string name = value ?? string.Empty;
				name = name.Trim();
				
				if (SMOTable != null
					&& name != SMOTable.Name) {
					// Because the handlers run first, eventArgs.NewName, not the local name, is
					// what SMO receives.
					var eventArgs = new BeforeNameChangedEventArgs(SMOTable.Name, name, ValidateResult.Valid);
					OnBeforeNameChanged(eventArgs);
					if (!eventArgs.Cancel) {
						this.SMOTable.Rename(eventArgs.NewName);
						this.Refresh();
						OnAfterNameChanged();
						Modified = true;
					}
				}
			}
		}
		#endregion
		
		public UserTable(Server server, Microsoft.SqlServer.Management.Smo.Table smoTable)
			: base(server, smoTable) {
		}

		/// <summary>
		/// Drops the table on the server through SMO, or does nothing when the SMO table is null.
		/// </summary>
		public override void Delete() {
			if (SMOTable != null) {
				SMOTable.Drop();
			}
		}
	}
}
