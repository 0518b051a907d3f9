/*
 * Adds delete and rename to a stored procedure node built on StoredProcedure. Name trims the new
 * value and, when it differs from the SMO name, raises the before-name event. If not cancelled, it
 * renames through SMO, refreshes, raises the after-name event and sets Modified. Delete drops the
 * procedure.
 */
using System;
using System.ComponentModel;

using Microsoft.SqlServer.Management.Smo;

using PeltaVik.ComponentModel;
using PeltaVik.Design;

namespace PeltaVik.ObjectBrowser.MsSql {
	[Description("")]
	[Editor(typeof(ObjectBaseEditor), typeof(System.Drawing.Design.UITypeEditor))]
	[TypeConverter(typeof(ObjectBaseConverter))]
	public class UserStoredProcedure : StoredProcedure {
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
				
				if (SMOStoredProcedure != null
					&& name != SMOStoredProcedure.Name) {
					// The name sent to SMO is eventArgs.NewName, read after handlers run, and
					// Cancel stops every later step.
					var eventArgs = new BeforeNameChangedEventArgs(SMOStoredProcedure.Name, name, ValidateResult.Valid);
					OnBeforeNameChanged(eventArgs);
					if (!eventArgs.Cancel) {
						this.SMOStoredProcedure.Rename(eventArgs.NewName);
						this.Refresh();
						OnAfterNameChanged();
						Modified = true;
					}
				}
			}
		}
		#endregion
		
		public UserStoredProcedure(Server server, Microsoft.SqlServer.Management.Smo.StoredProcedure smoStoredProcedure)
			: base(server, smoStoredProcedure) {
		}

		/// <summary>
		/// Issues an SMO Drop for the procedure, skipped when no SMO object exists.
		/// </summary>
		public override void Delete() {
			if (SMOStoredProcedure != null) {
				SMOStoredProcedure.Drop();
			}
		}
	}
}
