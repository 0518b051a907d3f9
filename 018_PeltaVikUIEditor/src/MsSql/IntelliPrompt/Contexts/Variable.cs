using PeltaVik.UI.Editor.IntelliPrompt;

namespace PeltaVik.UI.Editor.MsSql.IntelliPrompt.Contexts
{
	/// <summary>
	/// A variable or parameter declared in the script: its name with the @, its data type as
	/// written, and where it is declared.
	/// </summary>
	public class Variable
	{
		public string Name { get; set; } = string.Empty;

		public string DataTypeText { get; set; } = string.Empty;

		public CharacterPosition Position { get; set; } = new CharacterPosition(CharacterPosition.Empty);
	}
}
