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
	/// class and represents the return value of a function.
	/// </summary>
	[Description("")]
	[Editor(typeof(ObjectBaseEditor), typeof(System.Drawing.Design.UITypeEditor))]
	[TypeConverterAttribute(typeof(ObjectBaseConverter))]
	public class FunctionReturnValue : Parameter
		{
		#region Private Fields

		/// <summary>
		/// The only source for this node; the base is given a null parameter, so all data comes
		/// from this field.
		/// </summary>
		private readonly Microsoft.SqlServer.Management.Smo.DataType dataType;
		private string fullDataType = string.Empty;

		#endregion Private Fields

		//=========================================================

		#region Constructor(s)

		public FunctionReturnValue(Microsoft.SqlServer.Management.Smo.DataType dataType)
			: base((Microsoft.SqlServer.Management.Smo.UserDefinedFunctionParameter)null)
			{
			this.dataType = dataType;

			//	When a tree node is liquefied or a designer is opened, these
			//	will be refreshed beneath the scenes. This constructor only
			//	needs to refresh the SMO object's properties.
			//
			LocalRefresh(false, false, false, false);
			} // ctor

		#endregion Constructor(s)

		//=========================================================

		#region Public Properties

		/// <summary>
		/// Gets the name of the associated data type.
		/// </summary>
		public override string DataType
			{
			get
				{
				if (null != dataType)
					return dataType.Name;

				// With no data type, both the name and the full type text stay empty.
				return string.Empty;
				}
			} // DataType

		/// <summary>
		/// Overriden to always return "0".
		/// </summary>
		[DisplayName("Default Value")]
		public override string DefaultValue
			{
			get { return "0"; }
			}

		/// <summary>
		/// Gets the precise string representation of the data type.
		/// </summary>
		[Browsable(false)]
		public override string FullDataType
			{
			get { return fullDataType; }
			} // FullDataType

		/// <summary>
		/// Gets or sets the name of the object.
		/// </summary>
		public override string Name
			{
			// The name is fixed and cannot be changed; the setter ignores every value, so rename
			// does nothing.
			get	{ return "Returns"; }
			set	{}
			}

		/// <summary>
		/// Gets or sets the sort order.
		/// </summary>
		public	override int SortOrder
			{
			// int.MaxValue keeps the return value after all parameters, whose order starts at 1.
			get { return int.MaxValue; }
			set	{}
			} // SortOrder

		#endregion

		//=========================================================

		#region Public Methods

		/// <summary>
		/// Refreshes the state of this instance.
		/// </summary>
		/// <param name="callBaseRefresh">
		/// Passed to base Source.
		/// </param>
		/// <param name="removeDynamicItems">
		/// True to execute RemoveDynamicItems().
		/// </param>
		/// <param name="updateDisplayName">
		/// True to execute UpdateDisplayName().
		/// </param>
		/// <param name="refreshSMOObject">
		/// True to call RefreshSMOObject().
		/// </param>
		public override void Refresh(bool callBaseRefresh, bool removeDynamicItems, bool updateDisplayName, bool refreshSMOObject)
			{
			LocalRefresh(callBaseRefresh, removeDynamicItems, updateDisplayName, refreshSMOObject);
			} // Refresh()

		#endregion Public Methods

		//=========================================================

		#region Protected Methods

		/// <summary>
		/// Updates the display name used in display.
		/// </summary>
		protected override void UpdateDisplayName()
			{
			// FullDataType is filled by LocalRefresh; until then the display reads just "Returns
			// ".
			SetDisplayName("Returns " + FullDataType);
			} // UpdateDisplayName()

		#endregion Protected Methods

		//=========================================================

		#region Private Methods

		/// <summary>
		/// Refreshes the state of this instance.
		/// </summary>
		/// <param name="callBaseRefresh">
		/// Passed to base Source.
		/// </param>
		/// <param name="removeDynamicItems">
		/// True to execute RemoveDynamicItems().
		/// </param>
		/// <param name="updateDisplayName">
		/// True to execute UpdateDisplayName().
		/// </param>
		/// <param name="refreshSMOObject">
		/// True to call RefreshSMOObject().
		/// </param>
		private void LocalRefresh(bool callBaseRefresh, bool removeDynamicItems, bool updateDisplayName, bool refreshSMOObject)
			{
			//	RemoveDynamicItems is protected so can only be
			//	called from derived classes. and we've got an object!
			//
			if (removeDynamicItems == true)
				base.RemoveDynamicItems();

			//	If it needs to be refreshed...
			//
			if (refreshSMOObject == true)
				RefreshSMOObject();

			//	Can be derived from Source derived class.
			//
			if (callBaseRefresh == true)
				base.Refresh(callBaseRefresh, false, false, false);

			//	Update the text used in display.
			//
			if (updateDisplayName == true)
				UpdateDisplayName();

			//	Update the data type text.
			//
			if (null != dataType)
				{
				try
					{
					// Any SmoException leaves the literal "unknown", which differs from the empty
					// string used when dataType is null.
					fullDataType = MsSqlSource.GetDataTypeText(dataType);
					}

				catch (SmoException)
					{
					fullDataType = "unknown";
					}
				} // if data type exists
			} // LocalRefresh()

		#endregion	Private Methods
		} // end class
	} // end namespace
