using System;
using System.ComponentModel;
using System.Globalization;

namespace PeltaVik.ComponentModel
{
	/// <summary>
	/// Shows an ObjectBase in a property grid by its name, with its properties expandable below.
	/// </summary>
	public class ObjectBaseConverter : ExpandableObjectConverter
	{
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			ObjectBase objectBase = value as ObjectBase;
			if (typeof(string) == destinationType && null != objectBase)
			{
				return objectBase.Name;
			}

			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
