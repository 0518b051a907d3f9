namespace PeltaVik.Text.Find
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Encapsulates the progress for the find.
    /// </summary>
    public class FindProgressEventArgs : EventArgs
    {
        private readonly IList<FindItemBase> items;

        /// <summary>
        /// Gets the items.
        /// </summary>
        public IList<FindItemBase> Items
        {
            // The list is stored as passed, not copied, so later changes to it show up in the
            // event.
            get { return items; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FindProgressEventArgs"/> class.
        /// </summary>
        /// <param name="items">The items.</param>
        public FindProgressEventArgs(IList<FindItemBase> items)
            : base()
        {
            // Null is kept as given, so handlers must cope with a null list.
            this.items = items;
        }
    }
}
