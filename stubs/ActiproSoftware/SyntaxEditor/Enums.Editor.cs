// Stands in for the ActiproSoftware.SyntaxEditor enumerations of the editor's settings:
// WordWrapType, IndentType, SyntaxEditorSplitType, ColumnGuideValueType.
namespace ActiproSoftware.SyntaxEditor
{
	public enum WordWrapType
	{
		None,
		Word,
		Character,
	}

	/// <summary>How a line break indents the new line.</summary>
	public enum IndentType
	{
		/// <summary>The new line starts at column 0.</summary>
		None,
		/// <summary>The new line takes the indentation of the line above.</summary>
		Block,
		/// <summary>The new line takes the indentation of the line above (the language gives no more).</summary>
		Smart,
	}

	/// <summary>Which splits of the views the editor allows.</summary>
	public enum SyntaxEditorSplitType
	{
		None,
		DualHorizontal,
		DualVertical,
		FourWay,
	}

	/// <summary>What the value of a column guide counts.</summary>
	public enum ColumnGuideValueType
	{
		/// <summary>Character columns.</summary>
		Default,
		/// <summary>Pixels.</summary>
		Pixels,
	}
}
