/*
 * Converts enum values to and from strings through EnumEx. It lets the component being edited
 * narrow the list of standard values and supply a default. When the context's instance implements
 * IEnumConverterExCallback, GetStandardValues passes it the names of all values to filter, and
 * ConvertTo asks it for the default handed to EnumEx.GetDescription. The conversion and lookup
 * methods log any exception through Lawg and then rethrow it.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Reflection;

using log4net;
using PeltaVik.Collections;
using PeltaVik.Diagnostics;

namespace PeltaVik.ComponentModel
{
    public class EnumConverterEx : EnumConverter
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        readonly Type type;

        public EnumConverterEx(Type type)
            : base(type)
        {
            this.type = type;
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            try
            {
                // Strings are resolved by EnumEx.GetValue for this enum type; any other source
                // falls back to EnumConverter.
                if (value is string)
                {
                    return EnumEx.GetValue(type, value as string);
                }
                return base.ConvertFrom(context, culture, value);
            }
            catch (Exception ex)
            {
                Lawg.Error(log, ex);
                throw;
            }
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == null)
            {
                throw new ArgumentNullException("destinationType");
            }
            try
            {
                // Only non-null values bound for string use the description lookup, with the
                // instance's default passed along; anything else goes to the base converter.
                if (value != null && destinationType == typeof(string))
                {
                    return EnumEx.GetDescription(type, value.ToString(), GetDefaultValue(context));
                }
                return base.ConvertTo(context, culture, value, destinationType);
            }
            catch (Exception ex)
            {
                Lawg.Error(log, ex);
                throw;
            }
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {

            try
            {
                // Reduces the context to its instance, or null, so callers without a descriptor
                // context can use the overload below.
                return GetStandardValues(context != null ? context.Instance : null);
            }
            catch (Exception ex)
            {
                Lawg.Error(log, ex);
                throw;
            }
        }

        public virtual StandardValuesCollection GetStandardValues(object instance)
        {
            try
            {
                // Values starts out null; calling the base once fills it with every value of the
                // enum type, and the returned collection is not needed.
                if (Values == null)
                {
                    base.GetStandardValues(null);
                }
                if (instance != null)
                {
                    var callback = instance as IEnumConverterExCallback;
                    if (callback != null)
                    {
                        // The callback edits a list of value names in place. The list is turned
                        // back into enum values only when its count differs, so a filter that
                        // leaves the count unchanged returns the full Values. Example: five values
                        // with two removed yields a three-value collection.
                        var collection = new StringCollection();
                        foreach (object enumValue in Values)
                        {
                            collection.Add(enumValue.ToString());
                        }
                        callback.FilterEnumValidIdentifiers(type, collection);
                        if (Values.Count != collection.Count)
                        {
                            var list = new ArrayList();
                            foreach (string str in collection)
                            {
                                list.Add(EnumEx.GetValue(type, str));
                            }
                            return new StandardValuesCollection(list);
                        }
                    }
                }
                return Values;
            }
            catch (Exception ex)
            {
                Lawg.Error(log, ex);
                throw;
            }
        }

        public Enum GetDefaultValue(ITypeDescriptorContext context)
        {
            try
            {
                if (context != null)
                {
                    return GetDefaultValue(context.Instance);
                }
            }
            catch (Exception ex)
            {
                Lawg.Error(log, ex);
                throw;
            }
            // Null when there is no context, or when its instance does not implement the callback.
            return null;
        }

        public Enum GetDefaultValue(object instance)
        {
            try
            {
                var callback = instance as IEnumConverterExCallback;
                if (callback != null)
                {
                    return callback.GetEnumDefaultValue(type);
                }
            }
            catch (Exception ex)
            {
                Lawg.Error(log, ex);
                throw;
            }
            return null;
        }
    }
}
