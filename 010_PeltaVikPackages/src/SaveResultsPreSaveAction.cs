/*
 * Lists actions applied to an existing table before saving results.
 */
using PeltaVik.ComponentModel;

using System.ComponentModel;

namespace PeltaVik.Packages
{
	[TypeConverterAttribute(typeof(EnumConverterEx))]
	public enum SaveResultsPreSaveAction
	{
		/// <summary>
		/// As the first member, None is the enum's zero value.
		/// </summary>
		[Description("None")]
		None,
		
		[Description("Drop Existing Table")]
		Drop,
		
		[Description("Delete Existing Rows")]
		Delete,

		[Description("Truncate Existing Rows")]
		Truncate,
	}
}
