// Stands in for ActiproSoftware.SyntaxEditor.OutliningManager: a document's outlining nodes and
// how they are made (by hand, or automatically by a DynamicOutliningSyntaxLanguage).
namespace ActiproSoftware.SyntaxEditor
{
	using System.Collections.Generic;
	using ActiproSoftware.SyntaxEditor.Addons.Dynamic;

	public class OutliningManager
	{
		private readonly Document document;
		private OutliningNode rootNode;
		private OutliningMode mode = OutliningMode.Manual;

		internal OutliningManager(Document document)
		{
			this.document = document;
			rootNode = new OutliningNode(document, null, 0, 0);
		}

		public OutliningMode Mode
		{
			get { return mode; }
			set
			{
				if (mode == value)
					return;
				mode = value;
				Update(null);
			}
		}

		/// <summary>The node that holds the top-level nodes; its range is the whole document.</summary>
		public OutliningNode RootNode
		{
			get
			{
				rootNode.EndOffset = document.Length;
				return rootNode;
			}
		}

		/// <summary>Removes every node.</summary>
		public void Clear()
		{
			rootNode.Children.Clear();
			document.OnMarkersChanged();
		}

		/// <summary>Removes a node; its child nodes are removed too, or else move up to its parent.</summary>
		public void Remove(OutliningNode node, bool removeChildren)
		{
			OutliningNode parent = node.ParentNode ?? rootNode;
			int index = parent.Children.IndexOf(node);
			if (index < 0)
				return;
			parent.Children.RemoveAt(index);
			if (!removeChildren)
			{
				foreach (OutliningNode child in node.Children)
					child.ParentNode = node.ParentNode;
				parent.Children.InsertRange(index, node.Children);
			}
			document.OnMarkersChanged();
		}

		/// <summary>Adds a node made by hand over a range, nested under the node that holds it.</summary>
		internal OutliningNode Add(int startOffset, int endOffset)
		{
			OutliningNode parent = rootNode;
			OutliningNode holder;
			while ((holder = parent.Children.Find(n => (n.StartOffset <= startOffset) && (n.EndOffset >= endOffset))) != null)
				parent = holder;
			OutliningNode node = new OutliningNode(document, null, startOffset, endOffset);
			node.ParentNode = (parent == rootNode) ? null : parent;
			// Nodes inside the new range move under it
			List<OutliningNode> inner = parent.Children.FindAll(n => (n.StartOffset >= startOffset) && (n.EndOffset <= endOffset));
			foreach (OutliningNode child in inner)
			{
				parent.Children.Remove(child);
				child.ParentNode = node;
				node.Children.Add(child);
			}
			int index = parent.Children.FindIndex(n => n.StartOffset > startOffset);
			parent.Children.Insert((index < 0) ? parent.Children.Count : index, node);
			document.OnMarkersChanged();
			return node;
		}

		internal void MapOffsets(int offset, int deleted, int inserted)
		{
			OutliningNode.Walk(rootNode, node =>
			{
				node.StartOffset = Document.MapOffset(node.StartOffset, offset, deleted, inserted, false);
				node.EndOffset = Document.MapOffset(node.EndOffset, offset, deleted, inserted, true);
			});
		}

		/// <summary>Rebuilds the nodes in automatic mode, keeping collapsed the nodes that were.</summary>
		internal void Update(DocumentModificationEventArgs e)
		{
			DynamicOutliningSyntaxLanguage language = document.Language as DynamicOutliningSyntaxLanguage;
			if ((mode != OutliningMode.Automatic) || (language == null))
				return;

			HashSet<string> collapsed = new HashSet<string>();
			OutliningNode.Walk(rootNode, node =>
			{
				if (!node.Expanded)
					collapsed.Add(node.Key + "@" + node.StartOffset);
			});

			rootNode.Children.Clear();
			rootNode.Children.AddRange(language.BuildOutlining(document));
			OutliningNode.Walk(rootNode, node =>
			{
				if (collapsed.Contains(node.Key + "@" + node.StartOffset))
					node.Expanded = false;
			});
			if (e != null)
				language.RaiseAutomaticOutliningComplete(document, e);
			document.OnMarkersChanged();
		}
	}
}
