// Stands in for Infragistics.Win.FontData: the font settings of an appearance (bold, size), each
// left to the control's font while not set.
using System;
using System.Drawing;

namespace Infragistics.Win
{
	public partial class FontData
	{
		DefaultableBoolean bold;
		float sizeInPoints;

		internal event EventHandler Changed;

		void Set<T>(ref T field, T value)
		{
			if (!Equals(field, value))
			{
				field = value;
				Changed?.Invoke(this, EventArgs.Empty);
			}
		}

		public DefaultableBoolean Bold { get => bold; set => Set(ref bold, value); }

		/// <summary>The size in points, 0 for the control's size.</summary>
		public float SizeInPoints { get => sizeInPoints; set => Set(ref sizeInPoints, value); }

		internal bool HasSettings => bold != DefaultableBoolean.Default || sizeInPoints > 0;

		internal void Reset()
		{
			bold = DefaultableBoolean.Default;
			sizeInPoints = 0;
			Changed?.Invoke(this, EventArgs.Empty);
		}

		internal void CopyFrom(FontData source)
		{
			bold = source.bold;
			sizeInPoints = source.sizeInPoints;
			Changed?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>The font <paramref name="baseFont"/> becomes with these settings.</summary>
		internal Font ApplyTo(Font baseFont)
		{
			if (!HasSettings || baseFont == null)
				return baseFont;
			FontStyle style = baseFont.Style;
			if (bold == DefaultableBoolean.True)
				style |= FontStyle.Bold;
			else if (bold == DefaultableBoolean.False)
				style &= ~FontStyle.Bold;
			return new Font(baseFont.FontFamily, sizeInPoints > 0 ? sizeInPoints : baseFont.SizeInPoints, style, GraphicsUnit.Point);
		}
	}
}
