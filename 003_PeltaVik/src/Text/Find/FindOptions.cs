/*
 * Turns a search string and its options into a .NET Regex that is built lazily and cached. Text is
 * read in one of three modes. In Normal mode it is matched literally. In Wildcard mode it uses *,
 * ?, # and [..] patterns. In any other mode it is taken as a regular expression, with \n matching
 * any line break. MatchCase and MatchWholeWord are applied in every mode. Changing MatchCase,
 * MatchWholeWord, Text or TextType does not clear the cached regex, so call ResetRegex after
 * changing them; the next read of Regex then rebuilds it from the current values. Clone copies the
 * options but not the cached regex, so each copy builds its own.
 */
namespace PeltaVik.Text.Find
{
    #region Using

    using System;
    using System.Text;
    using System.Text.RegularExpressions;

    #endregion

    /// <summary>
    /// Stores the options for the find engine.
    /// </summary>
    public class FindOptions : ICloneable
    {
        private bool matchCase;

        private bool matchWholeWord;

        /// <summary>
        /// Cached result of CreateRegex; null means it has not been built yet or ResetRegex has
        /// cleared it.
        /// </summary>
        private Regex regex;

        private string text;

        private FindTextType textType;

        /// <summary>
        /// Gets/sets whether the search is case-sensitive.
        /// </summary>
        public bool MatchCase
        {
            get { return matchCase; }
            set { matchCase = value; }
        }

        /// <summary>
        /// Gets/sets whether the search must match one complete word.
        /// </summary>
        public bool MatchWholeWord
        {
            get { return matchWholeWord; }
            set { matchWholeWord = value; }
        }

        /// <summary>
        /// Gets the regular expression.
        /// </summary>
        /// <remarks>
        /// The regular expression is created on-the-fly and cached using
        /// the <see cref="MatchCase"/>, <see cref="MatchWholeWord"/>,
        /// <see cref="Text"/>, and <see cref="TextType"/> properties.
        /// 
        /// If the regular expression is <c>null</c>, then it is created.
        /// 
        /// To invalidate the regular expression, make a call to <see cref="ResetRegex()"/>.
        /// </remarks>
        public Regex Regex
        {
            get
            {
                // Building on first read means a pattern that is invalid in RegEx mode throws
                // here, from the getter, rather than when Text is assigned; regex then stays null,
                // so every later read tries again.
                if (regex == null)
                {
                    CreateRegex();
                }

                return regex;
            }
        }

        /// <summary>
        /// Gets/sets the text.
        /// </summary>
        public string Text
        {
            get { return text; }
            // Null is stored as an empty string, so CreateRegex can read Text.Length without a
            // null check. An empty Text gives an empty pattern, which matches at every position.
            set { text = (value != null ? value : string.Empty); }
        }

