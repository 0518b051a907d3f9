/*
 * Lists how result table names are chosen: explicitly, implicitly, by default or from a parent.
 */
using PeltaVik.ComponentModel;

using System.ComponentModel;

namespace PeltaVik.Packages
{
	[TypeConverterAttribute(typeof(EnumConverterEx))]
	public enum SaveResultsTableNamesMode
	{
		[Description("Default")]
		Default,

		[Description("Use Parent Setting")]
		UseParentSetting,
					
		[Description("Explicit")]
		Explicit,
		
		[Description("Implicit")]
		Implicit,
	}	
}
