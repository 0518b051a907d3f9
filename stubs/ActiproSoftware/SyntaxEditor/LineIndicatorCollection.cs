// Stands in for ActiproSoftware.SyntaxEditor.LineIndicatorCollection: the line indicators of a
// document, or of one of its lines. Indicators follow their line as text is edited.
namespace ActiproSoftware.SyntaxEditor
{
	using System.Collections;
	using System.Collections.Generic;

	public class LineIndicatorCollection : IEnumerable<LineIndicator>
	{
		private readonly Document document;
		private readonly int lineIndex;
		private readonly List<LineIndicator> all;

		/// <summary>A collection of the whole document (line -1) or the view of one line on the document's indicators.</summary>
		internal LineIndicatorCollection(Document document, int lineIndex)
		{
			this.document = document;
			this.lineIndex = lineIndex;
			all = (lineIndex < 0) ? new List<LineIndicator>() : document.LineIndicators.all;
		}

		public int Count
		{
			get { return Items().Count; }
		}

		public LineIndicator this[int index]
		{
			get { return Items()[index]; }
		}

		/// <summary>Adds an indicator on a line.</summary>
		public void Add(LineIndicator indicator, int lineIndex)
		{
			indicator.LineStartOffset = document.Lines[lineIndex].StartOffset;
			all.Add(indicator);
			document.OnMarkersChanged();
		}

		public bool Contains(string name)
		{
			return Items().Exists(i => i.Name == name);
		}

		/// <summary>Removes every indicator (of the line, or of the document).</summary>
		public void Clear()
		{
			foreach (LineIndicator indicator in Items())
				all.Remove(indicator);
			document.OnMarkersChanged();
		}

		/// <summary>Removes the indicators with the name given.</summary>
		public void Clear(string name)
		{
			foreach (LineIndicator indicator in Items())
			{
				if (indicator.Name == name)
					all.Remove(indicator);
			}
			document.OnMarkersChanged();
		}

		/// <summary>The line index of an indicator.</summary>
		internal int LineOf(LineIndicator indicator)
		{
			return document.LineIndexOf(indicator.LineStartOffset);
		}

		private List<LineIndicator> Items()
		{
			if (lineIndex < 0)
				return new List<LineIndicator>(all);
			return all.FindAll(i => document.LineIndexOf(i.LineStartOffset) == lineIndex);
		}

		internal void MapOffsets(int offset, int deleted, int inserted)
		{
			foreach (LineIndicator indicator in all)
			{
				// The indicator stays on the start of its line
				int mapped = Document.MapOffset(indicator.LineStartOffset, offset, deleted, inserted, false);
				indicator.LineStartOffset = mapped;
			}
		}

		public IEnumerator<LineIndicator> GetEnumerator()
		{
			return Items().GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
