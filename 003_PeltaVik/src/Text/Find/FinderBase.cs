namespace PeltaVik.Text.Find
{
    using System;
    using System.Collections.Generic;
    using System.Text.RegularExpressions;
    using System.Threading;

    using PeltaVik.Collections.Generic;
    using PeltaVik.Threading.SimpleThreadPool;

    /// <summary>
    /// Defines a generic finder that is thread-safe.
    /// </summary>
    public abstract class FinderBase
    {
        private FindOptions findOptions;

        /// <summary>
        /// Finds a full line (using symantics similar to the <see cref="System.IO.StreamReader.ReadLine"/> method).
        /// </summary>
        private readonly Regex lineRegex;

        /// <summary>
        /// Occurs when the operation is completed.
        /// </summary>
        [field: NonSerialized]
        public event EventHandler<FindCompletedEventArgs> FindCompleted;

        /// <summary>
        /// Occurs when the operation is in progress.
        /// </summary>
        [field: NonSerialized]
        public event EventHandler<FindProgressEventArgs> FindProgress;

        private readonly ManualResetEvent stopEvent;

        private readonly SimpleThreadPool threadPool;

        /// <summary>
        /// Gets/sets the find options.
        /// </summary>
        public FindOptions FindOptions
        {
            get { return findOptions; }
            set { findOptions = value; }
        }

        /// <summary>
        /// Gets whether the operation is stopping.
        /// </summary>
        /// <remarks>If <see cref="Stop()"/> is called, then this property will
        /// return <c>true</c>.</remarks>
        public bool IsStopping
        {
            get { return stopEvent.WaitOne(0, false); }
            protected set
            {
                if (value)
                {
                    _ = stopEvent.Set();
                }
                else
                {
                    _ = stopEvent.Reset();
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FinderBase"/> class.
        /// </summary>
        public FinderBase()
        {
            findOptions = new FindOptions();
            // Each match is one line and its ending; the ending may be CRLF, LFCR, CR or LF, and $
            // catches a last line without one. Group 1 holds the line text without the ending.
            lineRegex = new Regex("(.*?)(?:\\r\\n|\\n\\r|\\r|\\n|$)", RegexOptions.Compiled);
            stopEvent = new ManualResetEvent(false);
            // A single worker slot; StartFind uses direct execution, which does not go through
            // this limit.
            threadPool = new SimpleThreadPool(1);
        }

        /// <summary>
        /// Creates the find item.
        /// </summary>
        /// <param name="state">The state.</param>
        /// <param name="line">The line.</param>
        /// <param name="character">The character.</param>
        /// <param name="text">The text.</param>
        /// <returns>The default implementation uses <see cref="FindItemBase"/> as the result type. Override the method to return a more derived result type.</returns>
        protected virtual FindItemBase CreateFindItem(object state, int line, int character, string text)
        {
            return new FindItemBase(line, character, text);
        }

        /// <summary>
        /// Finds the specified find options.
        /// </summary>
        /// <param name="state">The state.</param>
        /// <param name="text">The text.</param>
        protected virtual FindResults Find(object state, string text)
        {
            FindResults findResults = new FindResults();

            // One call covers one text, counted as one file, so results for many texts must be
            // summed by the caller.
            findResults.TotalFileCount = 1;

            // Calculate "line" mappings

            List<Triple<int, int, string>> lines = null;

            // A stop request before or during line mapping leaves lines null or partial, and no
            // search is run if it was set before the search step.
            if (!IsStopping)
            {
                // Always returns at least one match, because the pattern can match empty at the
                // end, so even empty text counts as one line.
                MatchCollection matchCollectionLine = lineRegex.Matches(text);

                if (matchCollectionLine != null && matchCollectionLine.Count > 0)
                {
                    findResults.TotalLineCount = matchCollectionLine.Count;

                    lines = new List<Triple<int, int, string>>(findResults.TotalLineCount);

                    foreach (Match matchCurrentLine in matchCollectionLine)
                    {
                        // Each entry holds the line start offset, the offset just past its line
                        // ending, and the line text. For "ab\r\ncd" this gives (0, 4, "ab") and
                        // (4, 6, "cd").
                        Triple<int, int, string> valueCurrentLine = new Triple<int, int, string>(
                            matchCurrentLine.Index,
                            matchCurrentLine.Index + matchCurrentLine.Length,
                            matchCurrentLine.Groups[1].Value);

                        lines.Add(valueCurrentLine);

                        if (IsStopping)
                        {
                            break;
                        }
                    }
                }
            }

            // Look for the find options

            if (!IsStopping && lines != null)
            {
                // Reading this property builds the regex if it is not cached, using the current
                // options.
                Regex regex = this.FindOptions.Regex;

                Set<int> linesMatched = new Set<int>();

                // Kept across matches because matches come in increasing offset order, so the line
                // search moves forward only and the whole search stays linear.
                int lineIndex = 0;

                MatchCollection matchCollection = regex.Matches(text);

                if (matchCollection != null && matchCollection.Count > 0)
                {
                    foreach (Match match in matchCollection)
                    {
                        // Set the start line values
                        // --------
                        int startIndex = -1, endIndex = -1;
                        string lineText = null;
                        for (; lineIndex < lines.Count; lineIndex++)
                        {
                            Triple<int, int, string> value = lines[lineIndex];

                            // A match belongs to the first line whose end, line ending included,
                            // is past the match start.
                            if (match.Index < value.Second)
                            {
                                startIndex = value.First;
                                endIndex = value.Second;
                                lineText = value.Third;

                                break;
                            }
                        }

                        // A match that starts past every mapped line, for example after a partial
                        // mapping, ends the search.
                        if (lineIndex >= lines.Count)
                        {
                            break;
                        }

                        // Calculate start line values
                        // --------
                        int startLine = lineIndex + 1;

                        // A set, so several matches on one line count that line once.
                        linesMatched.Add(startLine);

                        // The column is one-based: a match at offset 5 in a line that starts at
                        // offset 4 gives column 2.
                        FindItemBase findResult = CreateFindItem(state, startLine, match.Index + 1 - startIndex, lineText);

                        findResults.Items.Add(findResult);

                        if (IsStopping)
                        {
                            break;
                        }
                    }
                }

                // Set even after a stop, so it counts only the lines found so far.
                findResults.MatchedLineCount = linesMatched.Count;
            }

            // Set the file counts

            if (findResults.Items.Count > 0)
            {
                findResults.MatchedFileCount = 1;
            }

            return findResults;
        }

        /// <summary>
        /// Performs the find operation.
        /// </summary>
        /// <param name="state">The state.</param>
        protected abstract void PerformFind(object state);

        /// <summary>
        /// Raises the <see cref="FindCompleted"/> event.
        /// </summary>
        /// <param name="results">The results.</param>
        protected virtual void OnFindCompleted(FindResults results)
        {
            FindCompletedEventArgs e = new FindCompletedEventArgs(results);

            OnFindCompleted(e);
        }

        /// <summary>
        /// Raises the <see cref="FindCompleted"/> event.
        /// </summary>
        /// <param name="e">An <see cref="FindCompletedEventArgs"/> that contains the event data.</param>
        protected virtual void OnFindCompleted(FindCompletedEventArgs e)
        {
            // Copied to a local so that a handler removed on another thread between the check and
            // the call cannot cause a null reference.
            EventHandler<FindCompletedEventArgs> handler = FindCompleted;
            if (handler != null)
            {
                // Called on the worker thread that ran the search, so Windows Forms handlers must
                // marshal to the UI thread themselves.
                handler(this, e);
            }
        }

        /// <summary>
        /// Raises the <see cref="FindProgress"/> event.
        /// </summary>
        /// <param name="items">The results.</param>
        protected virtual void OnFindProgress(IList<FindItemBase> items)
        {
            FindProgressEventArgs e = new FindProgressEventArgs(items);

            OnFindProgress(e);
        }

        /// <summary>
        /// Raises the <see cref="FindProgress"/> event.
        /// </summary>
        /// <param name="e">A <see cref="FindProgressEventArgs"/> that contains the event data.</param>
        protected virtual void OnFindProgress(FindProgressEventArgs e)
        {
            EventHandler<FindProgressEventArgs> handler = FindProgress;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Starts the find operation.
        /// </summary>
        public void StartFind()
        {
            // Each call starts a new thread, even if a search is already running.
            _ = threadPool.ExecuteUserWorkItem(PerformFind);
        }

        /// <summary>
        /// Issues a stop request. This method immediately returns.
        /// </summary>
        public void Stop()
        {
            // Nothing in this class clears the flag; a subclass must reset IsStopping before a new
            // search or every later Find stops at once.
            IsStopping = true;
        }
    }
}
