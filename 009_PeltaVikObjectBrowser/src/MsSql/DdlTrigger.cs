#region Using Directives
using System.ComponentModel;
using System.Xml.Serialization;
using PeltaVik;
using Microsoft.SqlServer.Management.Smo;
using PeltaVik.ComponentModel;
using PeltaVik.Design;
using Infragistics.Win;
#endregion

namespace PeltaVik.ObjectBrowser.MsSql
	{
	/// <summary>
	/// Extends the
	/// <see cref="PeltaVik.ObjectBrowser.MsSql.MsSqlNamedSource">MsSqlNamedSource</see>
	/// class and represents DDL Trigger.
	/// </summary>
	[Description("")]
	[Editor(typeof(ObjectBaseEditor), typeof(System.Drawing.Design.UITypeEditor))]
	[TypeConverterAttribute(typeof(ObjectBaseConverter))]
	public class DdlTrigger : MsSqlNamedSource
		{
		#region Protected Fields

		/// <summary>
		/// Kept alongside the base copy so Delete can drop the trigger through the SMO type without
		/// casting.
		/// </summary>
		protected readonly DdlTriggerBase smoDdlTriggerBase;

		#endregion Protected Fields

		//=========================================================

		#region Constructor(s)

		public DdlTrigger(DdlTriggerBase smoDdlTriggerBase)
			: base(smoDdlTriggerBase)
			{
			this.smoDdlTriggerBase = smoDdlTriggerBase;
			} // ctor

		#endregion Constructor(s)

		//=========================================================

		#region Public Properties

		/// <summary>
		/// Indicates if this source can be deleted. Overriden to return true.
		/// </summary>
		[Browsable(false)]
		public override bool CanDelete
			{
			// Triggers can always be dropped from the browser; Delete quietly does nothing when
			// the SMO object is null.
			get { return true; }
			} // CanDelete

		/// <summary>
		/// Overrides the base property and always returns false.
		/// </summary>
		public override bool ContainsDynamicItems
			{
			// A trigger node has no child folders, so the tree never expands it for dynamic items.
			get { return false; }
			} // ContainsDynamicItems

		/// <summary>
		/// Gets the SMO DdlTriggerBase object for this instance.
		/// </summary>
		[Browsable(false), XmlIgnore()]
		public virtual DdlTriggerBase SMODdlTriggerBase
			{
			get { return smoDdlTriggerBase; }
			}

		#endregion Public Properties

		//=========================================================

		#region Public Methods

		/// <summary>
		/// Deletes the database object in an RDBMS-specific manner.
		/// </summary>
		public override void Delete()
			{
			// A null SMO object makes Delete a no-op rather than an error, so callers cannot tell
			// whether a drop happened.
			if (null != SMODdlTriggerBase)
				SMODdlTriggerBase.Drop();
			}

		#endregion Public Methods
		} // end class
	} // end namespace
