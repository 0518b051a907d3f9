/*
 * Wraps an SMO user-defined data type as a browser node that can be deleted and renamed. Its
 * read-only properties read straight through to the SMO object and fall back to a fixed value
 * (false, 0, -1, "N/A" or empty) when that object is null or throws SmoException. A rename runs in
 * this order: the before-name event, the SMO rename, Refresh, the after-name event, and then
 * Modified is set. The display name is built from the schema, the name and the system type.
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
	public class UserDefinedDataType : MsSqlSchemaSource {
		/// <summary>
		/// Typed SMO object behind the property getters, Rename and Drop. It is set once in the
		/// constructor and may be null, which each member that uses it checks.
		/// </summary>
		private readonly Microsoft.SqlServer.Management.Smo.UserDefinedDataType smoUserDefinedDataType;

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

		[Browsable(false)]
		[System.Xml.Serialization.XmlIgnore]
		public override bool ContainsDynamicItems {
			get {
				return false;
			}
		}

		[ReadOnly(false)]
		public override string Name {
			get {
				return base.Name;
			}
			set {
				// Null becomes empty and surrounding whitespace is trimmed, so " Phone " compared
				// with a current name of "Phone" counts as unchanged and causes no rename.
				string name = value ?? string.Empty;
				name = name.Trim();
				
				// Skips everything, including the events, when there is no SMO object or the
				// trimmed name equals the current one.
				if (SMOUserDefinedDataType != null
					&& name != SMOUserDefinedDataType.Name) {
					// The server rename uses eventArgs.NewName rather than the local name, so
					// whatever the args hold after OnBeforeNameChanged is what reaches SMO.
					// Setting Cancel stops the rename and leaves Modified untouched.
					var eventArgs = new BeforeNameChangedEventArgs(SMOUserDefinedDataType.Name, name, ValidateResult.Valid);
					OnBeforeNameChanged(eventArgs);
					if (!eventArgs.Cancel) {
						this.SMOUserDefinedDataType.Rename(eventArgs.NewName);
						// Refresh runs after the server rename and before OnAfterNameChanged, so
						// the after-change listeners run once the node has been refreshed.
						this.Refresh();
						OnAfterNameChanged();
						Modified = true;
					}
				}
			}
		}

		[Browsable(false)]
		[System.Xml.Serialization.XmlIgnore]
		public virtual Microsoft.SqlServer.Management.Smo.UserDefinedDataType SMOUserDefinedDataType {
			get {
				return this.smoUserDefinedDataType;
			}
		}

		[DisplayName("Allow Identity")]
		public bool AllowIdentity {
			get {
				// Each getter in this region follows this pattern: it reads through the SMO
				// object, and if that object is null or throws SmoException, it returns a fixed
				// fallback instead of propagating the error.
				try {
					if (SMOUserDefinedDataType != null) {
						return this.SMOUserDefinedDataType.AllowIdentity;
					}
				}
				catch (SmoException) {
				}
				return false;
			}
		}

		[DisplayName("Default Schema")]
		public string DefaultSchema {
			get {
				try {
					if (SMOUserDefinedDataType != null) {
						return this.SMOUserDefinedDataType.DefaultSchema;
					}
				}
				catch (SmoException) {
				}
				return "N/A";
			}
		}

		[DisplayName("Default Value")]
		public string DefaultValue {
			get {
				try {
					if (SMOUserDefinedDataType != null) {
						return this.SMOUserDefinedDataType.Default;
					}
				}
				catch (SmoException) {
				}
				return "N/A";
			}
		}

		[DisplayName("Is Nullable")]
		public bool IsNullable {
			get {
				try {
					if (SMOUserDefinedDataType != null) {
						return this.SMOUserDefinedDataType.Nullable;
					}
				}
				catch (SmoException) {
				}
				return false;
			}
		}

		[DisplayName("Is Variable Length")]
		public bool IsVariableLength {
			get {
				try {
					if (SMOUserDefinedDataType != null) {
						return this.SMOUserDefinedDataType.VariableLength;
					}
				}
				catch (SmoException) {
				}
				return false;
			}
		}

		[DisplayName("Length")]
		public int Length {
			get {
				try {
					if (SMOUserDefinedDataType != null) {
						return this.SMOUserDefinedDataType.Length;
					}
				}
				catch (SmoException) {
				}
				return 0;
			}
		}

		[DisplayName("Maximum Length")]
		public int MaxLength {
			get {
				try {
					if (SMOUserDefinedDataType != null) {
						return this.SMOUserDefinedDataType.MaxLength;
					}
				}
				catch (SmoException) {
				}
				return 0;
			}
		}

		[DisplayName("Numeric Precision")]
		public int NumericPrecision {
			get {
				try {
					if (SMOUserDefinedDataType != null) {
						return this.SMOUserDefinedDataType.NumericPrecision;
					}
				}
				catch (SmoException) {
				}
				// Falls back to -1 here and in NumericScale, not to 0 as Length and MaxLength do.
				return -1;
			}
		}

		[DisplayName("Numeric Scale")]
		public int NumericScale {
			get {
				try {
					if (SMOUserDefinedDataType != null) {
						return this.SMOUserDefinedDataType.NumericScale;
					}
				}
				catch (SmoException) {
				}
				return -1;
			}
		}
		
		[DisplayName("System Type")]
		public string SystemType {
			get {
				try {
					if (SMOUserDefinedDataType != null) {
						return this.SMOUserDefinedDataType.SystemType;
					}
				}
				catch (SmoException) {
				}
				// The empty fallback matters to UpdateDisplayName, which appends the system type
				// only when this is non-empty.
				return string.Empty;
			}
		}

		#endregion

		/// <summary>
		/// Keeps its own typed reference next to the one handed to the base, for the SMO-specific
		/// getters, Rename and Drop.
		/// </summary>
		public UserDefinedDataType(Microsoft.SqlServer.Management.Smo.UserDefinedDataType smoUserDefinedDataType)
			: base(smoUserDefinedDataType) {
			this.smoUserDefinedDataType = smoUserDefinedDataType;
		}

		/// <summary>
		/// Drops the type on the server through SMO. With no SMO object it does nothing and raises
		/// no error.
		/// </summary>
		public override void Delete() {
			if (SMOUserDefinedDataType != null) {
				SMOUserDefinedDataType.Drop();
			}
		}

		/// <summary>
		/// Example: schema "dbo", name "Phone" and system type "varchar" give "dbo.Phone
		/// (varchar)". An empty schema gives "Phone (varchar)", and an empty system type leaves off
		/// the parenthesised part.
		/// </summary>
		protected override void UpdateDisplayName() {
			string displayName = string.Empty;
			if (this.Schema.Length > 0) {
				displayName = string.Format("{0}.{1}", this.Schema, this.Name);
			}
			else {
				displayName = this.Name;
			}
			if (SystemType.Length > 0) {
				displayName += " (" + SystemType + ")";
			}
			SetDisplayName(displayName);
		}
	}
}
