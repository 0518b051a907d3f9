// Stands in for ActiproSoftware.SyntaxEditor.ColumnGuide: a vertical guide line at a column.
namespace ActiproSoftware.SyntaxEditor
{
	using System.Drawing;

	public class ColumnGuide
	{
		public ColumnGuide(ColumnGuideValueType valueType, int value, Color color)
		{
			this.ValueType = valueType;
			this.Value = value;
			this.Color = color;
		}

		public ColumnGuideValueType ValueType { get; private set; }

		public int Value { get; private set; }

		public Color Color { get; private set; }
	}
}
