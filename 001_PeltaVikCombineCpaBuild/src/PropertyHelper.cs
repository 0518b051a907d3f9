/*
 * Maps the names users pass to /set onto real properties, converts the text values into the
 * property types, and prints help listing the settable properties with their defaults. Three name
 * tables drive this. Hidden keeps properties out of the help list and out of the display-name
 * aliases. Restricted makes TranslateAlias refuse names. Aliases, filled once by the static
 * constructor from display names and fixed entries, redirects alternative names. Every Restricted
 * name also appears in Hidden, so hidden properties missing from Restricted, such as ReferencePath
 * and Text, remain settable without being listed.
 */
#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using PeltaVik;
using PeltaVik.Collections.Generic;
using PeltaVik.ComponentModel;
using PeltaVik.Data.SqlClient;
using PeltaVik.Net.Mail;
using PeltaVik.Packages;

#endregion

namespace PeltaVik.Combine.CpaBuild
{
	public static class PropertyHelper
	{
		/// <summary>
		/// Maps an alternative name to a property name, matched case-insensitively; filled only in
		/// the static constructor.
		/// </summary>
		static readonly Dictionary<string, string> Aliases = new Dictionary<string, string>(StringComparer.CurrentCultureIgnoreCase);
		/// <summary>
		/// Extra format and example lines appended to the help entry of the property with this
		/// name.
		/// </summary>
		static readonly Dictionary<string, string> AdditionalText = new Dictionary<string, string>(StringComparer.CurrentCultureIgnoreCase) 
		{ 
			{ "EmailNotificationAddresses", string.Format("    Format: <E-mail Address>[; <E-mail Address> ... ]{0}    Example: /set:\"EmailNotificationAddresses=john@mail.example;joe@mail.example\"", "\n") },
			{ "SaveResultsExplicitTableNames", string.Format("    Format: <Resultset ID>:[<Owner>.]<Table Name>[; <Resultset ID>:[<Owner>.]<Table Name> ... ]{0}    Example: /set:\"SaveResultsExplicitTableNames=1:[dbo].[utbTable1];3:dbo.utbTable3\"", "\n") } };
		/// <summary>
		/// Only the keys matter; every value is an empty string.
		/// </summary>
		static readonly Dictionary<string, string> Hidden = new Dictionary<string, string>(StringComparer.CurrentCultureIgnoreCase) 
		{ 
			{ "AreItemsEncrypted", string.Empty }, 
			{ "DescendantsModified", string.Empty }, 
			{ "DynamicItemsLoaded", string.Empty }, 
			{ "DynamicItemsLoading", string.Empty }, 
			{ "EncryptedItems", string.Empty }, 
			{ "IsDisposed", string.Empty }, 
			{ "IsDynamicItem", string.Empty }, 
			{ "ItemCollisionSolution", string.Empty }, 
			{ "Items", string.Empty }, 
			{ "Key", string.Empty }, 
			{ "Modified", string.Empty }, 
			{ "Name", string.Empty }, 
			{ "ReferencePath", string.Empty }, 
			{ "RepositoryID", string.Empty }, 
			{ "SaveResultsReferencePath", string.Empty }, 
			{ "SaveResultsNvarcharSizeMinimumDisplay", string.Empty }, 
			{ "SaveResultsVarbinarySizeMinimumDisplay", string.Empty }, 
			{ "ShouldEncryptItems", string.Empty }, 
			{ "State", string.Empty }, 
			{ "Text", string.Empty }, 
			{ "Tag", string.Empty }, 
			{ "ContainerOverride", string.Empty }, 
			{ "ModifiedOverride", string.Empty }, 
			{ "Environment", string.Empty }, 
			{ "PackageFileName", string.Empty }, 	
			{ "Wrapped", string.Empty }, 
			{ "Changed", string.Empty }, 
			{ "ExecutionSkipType", string.Empty }, 
			{ "SaveResultsCollationText", string.Empty }, 
			{ "StartLine", string.Empty }, 
			{ "TextNotModified", string.Empty }, 	
			{ "TextNotModified2", string.Empty } };
		/// <summary>
		/// Names that TranslateAlias turns into an empty string, so they can never be set from the
		/// command line.
		/// </summary>
		static readonly Dictionary<string, string> Restricted = new Dictionary<string, string>(StringComparer.CurrentCultureIgnoreCase) 
		{ 
			{ "AreItemsEncrypted", string.Empty }, 
			{ "DescendantsModified", string.Empty }, 
			{ "DynamicItemsLoaded", string.Empty }, 
			{ "DynamicItemsLoading", string.Empty }, 
			{ "EncryptedItems", string.Empty }, 
			{ "IsDisposed", string.Empty }, 
			{ "IsDynamicItem", string.Empty }, 
			{ "ItemCollisionSolution", string.Empty }, 
			{ "Items", string.Empty }, 
			{ "Key", string.Empty }, 
			{ "Modified", string.Empty }, 
			{ "Name", string.Empty }, 
			{ "RepositoryID", string.Empty }, 	
			{ "ShouldEncryptItems", string.Empty }, 
			{ "State", string.Empty }, 
			{ "Tag", string.Empty }, 
			{ "ContainerOverride", string.Empty }, 
			{ "ModifiedOverride", string.Empty }, 
			{ "Environment", string.Empty }, 
			{ "PackageFileName", string.Empty }, 
			{ "Wrapped", string.Empty }, 
			{ "Changed", string.Empty }, 
			{ "ExecutionSkipType", string.Empty }, 
			{ "SaveResultsCollationText", string.Empty }, 
			{ "StartLine", string.Empty }, 
			{ "TextNotModified", string.Empty }, 	
			{ "TextNotModified2", string.Empty } };

