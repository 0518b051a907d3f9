using System;
using Infragistics.Win.UltraWinTree;
using PeltaVik.UI.UltraTreeExs;
using System.Xml.Serialization;


namespace PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs {
  /// <summary>
  /// ObjectBaseClipboardData contains a selection of ObjectBases for cutting/appending/copying/pasting
  /// between Farms.  It also contains an embedded UltraTreeLayout to record the states of the nodes
  /// for preserving exact UI looks during copy/paste operations.
  /// </summary>
  [Serializable(), XmlSerializerAssembly("PeltaVik.UI.XmlSerializers")]
  public class ObjectBaseClipboardData {
    ObjectBaseCollection items=new ObjectBaseCollection();
    UltraTreeLayout treeLayout=new UltraTreeLayout();

    public void AddNode(ObjectBaseTreeNodeEx node) {
      // A node with no ObjectBase is skipped entirely, and the same goes for its layout.
      if (null!=node.ObjectBase) {
        // The clone gets its own key, so the layout saved under the original key is re-keyed to
        // match the clone.
        ObjectBase clone=node.ObjectBase.Clone(true, false) as ObjectBase;
        Items.Add(clone);
        if (TreeLayout!=null) {
          // This saves the node's state, plus its descendants when the layout's flags include
          // Descendents, which the default All does.
          TreeLayout.Save(node);
          TreeLayout.ChangeKey(node.ObjectBase.Key.ToString(), clone.Key.ToString());
        } // End if
      } // End if
    } // End AddNode

    public ObjectBaseCollection Items {
      get => items;
      set => items=value;
    } // End Items

    public UltraTreeLayout TreeLayout {
      get => treeLayout;
      set => treeLayout=value;
    } // End TreeLayout
  } // End ObjectBaseClipboardData class
} // End UltraTreeExs namespace
