using System.Collections.Generic;

using PeltaVik.UI.Editor.IntelliPrompt;

namespace PeltaVik.UI.Editor.MsSql.IntelliPrompt.Contexts
{
	/// <summary>
	/// A call with a list of arguments: the positions of the commas that part them tell which
	/// argument a position is in.
	/// </summary>
	public abstract class CallContext : BaseContext
	{
		public List<CharacterPosition> ArgumentSeparators { get; } = new List<CharacterPosition>();

		/// <summary>
		/// Zero-based index of the argument the position is in: the number of separating commas
		/// before it.
		/// </summary>
		public int GetParameterIndex(CharacterPosition position)
		{
			int index = 0;
			foreach (CharacterPosition separator in this.ArgumentSeparators)
			{
				if (separator < position)
					index++;
			}
			return index;
		}
	}
}
