/*
 * Caret offset, one-based line and column, trigger key and document version captured for a
 * parameter-info request; -1 means unset.
 */
using PeltaVik.UI.Editor.IntelliPrompt;

namespace PeltaVik.UI.Editor
{
    public class BaseShowParameterInfoState
    {
        public virtual int CaretOffset { get; set; } = -1;

        public virtual CharacterPosition Position { get; set; } = new CharacterPosition(CharacterPosition.Empty);

        public virtual string TriggerKey { get; set; } = string.Empty;

        public virtual long Version { get; set; } = -1;
    }
}
