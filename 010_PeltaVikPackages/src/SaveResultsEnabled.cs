/*
 * Lists whether results are saved, with values for a default and for deferring to a parent
 * setting.
 */
using PeltaVik.ComponentModel;

using System.ComponentModel;

namespace PeltaVik.Packages
{
	[TypeConverterAttribute(typeof(EnumConverterEx))]
	public enum SaveResultsEnabled
	{
		[Description("Default")]
		Default,

		[Description("Use Parent Setting")]
		UseParentSetting,
		
		[Description("True")]
		True,
		
		[Description("False")]
		False,
	}
}