        /// <summary>
        /// Gets/sets the type of text.
        /// </summary>
        public FindTextType TextType
        {
            get { return textType; }
            set { textType = value; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FindOptions"/> class.
        /// </summary>
        public FindOptions()
        {
            matchCase = false;
            matchWholeWord = false;
            regex = null;
            text = string.Empty;
            textType = FindTextType.Normal;
        }

        #region ICloneable Members

        object ICloneable.Clone()
        {
            // The explicit interface member returns the typed Clone, so derived classes only need
            // to override Clone or InitializeFrom.
            return Clone();
        }

        #endregion

        /// <summary>
        /// Returns a <see cref="T:System.String"></see> that represents the current <see cref="T:System.Object"></see>.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.String"></see> that represents the current <see cref="T:System.Object"></see>.
        /// </returns>
        public override string ToString()
        {
            string textTypeString = string.Empty;
            // Example: Text "foo", Wildcard and MatchCase on give: Find all "foo", Wildcard, Match
            // case. Normal mode adds no type suffix.
            if (FindTextType.RegEx == TextType)
            {
                textTypeString = ", Regular Expression";
            }
            else if (FindTextType.Wildcard == TextType)
            {
                textTypeString = ", Wildcard";
            }

            return string.Format("Find all \"{0}\"{1}{2}{3}",
                Text, textTypeString,
                MatchCase ? ", Match case" : string.Empty,
                MatchWholeWord ? ", Match whole word" : string.Empty);
        }

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>
        /// A new object that is a copy of this instance.
        /// </returns>
        public virtual FindOptions Clone()
        {
            // Creating the runtime type keeps derived options derived, but that type needs a
            // public parameterless constructor. It then fills the new instance through the virtual
            // InitializeFrom, so a derived class can copy its own fields there.
            FindOptions clone = (FindOptions)Activator.CreateInstance(GetType());

            clone.InitializeFrom(this);

            return clone;
        }

        /// <summary>
        /// Initializes the find options from a source.
        /// </summary>
        /// <param name="source">The source.</param>
        public virtual void InitializeFrom(FindOptions source)
        {
            // Only the four option values are copied; regex is left as it is, so a fresh clone
            // builds its own on first use.
            matchCase = source.MatchCase;
            matchWholeWord = source.MatchWholeWord;
            text = source.Text;
            textType = source.TextType;
        }

        /// <summary>
        /// Creates the regular expression.
        /// </summary>
        public void CreateRegex()
        {
            // Compiled trades a slower build for faster matching, which is paid again after every
            // ResetRegex. Without MatchCase the search is case-insensitive.
            RegexOptions regexOptions = RegexOptions.Compiled;

            if (!MatchCase)
            {
                regexOptions |= RegexOptions.IgnoreCase;
            }

            string regexString = this.Text;

            // Check the type

            if (FindTextType.Normal == TextType)
            {
                // Normal mode escapes each regex metacharacter so the text matches literally.
                // Example: "a.b*" becomes "a\.b\*". ']' and '}' are left as they are, since
                // outside a class they already match themselves.
                StringBuilder stringBufferNormal = new StringBuilder(regexString.Length * 2);

                string findString = regexString;

                foreach (char character in findString)
                {
                    switch (character)
                    {
                        case '.': stringBufferNormal.Append(@"\."); break;
                        case '$': stringBufferNormal.Append(@"\$"); break;
                        case '^': stringBufferNormal.Append(@"\^"); break;
                        case '{': stringBufferNormal.Append(@"\{"); break;
                        case '[': stringBufferNormal.Append(@"\["); break;
                        case '(': stringBufferNormal.Append(@"\("); break;
                        case '|': stringBufferNormal.Append(@"\|"); break;
                        case ')': stringBufferNormal.Append(@"\)"); break;
                        case '*': stringBufferNormal.Append(@"\*"); break;
                        case '+': stringBufferNormal.Append(@"\+"); break;
                        case '?': stringBufferNormal.Append(@"\?"); break;
                        case '\\': stringBufferNormal.Append(@"\\"); break;
                        default: stringBufferNormal.Append(character); break;
                    }
                }

                regexString = stringBufferNormal.ToString();
            }
            else if (FindTextType.Wildcard == TextType)
            {
                // Wildcard mode maps * to .*, ? to ., and # to [0-9]. [ and ] pass through as a
                // character class, and ! directly after [ negates it. Example: "f?le[!0-9]*"
                // becomes "f.le[^0-9].*". Other metacharacters are escaped.
                StringBuilder stringBufferWildcard = new StringBuilder(regexString.Length * 2);

                bool slash = false;
                bool inBrackete = false;
                bool firstInBracket = false;

                string findString = regexString;

                foreach (char character in findString)
                {
                    // The character after a backslash is emitted escaped, so "\*" stays a literal
                    // star instead of becoming ".*".
                    if (slash)
                    {
                        stringBufferWildcard.Append('\\');
                        stringBufferWildcard.Append(character);
                        slash = false;
                    }
                    else
                    {
                        switch (character)
                        {
                            case '.': stringBufferWildcard.Append(@"\."); break;
                            case '$': stringBufferWildcard.Append(@"\$"); break;
                            case '^': stringBufferWildcard.Append(@"\^"); break;
                            case '{': stringBufferWildcard.Append(@"\{"); break;
                            // Inside brackets, * and ? become literal (\* and \?) and # stays a
                            // plain #. firstInBracket marks the one position where ! means
                            // negation.
                            case '[': inBrackete = true; firstInBracket = true; stringBufferWildcard.Append("["); break;
                            case ']': inBrackete = false; stringBufferWildcard.Append("]"); break;
                            case '(': stringBufferWildcard.Append(@"\("); break;
                            case '|': stringBufferWildcard.Append(@"\|"); break;
                            case ')': stringBufferWildcard.Append(@"\)"); break;
                            case '*': if (!inBrackete) stringBufferWildcard.Append(".*"); else stringBufferWildcard.Append(@"\*"); break;
                            case '+': stringBufferWildcard.Append(@"\+"); break;
                            case '?': if (!inBrackete) stringBufferWildcard.Append("."); else stringBufferWildcard.Append(@"\?"); break;
                            // Outside that first bracket position, ! is copied as a plain
                            // character.
                            case '!': if (firstInBracket) stringBufferWildcard.Append("^"); else stringBufferWildcard.Append("!"); break;
                            case '#': if (!inBrackete) stringBufferWildcard.Append("[0-9]"); else stringBufferWildcard.Append("#"); break;
                            // The backslash itself is not written yet; the next character is
                            // emitted escaped. A backslash at the very end of Text has no next
                            // character, so it adds nothing.
                            case '\\': slash = true; break;
                            default: stringBufferWildcard.Append(character); break;
                        }
                    }

                    // Any character other than '[' ends the first-in-bracket position, so in
                    // "[a!]" the ! stays literal.
                    if ('[' != character) firstInBracket = false;
                }

                regexString = stringBufferWildcard.ToString();
            }
            else
            {
                // RegEx mode copies the text as a regular expression. It only tracks escapes and
                // brackets so that \n can be widened.
                StringBuilder stringBufferStandard = new StringBuilder(regexString.Length * 2);

                bool slash = false;
                bool inBrackete = false;

                string findString = regexString;

                foreach (char character in findString)
                {
                    if (slash)
                    {
                        slash = false;

                        // Outside a character class, \n becomes a group matching CRLF, LFCR, CR or
                        // LF, the same line endings the finder's line splitter accepts. Inside
                        // brackets it stays \n.
                        if ('n'.Equals(character) && !inBrackete)
                        {
                            stringBufferStandard.Append(@"(?:\r\n|\n\r|\r|\n)");
                        }
                        else
                        {
                            stringBufferStandard.Append('\\');

                            stringBufferStandard.Append(character);
                        }
                    }
                    else
                    {
                        switch (character)
                        {
                            case '[': inBrackete = true; stringBufferStandard.Append("["); break;
                            case ']': inBrackete = false; stringBufferStandard.Append("]"); break;
                            case '\\': slash = true; break;
                            default: stringBufferStandard.Append(character); break;
                        }
                    }
                }

                regexString = stringBufferStandard.ToString();

                // Multiline makes ^ and $ match at each line; Singleline lets . cross line breaks.
                // Neither option is added in Normal or Wildcard mode.
                regexOptions |= RegexOptions.Multiline | RegexOptions.Singleline;
            }

            if (MatchWholeWord)
            {
                // Example: "foo" becomes \bfoo\b, which matches in "a foo b" but not in "food".
                // When the pattern starts or ends with a non-word character, \b there requires a
                // word character next to it.
                regexString = @"\b" + regexString + @"\b";
            }

            // In RegEx mode a malformed pattern makes this constructor throw ArgumentException,
            // and the previous cached value is kept.
            regex = new Regex(regexString, regexOptions);
        }
        
        /// <summary>
        /// Resets the regular expression to <c>null</c>.
        /// </summary>
        public void ResetRegex()
        {
            // Call this after changing any option so that the next Regex read reflects the new
            // values.
            regex = null;
        }
    }
}
