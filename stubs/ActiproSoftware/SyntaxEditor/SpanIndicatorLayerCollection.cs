// Stands in for ActiproSoftware.SyntaxEditor.SpanIndicatorLayerCollection: a document's span
// indicator layers by key.
namespace ActiproSoftware.SyntaxEditor
{
	using System.Collections;
	using System.Collections.Generic;

	public class SpanIndicatorLayerCollection : IEnumerable<SpanIndicatorLayer>
	{
		private readonly Document document;
		private readonly List<SpanIndicatorLayer> layers = new List<SpanIndicatorLayer>();

		internal SpanIndicatorLayerCollection(Document document)
		{
			this.document = document;
		}

		public int Count
		{
			get { return layers.Count; }
		}

		public SpanIndicatorLayer this[string key]
		{
			get { return layers.Find(l => l.Key == key); }
		}

		public SpanIndicatorLayer this[int index]
		{
			get { return layers[index]; }
		}

		public bool Contains(string key)
		{
			return layers.Exists(l => l.Key == key);
		}

		/// <summary>Adds a layer; layers are kept in order of display priority.</summary>
		public void Add(SpanIndicatorLayer layer)
		{
			layer.Document = document;
			int index = layers.FindIndex(l => l.DisplayPriority > layer.DisplayPriority);
			layers.Insert((index < 0) ? layers.Count : index, layer);
			document.OnMarkersChanged();
		}

		public void Clear()
		{
			layers.Clear();
			document.OnMarkersChanged();
		}

		/// <summary>Returns the indicators that overlap a range, lowest layer first; zero-length indicators too when asked.</summary>
		public SpanIndicator[] GetIndicatorsForTextRange(TextRange textRange, bool includeZeroLength)
		{
			List<SpanIndicator> result = new List<SpanIndicator>();
			foreach (SpanIndicatorLayer layer in layers)
			{
				foreach (SpanIndicator indicator in layer)
				{
					if ((indicator.TextRange.Length == 0) && !includeZeroLength)
						continue;
					if (indicator.TextRange.OverlapsWith(textRange))
						result.Add(indicator);
				}
			}
			return result.ToArray();
		}

		internal void MapOffsets(int offset, int deleted, int inserted)
		{
			foreach (SpanIndicatorLayer layer in layers)
				layer.MapOffsets(offset, deleted, inserted);
		}

		public IEnumerator<SpanIndicatorLayer> GetEnumerator()
		{
			return layers.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