		/// <summary>
		/// Display names are gathered from four types first and the fixed aliases are assigned
		/// afterwards, so a fixed alias wins over a display name with the same key. Later types
		/// likewise overwrite earlier ones when display names are equal.
		/// </summary>
		static PropertyHelper()
		{
			AddDisplayNames(typeof(PackBase));
			AddDisplayNames(typeof(Package));
			AddDisplayNames(typeof(PackableFolder));
			AddDisplayNames(typeof(PackableSqlScript));

			// These aliases reach properties kept out of the help list; "Container", for example,
			// maps to ReferencePath, which is hidden but not restricted.
			Aliases["Container"] = "ReferencePath";
			Aliases["SaveResultsContainer"] = "SaveResultsReferencePath";
			Aliases["Emails"] = "EmailNotificationAddresses";
			Aliases["ExplicitTableNames"] = "SaveResultsExplicitTableNames";
			Aliases["SaveResultsNvarcharSizeMinimum"] = "SaveResultsNvarcharSizeMinimumDisplay";
			Aliases["SaveResultsVarbinarySizeMinimum"] = "SaveResultsVarbinarySizeMinimumDisplay";
		}

		/// <summary>
		/// Picks a conversion by target type: enums, the two collection types parsed with regular
		/// expressions, SqlCollation built from the raw text, and Convert.ChangeType for everything
		/// else, so "42" for Int32 gives 42. Any exception propagates to the caller.
		/// </summary>
		public static object ConvertValue(Type type, string value)
		{
			object returnValue;

