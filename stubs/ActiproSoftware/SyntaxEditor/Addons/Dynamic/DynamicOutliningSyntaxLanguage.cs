// Stands in for ActiproSoftware.SyntaxEditor.Addons.Dynamic.DynamicOutliningSyntaxLanguage: a
// dynamic language that also builds the document's outlining nodes (automatic outlining) from
// the start and end actions that GetTokenOutliningAction gives its tokens.
namespace ActiproSoftware.SyntaxEditor.Addons.Dynamic
{
	using System.Collections.Generic;

	public class DynamicOutliningSyntaxLanguage : DynamicSyntaxLanguage
	{
		public DynamicOutliningSyntaxLanguage() : base()
		{
		}

		public DynamicOutliningSyntaxLanguage(string key, bool secure) : base(key, secure)
		{
		}

		/// <summary>Tells, for the token the stream is at, whether it starts or ends an outlining node and of which key. The default leaves both unchanged.</summary>
		public virtual void GetTokenOutliningAction(TokenStream tokenStream, ref string outliningKey, ref OutliningNodeAction tokenAction)
		{
		}

		/// <summary>Sets the text shown for a collapsed node. The default keeps "...".</summary>
		public virtual void SetOutliningNodeCollapsedText(OutliningNode node)
		{
		}

		/// <summary>Called after the automatic outlining of a document was rebuilt.</summary>
		protected virtual void OnDocumentAutomaticOutliningComplete(Document document, DocumentModificationEventArgs e)
		{
		}

		/// <summary>Builds the outlining nodes of a document from its tokens.</summary>
		internal List<OutliningNode> BuildOutlining(Document document)
		{
			List<OutliningNode> roots = new List<OutliningNode>();
			List<OutliningNode> open = new List<OutliningNode>();
			TokenCollection tokens = document.Tokens;
			for (int i = 0; i < tokens.Count; i++)
			{
				IToken token = tokens[i];
				if (token.IsDocumentEnd)
					break;
				string key = null;
				OutliningNodeAction action = OutliningNodeAction.None;
				GetTokenOutliningAction(new TokenStream(tokens, i), ref key, ref action);
				if (action == OutliningNodeAction.Start)
				{
					OutliningNode node = new OutliningNode(document, key, token.StartOffset, token.EndOffset);
					OutliningNode parent = (open.Count > 0) ? open[open.Count - 1] : null;
					node.ParentNode = parent;
					if (parent != null)
						parent.Children.Add(node);
					else
						roots.Add(node);
					open.Add(node);
				}
				else if (action == OutliningNodeAction.End)
				{
					// Close the innermost open node of the same key, with those opened inside it
					for (int j = open.Count - 1; j >= 0; j--)
					{
						if (open[j].Key == key)
						{
							open[j].EndOffset = token.EndOffset;
							open[j].IsClosed = true;
							open.RemoveRange(j, open.Count - j);
							break;
						}
					}
				}
			}
			// A node never closed runs to the end of the document
			foreach (OutliningNode node in open)
				node.EndOffset = document.Length;
			SetCollapsedTexts(roots);
			return roots;
		}

		private void SetCollapsedTexts(List<OutliningNode> nodes)
		{
			foreach (OutliningNode node in nodes)
			{
				SetOutliningNodeCollapsedText(node);
				SetCollapsedTexts(node.Children);
			}
		}

		internal void RaiseAutomaticOutliningComplete(Document document, DocumentModificationEventArgs e)
		{
			OnDocumentAutomaticOutliningComplete(document, e);
		}
	}
}
