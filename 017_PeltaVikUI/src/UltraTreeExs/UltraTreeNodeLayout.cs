using System;
using System.Windows.Forms;
using System.Xml.Serialization;
using Infragistics.Win;
using Infragistics.Win.UltraWinTree;


namespace PeltaVik.UI.UltraTreeExs {
  /// <summary>
  /// Provides the capability to store nested tree properties such as active node and
  /// node selected/expanded states for an UltraTreeNode instance.
  /// </summary>
  [Serializable(), XmlSerializerAssembly("PeltaVik.UI.XmlSerializers")]
  public class UltraTreeNodeLayout {
    string key=String.Empty;
    bool active=false;
    bool expanded=false;
    bool selected=false;
    CheckState checkedState=CheckState.Unchecked;

    public void Restore(UltraTreeNode node, LayoutState layoutState) {
      // A layout saved for another key is never applied, so stale entries have no effect.
      if (node!=null && Key==node.Key) {
        if ((layoutState&LayoutState.Active)==LayoutState.Active) {
          // Only true is applied; a saved false never clears the current active node.
          if (Active && node.Control!=null)
            node.Control.ActiveNode=node;
        } // End if
        if ((layoutState&LayoutState.Expanded)==LayoutState.Expanded) {
          node.Expanded=Expanded;
        } // End if
        if ((layoutState&LayoutState.Selected)==LayoutState.Selected) {
          node.Selected=Selected;
        } // End if
        if ((layoutState&LayoutState.CheckedState)==LayoutState.CheckedState) {
          node.CheckedState=CheckedState;
        } // End if
      } // End if
    } // End Restore

    /// <summary>
    /// Flags that are left out keep their field defaults (false, Unchecked), and Restore must use
    /// the same flags to ignore them.
    /// </summary>
    public void Save(UltraTreeNode node, LayoutState layoutState) {
      if (node!=null) {
        Key=node.Key;
        if ((layoutState&LayoutState.Active)==LayoutState.Active) {
          Active=node.IsActive;
        } // End if
        if ((layoutState&LayoutState.Expanded)==LayoutState.Expanded) {
          Expanded=node.Expanded;
        } // End if
        if ((layoutState&LayoutState.Selected)==LayoutState.Selected) {
          Selected=node.Selected;
        } // End if
        if ((layoutState&LayoutState.CheckedState)==LayoutState.CheckedState) {
          CheckedState=node.CheckedState;
        } // End if
        
      } // End if
    } // End Save

    public bool Active {
      get => active;
      set => active=value;
    } // End Active

    public CheckState CheckedState {
      get => checkedState;
      set => checkedState=value;
    } // End CheckedState

    public bool Expanded {
      get => expanded;
      set => expanded=value;
    } // End Expanded

    public string Key {
      get => key;
      set => key=value;
    } // End Key

    public bool Selected {
      get => selected;
      set => selected=value;
    } // End Selected

  } // End UltraTreeNodeLayout class
} // End UltraTreeExs namespace
