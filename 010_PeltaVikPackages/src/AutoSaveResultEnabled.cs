/*
 * Three-state setting that puts a Prompt value beside plain True and False.
 */
using log4net;

using System.ComponentModel;

using PeltaVik.ComponentModel;

namespace PeltaVik.Packages
{
	[TypeConverter(typeof(EnumConverterEx))]
	public enum AutoSaveResultEnabled
	{
		Prompt,
		True,
		False
	}
}
