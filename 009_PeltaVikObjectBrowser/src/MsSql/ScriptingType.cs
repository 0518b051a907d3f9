/*
 * Chooses between create, drop or both kinds of script. The TypeConverter attribute ties the enum
 * to EnumConverterEx, and each value has a Description, such as "Create and Drop".
 */
using System.ComponentModel;

using Microsoft.SqlServer.Management.Smo;

using PeltaVik.ComponentModel;

namespace PeltaVik.ObjectBrowser.MsSql {
	[System.ComponentModel.TypeConverter(typeof(PeltaVik.ComponentModel.EnumConverterEx))]
	public enum ScriptingType {
		[Description("Create")]
		Create,
		[Description("Drop")]
		Drop,
		[Description("Create and Drop")]
		CreateAndDrop
	}
}
