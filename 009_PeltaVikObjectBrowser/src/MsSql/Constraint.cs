/*
 * Base for SMO-backed constraint nodes: none has dynamic children, the type label defaults to
 * "Unknown", and sorting puts check constraints before default ones.
 */
using System;

using Microsoft.SqlServer.Management.Smo;

namespace PeltaVik.ObjectBrowser.MsSql
{
	/// <summary>
	/// Represents a SQL Server 2000/2005 constraint.
	/// </summary>
	[System.ComponentModel.Description("")]
	[System.ComponentModel.Editor(typeof(PeltaVik.Design.ObjectBaseEditor), typeof(System.Drawing.Design.UITypeEditor))]
	[System.ComponentModel.TypeConverter(typeof(PeltaVik.ComponentModel.ObjectBaseConverter))]
	public abstract class Constraint: MsSqlNamedSource
	{
		public override bool ContainsDynamicItems {get{return false;}}

		[System.ComponentModel.DisplayName("Constraint Type")]
		public virtual string ConstraintType{get{return "Unknown";}}

		public Constraint(NamedSmoObject namedSmoObject): base(namedSmoObject)
		{
		}

		/// <summary>
		/// Only a check/default pair is decided here: 1 when this default meets a check, -1 the
		/// other way round; every other pair, including two of one kind, uses the base comparison.
		/// </summary>
		public override int SortCompare(SourceObjectBase source)
		{
			if (source is Constraint)
			{
				// Sort check constraints before default constraints
				if (source is CheckConstraint && this is DefaultConstraint)
					return 1;
				else if (source is DefaultConstraint && this is CheckConstraint)
					return -1;
			}

			return base.SortCompare(source);
		}
	}
}
