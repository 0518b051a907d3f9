namespace PeltaVik.Text.Find
{
    using System;

    /// <summary>
    /// Encapsulates the result for the find.
    /// </summary>
    public class FindCompletedEventArgs : EventArgs
    {
        private readonly FindResults results;

        /// <summary>
        /// Gets the results.
        /// </summary>
        public FindResults Results
        {
            // The same FindResults instance that the search built, not a copy.
            get { return results; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FindCompletedEventArgs"/> class.
        /// </summary>
        /// <param name="results">The results.</param>
        public FindCompletedEventArgs(FindResults results)
            : base()
        {
            // Null is kept as given; handlers read counts and the Stopped flag from it.
            this.results = results;
        }
    }
}
