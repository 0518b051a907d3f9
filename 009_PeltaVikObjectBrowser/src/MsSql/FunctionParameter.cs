/*
 * Wraps one SMO user-defined function parameter as a Parameter node: Function.Parameters creates
 * one per SMO parameter, in the SMO collection's order, and numbers SortOrder from 1.
 */
#region Using Directives
using System.ComponentModel;
using System.Xml.Serialization;
using PeltaVik;
using Microsoft.SqlServer.Management.Smo;
using PeltaVik.ComponentModel;
using PeltaVik.Design;
using PeltaVik.ObjectBrowser;
using PeltaVik.UI;
#endregion

namespace PeltaVik.ObjectBrowser.MsSql
	{
	/// <summary>
	/// Extends the
	/// <see cref="PeltaVik.ObjectBrowser.MsSql.Parameter">Parameter</see>
	/// class and represents FunctionParameter data.
	/// </summary>
	[Description("")]
	[Editor(typeof(ObjectBaseEditor), typeof(System.Drawing.Design.UITypeEditor))]
	[TypeConverterAttribute(typeof(ObjectBaseConverter))]
	public class FunctionParameter : Parameter
		{
		#region Private Fields

		/// <summary>
		/// A typed reference to the same object that is passed to the base constructor; being
		/// readonly, it cannot change after construction.
		/// </summary>
		private readonly Microsoft.SqlServer.Management.Smo.UserDefinedFunctionParameter smoFunctionParameter;

		#endregion Private Fields

		//=========================================================

		#region Constructor(s)

		public FunctionParameter(Microsoft.SqlServer.Management.Smo.UserDefinedFunctionParameter smoFunctionParameter)
			: base(smoFunctionParameter)
			{
			// No null check is made here, so a null argument leaves SMOFunctionParameter null.
			this.smoFunctionParameter = smoFunctionParameter;
			} // ctor

		#endregion Constructor(s)

		//=========================================================

		#region Public Properties

		/// <summary>
		/// Gets the SMO FunctionParameter object for this instance.
		/// </summary>
		[Browsable(false), XmlIgnore()]
		public virtual Microsoft.SqlServer.Management.Smo.UserDefinedFunctionParameter SMOFunctionParameter
			{
			// Returns the stored object directly; the XmlIgnore and Browsable(false) attributes
			// keep it out of XML serialization and the property grid.
			get { return smoFunctionParameter; }
			} // SMOFunctionParameter

		#endregion Public Properties
		} // end class
	} // end namespace
