using System.Collections.Generic;

using PeltaVik.UI.Editor.IntelliPrompt;

namespace PeltaVik.UI.Editor.MsSql.IntelliPrompt.Contexts
{
	/// <summary>
	/// A batch, the text up to a GO line: the scope of the variables declared in it.
	/// </summary>
	public class BatchContext : BaseScopeContext
	{
		public List<Variable> Variables { get; } = new List<Variable>();
	}
}
