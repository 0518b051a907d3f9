/*
 * Represents one namespace row of an XML schema collection as a read-only leaf node, named from
 * the row's Name column.
 */
using System;
using System.ComponentModel;

using Microsoft.SqlServer.Management.Smo;

using PeltaVik.ComponentModel;
using PeltaVik.Design;
using System.Data;

namespace PeltaVik.ObjectBrowser.MsSql {
	[Description("")]
	[Editor(typeof(ObjectBaseEditor), typeof(System.Drawing.Design.UITypeEditor))]
	[TypeConverter(typeof(ObjectBaseConverter))]
	public class XmlSchema : MsSqlSource {
		#region Properties

		[Browsable(false)]
		[System.Xml.Serialization.XmlIgnore]
		public override bool ContainsDynamicItems {
			get {
				return false;
			}
		}

		[ReadOnly(true)]
		public override string Name {
			get {
				return this.name;
			}
			// Assignments are ignored, so the name can only come from the constructor.
			set {
				//No-op
			}
		}
		#endregion

		readonly string name = string.Empty;

		/// <summary>
		/// Passes null to the base because there is no SMO object. If the row is null, has no Name
		/// column, or reading it throws, the name stays empty.
		/// </summary>
		public XmlSchema(DataRow dataRow)
			: base(null) {
			try {
				name = dataRow["Name"].ToString();
			}
			catch (Exception) {
			}
		}

	}
}
