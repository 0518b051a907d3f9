/*
 * Database name and IntelliPrompt provider captured on the caller's thread for a background data
 * prefetch.
 */
using System;
using PeltaVik.ObjectBrowser;

namespace PeltaVik.UI.Editor
{
    public class BasePrefetchDataState
    {
        public virtual string CurrentDatabase { get; set; } = String.Empty;

        public virtual SourceObjectBase IntelliPromptProvider { get; set; }
    }
}
