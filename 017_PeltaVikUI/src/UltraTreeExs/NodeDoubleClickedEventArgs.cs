using System;
using Infragistics.Win.UltraWinTree;

namespace PeltaVik.UI.UltraTreeExs {
  /// <summary>
  /// Provides information about a NodeDoubleClickedEvent event that is generated
  /// when a node in an UltraTreeEx is double-clicked.
  /// </summary>
  public class NodeDoubleClickedEventArgs: EventArgs {
    /// <summary>
    /// The node is stored as passed, with no null check, so handlers may receive null if the raiser
    /// passes it.
    /// </summary>
    public NodeDoubleClickedEventArgs(UltraTreeNode node) {
      this.Node=node;
    }

    /// <summary>
    /// Gets the UltraTreeNode that raised the event.
    /// </summary>
    public UltraTreeNode Node { get; }

  } // End NodeDoubleClickedEventArgs class
} // End UltraTreeExs namespace
