using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Reflection;

using log4net;
using PeltaVik.Diagnostics;

namespace PeltaVik.ComponentModel
{
    /// <summary>
    /// Base for yes/no converters that show and accept custom words in place of True and False;
    /// subclasses supply the two words.
    /// </summary>
    public abstract class BooleanConverterEx : BooleanConverter
    {
        static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public abstract string FalseText { get; }
        public abstract string TrueText { get; }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // Strings are always accepted so the grid can parse the custom words typed or picked
            // by the user.
            return (typeof(string) == sourceType) || base.CanConvertFrom(context, sourceType);
        }

        /// <summary>
        /// Returns True if the type that is specified can be converted to a string.
        /// </summary>
        /// <param name="context">A <see cref="T:System.ComponentModel.ITypeDescriptorContext"></see> that provides a format context.</param>
        /// <param name="destinationType">A <see cref="T:System.Type"></see> that represents the type you want to convert to.</param>
        /// <returns>
        /// true if this converter can perform the conversion; otherwise, false.
        /// </returns>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return (typeof(string) == destinationType) || base.CanConvertTo(context, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            try
            {
                var text = value as string;
                // Only the true word maps to true; any other string, including the false word, a
                // typo or an empty string, yields false rather than an error. Surrounding spaces
                // are trimmed and case is ignored, so " on " matches "ON".
                return (null != text) ? (0 == string.Compare(text.Trim(), TrueText, StringComparison.OrdinalIgnoreCase)) : base.ConvertFrom(context, culture, value);
            }
            catch (Exception ex)
            {
                Lawg.Error(Log, ex);
                // Rethrown after logging so the grid still sees the failure and can reject the
                // edit.
                throw;
            }
        }

        /// <summary>
        /// See <see cref="m:System.ComponentModel.TypeConverter.ConvertTo(System.ComponentModel.ITypeDescriptorContext,System.Globalization.CultureInfo,System.Object,System.Type)"></see>.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == null)
            {
                throw new ArgumentNullException("destinationType");
            }
            try
            {
                // Only a bool going to string uses the custom words; every other pair falls back
                // to the base converter.
                return ((!(value is bool)) || (destinationType != typeof (string)))
                           ? base.ConvertTo(context, culture, value, destinationType)
                           : ((bool) value) ? TrueText : FalseText;
            }
            catch (Exception ex)
            {
                Lawg.Error(Log, ex);
                throw;
            }
        }
    }
}
