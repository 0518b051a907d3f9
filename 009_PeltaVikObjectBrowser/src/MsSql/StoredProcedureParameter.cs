using System.ComponentModel;
using System.Text;

using Microsoft.SqlServer.Management.Smo;

using PeltaVik.Design;

namespace PeltaVik.ObjectBrowser.MsSql
{
	/// <summary>
	/// Stored procedure parameter object.
	/// </summary>
	[Description(""), Editor(typeof(ObjectBaseEditor), typeof(System.Drawing.Design.UITypeEditor))]
	[TypeConverter(typeof(ComponentModel.ObjectBaseConverter))]
	public class StoredProcedureParameter : Parameter
	{
		/// <summary>
		/// Wraps one SMO parameter; output status is read from it on each access.
		/// </summary>
		private readonly Microsoft.SqlServer.Management.Smo.StoredProcedureParameter smoStoredProcedureParameter;

		public StoredProcedureParameter(Microsoft.SqlServer.Management.Smo.StoredProcedureParameter smoStoredProcedureParameter) :
			base(smoStoredProcedureParameter)
		{
			this.smoStoredProcedureParameter = smoStoredProcedureParameter;
		}

		#region Properties
		/// <summary>
		/// Gets a value indicating whether this is an output parameter.
		/// </summary>
		[DisplayName("Is Output Parameter")]
		public virtual bool IsOutputParameter
		{
			get
			{
				try
				{
					// An SmoException or a null SMO object reports the parameter as input only.
					if (SMOStoredProcedureParameter != null)
					{
						return SMOStoredProcedureParameter.IsOutputParameter;
					}
				}
				catch (SmoException)
				{
				}
				return false;
			}
		}
		#endregion

		#region Browsables
		/// <summary>
		/// Gets the SMO stored procedure parameter object.
		/// </summary>
		[Browsable(false)]
		[System.Xml.Serialization.XmlIgnore]
		public virtual Microsoft.SqlServer.Management.Smo.StoredProcedureParameter SMOStoredProcedureParameter
		{
			get
			{
				return smoStoredProcedureParameter;
			}
		}
		#endregion

		#region Parameter Overrides
		/// <summary>
		/// Determines the display name from the existing name and other attributes.
		/// </summary>
		protected override void UpdateDisplayName()
		{
			// Example: "@id (int, Input/Output, No default)" for an output parameter without a
			// default.
			var displayName = new StringBuilder(string.Format("{0} (", Name));
			displayName.Append(FullDataType);
			if (IsOutputParameter)
			{
				// Output parameters are shown as "Input/Output", since they also accept a value.
				displayName.Append(", Input/Output");
			}
			else
			{
				displayName.Append(", Input");
			}
			if (HasDefaultValue)
			{
				displayName.Append(", Default)");
			}
			else
			{
				displayName.Append(", No default)");
			}
			SetDisplayName(displayName.ToString());
		}
		#endregion
	}
}
