using System;
using System.ComponentModel;
using System.Globalization;
using PeltaVik.Data.SqlClient;

namespace PeltaVik.ComponentModel.SqlClient
{
    /// <summary>
    /// Shows a <see cref="SqlCollation"/> as its name and makes one from a typed name; an empty
    /// text gives the default (empty) collation.
    /// </summary>
    public class SqlCollationConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return typeof(string) == sourceType || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string text = value as string;
            if (null != text)
            {
                // Trimmed, so "  x " and "x" make the same collation.
                return new SqlCollation(text.Trim());
            }
            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (typeof(string) == destinationType)
            {
                SqlCollation collation = value as SqlCollation;
                // A null collation shows as blank, as the empty collation does.
                return null == collation ? string.Empty : collation.Name;
            }
            // Other targets and non-string sources go to the base behaviour.
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
