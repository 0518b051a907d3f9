/*
 * Turns command-line text into a map from switch names to lists of values and answers typed
 * lookups against that map. Parse(string) tokenizes raw text, skips the first token, rewrites
 * quote sequences and passes the rest to Parse(string[]), which clears Parameters and rebuilds it.
 * Every getter merges the value lists of up to two keys, key1's first, so a switch and its alias
 * read as one list. Keys that are missing fall back to the caller's defaults.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Linq.Expressions;
using System.Linq;

namespace PeltaVik
{
	public class CommandLineParser
	{
		public CommandLineParser() : this(true)
		{
		}
		public CommandLineParser(bool ignoreCase)
		{
			// This comparer governs every lookup, including the merge of repeated switches in
			// AddParameter; VerifyArguments ignores it and compares ordinally without case.
			Parameters = ignoreCase ? new Dictionary<string, List<string>>(StringComparer.CurrentCultureIgnoreCase) : new Dictionary<string, List<string>>(StringComparer.CurrentCulture);
		}

		/// <summary>
		/// Called for each match of the quote pattern: a doubled quote or a backslash-quote becomes
		/// backslash-quote and a lone quote is dropped, so the token "x""y" becomes x\"y.
		/// </summary>
		private static string FixQuotes(Match m)
		{
			string value = m.ToString();
			if ("\"\"" == value || "\\\"" == value)
			{
				return "\\\"";
			}

			return string.Empty;
		}
		
		public bool GetBoolean(string key, bool defaultValue)
		{
			return GetBoolean(key, null, defaultValue);
		}

		public bool GetBoolean(string key1, string key2, bool defaultValue)
		{
			return GetBoolean(key1, key2, defaultValue, defaultValue);
		}

		public bool GetBoolean(string key, bool defaultValueIfExists, bool defaultValueIfNotExists)
		{
			return GetBoolean(key, null, defaultValueIfExists, defaultValueIfNotExists);
		}

		/// <summary>
		/// A present value that matches neither word list yields defaultValueIfExists, and an
		/// absent key yields defaultValueIfNotExists. A bare switch is stored as "true", so "-v"
		/// reads true while "-v=maybe" falls back to the exists default.
		/// </summary>
		public bool GetBoolean(string key1, string key2, bool defaultValueIfExists, bool defaultValueIfNotExists)
		{
			bool retVal = defaultValueIfNotExists;
			string valueStr = GetString(key1, key2, null);
			if (valueStr != null)
			{
				retVal = defaultValueIfExists;
				valueStr = valueStr.Trim().ToUpper();

				if ("YES" == valueStr ||
					"TRUE" == valueStr ||
					"ON" == valueStr ||
					"ENABLE" == valueStr ||
					"ENABLED" == valueStr ||
					"1" == valueStr)
				{
					retVal = true;
				}
				else if ("NO" == valueStr ||
					"FALSE" == valueStr ||
					"OFF" == valueStr ||
					"DISABLE" == valueStr ||
					"DISABLED" == valueStr ||
					"0" == valueStr)
				{
					retVal = false;
				}
			}

			return retVal;
		}
		
		public int GetCount(string key1, string key2)
		{
			List<string> list = new List<string>();

			if (key1 != null && Parameters.ContainsKey(key1))
			{
				list.AddRange(Parameters[key1]);
			}
			
			if (key2 != null && Parameters.ContainsKey(key2))
			{
				list.AddRange(Parameters[key2]);
			}

			return list.Count;
		}
		
		public T GetEnum<T>(string key, T defaultValue)
		{
			return GetEnum<T>(key, null, defaultValue, defaultValue);
		}

		public T GetEnum<T>(string key1, string key2, T defaultValue)
		{
			return GetEnum<T>(key1, key2, defaultValue, defaultValue);
		}

		public T GetEnum<T>(string key, T defaultValueIfExists, T defaultValueIfNotExists)
		{
			return GetEnum<T>(key, null, defaultValueIfExists, defaultValueIfNotExists);
		}

		/// <summary>
		/// Works like GetBoolean. Enum.Parse matches names without case and also accepts numeric
		/// text, and any parse failure leaves defaultValueIfExists.
		/// </summary>
		public T GetEnum<T>(string key1, string key2, T defaultValueIfExists, T defaultValueIfNotExists)
		{
			T retVal = defaultValueIfNotExists;
			string valueStr = GetString(key1, key2, null);
			if (valueStr != null)
			{
				retVal = defaultValueIfExists;
				valueStr = valueStr.Trim().ToUpper();

				try
				{
					retVal = (T) Enum.Parse(typeof(T), valueStr, true);
				}
				catch (Exception)
				{
				}
			}

			return retVal;
		}
		
		/// <summary>
		/// Splits the chosen value at its first '='. Parse already consumed the first '=' or ':'
		/// after the switch, so "/D:name=val" yields (name, val). "a" gives (a, ""), "=b" gives
		/// ("", b), and a missing value gives two empty strings.
		/// </summary>
		public KeyValuePair<string, string> GetKeyValuePair(string key1, string key2, int index)
		{
			string value = GetString(key1, key2, null, index);
			if (value != null)
			{
				string key = string.Empty;
				int result = value.IndexOf('=');
				if (-1 == result)
				{
					key = value;
					value = string.Empty;
				}
				else if (0 == result)
				{
					value = 1 == value.Length ? string.Empty : value.Substring(1);
				}
				else
				{
					key = value.Substring(0, result);
					value = result+1 < value.Length ? value.Substring(result+1) : string.Empty;
				}
				
				return new KeyValuePair<string, string>(key, value);
			}

			return new KeyValuePair<string, string>(string.Empty, string.Empty);
		}
		
		public string GetString(string key, string defaultValue)
		{
			return GetString(key, null, defaultValue);
		}

		public string GetString(string key, string defaultValue, int index)
		{
			return GetString(key, null, defaultValue, index);
		}

		public string GetString(string key1, string key2, string defaultValue)
		{
			return GetString(key1, key2, defaultValue, 0);
		}

		/// <summary>
		/// The index counts across the merged list, so with two values under key1, index 2 reads
		/// key2's first value. A found value is trimmed, but the default is returned as given.
		/// </summary>
		public string GetString(string key1, string key2, string defaultValue, int index)
		{
			string retVal = defaultValue;
			List<string> list = new List<string>();

			if (key1 != null && Parameters.ContainsKey(key1))
			{
				list.AddRange(Parameters[key1]);
			}

			if (key2 != null && Parameters.ContainsKey(key2))
			{
				list.AddRange(Parameters[key2]);
			}
			
			string value = null;
			if (index >= 0 && index < list.Count)
			{
				value = list[index];
			}
			
			if (value != null)
			{
				retVal = value.Trim();
			}
			
			return retVal;
		}
		
		public void Parse(string commandLine)
		{
			// Each match is optional whitespace plus a run of non-space characters or quoted
			// groups, so a quoted part with spaces stays in one token. With one token or none,
			// Parameters is left unchanged.
			Regex argumentRegEx = new Regex(@"\s*((?:""""|""(?:\\""|""""|[^""])+""|\S)+)");
			MatchCollection argumentCollection = argumentRegEx.Matches(commandLine);
			if (argumentCollection.Count > 1)
			{
				Regex fixQuotesRegEx = new Regex(@"(?:""""|\\""|"")");
				string[] args = new string[argumentCollection.Count-1];

				for (int i=1; i<argumentCollection.Count; i++)
				{
					Match match = argumentCollection[i];
					if (!match.Success)
					{
						return;
					}
					
					// Need to skip the leading spaces and return the arg as one string.
					string arg = match.ToString().Trim();
					
					// This validates the double-quote escape sequences so that the args are split properly.
					// The one single case requires that the escape character also be escaped.  So any instance of "" or \" is causing problems.
					// The first gets correctly parsed as a grouped argument, but the last char has to be changed to a \" from \""
					// The second gets incorrectly split because it's not processed as an escape sequence.
					
					args[i-1] = fixQuotesRegEx.Replace(arg, FixQuotes);
				}
				
				Parse(args);
			}
		}

		public void Parse(string[] args)
		{
			Parameters.Clear();

			// Splits at most into three parts: an empty part before the prefix, the name, and the
			// value after the first '=' or ':'. Only a token with a prefix splits at '=' or ':', so
			// a bare value such as "C:\x" stays whole.
			Regex regex = new Regex(@"^-{1,2}|^/|(?<=^(?:-{1,2}|/)[^=:]*)[=:]",
				RegexOptions.IgnoreCase | RegexOptions.Compiled);

			string currentKey = null;
			foreach (string temp in args)
			{
				// The limit of 3 keeps any later '=' or ':' in the value: "/out=x" gives ["", out,
				// x], "-v" gives ["", v], and "file.txt" stays whole as one part.
				var parts = regex.Split(temp, 3);

				switch (parts.Length)
				{
				// A switch takes at most one following value, and a bare token with no pending
				// switch is dropped, so "-f a b" stores f=a and discards b.
				case 1:
					// value of the preceding switch
					if (currentKey != null)
					{
						AddParameter(currentKey, parts[0]);
						currentKey = null;
					}
					break;

				case 2:
					// switch with no value
					if (currentKey != null)
					{
						AddParameter(currentKey, "true");
					}

					currentKey = parts[1];
					break;

				case 3:
					// switch with its value
					if (currentKey != null)
					{
						AddParameter(currentKey, "true");
						currentKey = null;
					}

					AddParameter(parts[1], parts[2]);
					break;
				}
			}

			if (currentKey != null)
			{
				AddParameter(currentKey, "true");
			}
		}
		
		/// <summary>
		/// Returns a key that is absent from validArgs, or null when every key is listed.
		/// </summary>
		public string VerifyArguments(string[] validArgs)
		{
			return Parameters.Keys.FirstOrDefault(key => validArgs.All(validKey => string.Compare(key, validKey, StringComparison.OrdinalIgnoreCase) != 0));
		}
		
		public Dictionary<string, List<string>> Parameters { get; }
		
		protected void AddParameter(string parameter, string value)
		{
			if (Parameters.ContainsKey(parameter))
			{
				List<string> values = Parameters[parameter];
				values.Add(value);
			}
			else
			{
				Parameters.Add(parameter, new List<string> { value });
			}
		}
	}
}
