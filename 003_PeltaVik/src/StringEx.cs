using System;
using System.Text;
using System.Collections.Generic;

namespace PeltaVik
{
    /// <summary>
    /// Utility functions for working with strings.
    /// </summary>
    public static class StringEx
    {
        public static readonly char[] WhitespaceChars = new char[] {
            (char)0x0009,		// CHARACTER TABULATION, HORIZONTAL TABULATION
            (char)0x000A,		// LINE FEED, NEW LINE
            (char)0x000B,		// LINE TABULATION, VERTICAL TABULATION
            (char)0x000C,		// FORM FEED
            (char)0x000D,		// CARRIAGE RETURN
            (char)0x0020,		// SPACE
            (char)0x0085,		// next line
            (char)0x00A0,		// NO-BREAK SPACE
            (char)0x1680,		// OGHAM SPACE MARK
            (char)0x2000,		// EN QUAD
            (char)0x2001,		// EM QUAD
            (char)0x2002,		// EN SPACE
            (char)0x2003,		// EM SPACE
            (char)0x2004,		// THREE-PER-EM SPACE
            (char)0x2005,		// FOUR-PER-EM SPACE
            (char)0x2006,		// SIX-PER-EM SPACE
            (char)0x2007,		// FIGURE SPACE
            (char)0x2008,		// PUNCTUATION SPACE
            (char)0x2009,		// THIN SPACE
            (char)0x200A,		// HAIR SPACE
            (char)0x200B,		// ZERO WIDTH SPACE
            (char)0x2028,		// LINE SEPARATOR
            (char)0x2029,		// PARAGRAPH SEPARATOR
            (char)0x3000,		// IDEOGRAPHIC SPACE
            (char)0xFEFF        // ZERO WIDTH NO-BREAK SPACE / byte order mark
        };

        /// <summary>
        /// The set of characters treated as invalid in names: backslash, both square brackets, both
        /// quote marks and the period.
        /// </summary>
        public static readonly char[] InvalidNameChars = new char[] {
            '\\', '[', ']', '\'', '"', '.'
        };

        /// <summary>
        /// Appends a string to the existing string with a CRLF as separator.
        /// </summary>
        /// <param name="str">The existing string.</param>
        /// <param name="line">The line to append to the existing string.</param>
        /// <returns>The modified string.</returns>
        public static string AppendLine(this string str, string line)
        {
            // An empty or null str gives line alone, with no leading CRLF. A null line still gets
            // appended after the separator.
            if (!string.IsNullOrEmpty(str))
            {
                return str + "\r\n" + line;
            }
            else
            {
                return line;
            }
        }

        /// <summary>
        /// Compares two strings by their ordinal character values.
        /// </summary>
        /// <param name="strA">The first string.</param>
        /// <param name="strB">The second string.</param>
        /// <param name="trimWhitespace">Indicates whether leading and trailing whitespace should be ignored.</param>
        /// <returns>Less then zero if the first string is less than the second, zero if they are equal or greater than zero if the first string is greater than the second.</returns>
        public static int Compare(string strA, string strB, bool trimWhitespace)
        {
            if (trimWhitespace)
            {
                // Trim throws on a null string when trimming is on. Without trimming,
                // CompareOrdinal accepts null.
                strA = strA.Trim();
                strB = strB.Trim();
            }

            return string.CompareOrdinal(strA, strB);
        }

        /// <summary>
        /// Compares two strings using the current culture and the specified comparison options.
        /// </summary>
        /// <param name="strA">The first string.</param>
        /// <param name="strB">The second string.</param>
        /// <param name="ignoreCase">Indicates whether case should be ignored.</param>
        /// <param name="trimWhitespace">Indicates whether leading and trailing whitespace should be ignored.</param>
        /// <returns>Less then zero if the first string is less than the second, zero if they are equal or greater than zero if the first string is greater than the second.</returns>
        public static int Compare(string strA, string strB, bool ignoreCase, bool trimWhitespace)
        {
            if (trimWhitespace)
            {
                strA = strA.Trim();
                strB = strB.Trim();
            }

            // String.Compare uses the current culture, so the result can vary by locale. For
            // ordinal comparison, use the three-argument overload.
            return String.Compare(strA, strB, ignoreCase);
        }

        /// <summary>
        /// Converts the UNIX style string given into a Windows style string. (LF is converted to CRLF)
        /// </summary>
        /// <param name="s">The UNIX style string.</param>
        /// <returns>The windows style string.</returns>
        public static string ConvertLFToCRLF(string s)
        {
            if (string.IsNullOrEmpty(s))
            {
                return s;
            }

            StringBuilder sb = new StringBuilder(s.Length);

            foreach(var c in s)
            {
                // Every CR is dropped, even one standing alone. For example, "a\rb" becomes "ab"
                // and "a\r\nb" becomes "a\r\nb".
                if ('\r' == c)
                {
                    // skip it
                }
                else if ('\n' == c)
                {
                    sb.Append("\r\n");
                }
                else
                {
                    sb.Append(c);
                }

            }

            return sb.ToString();
        }