			// Enum names are matched ignoring case.
			if (TypeEx.IsAnyOfOrDerivedFromAnyOf(type, typeof(Enum)))
				returnValue = Enum.Parse(type, value, true);
			else if (TypeEx.IsAnyOfOrDerivedFromAnyOf(type, typeof(ExplicitTableNameCollection)))
			{
				// Each entry is ID:Name with an optional :Description, and entries are separated
				// by semicolons. The help example "1:[dbo].[utbTable1];3:dbo.utbTable3" yields ID
				// 1 named "[dbo].[utbTable1]" and ID 3 named "dbo.utbTable3", both with empty
				// descriptions because group 3 did not match.
				Regex regex = new Regex(@"([0-9]+):([^;:]+)(?:\:([^;]+))?;?", RegexOptions.Compiled | RegexOptions.IgnoreCase);

				ExplicitTableNameCollection etnc = new ExplicitTableNameCollection();
				returnValue = etnc;

				MatchCollection matches = regex.Matches(value);
				// Text that fits no entry is passed over, so input without any match gives an
				// empty collection rather than an error.
				foreach (Match match in matches)
				{
					if (4 != match.Groups.Count)
						throw new FormatException("Value is not properly formatted");

					ExplicitTableName etn = new ExplicitTableName();
					// The pattern only allows digits here, but a value too large for int makes
					// int.Parse throw OverflowException.
					etn.ID = int.Parse(match.Groups[1].Value);
					etn.Name = match.Groups[2].Value;
					etn.Description = match.Groups[3].Value;
					etnc.Add(etn);	
				}
			}
			else if (TypeEx.IsAnyOfOrDerivedFromAnyOf(type, typeof(MailAddressExCollection)))
			{
				// Each run of non-semicolon text becomes one address, untrimmed: "a;b" gives "a"
				// and "b", while "a; b" gives "a" and " b" with the leading space kept.
				Regex regex = new Regex(@"([^;]+);?", RegexOptions.Compiled | RegexOptions.IgnoreCase);

				MailAddressExCollection mace = new MailAddressExCollection();
				returnValue = mace;

				MatchCollection matches = regex.Matches(value);
				foreach (Match match in matches)
				{
					if (2 != match.Groups.Count)
						throw new FormatException("Value is not properly formatted");

					MailAddressEx mae = new MailAddressEx();
					mae.Address = match.Groups[1].Value;
					mace.Add(mae);
				}
			}
			else if (TypeEx.IsAnyOfOrDerivedFromAnyOf(type, typeof(SqlCollation)))
				returnValue = new SqlCollation(value);
			else
				returnValue = Convert.ChangeType(value, type);

			return returnValue;
		}

		public static bool IsHidden(string propertyName)
		{
			return Hidden.ContainsKey(propertyName);
		}

		public static bool IsRestricted(string propertyName)
		{
			return Restricted.ContainsKey(propertyName);
		}

		/// <summary>
		/// Applies one alias step and then the restriction check on the result, so the caller gets
		/// either a property name to look up or an empty string, which matches no property.
		/// </summary>
		public static string TranslateAlias(string alias)
		{
			if (Aliases.ContainsKey(alias))
				alias = Aliases[alias];

			if (IsRestricted(alias))
				return string.Empty;

			return alias;
		}

