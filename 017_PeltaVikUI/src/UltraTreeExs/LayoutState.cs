using System;


namespace PeltaVik.UI.UltraTreeExs {
  /// <summary>
  /// The node states an UltraTreeLayout saves and restores.
  /// </summary>
  [Flags]
  public enum LayoutState {
    None=0,
    Active=1,
    Expanded=2,
    Selected=4,
    CheckedState=8,
    /// <summary>
    /// Save and restore the children of each node as well.
    /// </summary>
    Descendents=16,
    All=Active|Expanded|Selected|CheckedState|Descendents
  } // End LayoutState enum
} // End UltraTreeExs namespace
