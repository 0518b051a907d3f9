using System;
using System.Collections;
using System.Collections.Generic;

namespace PeltaVik
{
    /// <summary>
    /// Provides a class for comparing two members of the type ObjectBase by their keys.
    /// </summary>
    public class ObjectBaseKeyComparer : IComparer<ObjectBase>, IComparer, IEqualityComparer<ObjectBase>, IEqualityComparer
    {
        int IComparer.Compare(object x, object y)
        {
            // The as cast turns an object that is not an ObjectBase into null, so it compares like
            // a null item.
            return Compare(x as ObjectBase, y as ObjectBase);
        }

        /// <summary>
        /// Compares two ObjectBase objects by their keys.
        /// </summary>
        /// <param name="x">The first ObjectBase.</param>
        /// <param name="y">The second ObjectBase.</param>
        /// <returns></returns>
        public int Compare(ObjectBase x, ObjectBase y)
        {
            // A null sorts before every non-null item. Two nulls compare equal.
            if ((null == x) && (null == y))
            {
                return 0;
            }
            else if (null == x)
            {
                return -1; // null is less than anything
            }
            else if (null == y)
            {
                return 1;
            }
            else
            {
                // Items are ordered by Key alone, so two different instances with the same Key
                // compare as equal.
                return x.Key.CompareTo(y.Key);
            }
        }

        bool IEqualityComparer.Equals(object x, object y)
        {
            return Equals(x as ObjectBase, y as ObjectBase);
        }

        int IEqualityComparer.GetHashCode(object obj)
        {
            return GetHashCode(obj as ObjectBase);
        }

        /// <summary>
        /// Compares two ObjectBase objects for equality.
        /// </summary>
        /// <param name="x">The first ObjectBase object.</param>
        /// <param name="y">The second ObjectBase object.</param>
        /// <returns>Returns true if the objects are equal, otherwise false.</returns>
        public bool Equals(ObjectBase x, ObjectBase y)
        {
            // Equality comes from Compare, so it matches the ordering: items are equal when both
            // are null or their Keys are equal.
            return Compare(x, y) == 0;
        }

        /// <summary>
        /// Gets the hash code of the specified ObjectBase object.
        /// </summary>
        /// <param name="obj">The object to calculate the hash code for.</param>
        /// <returns>The hash code value.</returns>
        public int GetHashCode(ObjectBase obj)
        {
            if (null == obj)
            {
                // null hashes to -1, which agrees with Equals treating two nulls as equal.
                return -1;
            }
            else
            {
                // The hash depends only on Key, matching Equals. Changing an item's Key while it
                // sits in a hashed set breaks lookups.
                return obj.Key.GetHashCode();
            }
        }
    }
}
