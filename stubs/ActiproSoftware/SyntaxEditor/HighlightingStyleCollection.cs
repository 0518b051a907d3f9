// Stands in for ActiproSoftware.SyntaxEditor.HighlightingStyleCollection: a language's styles by key.
namespace ActiproSoftware.SyntaxEditor
{
	using System;
	using System.Collections;
	using System.Collections.Generic;

	public class HighlightingStyleCollection : IEnumerable<HighlightingStyle>
	{
		private readonly Dictionary<string, HighlightingStyle> styles = new Dictionary<string, HighlightingStyle>(StringComparer.OrdinalIgnoreCase);

		internal HighlightingStyleCollection()
		{
		}

		public HighlightingStyle this[string key]
		{
			get
			{
				HighlightingStyle style;
				return ((key != null) && styles.TryGetValue(key, out style)) ? style : null;
			}
		}

		public int Count
		{
			get { return styles.Count; }
		}

		public void Add(HighlightingStyle style)
		{
			styles[style.Key] = style;
		}

		public IEnumerator<HighlightingStyle> GetEnumerator()
		{
			return styles.Values.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
