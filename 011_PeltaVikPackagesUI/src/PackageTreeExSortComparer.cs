using System.Collections;
using PeltaVik;
using PeltaVik.UI;
using PeltaVik.UI.UltraTreeExs;
using PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs;

namespace PeltaVik.Packages.UI
{
    /// <summary>
    /// Package tree view custom sort comparer.
    /// </summary>
    public class PackageTreeExSortComparer : IComparer
    {
        #region IComparer

        /// <summary>
        /// See IComparer doc.
        /// </summary>
        /// <param name="x">x.</param>
        /// <param name="y">y.</param>
        /// <returns>The result of the comparison.</returns>
        public int Compare(object x, object y)
        {
            // Assume equal
            int result = 0;

            ObjectBaseTreeNodeEx ox = x as ObjectBaseTreeNodeEx;
            ObjectBaseTreeNodeEx oy = y as ObjectBaseTreeNodeEx;

            // Any other node type, or a node without an ObjectBase, compares equal to everything.
            if (null != ox && null != oy
                && null != ox.ObjectBase && null != oy.ObjectBase)
            {
                // Lower stored Index sorts first; an Index of 2 against 5 gives -3, so x goes
                // above y.
                result = ox.ObjectBase.Index - oy.ObjectBase.Index;
            }

            return result;
        }

        #endregion IComparer
    }
}
