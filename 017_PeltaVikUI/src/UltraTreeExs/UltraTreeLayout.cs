using System;
using System.Windows.Forms;
using System.Collections;
using System.Xml.Serialization;
using Infragistics.Win;
using Infragistics.Win.UltraWinTree;


namespace PeltaVik.UI.UltraTreeExs {
  /// <summary>
  /// Provides the capability to store nested tree properties such as active node and
  /// node selected/expanded states.
  /// </summary>
  [Serializable(), XmlSerializerAssembly("PeltaVik.UI.XmlSerializers")]
  public class UltraTreeLayout {
    /// <summary>
    /// Flags that pick which node states Save records and Restore applies. LayoutState.All is the
    /// default and is fixed once the layout is built.
    /// </summary>
    readonly LayoutState layoutState = LayoutState.All;
    /// <summary>
    /// Only the binary formatter honours NonSerialized. The key is also kept out of XML because it
    /// has no public property, so a deserialized layout never restores TopNode.
    /// </summary>
    [NonSerialized()]
    string topNodeKey = String.Empty;

    public UltraTreeLayout(): this(LayoutState.All) {
    } // End UltraTreeLayout constructor

    public UltraTreeLayout(LayoutState layoutState) {
      this.layoutState=layoutState;
    } // End UltraTreeLayout constructor

    /// <summary>
    /// Creates a new UltraTreeLayout instance from the specified tree.
    /// </summary>
    public static UltraTreeLayout Create(UltraTree tree) {
      UltraTreeLayout newLayout=new UltraTreeLayout();
      newLayout.Save(tree);
      return newLayout;
    } // End Create

    /// <summary>
    /// Creates a new UltraTreeLayout instance from the specified tree.
    /// </summary>
    public static UltraTreeLayout Create(UltraTree tree, LayoutState layoutState) {
      UltraTreeLayout newLayout=new UltraTreeLayout(layoutState);
      newLayout.Save(tree);
      return newLayout;
    } // End Create

    /// <summary>
    /// Creates a new UltraTreeLayout instance from the specified node
    /// and its descendents.
    /// </summary>
    public static UltraTreeLayout Create(UltraTreeNode node) {
      UltraTreeLayout newLayout=new UltraTreeLayout();
      newLayout.Save(node);
      return newLayout;
    } // End Create

    /// <summary>
    /// Creates a new UltraTreeLayout instance from the specified node
    /// and its descendents.
    /// </summary>
    public static UltraTreeLayout Create(UltraTreeNode node, LayoutState layoutState) {
      UltraTreeLayout newLayout=new UltraTreeLayout(layoutState);
      newLayout.Save(node);
      return newLayout;
    } // End Create

    /// <summary>
    /// Re-keys a saved node layout, for example after a node is cloned under a new key. It does
    /// nothing if oldKey is absent, and any entry already under newKey is overwritten.
    /// </summary>
    public void ChangeKey(string oldKey, string newKey) {
      if (NodeLayouts.ContainsKey(oldKey)) {
        // The Key stored inside the layout must be updated too. UltraTreeNodeLayout.Restore only
        // applies to a node whose key matches its own Key.
        UltraTreeNodeLayout nodeLayout=(NodeLayouts[oldKey] as UltraTreeNodeLayout);
        NodeLayouts.Remove(oldKey);
        nodeLayout.Key=newKey;
        NodeLayouts[newKey]=nodeLayout;
      } // End if
    } // End ChangeKey

    /// <summary>
    /// Restores the state of the nested tree from the properties
    /// stored in this object.
    /// </summary>
    public void Restore(UltraTree tree) {
      if (tree!=null) {
        // BeginUpdate stops the tree repainting once per node while many states change. The
        // finally block always re-enables painting.
        tree.BeginUpdate();
        try {
          Restore(tree.Nodes);
          // TopNode is restored last so that scrolling happens after expansion has settled.
          if (topNodeKey.Length>0) {
            // Restore TopNode
            bool allAreInView=false;
            UltraTreeEx treeEx=(tree as UltraTreeEx);
            if (treeEx!=null)
              allAreInView=treeEx.GetAllVisibleNodesAreInView();

            // When every visible node already fits in view, setting TopNode would only scroll the
            // tree needlessly, so that step is skipped.
            if (!allAreInView) {
              UltraTreeNode restoredTopNode=tree.GetNodeByKey(topNodeKey);
              if (restoredTopNode!=null)
                tree.TopNode=restoredTopNode;
            } // End if
            // The top node key is used once; a second Restore leaves the scroll position as the
            // user has it.
            topNodeKey=String.Empty;
          } // End if
        } finally {
          tree.EndUpdate();
        } // End finally
      } // End if
    } // End Restore

