/*
 * Enumerates None plus three stamp formats whose Description attributes give their YYYYMMDD and
 * HHNNSS patterns.
 */
using log4net;

using System;
using System.ComponentModel;

using PeltaVik.ComponentModel;

namespace PeltaVik.Packages
{
	[TypeConverter(typeof(EnumConverterEx))]
	public enum AutoSaveResultAppendFormat
	{
		None,
		[Description("Date/Time (YYYYMMDD_HHNNSS)")]
		DateTime,
		[Description("Date (YYYYMMDD)")]
		Date,
		[Description("Time (HHNNSS)")]
		Time
	}
}
