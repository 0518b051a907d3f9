namespace PeltaVik.UI.Editor.MsSql.IntelliPrompt.Contexts
{
	/// <summary>
	/// A name of up to four parts, linked server, database, owner and object, as written (with any
	/// brackets); a part left out is empty.
	/// </summary>
	public class DBObject
	{
		public string LinkedServer { get; set; } = string.Empty;

		public string Database { get; set; } = string.Empty;

		public string Owner { get; set; } = string.Empty;

		public string Name { get; set; } = string.Empty;
	}
}
