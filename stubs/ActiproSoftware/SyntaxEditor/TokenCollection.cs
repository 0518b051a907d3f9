// Stands in for ActiproSoftware.SyntaxEditor.TokenCollection: the tokens of a document in order,
// ending with an empty document-end token.
namespace ActiproSoftware.SyntaxEditor
{
	using System.Collections;
	using ActiproSoftware.SyntaxEditor.Addons.Dynamic;
	using System.Collections.Generic;

	public class TokenCollection : IEnumerable<IToken>
	{
		private readonly Document document;
		private readonly List<DynamicToken> tokens;

		internal TokenCollection(Document document, List<DynamicToken> tokens)
		{
			this.document = document;
			this.tokens = tokens;
		}

		public Document Document
		{
			get { return document; }
		}

		public int Count
		{
			get { return tokens.Count; }
		}

		public IToken this[int index]
		{
			get { return tokens[index]; }
		}

		/// <summary>Returns the index of the token that holds <paramref name="offset"/> (the end token for the end of the document), or -1.</summary>
		public int IndexOf(int offset)
		{
			int low = 0;
			int high = tokens.Count - 1;
			while (low <= high)
			{
				int mid = (low + high) / 2;
				DynamicToken token = tokens[mid];
				if (offset < token.StartOffset)
					high = mid - 1;
				else if ((offset >= token.EndOffset) && !token.IsDocumentEnd)
					low = mid + 1;
				else if (token.IsDocumentEnd && (offset != token.StartOffset))
					return -1;
				else
					return mid;
			}
			return -1;
		}

		public IToken GetTokenAtOffset(int offset)
		{
			int index = IndexOf(offset);
			return (index >= 0) ? tokens[index] : null;
		}

		internal int IndexOfToken(IToken token)
		{
			return tokens.IndexOf(token as DynamicToken);
		}

		internal List<DynamicToken> List
		{
			get { return tokens; }
		}

		public IEnumerator<IToken> GetEnumerator()
		{
			foreach (DynamicToken token in tokens)
				yield return token;
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
