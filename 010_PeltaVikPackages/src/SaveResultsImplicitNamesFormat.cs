/*
 * Lists the formats for implicit result names, plus default and parent-setting values.
 */
using PeltaVik.ComponentModel;

using System.ComponentModel;

namespace PeltaVik.Packages
{
	[TypeConverterAttribute(typeof(EnumConverterEx))]
	public enum SaveResultsImplicitNamesFormat
	{
		[Description("Default")]
		Default,

		[Description("Use Parent Setting")]
		UseParentSetting,

		/// <summary>
		/// Its description reads Script Name, unlike the member name.
		/// </summary>
		[Description("Script Name")]
		Name,

		[Description("Relative Path")]
		RelativePath,

		[Description("Full Path")]
		FullPath,
	}
}
