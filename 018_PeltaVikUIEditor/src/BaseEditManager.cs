/*
 * Runs a code editor's background language services. It counts document edits as versions and
 * copies editor state on the calling thread into small state objects. It queues parsing, prefetch,
 * parameter-info, member-list and provider connect/disconnect work on its own thread pool. Each
 * text change bumps the version and queues a parse, and ParseDocument drops snapshots the document
 * has already moved past, using version fields shared with the request starters. Derived editors
 * turn features on by overriding the Supports* properties and the empty worker methods, and
 * InitializeEditor must run first because the state builders read Editor.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using antlr;
using log4net;
using PeltaVik.UI.Editor.IntelliPrompt;
using ActiproSoftware.SyntaxEditor;
using ActiproSoftware.SyntaxEditor.Addons.Dynamic;
using PeltaVik.Containers;
using PeltaVik.Diagnostics;
using PeltaVik.ObjectBrowser;
using PeltaVik.Parsing;
using PeltaVik.Threading.SimpleThreadPool;
using Environment = PeltaVik.Containers.Environment;
using IToken = ActiproSoftware.SyntaxEditor.IToken;

namespace PeltaVik.UI.Editor
{
    public abstract class BaseEditManager
    {
        #region Private Member Variables ...

        /// <summary>
        /// Incremented on every text change by UpdateDocumentVersion. It starts at 0, so the -1
        /// markers below read as never requested or never parsed.
        /// </summary>
        private long documentVersion = 0;
        private bool intelliPromptDbConnectionEnabled;
        private bool intelliPromptEnabled;
        private SourceObjectBase intelliPromptProvider;
        private BaseParser parser;
        /// <summary>
        /// Counts prefetches in progress, as tracked by derived code through IncrementPrefetchCount
        /// and DecrementPrefetchCount, and IsPrefetching is true while it is non-zero. It is marked
        /// volatile so that a read on another thread sees the latest written value.
        /// </summary>
        private volatile int prefetchCount = 0;

        #endregion

        #region Constructors and Destructors ...

        protected BaseEditManager()
        {
            // The two IntelliPrompt flags are copied only here. A later settings change re-runs
            // the provider connect/disconnect using these copies, or whatever was set through the
            // properties since.
            EditorSettings.Instance.SettingsChanged += EditorSettings_SettingsChanged;
            intelliPromptDbConnectionEnabled = EditorSettings.Instance.IntelliPromptDbConnectionEnabled;
            intelliPromptEnabled = EditorSettings.Instance.IntelliPromptEnabled;
        }

        #endregion

        #region Private Member Variables (ThreadHandler) ...

        private string currentDatabase = string.Empty;
        private bool enabled = true;
        /// <summary>
        /// Version captured by the latest member-list request. ParseDocument also accepts a
        /// snapshot with this version even after the document has changed again.
        /// </summary>
        private long lastMemberListDocumentVersion = -1;
        /// <summary>
        /// Version captured by the latest parameter-info request. Only derived code reads it,
        /// through LastParameterInfoDocumentVersion.
        /// </summary>
        private long lastParameterInfoDocumentVersion = -1;
        /// <summary>
        /// Version of the snapshot the current parser was built from. It is -1 until the first
        /// parse, so any snapshot version of 0 or higher counts as newer.
        /// </summary>
        private long parserDocumentVersion = -1;
        private bool parsingEnabled = true;

        #endregion

        #region Public Properties and Methods ...

        #region Other Properties ...

        public virtual string CurrentDatabase
        {
            get
            {
                return currentDatabase;
            }
            set
            {
                // A prefetch starts only on a real change: the comparison ignores case, and an
                // empty or null new value never triggers one, though it is still stored. Example:
                // "Sales" to "SALES" stores the new spelling without a prefetch, while "Sales" to
                // "Archive" starts one.
                bool changed = (string.Compare(currentDatabase, value, StringComparison.OrdinalIgnoreCase) != 0) && !string.IsNullOrEmpty(value);
                currentDatabase = value;
                if (changed)
                {
                    StartPrefetchData();
                }
            }
        }

        public virtual long DocumentVersion
        {
            get
            {
                return documentVersion;
            }
        }

        public bool Enabled
        {
            get
            {
                return enabled;
            }
            set
            {
                // Only a switch from false to true queues a parse, so text edited while disabled
                // is parsed on re-enable. Disabling only clears the flag, and StartParseDocument
                // then queues nothing.
                if (value != enabled)
                {
                    enabled = value;
                    if (enabled)
                    {
                        StartParseDocument();
                    }
                }
            }
        }

        public Environment EnvironmentOverride { get; set; }

        public Environment EnvironmentResolved
        {
            get
            {
                // An explicit override wins. Otherwise the globally active environment is read on
                // each access, so a change to it takes effect without setting anything here.
                return EnvironmentOverride ?? ContainerSettings.Instance.ActiveEnvironment;
            }
        }
        public bool IntelliPromptDbConnectionEnabled
        {
            get
            {
                return intelliPromptDbConnectionEnabled;
            }
            set
            {
                // Queues a connect or disconnect only on an actual change, and the decision is
                // taken from both flags at queue time.
                if (value != intelliPromptDbConnectionEnabled)
                {
                    intelliPromptDbConnectionEnabled = value;
                    StartUpdateIntelliPromptProvider();
                }
            }
        }
        public bool IntelliPromptEnabled
        {
            get
            {
                return intelliPromptEnabled;
            }
            set
            {
                if (value != intelliPromptEnabled)
                {
                    intelliPromptEnabled = value;
                    StartUpdateIntelliPromptProvider();
                }
            }
        }
        public virtual SourceObjectBase IntelliPromptProvider
        {
            get
            {
                return intelliPromptProvider;
            }
            set
            {
                intelliPromptProvider = value;
                // Setting null just clears the provider. A non-null provider is labelled for
                // IntelliPrompt use and a prefetch is requested, subject to the checks in
                // StartPrefetchData.
                if (null != intelliPromptProvider)
                {
                    intelliPromptProvider.ConnectionType = "Intelli-Prompt";
                    StartPrefetchData();
                }
            }
        }
        public bool IsPrefetching
        {
            get
            {
                return prefetchCount != 0;
            }
        }

        public virtual bool ParsingEnabled
        {
            get
            {
                // Both must hold. SupportsParsing is false here, so the base class never parses
                // unless a derived class overrides it.
                return SupportsParsing && parsingEnabled;
            }
            set
            {
                parsingEnabled = value;
            }
        }

        public virtual bool SupportsCombineEnvironmentVariables { get; set; } = true;

        public virtual bool SupportsCombineSystemVariables { get; set; } = true;

        /// <summary>
        /// All three Supports* feature switches are off in the base class. Derived editors override
        /// them to let the matching Start* methods queue work.
        /// </summary>
        public virtual bool SupportsMemberLists
        {
            get
            {
                return false;
            }
        }

        public virtual bool SupportsParameterInfos
        {
            get
            {
                return false;
            }
        }

        public virtual bool SupportsQuickInfos
        {
            get
            {
                return false;
            }
        }

        #endregion

        #region Inherited Methods ...

        /// <summary>
        /// A null list here means ShowEnvironmentVariableMemberList and
        /// ShowSystemVariableMemberList show nothing until a derived class supplies images.
        /// </summary>
        public virtual ImageList GetMemberListImageList()
        {
            return null;
        }

        /// <summary>
        /// Must run before any feature that builds state, because the Create*State methods and
        /// ShowQuickInfo read Editor.
        /// </summary>
        public virtual void InitializeEditor(EditorControl editor)
        {
            Editor = editor;
            editor.SyntaxEditor.DocumentSyntaxLanguageLoading += editor_DocumentSyntaxLanguageLoading;
            editor.SyntaxEditor.DocumentTextChanged += editor_DocumentTextChanged;
            editor.SyntaxEditor.SelectionChanged += editor_SelectionChanged;
            editor.SyntaxEditor.TriggerActivated += editor_TriggerActivated;
            editor.SyntaxEditor.ViewMouseHover += editor_ViewMouseHover;
            editor.SyntaxEditor.IntelliPrompt.MemberList.MatchBasedOnItemPreText = false;
        }

        /// <summary>
        /// These overloads pass an empty trigger key; editor_SelectionChanged uses the
        /// parameter-info one when the caret moves while the popup is open.
        /// </summary>
        public virtual void StartShowParameterInfo()
        {
            StartShowParameterInfo(string.Empty);
        }
        public virtual void StartShowMemberList()
        {
            StartShowMemberList(string.Empty);
        }

        #endregion

        #region Event Members: Events, Delegates and Event Handlers ...

        public event EventHandler<UnhandledExceptionEventArgs> UnhandledException;

        protected virtual void OnUnhandledException(System.Exception exception, string message)
        {
            UnhandledExceptionEventArgs e = new UnhandledExceptionEventArgs(exception, message);
            OnUnhandledException(e);
        }

        protected virtual void OnUnhandledException(UnhandledExceptionEventArgs e)
        {
            // The delegate is copied first, so a subscriber removed on another thread cannot turn
            // it null between the check and the calls.
            EventHandler<UnhandledExceptionEventArgs> handler = UnhandledException;
            if (handler != null)
            {
                Delegate[] delegates = handler.GetInvocationList();
                // Each subscriber is called on its own. A target implementing ISynchronizeInvoke,
                // such as a control, is invoked synchronously on its owning thread when the caller
                // is on another one. Any exception a handler throws is swallowed so the remaining
                // handlers still run.
                foreach (EventHandler<UnhandledExceptionEventArgs> target in delegates)
                {
                    ISynchronizeInvoke si = target.Target as ISynchronizeInvoke;
                    try
                    {
                        if ((si != null) && si.InvokeRequired)
                        {
                            si.Invoke(target, new object[] { this, e });
                        }
                        else
                        {
                            target(this, e);
                        }
                    }
                    catch
                    {
                        // Ignore exceptions
                    }
                }
            }
        }

        #endregion

        #endregion

        #region Protected Properties and Methods ...

        #region Protected Properties ...

        /// <summary>
        /// Set by InitializeEditor and null before then.
        /// </summary>
        protected virtual EditorControl Editor { get; set; }

        /// <summary>
        /// Lets derived workers compare a request's Version with the latest member-list request.
        /// </summary>
        protected virtual long LastMemberListDocumentVersion
        {
            get
            {
                return lastMemberListDocumentVersion;
            }
        }

        protected virtual long LastParameterInfoDocumentVersion
        {
            get
            {
                return lastParameterInfoDocumentVersion;
            }
        }

        protected virtual BaseParser Parser
        {
            get
            {
                return parser;
            }
            set
            {
                parser = value;
            }
        }

        protected virtual bool SupportsParsing
        {
            get
            {
                return false;
            }
        }

        #endregion

        #region Abstract Methods ...

        /// <summary>
        /// The base version returns null, which makes both Get*VariableData methods return null.
        /// </summary>
        protected virtual BaseMemberListData CreateMemberListData()
        {
            return null;
        }
        /// <summary>
        /// Copies the text and version on the calling thread, so the background parse works from a
        /// fixed copy instead of reading the editor.
        /// </summary>
        protected virtual BaseParseDocumentState CreateParseDocumentState()
        {
            BaseParseDocumentState state = new BaseParseDocumentState();
            state.Text = Editor.SyntaxEditor.Document.Text;
            state.Version = DocumentVersion;
            return state;
        }
        protected virtual BaseParser CreateParser(string text)
        {
            return null;
        }
        protected virtual BasePrefetchDataState CreatePrefetchDataState()
        {
            BasePrefetchDataState state = new BasePrefetchDataState();
            state.CurrentDatabase = CurrentDatabase;
            state.IntelliPromptProvider = IntelliPromptProvider;
            return state;
        }
        protected virtual BaseShowParameterInfoState CreateShowParameterInfoState(string triggerKey)
        {
            BaseShowParameterInfoState state = new BaseShowParameterInfoState();
            state.CaretOffset = Editor.GetCaretOffset();
            DocumentPosition docPos = Editor.OffsetToPosition(state.CaretOffset);
            state.Position.Line = docPos.Line + 1;
            state.Position.Column = docPos.Character + 1;
            state.TriggerKey = triggerKey;
            state.Version = DocumentVersion;
            return state;
        }
        /// <summary>
        /// Same caret, position, key and version capture as for parameter info, stored in a
        /// member-list state object.
        /// </summary>
        protected virtual BaseShowMemberListState CreateShowMemberListState(string triggerKey)
        {
            BaseShowMemberListState state = new BaseShowMemberListState();
            state.CaretOffset = Editor.GetCaretOffset();
            DocumentPosition docPos = Editor.OffsetToPosition(state.CaretOffset);
            state.Position.Line = docPos.Line + 1;
            state.Position.Column = docPos.Character + 1;
            state.TriggerKey = triggerKey;
            state.Version = DocumentVersion;
            return state;
        }

        #endregion

        #region Event Handlers ...

        protected virtual void editor_DocumentSyntaxLanguageLoading(object sender, SyntaxLanguageEventArgs e)
        {
        }

        /// <summary>
        /// The version is bumped before the snapshot is taken. The queued parse then carries the
        /// new version, and snapshots queued earlier count as stale in ParseDocument.
        /// </summary>
        protected virtual void editor_DocumentTextChanged(object sender, DocumentModificationEventArgs e)
        {
            UpdateDocumentVersion();
            StartParseDocument();
        }

        /// <summary>
        /// Only key-press triggers act. Parameter info is requested before the member list, and
        /// each Start* method still checks its own Supports* flag.
        /// </summary>
        protected virtual void editor_TriggerActivated(object sender, TriggerEventArgs e)
        {
            if (ParsingEnabled)
            {
                if (e.Trigger is KeyPressTrigger)
                {
                    StartShowParameterInfo(e.Trigger.Key);
                    StartShowMemberList(e.Trigger.Key);
                }
            }
        }
        /// <summary>
        /// Any settings change re-runs the connect/disconnect decision with this manager's current
        /// flags.
        /// </summary>
        protected virtual void EditorSettings_SettingsChanged(object sender, EventArgs e)
        {
            StartUpdateIntelliPromptProvider();
        }

        #endregion

        #region Protected Private Variables (Background Thread DocLoader and Parser) ...

        /// <summary>
        /// Parsing, prefetch, member-list, parameter-info and provider updates are all handed to
        /// this pool, which is created with a size argument of 1.
        /// </summary>
        private SimpleThreadPool threadPool = new SimpleThreadPool(1);
        /// <summary>
        /// The member-list and parameter-info locks are not taken in this class and are only
        /// exposed to derived workers. ParserLock guards parser and parserDocumentVersion in
        /// ParseDocument.
        /// </summary>
        private System.Threading.ReaderWriterLock memberListLock = new System.Threading.ReaderWriterLock();
        private System.Threading.ReaderWriterLock parameterInfoLock = new System.Threading.ReaderWriterLock();
        private System.Threading.ReaderWriterLock parserLock = new System.Threading.ReaderWriterLock();

        #endregion

        #region Properties (Background Thread DocLoader and Parser) ...

        protected virtual ReaderWriterLock MemberListLock
        {
            get
            {
                return memberListLock;
            }
        }

        protected virtual ReaderWriterLock ParameterInfoLock
        {
            get
            {
                return parameterInfoLock;
            }
        }

        protected virtual ReaderWriterLock ParserLock
        {
            get
            {
                return parserLock;
            }
        }

        protected SimpleThreadPool ThreadPool
        {
            get
            {
                return threadPool;
            }
        }

        #endregion

        #region Thread Methods (Background Thread DocLoader and Parser) ...

        protected virtual void ParseDocument(object state)
        {
            BaseParseDocumentState parseDocState = state as BaseParseDocumentState;
            // A missing state or null text does nothing. Empty text still gets through and clears
            // the parser below.
            if ((parseDocState == null) || (parseDocState.Text == null))
            {
                return;
            }

            // Any exception from locking or parsing is swallowed, so it never escapes the pool
            // thread.
            try
            {
                // A timeout of -1 waits indefinitely for exclusive access while the parser and its
                // version are replaced.
                ParserLock.AcquireWriterLock(-1);
                try
                {
                    // Parses only if this snapshot is newer than the last one parsed, or if no
                    // parser exists.
                    if ((parserDocumentVersion < parseDocState.Version) || (parser == null))
                    {
                        // The snapshot must also still be current or match the latest member-list
                        // request, otherwise it is dropped. Example: edits queue snapshots 5 and
                        // 6. When 5 runs DocumentVersion is already 6, so 5 is skipped unless a
                        // member list was requested at version 5, and 6 is parsed next.
                        if ((DocumentVersion == parseDocState.Version) || (lastMemberListDocumentVersion == parseDocState.Version))
                        {
                            // The old parser is cleared first, so empty text, a null from
                            // CreateParser or a throw leaves no parser at all, while the version
                            // still records this snapshot.
                            parser = null;
                            parserDocumentVersion = parseDocState.Version;

                            if (parseDocState.Text.Length != 0)
                            {
                                parser = CreateParser(parseDocState.Text);
                                parser?.Parse();
                            }

                        }
                    }
                }
                finally
                {
                    ParserLock.ReleaseWriterLock();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Empty in the base class. Derived classes override these three workers, which receive the
        /// state objects made by the matching Create* methods.
        /// </summary>
        protected virtual void PrefetchData(object state)
        {
        }

        protected virtual void ShowParameterInfo(object state)
        {
        }

        protected virtual void ShowMemberList(object state)
        {
        }

        #endregion

        #region Functions ...

        /// <summary>
        /// Runs synchronously on hover. It checks the one-character range at the hovered offset and
        /// uses the Tag of the first span indicator there that has one as the tooltip, escaped so
        /// it shows as plain text in IntelliPrompt markup. Returns true only when a tooltip was
        /// set. Offset 0 is never checked, and any exception just yields false.
        /// </summary>
        protected virtual bool ShowQuickInfo(EditorViewMouseEventArgs e)
        {
            try
            {
                int hitOffset = e.HitTestResult.Offset;
                if (hitOffset > 0)
                {
                    TextRange textRange = new TextRange(hitOffset, hitOffset + 1);
                    var spanIndicators = Editor.SyntaxEditor.Document.SpanIndicatorLayers.GetIndicatorsForTextRange(textRange, true);
                    if ((spanIndicators != null) && (spanIndicators.Length > 0))
                    {
                        foreach (var spanIndicator in spanIndicators)
                        {
                            if (spanIndicator.Tag != null)
                            {
                                e.ToolTipText = ActiproSoftware.SyntaxEditor.IntelliPrompt.EscapeMarkupText(spanIndicator.Tag.ToString());
                                return true;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Ignore exceptions thrown
            }
            return false;
        }

        protected virtual void ShowSyntaxErrors()
        {
            // Existing markers are cleared first, so each call shows only the current parser's
            // errors.
            Editor.ClearSyntaxErrors();
            if ((parser != null) && (parser.Errors.Count > 0))
            {
                foreach (RecognitionException recog in parser.Errors)
                {
                    // The underline length comes from the offending token's text where the
                    // exception carries one; for example, a mismatched token FROM gives 4. Other
                    // exception kinds are reported with length 0.
                    int length = 0;
                    if (recog is NoViableAltException)
                    {
                        NoViableAltException viableAltException = recog as NoViableAltException;
                        if (viableAltException.token != null)
                        {
                            if (viableAltException.token.getText() != null)
                            {
                                length = viableAltException.token.getText().Length;
                            }
                        }
                    }
                    else if (recog is MismatchedTokenException)
                    {
                        MismatchedTokenException mismatchedException = recog as MismatchedTokenException;
                        if (mismatchedException.token != null)
                        {
                            if (mismatchedException.token.getText() != null)
                            {
                                length = mismatchedException.token.getText().Length;
                            }
                        }
                    }
                    else if (recog is SemanticExceptionEx)
                    {
                        SemanticExceptionEx semanticException = recog as SemanticExceptionEx;
                        length = semanticException.Text.Length;
                    }
                    Editor.AddSyntaxError(recog.Message, recog.getLine(), recog.getColumn(), length);
                }
            }
        }

        protected virtual void StartParseDocument()
        {
            // Needs parsing support, IntelliPrompt and Enabled, and the text snapshot is taken
            // here on the caller's thread.
            if (ParsingEnabled && IntelliPromptEnabled && Enabled)
            {
                BaseParseDocumentState parseDocState = CreateParseDocumentState();
                threadPool.QueueUserWorkItem(ParseDocument, parseDocState);
            }
        }

        protected virtual void StartPrefetchData()
        {
            // Unlike parsing, prefetch does not check Enabled.
            if (ParsingEnabled && IntelliPromptEnabled)
            {
                BasePrefetchDataState prefetchDataState = CreatePrefetchDataState();
                threadPool.ExecuteUserWorkItem(PrefetchData, prefetchDataState);
            }
        }

        protected virtual void StartShowParameterInfo(string triggerKey)
        {
            if (SupportsParameterInfos && IntelliPromptEnabled)
            {
                BaseShowParameterInfoState state = CreateShowParameterInfoState(triggerKey);
                // Recorded before queueing so LastParameterInfoDocumentVersion already holds this
                // request's version while the worker runs.
                lastParameterInfoDocumentVersion = state.Version;
                Trace.TraceInformation("Starting ShowParameterInfo: Version {0}", state.Version);
                threadPool.QueueUserWorkItem(ShowParameterInfo, state);
            }
        }
        protected virtual void StartShowMemberList(string triggerKey)
        {
            if (SupportsMemberLists && IntelliPromptEnabled)
            {
                BaseShowMemberListState state = CreateShowMemberListState(triggerKey);
                // Recorded before queueing, so ParseDocument keeps a snapshot of this version even
                // if the document changes meanwhile.
                lastMemberListDocumentVersion = state.Version;
                Trace.TraceInformation("Starting ShowMemberList: Version {0}", state.Version);
                threadPool.QueueUserWorkItem(ShowMemberList, state);
            }
        }

        protected virtual void StartShowQuickInfo(EditorViewMouseEventArgs e)
        {
            // Quick info runs right away on the hover event's thread instead of going through the
            // pool.
            if (SupportsQuickInfos && IntelliPromptEnabled)
            {
                ShowQuickInfo(e);
            }
        }

        protected virtual void StartUpdateIntelliPromptProvider()
        {
            // The disconnect flag is computed now and is true when either IntelliPrompt or its
            // database connection is off. Example: IntelliPrompt on and connection off gives true,
            // so the provider is disconnected.
            threadPool.ExecuteUserWorkItem(UpdateIntelliPromptProvider, !IntelliPromptEnabled || !IntelliPromptDbConnectionEnabled);
        }

        protected virtual void UpdateDocumentVersion()
        {
            // Wraps to 1 instead of overflowing, staying above the initial 0 and the -1 markers.
            // Example: one more edit after Int64.MaxValue gives 1.
            if (documentVersion == System.Int64.MaxValue)
            {
                documentVersion = 1;
            }
            else
            {
                documentVersion++;
            }
        }

        protected virtual void UpdateIntelliPromptProvider(object state)
        {
            // With no provider there is nothing to do. Connect is skipped when already connected,
            // and failures go to UnhandledException subscribers instead of being thrown on the
            // pool thread.
            if (null != IntelliPromptProvider)
            {
                bool disconnect = (bool)state;
                if (disconnect)
                {
                    try
                    {
                        IntelliPromptProvider.Disconnect();
                    }
                    catch (Exception ex)
                    {
                        OnUnhandledException(ex, "Intelli-Prompt failed to disconnect");
                    }
                }
                else
                {
                    try
                    {
                        if (!IntelliPromptProvider.IsConnected)
                        {
                            IntelliPromptProvider.Connect(true);
                        }
                    }
                    catch (Exception ex)
                    {
                        OnUnhandledException(ex, "Intelli-Prompt failed to connect");
                    }
                }
            }
        }

        #endregion

        #endregion

        #region Public Functions ...

        /// <summary>
        /// Works out the text range a member list should replace around offset, overwriting offset
        /// and length. A length of -1 means no member list fits there, and if no token contains
        /// offset both are left unchanged. Strings expand to their end token, combine-variable
        /// pieces expand to their closing token, and most other tokens cover just themselves.
        /// </summary>
        public void AdjustMemberListOffsetAndLength(ref int offset, ref int length)
        {
            TokenCollection tokens = Editor.SyntaxEditor.Document.Tokens;
            int index = tokens.IndexOf(offset);
            if (index >= 0)
            {
                IToken token = tokens[index];
                // At the very start of a token, the range comes from the preceding token only if
                // that token ends at the same offset and is one of the word-like kinds listed;
                // otherwise there is no list.
                if (token.StartOffset == offset)
                {
                    bool retval = true;
                    if ((index - 1) > 0)
                    {
                        IToken prevToken = tokens[index - 1];
                        if (prevToken.EndOffset == offset)
                        {
                            if (
                                ("CombineEnvironmentVariableContentToken" == prevToken.Key) ||
                                ("CombineSystemVariableContentToken" == prevToken.Key) ||
                                ("FunctionToken" == prevToken.Key) ||
                                ("GoToken" == prevToken.Key) ||
                                ("IdentifierToken" == prevToken.Key) ||
                                ("InfoSchemaObjectToken" == prevToken.Key) ||
                                ("KeywordToken" == prevToken.Key) ||
                                ("Operator2Token" == prevToken.Key) ||
                                ("SystemObjectToken" == prevToken.Key) ||
                                ("SystemVariable2Token" == prevToken.Key) ||
                                ("SystemVariableToken" == prevToken.Key) ||
                                ("TempTableToken" == prevToken.Key) ||
                                ("VariableToken" == prevToken.Key)
                            )
                            {
                                token = prevToken;
                                retval = false;
                            }
                        }
                    }
                    if (retval)
                    {
                        // No sutable member list starting token found!
                        length = -1;
                        return;
                    }
                }
                // Whitespace and line ends give no list.
                if (("WhitespaceToken" == token.Key) || ("LineTerminatorToken" == token.Key))
                {
                    // No member list available after whitespace token
                    length = -1;
                    return;
                }
                // A string spans from its start token through the matching end token, adding each
                // token's length; for example, start 1, content 8 and end 1 give length 10.
                // Running out of tokens first gives -1.
                if ("SquareStringStartToken" == token.Key)
                {
                    offset = token.StartOffset;
                    length = token.Length;
                    do
                    {
                        index += 1;
                        if (index >= tokens.Count)
                        {
                            // EndToken expected
                            length = -1;
                            return;
                        }
                        token = tokens[index];
                        if (token == null)
                        {
                            // EndToken expected!
                            length = -1;
                            return;
                        }
                        length += token.Length;
                    }
                    while ("SquareStringEndToken" != token.Key);
                }
                else if ("StringStartToken" == token.Key)
                {
                    offset = token.StartOffset;
                    length = token.Length;
                    do
                    {
                        index += 1;
                        if (index >= tokens.Count)
                        {
                            // EndToken expected
                            length = -1;
                            return;
                        }
                        token = tokens[index];
                        if (token == null)
                        {
                            // EndToken expected!
                            length = -1;
                            return;
                        }
                        length += token.Length;
                    }
                    while ("StringEndToken" != token.Key);
                }
                else if ("OpenParenthesisToken" == token.Key)
                {
                    // No member list available after open parenthesis (SQL Server)
                    length = -1;
                    return;
                }
                else if ("CloseParenthesisToken" == token.Key)
                {
                    // No member list available after close parenthesis (SQL Server)
                    length = -1;
                    return;
                }
                else if ("CommaToken" == token.Key)
                {
                    // No member list available after comma (SQL Server)
                    length = -1;
                    return;
                }
                else if ("CombineEnvironmentVariableStartToken" == token.Key)
                {
                    // A combine variable is accepted only as a start token, a content token and a
                    // two-character end token, in that order. The length then runs from the start
                    // token to the end token's end; for example, a start at 10 and an end token
                    // ending at 17 give 7. Anything else gives -1.
                    offset = token.StartOffset;
                    length = -1;
                    index += 1;
                    if (index < tokens.Count)
                    {
                        token = tokens[index];
                        if ("CombineEnvironmentVariableContentToken" == token.Key)
                        {
                            index += 1;
                            if (index < tokens.Count)
                            {
                                token = tokens[index];
                                if (("CombineEnvironmentVariableEndToken" == token.Key) && (token.Length == 2))
                                {
                                    length = token.EndOffset - offset;
                                }
                            }
                        }
                    }
                }
                else if ("CombineEnvironmentVariableContentToken" == token.Key)
                {
                    // Starting on the content token, the range begins there and needs the
                    // two-character end token straight after it.
                    offset = token.StartOffset;
                    length = -1;
                    index += 1;
                    if (index < tokens.Count)
                    {
                        token = tokens[index];
                        if (("CombineEnvironmentVariableEndToken" == token.Key) && (token.Length == 2))
                        {
                            length = token.EndOffset - offset;
                        }
                    }
                }
                else if ("CombineEnvironmentVariableEndToken" == token.Key)
                {
                    // On the end token alone, only a two-character token gives a range of its own.
                    offset = token.StartOffset;
                    if (token.Length == 2)
                    {
                        length = 2;
                    }
                    else
                    {
                        length = -1;
                    }
                }
                else if ("CombineSystemVariableStartToken" == token.Key)
                {
                    // Same rules as the environment-variable case, applied to the system-variable
                    // tokens.
                    offset = token.StartOffset;
                    length = -1;
                    index += 1;
                    if (index < tokens.Count)
                    {
                        token = tokens[index];
                        if ("CombineSystemVariableContentToken" == token.Key)
                        {
                            index += 1;
                            if (index < tokens.Count)
                            {
                                token = tokens[index];
                                if (("CombineSystemVariableEndToken" == token.Key) && (token.Length == 2))
                                {
                                    length = token.EndOffset - offset;
                                }
                            }
                        }
                    }
                }
                else if ("CombineSystemVariableContentToken" == token.Key)
                {
                    offset = token.StartOffset;
                    length = -1;
                    index += 1;
                    if (index < tokens.Count)
                    {
                        token = tokens[index];
                        if (("CombineSystemVariableEndToken" == token.Key) && (token.Length == 2))
                        {
                            length = token.EndOffset - offset;
                        }
                    }
                }
                else if ("CombineSystemVariableEndToken" == token.Key)
                {
                    offset = token.StartOffset;
                    if (token.Length == 2)
                    {
                        length = 2;
                    }
                    else
                    {
                        length = -1;
                    }
                }
                else
                {
                    // Any other token is replaced as a whole.
                    offset = token.StartOffset;
                    length = token.Length;
                }
            }
        }

        /// <summary>
        /// Returns null when there is no resolved environment, when it has no variable collection,
        /// or when CreateMemberListData returns null as it does in the base class.
        /// </summary>
        public BaseMemberListData GetMemberListEnvironmentVariableData(bool addPreMarker)
        {
            BaseMemberListData retval = null;

            Environment env = EnvironmentResolved;
            if ((null != env) && (env.Variables != null))
            {
                retval = CreateMemberListData();
                retval?.AddEnvironmentVariables(env, addPreMarker);
            }

            return retval;
        }
        /// <summary>
        /// Returns null when CreateMemberListData returns null.
        /// </summary>
        public BaseMemberListData GetMemberListSystemVariableData(bool addPreMarker)
        {
            BaseMemberListData retval = CreateMemberListData();
            retval?.AddSystemVariables(addPreMarker);
            return retval;
        }
        /// <summary>
        /// Shows the environment variables at the current selection's offset and length. Nothing
        /// happens when the feature is off, the list is empty or GetMemberListImageList gives null.
        /// </summary>
        public void ShowEnvironmentVariableMemberList()
        {
            if (!SupportsCombineEnvironmentVariables)
            {
                return;
            }
            ImageList memberListImageList = GetMemberListImageList();

            BaseMemberListData memberListData = GetMemberListEnvironmentVariableData(true);
            if ((memberListData != null) && (memberListData.Items.Count > 0) && (memberListImageList != null))
            {
                int offset = Editor.SyntaxEditor.SelectedView.Selection.FirstOffset;
                int length = Editor.SyntaxEditor.SelectedView.Selection.Length;
                Editor.ShowMemberList(offset, length, memberListData.Items, memberListImageList, false);
            }
        }
        /// <summary>
        /// Same as the environment-variable version, for system variables and their own feature
        /// switch.
        /// </summary>
        public void ShowSystemVariableMemberList()
        {
            if (!SupportsCombineSystemVariables)
            {
                return;
            }
            ImageList memberListImageList = GetMemberListImageList();

            BaseMemberListData memberListData = GetMemberListSystemVariableData(true);
            if ((memberListData != null) && (memberListData.Items.Count > 0) && (memberListImageList != null))
            {
                int offset = Editor.SyntaxEditor.SelectedView.Selection.FirstOffset;
                int length = Editor.SyntaxEditor.SelectedView.Selection.Length;
                Editor.ShowMemberList(offset, length, memberListData.Items, memberListImageList, false);
            }
        }
        #endregion

        /// <summary>
        /// Clamped at zero, so an extra decrement (0 to -1) is reset to 0 and IsPrefetching reads
        /// false.
        /// </summary>
        protected void DecrementPrefetchCount()
        {
            prefetchCount -= 1;
            if (prefetchCount < 0)
            {
                prefetchCount = 0;
            }
        }

        /// <summary>
        /// A negative count is reset before adding, so the count is at least 1 after any increment.
        /// </summary>
        protected void IncrementPrefetchCount()
        {
            if (prefetchCount < 0)
            {
                prefetchCount = 0;
            }
            prefetchCount += 1;
        }

        #region Private Event Handlers ...

        private void editor_SelectionChanged(object sender, SelectionEventArgs e)
        {
            if (ParsingEnabled)
            {
                // Parameter info is requested again as the selection moves, but only while its
                // popup is already visible.
                if (Editor.SyntaxEditor.IntelliPrompt.ParameterInfo.Visible)
                {
                    StartShowParameterInfo();
                }
            }
        }

        private void editor_ViewMouseHover(object sender, EditorViewMouseEventArgs e)
        {
            StartShowQuickInfo(e);
        }

        #endregion
    }

}
