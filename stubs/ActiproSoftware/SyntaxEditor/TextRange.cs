// Stands in for ActiproSoftware.SyntaxEditor.TextRange: a range of offsets from a start offset to
// an end offset (the end may lie before the start when a selection runs backwards).
namespace ActiproSoftware.SyntaxEditor
{
	using System;

	public struct TextRange
	{
		private readonly int startOffset;
		private readonly int endOffset;

		public TextRange(int startOffset, int endOffset)
		{
			this.startOffset = startOffset;
			this.endOffset = endOffset;
		}

		public int StartOffset
		{
			get { return startOffset; }
		}

		public int EndOffset
		{
			get { return endOffset; }
		}

		/// <summary>The lower of the two offsets.</summary>
		public int FirstOffset
		{
			get { return Math.Min(startOffset, endOffset); }
		}

		/// <summary>The higher of the two offsets.</summary>
		public int LastOffset
		{
			get { return Math.Max(startOffset, endOffset); }
		}

		public int Length
		{
			get { return LastOffset - FirstOffset; }
		}

		/// <summary>Whether the range covers or touches any part of <paramref name="other"/>.</summary>
		internal bool OverlapsWith(TextRange other)
		{
			if (Length == 0 || other.Length == 0)
				return (other.FirstOffset <= LastOffset) && (FirstOffset <= other.LastOffset);
			return (other.FirstOffset < LastOffset) && (FirstOffset < other.LastOffset);
		}

		public override string ToString()
		{
			return "[" + startOffset + "-" + endOffset + ")";
		}
	}
}
