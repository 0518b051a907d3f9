// Stands in for ActiproSoftware.SyntaxEditor.DocumentPosition: a zero-based line and character
// in a document.
namespace ActiproSoftware.SyntaxEditor
{
	using System;

	public struct DocumentPosition : IEquatable<DocumentPosition>
	{
		private readonly int line;
		private readonly int character;

		/// <summary>The position that stands for "no position" (-1, -1).</summary>
		public static readonly DocumentPosition Empty = new DocumentPosition(-1, -1);

		public DocumentPosition(int line, int character)
		{
			this.line = line;
			this.character = character;
		}

		public int Line
		{
			get { return line; }
		}

		public int Character
		{
			get { return character; }
		}

		public bool Equals(DocumentPosition other)
		{
			return (line == other.line) && (character == other.character);
		}

		public override bool Equals(object obj)
		{
			return (obj is DocumentPosition) && Equals((DocumentPosition)obj);
		}

		public override int GetHashCode()
		{
			return (line << 16) ^ character;
		}

		public override string ToString()
		{
			return "(" + line + "," + character + ")";
		}

		public static bool operator ==(DocumentPosition left, DocumentPosition right)
		{
			return left.Equals(right);
		}

		public static bool operator !=(DocumentPosition left, DocumentPosition right)
		{
			return !left.Equals(right);
		}
	}
}
