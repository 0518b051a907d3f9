/*
 * Wraps an SMO user-defined type as a deletable browser node whose properties describe the type
 * and its assembly. Each getter reads through the SMO object and returns a fallback ("N/A", false,
 * 0 or -1) when that object is null or throws SmoException. Unlike UserDefinedDataType, this class
 * does not override CanRename or Name, so both come from the base class.
 */
using System;
using System.ComponentModel;

using Microsoft.SqlServer.Management.Smo;

using PeltaVik.ComponentModel;
using PeltaVik.Design;
using Microsoft.SqlServer.Management.Common;

namespace PeltaVik.ObjectBrowser.MsSql {
	[Description("")]
	[Editor(typeof(ObjectBaseEditor), typeof(System.Drawing.Design.UITypeEditor))]
	[TypeConverter(typeof(ObjectBaseConverter))]
	public class UserDefinedType : MsSqlSchemaSource {
		/// <summary>
		/// Typed SMO object assigned once in the constructor. It may be null, and every getter and
		/// Delete check for that before using it.
		/// </summary>
		private readonly Microsoft.SqlServer.Management.Smo.UserDefinedType smoUserDefinedType;

		#region Properties

		[Browsable(false)]
		public override bool CanDelete {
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

		[Browsable(false)]
		[System.Xml.Serialization.XmlIgnore]
		public virtual Microsoft.SqlServer.Management.Smo.UserDefinedType SMOUserDefinedType {
			get {
				return this.smoUserDefinedType;
			}
		}

		/// <summary>
		/// Both string getters return "N/A" rather than an empty string when the value cannot be
		/// read.
		/// </summary>
		[DisplayName("Assembly Name")]
		public string AssemblyName {
			get {
				try {
					if (SMOUserDefinedType != null) {
						return this.SMOUserDefinedType.AssemblyName;
					}
				}
				catch (SmoException) {
				}
				return "N/A";
			}
		}

		[DisplayName("Class Name")]
		public string ClassName {
			get {
				try {
					if (SMOUserDefinedType != null) {
						return this.SMOUserDefinedType.ClassName;
					}
				}
				catch (SmoException) {
				}
				return "N/A";
			}
		}

		[DisplayName("Is Fixed Length")]
		public bool IsFixedLength {
			get {
				try {
					if (SMOUserDefinedType != null) {
						return this.SMOUserDefinedType.IsFixedLength;
					}
				}
				catch (SmoException) {
				}
				return false;
			}
		}

		[DisplayName("Is Nullable")]
		public bool IsNullable {
			get {
				try {
					if (SMOUserDefinedType != null) {
						return this.SMOUserDefinedType.IsNullable;
					}
				}
				catch (SmoException) {
				}
				return false;
			}
		}

		[DisplayName("Maximum Length")]
		public int MaxLength {
			get {
				try {
					if (SMOUserDefinedType != null) {
						return this.SMOUserDefinedType.MaxLength;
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
					if (SMOUserDefinedType != null) {
						return this.SMOUserDefinedType.NumericPrecision;
					}
				}
				catch (SmoException) {
				}
				// -1 is the fallback for precision and scale, while MaxLength falls back to 0.
				return -1;
			}
		}

		[DisplayName("Numeric Scale")]
		public int NumericScale {
			get {
				try {
					if (SMOUserDefinedType != null) {
						return this.SMOUserDefinedType.NumericScale;
					}
				}
				catch (SmoException) {
				}
				return -1;
			}
		}

		#endregion

		/// <summary>
		/// Stores the typed SMO reference and passes the same object to the base.
		/// </summary>
		public UserDefinedType(Microsoft.SqlServer.Management.Smo.UserDefinedType smoUserDefinedType)
			: base(smoUserDefinedType) {
			this.smoUserDefinedType = smoUserDefinedType;
		}

		/// <summary>
		/// Removes the type on the server through SMO Drop, and does nothing when there is no SMO
		/// object.
		/// </summary>
		public override void Delete() {
			if (SMOUserDefinedType != null) {
				SMOUserDefinedType.Drop();
			}
		}
	}
}
