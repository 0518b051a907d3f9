using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using PeltaVik.ComponentModel;


namespace PeltaVik
{
    /// <summary>
    /// Static reflection helpers for attributes, type membership and field access.
    /// </summary>
    public static class TypeEx
    {
        /// <summary>
        ///     Gets an attribute.
        /// </summary>
        public static T GetAttribute<T>(PropertyInfo propertyInfo) where T : Attribute
        {
            // Inherited attributes are included. When there is no match, the result is null.
            return propertyInfo.GetCustomAttributes(typeof(T), true).OfType<T>().FirstOrDefault();
        }

        /// <summary>
        ///     Parses the <see cref="Description" /> Attribute and returns the description, if one exists.
        ///     Otherwise the type name is returned
        /// </summary>
        public static string GetDescription(Type type)
        {
            if (null == type)
                return string.Empty;

            // Only attributes declared directly on the type are read. The inherit argument is
            // false.
            var descriptions = type.GetCustomAttributes(typeof(DescriptionAttribute), false) as DescriptionAttribute[];
            // When the type has no DescriptionAttribute, the short type name is returned, without
            // its namespace.
            return null == descriptions || 0 == descriptions.Length ? type.Name : descriptions[0].Description;
        }

        /// <summary>
        ///     Parses the <see cref="DescriptionPrefixAttribute" /> and returns a valid prefix for enum members.
        /// </summary>
        /// <returns>Legal enum prefix.</returns>
        public static string GetDescriptionPrefix(Type type)
        {
            if (null != type)
            {
                // Only the first DescriptionPrefixAttribute on the type is used. Inherited
                // attributes are not considered.
                var prefixes = type.GetCustomAttributes(typeof(DescriptionPrefixAttribute), false) as DescriptionPrefixAttribute[];
                if (null != prefixes && 0 != prefixes.Length)                
                    return prefixes[0].Prefix;                
            }
            // "A" is the fallback prefix when the type is null or has no prefix attribute.
            return "A";
        }

        /// <summary>
        ///     Gets a value of a non public field.
        /// </summary>
        public static U GetFieldValue<T, U>(object obj, string fieldName)
        {
            // The field is looked up on T, not on the runtime type of obj.
            var objType = typeof(T);
            // Public and non-public instance fields are searched, but static fields are not. An
            // unknown name gives null, so GetValue then throws NullReferenceException.
            var field = objType.GetField(fieldName, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);
            // A boxed value is unboxed to U. The cast throws if U does not match the field's type
            // exactly.
            return (U) field.GetValue(obj);
        }

        /// <summary>
        ///     Specifies, if the specified type is any of the specified types.
        /// </summary>
        public static bool IsAnyOf(this Type type, params Type[] args)
        {
            // Only exact matches count. A type derived from one of the arguments returns false,
            // and an empty argument list also returns false.
            return args.Any(t => type == t.UnderlyingSystemType);
        }

        /// <summary>
        ///     Specifies, if the specified type is any of the specified types or derived from the specified types
        /// </summary>
        public static bool IsAnyOfOrDerivedFromAnyOf(this Type type, params Type[] args)
        {
            foreach (Type t in args)
            {
                if (type == t.UnderlyingSystemType)
                    return true;
                // IsSubclassOf does not consider interfaces. A type that implements an interface
                // given in args does not match.
                if (type.IsSubclassOf(t.UnderlyingSystemType))
                    return true;
            }
            return false;
        }

        /// <summary>
        ///     Sets a value of a non public field.
        /// </summary>
        public static bool SetFieldValue<T>(object obj, string fieldName, object value)
        {
            try
            {
                var objType = typeof(T);
                // The same lookup rules apply as in GetFieldValue: the field is found on T, and
                // only instance fields are searched.
                var field = objType.GetField(fieldName, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);
                field.SetValue(obj, value);
            }
            catch (Exception)
            {
                // Every failure is reported as false instead of an exception. This covers a
                // missing field (null reference), a type mismatch and a null obj for an instance
                // field.
                return false;
            }
            return true;
        }
    }
}
