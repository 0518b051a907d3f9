/*
 * Caret offset, one-based line and column, trigger key and document version for a member-list
 * request; -1 means unset.
 */
using PeltaVik.UI.Editor.IntelliPrompt;

namespace PeltaVik.UI.Editor
{
    public class BaseShowMemberListState
    {
        public virtual int CaretOffset { get; set; } = -1;

        public virtual CharacterPosition Position { get; set; } = new CharacterPosition(CharacterPosition.Empty);

        public virtual string TriggerKey { get; set; } = string.Empty;

        public virtual long Version { get; set; } = -1;
    }
}
