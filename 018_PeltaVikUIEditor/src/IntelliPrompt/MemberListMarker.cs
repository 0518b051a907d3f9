/*
 * Pairs a text position with a bit set of member-list ids. BaseParser appends these to statements
 * and, in GetMemberListData, chooses one by comparing positions with the caret.
 */
using PeltaVik.Collections;

namespace PeltaVik.UI.Editor.IntelliPrompt
{
	public class MemberListMarker
	{
		#region Properties

		private BitArrayEx memberLists = new BitArrayEx();
		public virtual BitArrayEx MemberLists
		{
			get { return memberLists; }
			set { memberLists = value; }
		}

		private CharacterPosition position = new CharacterPosition(CharacterPosition.Empty);
		public virtual CharacterPosition Position
		{
			get { return position; }
			set { position = value; }
		}

		#endregion
	}
}
