// Stands in for ActiproSoftware.SyntaxEditor.FindReplaceResultSet: the ranges a find, mark or
// replace matched, and whether the search went past the document end or past where it started.
namespace ActiproSoftware.SyntaxEditor
{
	using System.Collections.Generic;

	public class FindReplaceResultSet
	{
		private readonly List<TextRange> ranges = new List<TextRange>();

		internal FindReplaceResultSet()
		{
		}

		public int Count
		{
			get { return ranges.Count; }
		}

		public TextRange this[int index]
		{
			get { return ranges[index]; }
		}

		/// <summary>Whether the search wrapped round the end (or, searching up, the start) of the document.</summary>
		public bool PastDocumentEnd { get; internal set; }

		/// <summary>Whether the search came back to, or past, the offset where this run of finds started.</summary>
		public bool PastSearchStartOffset { get; internal set; }

		internal void Add(TextRange range)
		{
			ranges.Add(range);
		}
	}
}
