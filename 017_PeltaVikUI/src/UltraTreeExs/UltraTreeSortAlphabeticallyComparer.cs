using System;
using System.Collections;
using Infragistics.Win.UltraWinTree;


namespace PeltaVik.UI.UltraTreeExs {
  /// <summary>
  /// An UltraTreeNode comparer that orders nodes by their Text.
  /// </summary>
  public class UltraTreeSortAlphabeticallyComparer: IComparer {
    /// <summary>
    /// Both arguments must be UltraTreeNode, or the cast throws. Ordinal comparison is
    /// case-sensitive, so "Zeta" sorts before "alpha".
    /// </summary>
    public int Compare(object x, object y) {
      UltraTreeNode node1=(UltraTreeNode)x;
      UltraTreeNode node2=(UltraTreeNode)y;
      return String.Compare(node1.Text, node2.Text, StringComparison.Ordinal);
    } // End Compare
  } // End UltraTreeSortAlphabeticallyComparer class
} // End UltraTreeExs namespace
