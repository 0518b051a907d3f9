namespace PeltaVik.UI.Editor.MsSql.IntelliPrompt.Contexts
{
	/// <summary>
	/// The name of a transaction or save point.
	/// </summary>
	public class TransactionName
	{
		public string Name { get; set; } = string.Empty;
	}
}
