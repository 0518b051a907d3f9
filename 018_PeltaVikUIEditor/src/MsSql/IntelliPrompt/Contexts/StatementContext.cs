using PeltaVik.UI.Editor.IntelliPrompt;

namespace PeltaVik.UI.Editor.MsSql.IntelliPrompt.Contexts
{
	/// <summary>
	/// One statement; its range runs from its first token to the start of the next statement.
	/// </summary>
	public class StatementContext : BaseStatementContext
	{
	}
}
