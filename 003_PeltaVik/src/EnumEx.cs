/*
 * Maps enum values to display text and back. GetDescription returns a field's first
 * DescriptionAttribute text, or the field name when it has none, and text equal to "default" is
 * extended with the description of a supplied default value. GetValue reverses this: it strips
 * that suffix, then scans the type's public fields for a matching description or name. TryParse
 * wraps case-insensitive Enum.Parse and reports failure as false instead of throwing.
 */
using System;
using System.Reflection;
using System.ComponentModel;

namespace PeltaVik
{
	/// <summary>
	/// Summary description for EnumEx.
	/// </summary>
	public static class EnumEx
	{
		public static string GetDescription(this Enum value, Enum defaultValue = null)
		{
			if (null == value)
			{
				return string.Empty;
			}
			
			string name = value.ToString();
			return GetDescription(value.GetType(), name, defaultValue);
		}
		
		public static string GetDescription(Type type, string fieldName, Enum defaultValue = null)
		{
			if (null != type && null != fieldName)
			{
				FieldInfo fieldInfo;
				fieldInfo = type.GetField(fieldName);
				if (null != fieldInfo)
				{
					DescriptionAttribute[] attributeArray = fieldInfo.GetCustomAttributes(typeof(DescriptionAttribute), false) as DescriptionAttribute[];
					if (null != attributeArray && attributeArray.Length > 0)
					{
						return AppendDefaultValue(attributeArray[0].Description, defaultValue);
					}
				}
	
				return AppendDefaultValue(fieldName, defaultValue);
			}

			return string.Empty;
		}
		
		public static object GetValue(Enum value)
		{
			return GetValue(value.GetType(), value.ToString());
		}
		
		public static object GetValue(Type type, string description)
		{
			description = StripDefaultValue(description);
			FieldInfo[] fields = type.GetFields();
			foreach (FieldInfo field in fields)
			{
				DescriptionAttribute[] attributeArray = field.GetCustomAttributes(typeof(DescriptionAttribute), false) as DescriptionAttribute[];
				if (null != attributeArray && attributeArray.Length > 0 && attributeArray[0].Description == description)
				{
					return field.GetValue(field.Name);
				}
				
				if (field.Name == description)
				{
					return field.GetValue(field.Name);
				}
			}

			// Text that matches no field comes back unchanged, so the result can be a string
			// rather than an enum value.
			return description;
		}
		
		public static bool TryParse<T>(string s, out T result) where T : struct
		{
			result = default(T);
			try
			{
				result = (T) Enum.Parse(typeof(T), s, true);
			}
			catch (Exception)
			{
				return false;
			}

			return true;
		}
		
		/// <summary>
		/// Example: a field described "Default", with defaultValue Mode.Fast described "Fast",
		/// becomes "Default (Fast)". The inner call passes no default, so this nests only one
		/// level.
		/// </summary>
		private static string AppendDefaultValue(string value, Enum defaultValue)
		{
			const string DEFAULT = "default";
			if (defaultValue != null && string.Equals(value, DEFAULT, StringComparison.OrdinalIgnoreCase))
			{
				string strDefaultValue = GetDescription(defaultValue, null);
				if (!string.Equals(strDefaultValue, DEFAULT, StringComparison.OrdinalIgnoreCase))
				{
					value = string.Format("{0} ({1})", value, strDefaultValue);
				}
			}
			
			return value;
		}
		
		/// <summary>
		/// Undoes that suffix: "Default (Fast)" starts with "default " ignoring case, so it is cut
		/// to its first seven characters, "Default".
		/// </summary>
		private static string StripDefaultValue(string value)
		{
			const int DEFAULT_LENGTH = 8;
			const string DEFAULT = "default ";
			if (value.Length >= DEFAULT_LENGTH && string.Equals(value.Substring(0, DEFAULT_LENGTH), DEFAULT, StringComparison.OrdinalIgnoreCase))
			{
				value = value.Substring(0, DEFAULT_LENGTH - 1);
			}
			
			return value;
		}
	}
}
