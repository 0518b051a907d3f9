// Stands in for Infragistics.Win.FontData: the font settings of an appearance, each left to the
// control's font while not set.
using System;
using System.Drawing;

namespace Infragistics.Win
{
	public partial class FontData
	{
		DefaultableBoolean bold, italic, underline, strikeout;
		string name;
		float sizeInPoints;

		public event EventHandler Changed;

		void Set<T>(ref T field, T value)
		{
			if (!Equals(field, value))
			{
				field = value;
				Changed?.Invoke(this, EventArgs.Empty);
			}
		}

		public DefaultableBoolean Bold { get => bold; set => Set(ref bold, value); }
		public DefaultableBoolean Italic { get => italic; set => Set(ref italic, value); }
		public DefaultableBoolean Underline { get => underline; set => Set(ref underline, value); }
		public DefaultableBoolean Strikeout { get => strikeout; set => Set(ref strikeout, value); }
		public string Name { get => name; set => Set(ref name, value); }

		/// <summary>The size in points, 0 for the control's size.</summary>
		public float SizeInPoints { get => sizeInPoints; set => Set(ref sizeInPoints, value); }

		internal bool HasSettings => bold != DefaultableBoolean.Default || italic != DefaultableBoolean.Default
			|| underline != DefaultableBoolean.Default || strikeout != DefaultableBoolean.Default
			|| !string.IsNullOrEmpty(name) || sizeInPoints > 0;

		public void Reset()
		{
			bold = italic = underline = strikeout = DefaultableBoolean.Default;
			name = null;
			sizeInPoints = 0;
			Changed?.Invoke(this, EventArgs.Empty);
		}

		internal void CopyFrom(FontData source)
		{
			bold = source.bold;
			italic = source.italic;
			underline = source.underline;
			strikeout = source.strikeout;
			name = source.name;
			sizeInPoints = source.sizeInPoints;
			Changed?.Invoke(this, EventArgs.Empty);
		}

		static FontStyle Flag(FontStyle style, DefaultableBoolean value, FontStyle flag)
		{
			return value == DefaultableBoolean.True ? style | flag : value == DefaultableBoolean.False ? style & ~flag : style;
		}

		/// <summary>The font <paramref name="baseFont"/> becomes with these settings.</summary>
		public Font ApplyTo(Font baseFont)
		{
			if (!HasSettings || baseFont == null)
				return baseFont;
			FontStyle style = baseFont.Style;
			style = Flag(style, bold, FontStyle.Bold);
			style = Flag(style, italic, FontStyle.Italic);
			style = Flag(style, underline, FontStyle.Underline);
			style = Flag(style, strikeout, FontStyle.Strikeout);
			return new Font(string.IsNullOrEmpty(name) ? baseFont.FontFamily.Name : name,
				sizeInPoints > 0 ? sizeInPoints : baseFont.SizeInPoints, style, GraphicsUnit.Point);
		}
	}
}
