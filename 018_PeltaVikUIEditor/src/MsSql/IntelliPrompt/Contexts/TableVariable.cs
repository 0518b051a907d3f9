using System.Collections.Generic;

namespace PeltaVik.UI.Editor.MsSql.IntelliPrompt.Contexts
{
	/// <summary>
	/// A table declared in the script, a table variable (DECLARE @t TABLE) or a temp table
	/// (CREATE TABLE #t, SELECT ... INTO #t), with the names of its columns where the script gives
	/// them.
	/// </summary>
	public class TableVariable : Variable
	{
		public TableVariable()
		{
			this.DataTypeText = "table";
		}

		public List<string> Columns { get; } = new List<string>();
	}
}