        /// <summary>
        /// Converts each CR and each LF in the string to a space.
        /// </summary>
        /// <param name="s">The string to convert.</param>
        /// <returns>The string with spaces instead of newlines.</returns>
        public static string ConvertCRLFToSpace(string s)
        {
            if (string.IsNullOrEmpty(s))
            {
                return s;
            }

            var sb = new StringBuilder(s.Length);

            foreach(var c in s)
            {
                if (('\n' == c) || ('\r' == c))
                {
                    // Each character is replaced on its own, so a CRLF becomes two spaces.
                    // "a\r\nb" becomes "a  b".
                    sb.Append(" ");
                }
                else
                {
                    sb.Append(c);
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Counts the number of instances of CRLF in the specified string.
        /// </summary>
        /// <param name="s">The string to count CRLFs in.</param>
        /// <returns>The numer of CRLFs in the string.</returns>
        public static int GetCRLFCount(this string s)
        {
            int count = 0;

            if (null != s)
            {
                int i = 0;

                do
                {
                    i = s.IndexOf("\r\n", i);

                    if (-1 == i)
                    {
                        break;
                    }
                    else
                    {
                        // The search resumes one past the match's start. Two CRLFs cannot overlap,
                        // so every pair is counted once.
                        i++;
                        count++;
                    }
                } while(true);
            }

            return count;
        }

        /// <summary>
        /// Convert mixed CR and/or LF EOL to CRLF
        /// </summary>
        /// <param name="s">The string to convert</param>
        /// <returns>The string with the newlines converted</returns>
        public static string NormalizeCRLF(this string s)
        {
            if (string.IsNullOrEmpty(s))
            {
                return s;
            }

            var sb = new StringBuilder(s.Length);
 
            for(int i = 0; ; ++i)
            {
                if (i >= s.Length)
                {
                    break;
                }

                var c = s[i];

                if ('\r' == c)
                {
                    // A lone CR, a lone LF and a CRLF pair each become one CRLF. For example,
                    // "a\rb\nc\r\nd" gives three CRLFs, not four.
                    sb.Append("\r\n");

                    if (i + 1 < s.Length)
                    {
                        var c2 = s[i + 1];

                        if ('\n' == c2)
                        {
                            i++; // skip \n
                        }
                    }
                }
                else if ('\n' == c)
                {
                    sb.Append("\r\n");
                }
                else
                {
                    sb.Append(c);
                }

            }

            return sb.ToString();
        }
        
        /// <summary>
        /// Prepends a string to the existing string with a CRLF as separator.
        /// </summary>
        /// <param name="str">The existing string.</param>
        /// <param name="line">The line to prepend to the existing string.</param>
        /// <returns>The modified string.</returns>
        public static string PrependLine(this string str, string line)
        {
            // A null line on a non-empty str gives "\r\n" plus str, because string concatenation
            // treats null as empty.
            if (!string.IsNullOrEmpty(str))
            {
                return line + "\r\n" + str;
            }
            else
            {
                return line;
            }
        }

        /// <summary>
        /// Replaces all the old character in a string with a new character.
        /// </summary>
        /// <param name="str">The string to perform the replace operation on.</param>
        /// <param name="newChar">The new character.</param>
        /// <param name="oldChars">The old character(s).</param>
        /// <returns>The string with replaced characters.</returns>
        public static string ReplaceChars(string str, char newChar, params char[] oldChars)
        {
            if (string.IsNullOrEmpty(str))
            {
                return str;
            }

            // A single old character uses String.Replace directly. An empty oldChars array falls
            // through to the loop, which copies str unchanged.
            if (1 == oldChars.Length)
            {
                return str.Replace(oldChars[0], newChar);
            }
            else
            {
                // The dictionary is used only as a set for membership lookups. The mapped value is
                // never read.
                var dict = new Dictionary<char, char>();

                foreach(var c in oldChars)
                {
                    dict[c] = c;
                }
                
                var sb = new StringBuilder(str.Length);

                foreach (var c in str)
                {
                    sb.Append((dict.ContainsKey(c)) ? newChar : c);
                }
                
                return sb.ToString();
            }
        }

        /// <summary>
        /// Extracts a sub-string of the specified string, using the values of the startStr and endStr to find the sub-string's position.
        /// </summary>
        /// <param name="str">The string to extract from.</param>
        /// <param name="startStr">The sub-string that indicates the start of the extracted region.</param>
        /// <param name="endStr">The sub-string that indicates the end of the extracted region.</param>
        /// <returns>A substring if the startStr and endStr are found in the string, otherwise an empty string.</returns>
        public static string SubString(string str, string startStr, string endStr)
        {
            int startIndex = str.IndexOf(startStr);

            // The length check rules out matches where the start and end strings cannot both fit.
            // Overlap is still blocked by the search below, which starts past startStr.
            if(-1 != startIndex && (startIndex + startStr.Length + endStr.Length <= str.Length))
            {
                str = str.Substring(startIndex);
                // endStr is searched only after the whole startStr, so the two cannot overlap. The
                // result runs through the end of endStr.
                int endIndex = str.IndexOf(endStr, startStr.Length);

                if (-1 != endIndex)
                {
                    return str.Substring(0, endIndex + endStr.Length);
                }
            }

            // The result is an empty string, never null, when either marker is missing. A null str
            // or startStr throws instead.
            return string.Empty;
        }
    }
}
