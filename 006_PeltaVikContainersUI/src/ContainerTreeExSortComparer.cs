using System;
using System.Collections;

using PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs;
using Infragistics.Win.UltraWinTree;

namespace PeltaVik.Containers.UI
{
    /// <summary>
    /// Provides methods to compare ObjectBaseTreeNodeEx intances. 
    /// </summary>
    public class ContainerTreeExSortComparer : IComparer
    {
        /// <summary>
        /// Initializes a new instance of the ContainerTreeExSortComparer class.
        /// </summary>
        /// <seealso cref="System.Collections.IComparer"/>
        public ContainerTreeExSortComparer()
        {
        }

        /// <summary>
        /// Compares two ObjectBaseTreeNodeEx instances by their text using an
        /// ordinal comparison; folders are placed before containers.
        /// </summary>
        /// <param name="x">First ObjectBaseTreeNodeEx</param>
        /// <param name="y">Second ObjectBaseTreeNodeEx</param>
        /// <returns>
        /// 0 if both are identical, negative if x is less than y, otherwise positive
        /// </returns>
        public int Compare(object x, object y)
        {
            int result = 0;
            ObjectBaseTreeNodeEx nodeX = x as ObjectBaseTreeNodeEx;
            ObjectBaseTreeNodeEx nodeY = y as ObjectBaseTreeNodeEx;

            if (null != nodeX && null != nodeY)
            {
                // Ordinal comparison is case-sensitive: "Zeta" sorts before "alpha".
                result = String.Compare(nodeX.Text, nodeY.Text, StringComparison.Ordinal);
                if (null != nodeX.ObjectBase && null != nodeY.ObjectBase)
                {
                    // The folder-before-container rule overrides the text order. Any other pair of
                    // types keeps the text result.
                    if (nodeX.ObjectBase is Folder && nodeY.ObjectBase is Container)
                    {
                        result = -1;
                    }
                    else if (nodeX.ObjectBase is Container && nodeY.ObjectBase is Folder)
                    {
                        result = 1;
                    }
                }
            }
            // Non-node arguments compare as equal (0).
            return result;
        }
    }
}
