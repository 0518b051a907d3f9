namespace PeltaVik.UI.Editor.MsSql.IntelliPrompt.Contexts
{
	/// <summary>
	/// A function call, name(arguments). Its range runs from the name to the end of the closing
	/// parenthesis, or, while that is missing, to the start of the token that ends the call.
	/// </summary>
	public class FunctionContext : CallContext
	{
		/// <summary>
		/// The function name as written, with its qualifiers (dbo.f).
		/// </summary>
		public string Name { get; set; } = string.Empty;
	}
}
