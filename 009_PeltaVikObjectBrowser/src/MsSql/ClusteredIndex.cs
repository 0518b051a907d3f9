/*
 * Wraps an SMO clustered index for the object browser, adding nothing to Index beyond passing the
 * SMO index to its constructor and attaching the shared editor and converter.
 */
using System;
using Microsoft.SqlServer.Management.Smo;

namespace PeltaVik.ObjectBrowser.MsSql
{
	/// <summary>
	/// A SQL Server 2000/2005 clustered index.
	/// </summary>
	[System.ComponentModel.Description("")]
	[System.ComponentModel.Editor(typeof(PeltaVik.Design.ObjectBaseEditor), typeof(System.Drawing.Design.UITypeEditor))]
	[System.ComponentModel.TypeConverter(typeof(PeltaVik.ComponentModel.ObjectBaseConverter))]
	public class ClusteredIndex: Index
	{
		public ClusteredIndex(global::Microsoft.SqlServer.Management.Smo.Index smoIndex):
			base(smoIndex)
		{
		}
	}
}
