/*
 * Adds delete and rename to a view node built on View. Name trims the input and skips unchanged
 * names. It then raises the before-name event, and if that is not cancelled, it renames via SMO,
 * refreshes, fires the after-name event and sets Modified. Delete drops the view.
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
	public class UserView : View {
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
				
				if (SMOView != null
					&& name != SMOView.Name) {
					// The rename uses eventArgs.NewName from after the event, and a cancel leaves
					// the server and Modified unchanged.
					var eventArgs = new BeforeNameChangedEventArgs(SMOView.Name, name, ValidateResult.Valid);
					OnBeforeNameChanged(eventArgs);
					if (!eventArgs.Cancel) {
						this.SMOView.Rename(eventArgs.NewName);
						this.Refresh();
						OnAfterNameChanged();
						Modified = true;
					}
				}
			}
		}
		#endregion
		
		public UserView(Server server, Microsoft.SqlServer.Management.Smo.View smoView)
			: base(server, smoView) {
		}

		/// <summary>
		/// Drops the view through SMO when the SMO view exists.
		/// </summary>
		public override void Delete() {
			if (SMOView != null) {
				SMOView.Drop();
			}
		}
	}
}