    /// <summary>
    /// Restores the state of the specified node and all its children.
    /// </summary>
    public void Restore(UltraTreeNode node) {
      // Nodes with no saved entry are skipped together with their whole subtree, even if their
      // descendants were saved.
      if (node!=null && NodeLayouts.ContainsKey(node.Key)) {
        UltraTreeNodeLayout nodeLayout=(NodeLayouts[node.Key] as UltraTreeNodeLayout);
        nodeLayout.Restore(node, layoutState);
        // Recursion follows the Descendents flag, the same rule Save uses, so both walk the same
        // depth.
        if ((layoutState&LayoutState.Descendents)==LayoutState.Descendents)
          Restore(node.Nodes);
      } // End if
    } // End Restore

    /// <summary>
    /// Restores the state of the specified nodes and their descendents.
    /// </summary>
    public void Restore(SelectedNodesCollection nodes) {
      if (nodes!=null) {
        using (NodeEnumerator enumerator=nodes.GetEnumerator()) {
          while (enumerator.MoveNext()) {
            UltraTreeNode node=enumerator.Current;
            Restore(node);
          } // End while
        } // End using
      } // End if
    } // End Restore

    /// <summary>
    /// Restores the state of the specified nodes and their descendents.
    /// </summary>
    public void Restore(TreeNodesCollection nodes) {
      if (nodes!=null) {
        using (NodeEnumerator enumerator=nodes.GetEnumerator()) {
          while (enumerator.MoveNext()) {
            UltraTreeNode node=enumerator.Current;
            Restore(node);
          } // End while
        } // End using
      } // End if
    } // End Restore

    /// <summary>
    /// Saves the state of the nested tree into this object.
    /// </summary>
    public void Save(UltraTree tree) {
      if (tree!=null) {
        // An empty key means there was no top node, and Restore then leaves scrolling alone.
        topNodeKey=(tree.TopNode!=null)? tree.TopNode.Key: String.Empty;
        Save(tree.Nodes);
      } // End if
    } // End Save

    /// <summary>
    /// Saves the state of the specified node and all its children.
    /// </summary>
    public void Save(UltraTreeNode node) {
      if (node!=null) {
        UltraTreeNodeLayout nodeLayout=new UltraTreeNodeLayout();
        nodeLayout.Save(node, layoutState);
        // Saving again under a duplicate key replaces the earlier entry; the last node saved wins.
        NodeLayouts[node.Key]=nodeLayout;
        if ((layoutState&LayoutState.Descendents)==LayoutState.Descendents)
          Save(node.Nodes);
      } // End if
    } // End Save

    /// <summary>
    /// Saves the state of the specified node and all its children.
    /// </summary>
    public void Save(SelectedNodesCollection nodes) {
      if (nodes!=null) {
        using (NodeEnumerator enumerator=nodes.GetEnumerator()) {
          while (enumerator.MoveNext()) {
            UltraTreeNode node=enumerator.Current;
            Save(node);
          } // End while
        } // End using
      } // End if
    } // End Save

    /// <summary>
    /// Saves the state of the specified nodes and their descendents.
    /// </summary>
    public void Save(TreeNodesCollection nodes) {
      if (nodes!=null) {
        using (NodeEnumerator enumerator=nodes.GetEnumerator()) {
          while (enumerator.MoveNext()) {
            UltraTreeNode node=enumerator.Current;
            Save(node);
          } // End while
        } // End using
      } // End if
    } // End Save

    /// <summary>
    /// The Hashtable cannot be XML-serialized, so XML goes through NodeLayoutsSerialize and keys
    /// are rebuilt from each layout's Key.
    /// </summary>
    [XmlIgnore]
    public Hashtable NodeLayouts {
      get => nodeLayouts;
      set => nodeLayouts=value;
    } // End NodeLayouts

    [XmlArray("NodeLayout"), XmlArrayItem(typeof(UltraTreeNodeLayout))]
    public ArrayList NodeLayoutsSerialize {
      get {
        // This returns a new snapshot list on every read; adding a layout to the returned list also
        // stores it in NodeLayouts.
        ArrayList serializableOverrides=new NodeLayoutList(NodeLayouts);
        return serializableOverrides;
      } // End get
      set {
        NodeLayouts.Clear();
        if (value!=null && value.Count>0) {
          foreach (object obj in value) {
            // Entries that are not UltraTreeNodeLayout are dropped. Hashtable.Add throws if two
            // entries share a Key.
            if (obj is UltraTreeNodeLayout layout)
              NodeLayouts.Add(layout.Key, layout);
          } // End foreach
        } // End if
      } // End set
    } // End NodeLayoutsSerialize

    Hashtable nodeLayouts=new Hashtable();

    class NodeLayoutList: ArrayList {
      readonly Hashtable target;

      public NodeLayoutList(Hashtable target): base(target.Values) {
        this.target=target;
      } // End NodeLayoutList constructor

      public override int Add(object value) {
        if (value is UltraTreeNodeLayout layout)
          target[layout.Key]=layout;
        return base.Add(value);
      } // End Add
    } // End NodeLayoutList class

  } // End UltraTreeLayout class
} // End UltraTreeExs namespace
