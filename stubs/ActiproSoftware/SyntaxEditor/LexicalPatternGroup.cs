// Stands in for ActiproSoftware.SyntaxEditor.LexicalPatternGroup: patterns that all make tokens of
// one key and style. Literal patterns that end in a word character only match whole words.
namespace ActiproSoftware.SyntaxEditor
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Text.RegularExpressions;

	public class LexicalPatternGroup : IEnumerable<LexicalPattern>
	{
		private readonly List<LexicalPattern> patterns = new List<LexicalPattern>();
		private Dictionary<char, List<LexicalPattern>> explicitIndex;
		private List<Regex> regexes;
		private Regex lookAhead;

		public LexicalPatternGroup(LexicalPatternType type, string tokenKey, HighlightingStyle style)
		{
			this.Type = type;
			this.TokenKey = tokenKey;
			this.Style = style;
		}

		public LexicalPatternType Type { get; private set; }

		public string TokenKey { get; private set; }

		public HighlightingStyle Style { get; private set; }

		public CaseSensitivity CaseSensitivity { get; set; }

		/// <summary>A regular expression that must match right after a pattern for the pattern to count, or null.</summary>
		public string LookAhead { get; set; }

		public int Count
		{
			get { return patterns.Count; }
		}

		public void Add(LexicalPattern pattern)
		{
			pattern.Group = this;
			patterns.Add(pattern);
			OnPatternChanged();
		}

		internal SyntaxLanguage Language { get; set; }

		internal void OnPatternChanged()
		{
			explicitIndex = null;
			regexes = null;
			Language?.OnPatternsChanged();
		}

		/// <summary>Returns the length of the longest pattern that matches at <paramref name="offset"/> (0 when none), and that pattern (a regular expression may match empty text: 0 with the pattern).</summary>
		internal int Match(string text, int offset, out LexicalPattern matched)
		{
			matched = null;
			if (offset >= text.Length)
				return 0;
			bool ignoreCase = CaseSensitivity != CaseSensitivity.Sensitive;
			if (Type == LexicalPatternType.Explicit)
			{
				if (explicitIndex == null)
					BuildExplicitIndex(ignoreCase);
				List<LexicalPattern> candidates;
				char first = ignoreCase ? char.ToLowerInvariant(text[offset]) : text[offset];
				if (!explicitIndex.TryGetValue(first, out candidates))
					return 0;
				foreach (LexicalPattern pattern in candidates)
				{
					string value = pattern.Pattern;
					if (offset + value.Length > text.Length)
						continue;
					if (string.Compare(text, offset, value, 0, value.Length, ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal) != 0)
						continue;
					int end = offset + value.Length;
					if (Document.IsWordChar(value[value.Length - 1]) && (end < text.Length) && Document.IsWordChar(text[end]))
						continue;
					if (!LookAheadMatches(text, end))
						continue;
					matched = pattern;
					return value.Length;
				}
				return 0;
			}

			if (regexes == null)
			{
				regexes = new List<Regex>();
				RegexOptions options = RegexOptions.CultureInvariant | (ignoreCase ? RegexOptions.IgnoreCase : RegexOptions.None);
				foreach (LexicalPattern pattern in patterns)
					regexes.Add(new Regex(@"\G(?:" + pattern.Pattern + ")", options));
			}
			int best = 0;
			for (int i = 0; i < regexes.Count; i++)
			{
				Match match = regexes[i].Match(text, offset);
				if (match.Success && ((match.Length > best) || (matched == null)) && LookAheadMatches(text, offset + match.Length))
				{
					best = match.Length;
					matched = patterns[i];
				}
			}
			return best;
		}

		private bool LookAheadMatches(string text, int offset)
		{
			if (string.IsNullOrEmpty(LookAhead))
				return true;
			if (lookAhead == null)
				lookAhead = new Regex(@"\G(?:" + LookAhead + ")", RegexOptions.CultureInvariant);
			return lookAhead.Match(text, offset).Success;
		}

		private void BuildExplicitIndex(bool ignoreCase)
		{
			explicitIndex = new Dictionary<char, List<LexicalPattern>>();
			foreach (LexicalPattern pattern in patterns)
			{
				if (string.IsNullOrEmpty(pattern.Pattern))
					continue;
				char first = ignoreCase ? char.ToLowerInvariant(pattern.Pattern[0]) : pattern.Pattern[0];
				List<LexicalPattern> list;
				if (!explicitIndex.TryGetValue(first, out list))
					explicitIndex[first] = list = new List<LexicalPattern>();
				list.Add(pattern);
			}
			// Longest first, so "@@" wins over "@"
			foreach (List<LexicalPattern> list in explicitIndex.Values)
				list.Sort((a, b) => b.Pattern.Length.CompareTo(a.Pattern.Length));
		}

		public IEnumerator<LexicalPattern> GetEnumerator()
		{
			return patterns.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
