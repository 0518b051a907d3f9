/*
 * Orders tree nodes by calling SortCompare on their source objects. Any pair in which either node
 * is not an ObjectBrowserTreeNodeEx, or lacks a SourceObjectBase, compares as equal and returns 0.
 */
using System.Collections;

namespace PeltaVik.ObjectBrowser.UI
{
    public class ObjectBrowserTreeExSortComparer : IComparer
    {
        public int Compare(object x, object y)
        {
            int result = 0;
            if (x is ObjectBrowserTreeNodeEx && y is ObjectBrowserTreeNodeEx)
            {
                SourceObjectBase sourceX, sourceY;
                if (null != (sourceX = ((ObjectBrowserTreeNodeEx)x).ObjectBase as SourceObjectBase) && null != (sourceY = ((ObjectBrowserTreeNodeEx)y).ObjectBase as SourceObjectBase))
                {
                    result = sourceX.SortCompare(sourceY);
                }
            }
            return result;
        }
    }
}
