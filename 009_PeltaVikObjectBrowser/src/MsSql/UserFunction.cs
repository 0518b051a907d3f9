/*
 * Marks a user-defined function node, built on Function, as deletable and renamable. Name trims
 * the new value and raises the before-name event. Unless that event is cancelled, it renames
 * through SMO, refreshes, fires the after-name event and sets Modified. Delete drops the function.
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
	public class UserFunction : Function {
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

		public override string Name {
			get {
				return base.Name;
			}
			set {
				string name = value ?? string.Empty;
				name = name.Trim();
				
				if (SMOFunction != null
					&& name != SMOFunction.Name) {
					// The rename applies eventArgs.NewName after handlers have run. An unchanged
					// or null-only name raises no events.
					var eventArgs = new BeforeNameChangedEventArgs(SMOFunction.Name, name, ValidateResult.Valid);
					OnBeforeNameChanged(eventArgs);
					if (!eventArgs.Cancel) {
						this.SMOFunction.Rename(eventArgs.NewName);
						this.Refresh();
						OnAfterNameChanged();
						Modified = true;
					}
				}
			}
		}

		#endregion
		
		/// <summary>
		/// Passes the server and the SMO function to Function, whose SMOFunction property this
		/// class uses.
		/// </summary>
		public UserFunction(Server server, Microsoft.SqlServer.Management.Smo.UserDefinedFunction smoFunction)
			: base(server, smoFunction) {
		}

		public override void Delete() {
			if (SMOFunction != null) {
				SMOFunction.Drop();
			}
		}
	}
}
