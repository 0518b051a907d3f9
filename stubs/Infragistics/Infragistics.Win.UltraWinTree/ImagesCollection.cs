// Stands in for the images collections of Infragistics.Win.UltraWinTree.UltraTreeNode (LeftImages,
// RightImages): the images shown beside a node's text, each an index or key into the tree's
// ImageList or an Image.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Infragistics.Win.UltraWinTree
{
	public partial class ImagesCollection : IEnumerable
	{
		readonly List<object> images = new List<object>();
		readonly Action changed;

		internal ImagesCollection(Action changed)
		{
			this.changed = changed;
		}

		public int Count => images.Count;

		internal object this[int index] => images[index];

		public int Add(object image)
		{
			images.Add(image);
			changed();
			return images.Count - 1;
		}

		public void Clear()
		{
			images.Clear();
			changed();
		}

		public IEnumerator GetEnumerator() => images.ToArray().GetEnumerator();
	}
}
