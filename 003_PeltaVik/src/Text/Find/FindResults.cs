namespace PeltaVik.Text.Find
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Stores the results of a find operation.
    /// </summary>
    public class FindResults
    {
        /// <summary>
        /// The list is exposed directly, so callers add results to it without copying.
        /// </summary>
        private readonly List<FindItemBase> items;

        private int matchedFileCount;

        private int matchedLineCount;

        private bool stopped;

        private int totalFileCount;

        private int totalLineCount;

        /// <summary>
        /// Gets the list of items.
        /// </summary>
        public List<FindItemBase> Items
        {
            get { return items; }
        }

        /// <summary>
        /// Gets/sets the number of files with matches.
        /// </summary>
        public int MatchedFileCount
        {
            get { return matchedFileCount; }
            set { matchedFileCount = value; }
        }

        /// <summary>
        /// Gets/sets the number of lines with matches.
        /// </summary>
        public int MatchedLineCount
        {
            get { return matchedLineCount; }
            set { matchedLineCount = value; }
        }

        /// <summary>
        /// Determines whether the search was stopped.
        /// </summary>
        public bool Stopped
        {
            get { return stopped; }
            set { stopped = value; }
        }

        /// <summary>
        /// Gets/sets the total number of files processed.
        /// </summary>
        public int TotalFileCount
        {
            get { return totalFileCount; }
            set { totalFileCount = value; }
        }

        /// <summary>
        /// Gets/sets the total number of lines processed.
        /// </summary>
        public int TotalLineCount
        {
            get { return totalLineCount; }
            set { totalLineCount = value; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FindResults"/> class.
        /// </summary>
        public FindResults()
        {
            items = new List<FindItemBase>();
            matchedFileCount = 0;
            matchedLineCount = 0;
            stopped = false;
            totalFileCount = 0;
            totalLineCount = 0;
        }

        /// <summary>
        /// Returns a <see cref="T:System.String"></see> that represents the current <see cref="T:System.Object"></see>.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.String"></see> that represents the current <see cref="T:System.Object"></see>.
        /// </returns>
        public override string ToString()
        {
            // TotalLineCount is passed as argument 1 but not used by the format, so the text shows
            // only the matched lines and the two file counts.
            return string.Format(
                "Matched {0} line(s) in {2} of {3} scripts", 
                MatchedLineCount, TotalLineCount, MatchedFileCount, TotalFileCount);
        }
    }
}
