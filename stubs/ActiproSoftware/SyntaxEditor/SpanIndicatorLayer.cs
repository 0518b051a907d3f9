// Stands in for ActiproSoftware.SyntaxEditor.SpanIndicatorLayer: a named set of span indicators;
// layers of higher display priority are drawn over the others.
namespace ActiproSoftware.SyntaxEditor
{
	using System;
	using System.Collections;
	using System.Collections.Generic;

	public class SpanIndicatorLayer : IEnumerable<SpanIndicator>
	{
		private readonly List<SpanIndicator> indicators = new List<SpanIndicator>();

		public SpanIndicatorLayer(string key, int displayPriority)
		{
			this.Key = key;
			this.DisplayPriority = displayPriority;
		}

		public string Key { get; private set; }

		public int DisplayPriority { get; private set; }

		public int Count
		{
			get { return indicators.Count; }
		}

		public SpanIndicator this[int index]
		{
			get { return indicators[index]; }
		}

		/// <summary>Returns the index of the first indicator with the name, or -1.</summary>
		public int IndexOf(string name)
		{
			return indicators.FindIndex(indicator => indicator.Name == name);
		}

		internal Document Document { get; set; }

		/// <summary>Adds an indicator over <paramref name="length"/> characters at <paramref name="offset"/>.</summary>
		public void Add(SpanIndicator indicator, int offset, int length)
		{
			if ((length <= 0) && !indicator.ZeroLengthAllowed)
				throw new ArgumentOutOfRangeException("length", "The indicator does not allow an empty range.");
			if ((Document != null) && ((offset < 0) || (offset + length > Document.Length)))
				throw new ArgumentOutOfRangeException("offset");
			indicator.StartOffset = offset;
			indicator.EndOffset = offset + Math.Max(0, length);
			indicator.Layer = this;
			indicators.Add(indicator);
			Document?.OnMarkersChanged();
		}

		public void Remove(SpanIndicator indicator)
		{
			if (indicators.Remove(indicator))
			{
				indicator.Layer = null;
				Document?.OnMarkersChanged();
			}
		}

		public void Clear()
		{
			if (indicators.Count == 0)
				return;
			indicators.Clear();
			Document?.OnMarkersChanged();
		}

		internal void MapOffsets(int offset, int deleted, int inserted)
		{
			for (int i = indicators.Count - 1; i >= 0; i--)
			{
				SpanIndicator indicator = indicators[i];
				int start = Document.MapOffset(indicator.StartOffset, offset, deleted, inserted, false);
				int end = Document.MapOffset(indicator.EndOffset, offset, deleted, inserted, false);
				// An indicator whose text was deleted goes with it
				if ((end <= start) && !indicator.ZeroLengthAllowed && (indicator.EndOffset > indicator.StartOffset))
				{
					indicators.RemoveAt(i);
					continue;
				}
				indicator.StartOffset = start;
				indicator.EndOffset = Math.Max(start, end);
			}
		}

		public IEnumerator<SpanIndicator> GetEnumerator()
		{
			return indicators.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
