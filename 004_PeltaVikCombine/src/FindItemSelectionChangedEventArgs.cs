/*
 * Event data for a selection change among find results: it holds the FindItemBase passed to the
 * constructor and returns it unchanged through the read-only Item property.
 */
using System; 

using PeltaVik.Text.Find; 

namespace PeltaVik.Combine
{
    public class FindItemSelectionChangedEventArgs : EventArgs
    {
        #region Fields 
        private FindItemBase item; 

        #endregion 

        public FindItemSelectionChangedEventArgs(FindItemBase item)
        {
            this.item = item;
        }

        #region Properties 
        public FindItemBase Item { get { return item; } } 

        #endregion // Properties 

    } // End of class FindItemSelectionChangedEventArgs. 

} // End of namespace PeltaVik.Combine. 