		/// <summary>
		/// Builds the help in two passes. The first collects a description and a formatted default
		/// for each writable, non-hidden public property; the second prints them in the order
		/// collected. The type needs a public parameterless constructor, because an instance is
		/// created to read the default values.
		/// </summary>
		public static void WriteProperties(Type type)
		{
			BindingFlags flags = BindingFlags.IgnoreCase | BindingFlags.Public | BindingFlags.Instance;
			PropertyInfo[] publicProperties = type.GetProperties(flags);

			if (publicProperties.Length > 0)
			{
				object activeInstance = Activator.CreateInstance(type);
				// Ordered so the output follows the order GetProperties returned; keys compare
				// case-insensitively.
				OrderedDictionary<string, Pair<string, string>> propertyHelp = new OrderedDictionary<string, Pair<string, string>>(StringComparer.CurrentCultureIgnoreCase);

				StringBuilder valueBuilder = new StringBuilder();

				foreach (PropertyInfo propertyInfo in publicProperties)
				{
					if (propertyInfo.CanWrite && !IsHidden(propertyInfo.Name))
					{
						Pair<string, string> pair = new Pair<string, string>();

						pair.First = "<No description>";
						DescriptionAttribute descriptionAttribute = TypeEx.GetAttribute<DescriptionAttribute>(propertyInfo);
						if (descriptionAttribute != null)
							pair.First = descriptionAttribute.Description;

						// The builder is reused for every property, so it is cleared first.
						valueBuilder.Length = 0;
						object defaultValue = propertyInfo.GetValue(activeInstance, null);
						// Container properties show fixed text instead of their value: "(Not
						// Defined)" on a package and "(Use Parent's Container)" on anything else.
						if (TypeEx.IsAnyOfOrDerivedFromAnyOf(propertyInfo.PropertyType, typeof(PeltaVik.Containers.Container)))
						{
							valueBuilder.Append("    Default Value: ");
							if (activeInstance is Package)
								valueBuilder.Append("(Not Defined)");
							else
								valueBuilder.Append("(Use Parent's Container)");
						}
						else if (defaultValue == null)
							valueBuilder.Append("    Default Value: <null>");
						else if (defaultValue is Enum)
						{
							IEnumConverterExCallback callback = activeInstance as IEnumConverterExCallback;

							valueBuilder.Append("    Default Value: ");
							if (callback != null)
							{
								// When the current value's name is "default" and the callback
								// reports a different effective default, both are shown, as in
								// "Default (X)" where X is the callback's value.
								Enum disabledDefaultValue = callback.GetEnumDefaultValue(propertyInfo.PropertyType);
								if (disabledDefaultValue != null && string.Equals(defaultValue.ToString(), "default", StringComparison.OrdinalIgnoreCase) && !string.Equals(disabledDefaultValue.ToString(), "default", StringComparison.OrdinalIgnoreCase))
								{
									//Display the default value of the enum and the appropriate default for the property
									valueBuilder.Append(defaultValue);
									valueBuilder.Append(" (");
									valueBuilder.Append(disabledDefaultValue);
									valueBuilder.Append(")");
								}
								else
									valueBuilder.Append(defaultValue);
							}
							else
								valueBuilder.Append(defaultValue);

							StringCollection enumValues = new StringCollection();
							enumValues.AddRange(Enum.GetNames(propertyInfo.PropertyType));

							// The callback may remove names from the valid list before it is
							// printed comma-separated.
							if (callback != null)
								callback.FilterEnumValidIdentifiers(propertyInfo.PropertyType, enumValues);

							valueBuilder.AppendLine();
							valueBuilder.Append("    Valid Values: ");
							for (int i = 0; i < enumValues.Count; i++)
							{
								if (i != 0)
									valueBuilder.Append(", ");
								valueBuilder.Append(enumValues[i]);
							}
						}
						else if (defaultValue is string)
						{
							valueBuilder.Append("    Default Value: \"");
							valueBuilder.Append(defaultValue);
							valueBuilder.Append("\"");
						}
						else if (defaultValue is bool)
						{
							valueBuilder.Append("    Default Value: ");
							valueBuilder.AppendLine(defaultValue.ToString());
							valueBuilder.Append("    Valid Values: True or False");
						}
						else if (!(defaultValue is IEnumerable))
						{
							// Only non-enumerable values reach here; strings were handled above,
							// and other collections get no default line at all.
							valueBuilder.Append("    Default Value: ");
							valueBuilder.Append(defaultValue);
						}

						if (AdditionalText.ContainsKey(propertyInfo.Name))
						{
							if (valueBuilder.Length > 0)
								valueBuilder.AppendLine();
							valueBuilder.Append(AdditionalText[propertyInfo.Name]);
						}

						// Second stays unset when nothing was written, so the print loop shows
						// only the description line.
						if (valueBuilder.Length > 0)
							pair.Second = valueBuilder.ToString();

						propertyHelp.Add(propertyInfo.Name, pair);
					}
				}

				foreach (KeyValuePair<string, Pair<string, string>> pair in propertyHelp)
				{
					// The name, a dash and the description share one line and are forced visible,
					// with any details printed below in dark gray.
					Program.Write(pair.Key, true, ConsoleColor.DarkYellow);
					Program.Write(" - ", true);
					Program.WriteLine(pair.Value.First, true);
					if (!string.IsNullOrEmpty(pair.Value.Second))
						Program.WriteLine(pair.Value.Second, true, ConsoleColor.DarkGray);
				}
			}
			else
				Program.WriteLine("None", true);
		}

		/// <summary>
		/// Registers each non-hidden public property's DisplayName attribute as an alias for the
		/// property name; properties without the attribute add nothing.
		/// </summary>
		private static void AddDisplayNames(Type type)
		{
			PropertyInfo[] propertyInfos = type.GetProperties();
			foreach (PropertyInfo propertyInfo in propertyInfos)
			{
				if (!IsHidden(propertyInfo.Name))
				{
					DisplayNameAttribute displayNameAttribute = TypeEx.GetAttribute<DisplayNameAttribute>(propertyInfo);
					if (displayNameAttribute != null)
						Aliases[displayNameAttribute.DisplayName] = propertyInfo.Name;
				}
			}
		}
	}
}
