/*
 * Document text and version copied for a background parse; Version -1 means unset.
 */
using System;

namespace PeltaVik.UI.Editor
{
    public class BaseParseDocumentState
    {
        public virtual string Text { get; set; } = String.Empty;

        public virtual long Version { get; set; } = -1;
    }
}
