// Stands in for ActiproSoftware.SyntaxEditor.DocumentLineCollection: the lines of a document.
namespace ActiproSoftware.SyntaxEditor
{
	using System;
	using System.Collections;
	using System.Collections.Generic;

	public class DocumentLineCollection : IEnumerable<DocumentLine>
	{
		private readonly Document document;

		internal DocumentLineCollection(Document document)
		{
			this.document = document;
		}

		public int Count
		{
			get { return document.LineCount; }
		}

		public DocumentLine this[int index]
		{
			get
			{
				if ((index < 0) || (index >= Count))
					throw new ArgumentOutOfRangeException("index");
				return new DocumentLine(document, index);
			}
		}

		/// <summary>Returns the index of the line that holds <paramref name="offset"/>, or -1 when the offset is outside the document.</summary>
		public int IndexOf(int offset)
		{
			if ((offset < 0) || (offset > document.Length))
				return -1;
			return document.LineIndexOf(offset);
		}

		public IEnumerator<DocumentLine> GetEnumerator()
		{
			for (int i = 0; i < Count; i++)
				yield return new DocumentLine(document, i);
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
