// Stands in for ActiproSoftware.SyntaxEditor.OutliningNode: a range of a document that can be
// collapsed, with the nodes nested in it. The document's root node holds the top-level nodes.
namespace ActiproSoftware.SyntaxEditor
{
	using System.Collections.Generic;

	public class OutliningNode
	{
		private bool expanded = true;

		internal OutliningNode(Document document, string key, int startOffset, int endOffset)
		{
			this.Document = document;
			this.Key = key;
			this.StartOffset = startOffset;
			this.EndOffset = endOffset;
			this.CollapsedText = "...";
			this.Children = new List<OutliningNode>();
		}

		public Document Document { get; private set; }

		/// <summary>The outlining key the language gave the node (e.g. "Region"), or null for a node made by hand.</summary>
		public string Key { get; private set; }

		public int StartOffset { get; internal set; }

		public int EndOffset { get; internal set; }

		public TextRange TextRange
		{
			get { return new TextRange(StartOffset, EndOffset); }
		}

		/// <summary>The text shown in place of the node when it is collapsed.</summary>
		public string CollapsedText { get; set; }

		public OutliningNode ParentNode { get; internal set; }

		public int Count
		{
			get { return Children.Count; }
		}

		public OutliningNode this[int index]
		{
			get { return Children[index]; }
		}

		public bool Expanded
		{
			get { return expanded; }
			set
			{
				if (expanded == value)
					return;
				expanded = value;
				Document.OnMarkersChanged();
			}
		}

		internal List<OutliningNode> Children { get; private set; }

		/// <summary>Whether the language saw the node's end token (automatic outlining).</summary>
		internal bool IsClosed { get; set; }

		public void ToggleExpansion()
		{
			Expanded = !Expanded;
		}

		public void ExpandDescendants()
		{
			SetDescendants(null, true);
		}

		public void CollapseDescendants()
		{
			SetDescendants(null, false);
		}

		/// <summary>Collapses the descendants whose key is <paramref name="key"/>.</summary>
		public void CollapseDescendants(string key)
		{
			SetDescendants(key, false);
		}

		/// <summary>Returns the innermost descendant whose range holds <paramref name="offset"/>, or null.</summary>
		public OutliningNode FindNodeRecursive(int offset)
		{
			foreach (OutliningNode child in Children)
			{
				if ((offset >= child.StartOffset) && (offset < child.EndOffset))
					return child.FindNodeRecursive(offset) ?? child;
			}
			return null;
		}

		private void SetDescendants(string key, bool value)
		{
			bool changed = false;
			Walk(this, node =>
			{
				if (((key == null) || (node.Key == key)) && (node.expanded != value))
				{
					node.expanded = value;
					changed = true;
				}
			});
			if (changed)
				Document.OnMarkersChanged();
		}

		internal static void Walk(OutliningNode parent, System.Action<OutliningNode> action)
		{
			foreach (OutliningNode child in parent.Children)
			{
				action(child);
				Walk(child, action);
			}
		}
	}
}
