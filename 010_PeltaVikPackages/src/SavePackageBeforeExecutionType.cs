/*
 * Lists the choices for saving a package before it executes.
 */
using PeltaVik.ComponentModel;

using System.ComponentModel;

namespace PeltaVik.Packages
{
	[TypeConverterAttribute(typeof(EnumConverterEx))]
	public enum SavePackageBeforeExecutionType
	{
		Prompt,
		Yes,
		No,
	}
}
