using System.ComponentModel;

using Microsoft.SqlServer.Management.Smo;

using PeltaVik.Design;

namespace PeltaVik.ObjectBrowser.MsSql
{
	/// <summary>
	/// The return value (as a parameter) of a stored procedure.
	/// </summary>
	[Description(""), Editor(typeof(ObjectBaseEditor), typeof(System.Drawing.Design.UITypeEditor))]
	[TypeConverter(typeof(ComponentModel.ObjectBaseConverter))]
	public class StoredProcedureReturnValue : Parameter
	{
		/// <summary>
		/// Has no SMO object; every shown property is fixed to describe the int result of a
		/// procedure.
		/// </summary>
		public StoredProcedureReturnValue() : base(null)
		{
		}

		#region Properties
		/// <summary>
		/// Gets the data type.
		/// </summary>
		public override string DataType
		{
			get
			{
				return "int";
			}
		}
		/// <summary>
		/// Gets the default value.
		/// </summary>
		[DisplayName("Default Value")]
		public override string DefaultValue
		{
			get
			{
				return "0";
			}
		}
		/// <summary>
		/// The name of the parameter.
		/// </summary>
		public override string Name
		{
			get
			{
				return "Returns int";
			}
			// Ignored so the name always stays "Returns int".
			set
			{
			}
		}
		/// <summary>
		/// Gets the sort order so that this is last.
		/// </summary>
		public override int SortOrder
		{
			get
			{
				// int.MaxValue sorts the return value after every parameter, which count up from
				// 1.
				return int.MaxValue;
			}
			// Ignored so the sort order cannot move it ahead of the parameters.
			set
			{
			}
		}
		#endregion

		#region Parameter Overrides
		/// <summary>
		/// Determines the display name from the existing name and other attributes.
		/// </summary>
		protected override void UpdateDisplayName()
		{
			SetDisplayName(Name);
		}
		#endregion
	}
}
