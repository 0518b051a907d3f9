// Stands in for ActiproSoftware.SyntaxEditor.FindReplace: find, mark all, replace and replace all
// in a view's document. A find goes on from the selection and wraps round the document; the
// offset where a run of finds for one text started is kept, so the result can tell when the
// search has come back round to it. Mark all puts a span indicator on every match.
namespace ActiproSoftware.SyntaxEditor
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Text.RegularExpressions;

	public class FindReplace
	{
		private const string MarkLayerKey = "FindReplaceMarks";
		private readonly EditorView view;
		private string lastFindText;
		private int searchStartOffset = -1;
		private TextRange lastMatch = new TextRange(-1, -1);
		private bool wrappedInRun;

		internal FindReplace(EditorView view)
		{
			this.view = view;
		}

		/// <summary>Finds the next match and selects it.</summary>
		public FindReplaceResultSet Find(FindReplaceOptions options)
		{
			FindReplaceResultSet results = new FindReplaceResultSet();
			Regex regex = CreateRegex(options);
			if (regex == null)
				return results;
			Selection selection = view.Selection;
			// A new text, or a selection that is not the last match, starts a new run
			bool continuing = (options.FindText == lastFindText) && (selection.FirstOffset == lastMatch.FirstOffset) && (selection.LastOffset == lastMatch.LastOffset);
			int from = options.SearchUp ? selection.FirstOffset : selection.LastOffset;
			if (!continuing)
				searchStartOffset = options.SearchUp ? selection.LastOffset : selection.FirstOffset;
			lastFindText = options.FindText;

			if (!continuing)
				wrappedInRun = false;
			string text = view.Document.Text;
			Match match = options.SearchUp ? FindBackward(regex, text, from) : FindForward(regex, text, from);
			bool wrapped = false;
			if (match == null)
			{
				// Wrap round the end (or the start) of the document
				wrapped = true;
				wrappedInRun = true;
				match = options.SearchUp ? FindBackward(regex, text, text.Length) : FindForward(regex, text, 0);
			}
			if (match == null)
				return results;
			results.PastDocumentEnd = wrapped;
			// After wrapping, reaching the start offset again means the whole document was searched
			results.PastSearchStartOffset = wrappedInRun && (options.SearchUp ? match.Index < searchStartOffset : match.Index >= searchStartOffset);
			TextRange range = new TextRange(match.Index, match.Index + match.Length);
			results.Add(range);
			lastMatch = range;
			view.SetSelection(range.StartOffset, range.EndOffset);
			view.ScrollToCaret();
			return results;
		}

		/// <summary>Marks every match (in the selection when asked) with a span indicator.</summary>
		public FindReplaceResultSet MarkAll(FindReplaceOptions options)
		{
			FindReplaceResultSet results = new FindReplaceResultSet();
			Regex regex = CreateRegex(options);
			if (regex == null)
				return results;
			Document document = view.Document;
			SpanIndicatorLayer layer = document.SpanIndicatorLayers[MarkLayerKey];
			if (layer == null)
			{
				layer = new SpanIndicatorLayer(MarkLayerKey, 0);
				document.SpanIndicatorLayers.Add(layer);
			}
			layer.Clear();
			foreach (TextRange range in Matches(regex, options))
			{
				if (range.Length == 0)
					continue;
				layer.Add(new MarkSpanIndicator(), range.FirstOffset, range.Length);
				results.Add(range);
			}
			return results;
		}

		/// <summary>Replaces the selection when it is a match, then finds the next one.</summary>
		public FindReplaceResultSet Replace(FindReplaceOptions options)
		{
			Regex regex = CreateRegex(options);
			if (regex == null)
				return new FindReplaceResultSet();
			Selection selection = view.Selection;
			string selected = view.SelectedText;
			if (selection.Length > 0)
			{
				Match match = regex.Match(selected);
				if (match.Success && (match.Index == 0) && (match.Length == selected.Length))
				{
					string replacement = (options.SearchType == FindReplaceSearchType.RegularExpression) ? match.Result(options.ReplaceText ?? string.Empty) : (options.ReplaceText ?? string.Empty);
					int first = selection.FirstOffset;
					view.Document.ReplaceText(DocumentModificationType.Replace, first, selection.Length, replacement, DocumentModificationOptions.PreserveCaretOrWritingCaretOffsets);
					int after = options.SearchUp ? first : first + replacement.Length;
					view.SetSelection(after, after);
					lastMatch = new TextRange(after, after);
					lastFindText = options.FindText;
				}
			}
			return Find(options);
		}

		/// <summary>Replaces every match (in the selection when asked), each on its own so that line indicators keep their lines, and all as one step of undo.</summary>
		public FindReplaceResultSet ReplaceAll(FindReplaceOptions options)
		{
			FindReplaceResultSet results = new FindReplaceResultSet();
			Regex regex = CreateRegex(options);
			if ((regex == null) || view.Document.ReadOnly)
				return results;
			Document document = view.Document;
			int start = options.SearchInSelection ? view.Selection.FirstOffset : 0;
			int end = options.SearchInSelection ? view.Selection.LastOffset : document.Length;
			string region = document.GetSubstring(start, end - start);
			MatchCollection matches = regex.Matches(region);
			foreach (Match match in matches)
				results.Add(new TextRange(start + match.Index, start + match.Index + match.Length));
			// Each match on its own, from the last to the first, so that the offsets of those before stay valid
			int growth = 0;
			bool changed = false;
			document.UndoRedo.BeginGroup();
			for (int i = matches.Count - 1; i >= 0; i--)
			{
				string text = (options.SearchType == FindReplaceSearchType.RegularExpression) ? matches[i].Result(options.ReplaceText ?? string.Empty) : (options.ReplaceText ?? string.Empty);
				if (text == matches[i].Value)
					continue;
				document.ReplaceText(DocumentModificationType.Replace, start + matches[i].Index, matches[i].Length, text, DocumentModificationOptions.PreserveCaretOrWritingCaretOffsets);
				growth += text.Length - matches[i].Length;
				changed = true;
			}
			document.UndoRedo.EndGroup();
			if (options.SearchInSelection && changed)
				view.SetSelection(start, end + growth);
			return results;
		}

		private List<TextRange> Matches(Regex regex, FindReplaceOptions options)
		{
			int start = options.SearchInSelection ? view.Selection.FirstOffset : 0;
			int end = options.SearchInSelection ? view.Selection.LastOffset : view.Document.Length;
			List<TextRange> ranges = new List<TextRange>();
			string region = view.Document.GetSubstring(start, end - start);
			foreach (Match match in regex.Matches(region))
				ranges.Add(new TextRange(start + match.Index, start + match.Index + match.Length));
			return ranges;
		}

		/// <summary>The first non-empty match at or after <paramref name="from"/>, or null.</summary>
		private static Match FindForward(Regex regex, string text, int from)
		{
			Match match = regex.Match(text, from);
			while (match.Success && (match.Length == 0))
				match = match.NextMatch();
			return match.Success ? match : null;
		}

		/// <summary>The last non-empty match that ends at or before <paramref name="from"/>, or null.</summary>
		private static Match FindBackward(Regex regex, string text, int from)
		{
			Match last = null;
			foreach (Match match in regex.Matches(text.Substring(0, from)))
			{
				if (match.Length > 0)
					last = match;
			}
			return last;
		}

		/// <summary>The expression a find looks for, or null when there is no find text.</summary>
		private static Regex CreateRegex(FindReplaceOptions options)
		{
			if (string.IsNullOrEmpty(options.FindText))
				return null;
			string pattern;
			switch (options.SearchType)
			{
				case FindReplaceSearchType.RegularExpression:
					pattern = options.FindText;
					break;
				case FindReplaceSearchType.Wildcard:
					pattern = Regex.Escape(options.FindText).Replace(@"\*", ".*").Replace(@"\?", ".");
					break;
				default:
					pattern = Regex.Escape(options.FindText);
					break;
			}
			if (options.MatchWholeWord)
				pattern = @"\b(?:" + pattern + @")\b";
			RegexOptions regexOptions = RegexOptions.Multiline | RegexOptions.CultureInvariant;
			if (!options.MatchCase)
				regexOptions |= RegexOptions.IgnoreCase;
			return new Regex(pattern, regexOptions);
		}

		/// <summary>The indicator that mark all puts on a match: a light yellow background.</summary>
		private class MarkSpanIndicator : SpanIndicator
		{
			internal MarkSpanIndicator() : base("FindReplaceMark")
			{
			}

			protected override void ApplyHighlightingStyleAdornments(HighlightingStyleResolver resolver)
			{
				resolver.ApplyBackColor(Color.FromArgb(255, 255, 160));
			}
		}
	}
}
