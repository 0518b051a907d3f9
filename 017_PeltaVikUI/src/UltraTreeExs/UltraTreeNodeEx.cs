using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Infragistics.Win;
using Infragistics.Win.UltraWinTree;
using PeltaVik.UI.ImageSets;


namespace PeltaVik.UI.UltraTreeExs {

  /// <summary>
  /// Provides like looks, behavior, and resource control for nodes in Infragistics
  /// UltraTrees.
  /// </summary>
  [Serializable(), XmlSerializerAssembly("PeltaVik.UI.XmlSerializers")]
  public class UltraTreeNodeEx: UltraTreeNode {
    /// <summary>
    /// Created lazily by the OverrideEx getter, so the getter never returns null.
    /// </summary>
    OverrideEx overrideEx=null;
    string imageSetItemName="";
    bool refreshBeforeExpand=true;
    [NonSerialized()]
    object tag2;

    /// <summary>
    /// The parameterless constructor turns refresh-before-expand off, its default for
    /// ResetRefreshBeforeExpand and DefaultValue as well.
    /// </summary>
    public UltraTreeNodeEx(): this(false) {
    }

    public UltraTreeNodeEx(bool refreshBeforeExpand) {
      this.refreshBeforeExpand=refreshBeforeExpand;
    } // End UltraTreeNodeEx constructor

    public UltraTreeNodeEx(string key): base(key) {
      refreshBeforeExpand=false;
    } // End UltraTreeNodeEx constructor

    public UltraTreeNodeEx(string key, string text): base(key, text) {
      refreshBeforeExpand=false;
    } // End UltraTreeNodeEx constructor

    protected UltraTreeNodeEx(SerializationInfo info, StreamingContext context): base(info, context) {
      overrideEx=(OverrideEx)info.GetValue("OverrideEx", typeof(OverrideEx));
      // A deserialized override must be re-attached to its owning node, since the back-reference
      // is not restored by itself.
      overrideEx?.SetUltraTreeNodeEx(this);
      refreshBeforeExpand=(bool)info.GetValue("RefreshBeforeExpand", typeof(bool));
    } // End UltraTreeNodeEx constructor

    public override object Clone() {
      return Clone(false);
    } // End Clone

    /// <summary>
    /// Causes the node to serialize its properties by adding them to the
    /// specified SerializationInfo object.
    /// </summary>
    /// <param name="info">Information being serialized.</param>
    /// <param name="context">StreamingContext used for the serialization operation.</param>
    /// <exception cref="ArgumentNullException">The info parameter is a null reference.</exception>
    protected override void GetObjectData(SerializationInfo info, StreamingContext context) {
      base.GetObjectData(info, context);
      info.AddValue("OverrideEx", overrideEx);
      info.AddValue("RefreshBeforeExpand", refreshBeforeExpand);
    } // End GetObjectData

    protected override void InitializeFrom(UltraTreeNode source) {
      InitializeFrom(source, false);
    } // End InitializeFrom

    protected override void OnAddedToCollection(Infragistics.Shared.KeyedSubObjectsCollectionBase primaryCollection) {
      base.OnAddedToCollection(primaryCollection);
    } // End OnAddedToCollection

    /// <summary>
    /// Overridable. Returns true if this node can be dragged. Default returns true.
    /// </summary>
    public virtual bool CanDrag() {
      return true;
    } // End CanDrag

    /// <summary>
    /// Overridable. Returns true if the specified nodes collection can be dropped
    /// at this level. Default returns false.
    /// </summary>
    public virtual bool CanDrop(SelectedNodesCollection selectedNodes, bool copy, bool checkParentNode) {
      return false;
    } // End CanDrop

    /// <summary>
    /// Returns true if the specified nodes collection can be dropped
    /// at this level.
    /// </summary>
    public bool CanDrop(SelectedNodesCollection selectedNodes, bool copy) {
      return CanDrop(selectedNodes, copy, true);
    } // End CanDrop

    /// <summary>
    /// Overridable. Returns true if this node can be moved. Default returns true.
    /// </summary>
    public virtual bool CanMove() {
      return true;
    } // End CanMove

    public virtual void CheckAll() {
      CheckedState=CheckState.Checked;
      using (NodeEnumerator enumerator=Nodes.GetEnumerator()) {
        while (enumerator.MoveNext()) {
          UltraTreeNode node=enumerator.Current;
          if (node is UltraTreeNodeEx nodeEx)
            nodeEx.CheckAll();
          else
            node.CheckedState=CheckState.Checked;
        } // End while
      } // End using
    } // End CheckAll

    public virtual object Clone(bool deep) {
      // Creating the runtime type keeps the clone of a subclass the same subclass. Subclasses need
      // a public parameterless constructor.
      UltraTreeNodeEx clone=(UltraTreeNodeEx)Activator.CreateInstance(GetType());
      clone.InitializeFrom(this, deep);
      return clone;
    } // End Clone

    /// <summary>
    /// Occurs after a node has been expanded.
    /// </summary>
    public virtual void OnAfterExpand(NodeEventArgs e) {
    } // End OnAfterExpand

    /// <summary>
    /// Occurs after label editing has been completed (the label edit control has lost focus.).
    /// </summary>
    public virtual void OnAfterLabelEdit(NodeEventArgs e) {
    } // End OnAfterLabelEdit

    /// <summary>
    /// Occurs before a node is expanded.
    /// </summary>
    public virtual void OnBeforeExpand(CancelableNodeEventArgs e) {
      // This rebuilds images (and children when configured) just before the node is shown
      // expanded.
      if (refreshBeforeExpand)
        Refresh(true);
    } // End OnBeforeExpand

    /// <summary>
    /// Occurs before label editing is started.
    /// </summary>
    public virtual void OnBeforeLabelEdit(CancelableNodeEventArgs e) {
    } // End OnBeforeLabelEdit

    /// <summary>
    /// If the override allows drag drop and has dropHighLight on, then every node painting will trigger this call. Implement it if need DragDropHighLight feature.
    /// Look at UltraTreeDropHighLightDrawFilter on how to use this. dropHighLightDrawFilter is the drawFilter the user is currently using.
    /// </summary>
    public virtual void OnQueryStateAllowedForNode(UltraTreeDropHighLightDrawFilter dropHighLightDrawFilter, UltraTreeDropHighLightDrawFilter.QueryStateAllowedForNodeEventArgs e) {
    } // End OnQueryStateAllowedForNode

    /// <summary>
    /// Occurs after access to the user-drawn label has been requested or after the
    /// text of the label has changed.
    /// </summary>
    public virtual void OnValidateLabelEdit(ValidateLabelEditEventArgs e) {
    } // End OnValidateLabelEdit

    /// <summary>
    /// Overridable. Refreshes the node.
    /// </summary>
    public virtual void Refresh(bool expanded) {
      // Read once so BeginUpdate and EndUpdate are paired on the same control, even if the node is
      // moved during refresh.
      UltraTreeEx controlEx=ControlEx;
      if (controlEx!=null)
        controlEx.BeginUpdate();
      try {
        RefreshImagesFromImageSet();
        if (OverrideEx.RefreshNodesOnRefreshResolved) {
          using (NodeEnumerator enumerator=Nodes.GetEnumerator()) {
            while (enumerator.MoveNext()) {
              UltraTreeNode node=enumerator.Current;
              if (node is UltraTreeNodeEx nodeEx)
                nodeEx.Refresh();
            } // End while
          } // End using
        } // End if
      } finally {
        controlEx?.EndUpdate();
      } // End finally
    } // End Refresh

    /// <summary>
    /// Refreshes the node.
    /// </summary>
    public void Refresh() {
      Refresh(Expanded);
    } // End Refresh

    public virtual void UncheckAll(UltraTreeNode skipNode) {
      // The node whose key equals skipNode's keeps its check, but its children are still
      // unchecked.
      if (skipNode==null || skipNode.Key!=Key)
        CheckedState=CheckState.Unchecked;
      using (NodeEnumerator enumerator=Nodes.GetEnumerator()) {
        while (enumerator.MoveNext()) {
          UltraTreeNode node=enumerator.Current;
          if (node is UltraTreeNodeEx nodeEx)
            nodeEx.UncheckAll(skipNode);
          else if (skipNode==null || skipNode.Key!=node.Key)
            node.CheckedState=CheckState.Unchecked;
        } // End while
      } // End using
    } // End UncheckAll

    public void UncheckAll() {
      UncheckAll(null);
    } // End UncheckAll

    protected virtual string GetImageSetState() {
      return "normal";
    } // End GetImageSetState

    protected virtual Type GetImageSetType() {
      return GetType();
    } // End GetImageSetType

    protected virtual void InitializeFrom(UltraTreeNode source, bool deep) {
      base.InitializeFrom(source);
      // The source must be an UltraTreeNodeEx; any other node type throws InvalidCastException
      // here.
      UltraTreeNodeEx sourceEx=(UltraTreeNodeEx)source;
      ImageSetItemName=sourceEx.ImageSetItemName;
      // The clone gets its own OverrideEx with the source's values, so the source's override
      // keeps pointing to the source.
      OverrideEx.NodeDoubleClickActionEx=sourceEx.OverrideEx.NodeDoubleClickActionEx;
      OverrideEx.RefreshNodesOnRefresh=sourceEx.OverrideEx.RefreshNodesOnRefresh;
      RefreshBeforeExpand=sourceEx.RefreshBeforeExpand;
      if (deep) {
        // Children are cleared first so a deep copy does not append to children copied by the base
        // class.
        Nodes.Clear();
        using (NodeEnumerator enumerator=sourceEx.Nodes.GetEnumerator()) {
          while (enumerator.MoveNext()) {
            UltraTreeNode node=enumerator.Current;
            if (node is UltraTreeNodeEx nodeEx)
              Nodes.Add((UltraTreeNode)nodeEx.Clone(true));
            else
              Nodes.Add((UltraTreeNode)node.Clone());
          } // End while
        } // End using
      } // End if
    } // End InitializeFrom

    /// <summary>
    /// Resets the <see cref="OverrideEx"/> to it's default.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public void ResetOverrideEx() {
      overrideEx=null;
    } // End ResetOverrideEx

    /// <summary>
    /// Resets the <see cref="RefreshBeforeExpand"/> to it's default.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public void ResetRefreshBeforeExpand() {
      refreshBeforeExpand=false;
    } // End ResetRefreshBeforeExpand

    /// <summary>
    /// Copies some of the user interface properties of the source node to this node.
    /// </summary>
    /// <param name="node">The source </param>
    /// <param name="includeDescendents">True to copy node ui including descendents, false to just copy root node properties.</param>
    public void CopyUIProperties(UltraTreeNode node, bool includeDescendents) {
      if (node!=null) {
        Expanded=node.Expanded;
        if (includeDescendents) {
          using (NodeEnumerator enumerator=node.Nodes.GetEnumerator()) {
            while (enumerator.MoveNext()) {
              UltraTreeNode sourceChildNode=enumerator.Current;
              // Children are matched by key; source children with no same-keyed child here are
              // skipped.
              UltraTreeNode childNode=Nodes[sourceChildNode.Key];
              if (childNode is UltraTreeNodeEx childNodeEx)
                childNodeEx.CopyUIProperties(sourceChildNode, true);
              else if (childNode!=null)
                childNode.Expanded=sourceChildNode.Expanded;
            } // End while
          } // End using
        } // End if
      } // End if
    } // End CopyUIProperties

    public void RefreshImagesFromImageSet() {
      // Images are not changed while the label is being edited, so the edit is not disturbed.
      if (!IsEditing) {
        UltraTreeEx controlEx=ControlEx;
        ImageSet imageSet=controlEx?.ImageSet;
        if (imageSet!=null) {
          controlEx.BeginUpdate();
          try {
            // Set appearances
            string state=GetImageSetState();
            Type iset_type=GetImageSetType();
            Infragistics.Win.Appearance app=imageSet.GetAppearance(imageSetItemName, iset_type, state, "normal");
            // Each appearance is either set from the image set or reset, so a stale appearance
            // from an earlier item name or state does not linger.
            if (app!=null)
              Override.NodeAppearance=app;
            else if (Override.HasNodeAppearance)
              Override.ResetNodeAppearance();
            app=imageSet.GetAppearance(imageSetItemName, iset_type, state, "active");
            if (app!=null)
              Override.ActiveNodeAppearance=app;
            else if (Override.HasActiveNodeAppearance)
              Override.ResetActiveNodeAppearance();
            app=imageSet.GetAppearance(imageSetItemName, iset_type, state, "expanded");
            if (app!=null)
              Override.ExpandedNodeAppearance=app;
            else if (Override.HasExpandedNodeAppearance)
              Override.ResetExpandedNodeAppearance();
            app=imageSet.GetAppearance(imageSetItemName, iset_type, state, "labeledit");
            if (app!=null)
              Override.LabelEditAppearance=app;
            else if (Override.HasLabelEditAppearance)
              Override.ResetLabelEditAppearance();
            app=imageSet.GetAppearance(imageSetItemName, iset_type, state, "selected");
            if (app!=null)
              Override.SelectedNodeAppearance=app;
            else if (Override.HasSelectedNodeAppearance)
              Override.ResetSelectedNodeAppearance();
            // Set LeftImages, RightImages
            if (LeftImages.Count>0)
              LeftImages.Clear();
            // Left and right images are rebuilt from scratch in image-set order; with no items the
            // lists end up empty.
            var states=imageSet.GetLeftImageStateItems(imageSetItemName, iset_type, state);
            if (states!=null) {
              foreach (ImageStateItem image_state in states)
                LeftImages.Add(image_state.Index);
            } // End if
            if (RightImages.Count>0)
              RightImages.Clear();
            states=imageSet.GetRightImageStateItems(imageSetItemName, iset_type, state);
            if (states!=null) {
              foreach (ImageStateItem image_state in states)
                RightImages.Add(image_state.Index);
            } // End if
          } finally {
            controlEx.EndUpdate();
          } // End finally
        } // End if
      } // End if
    } // End RefreshImagesFromImageSet

    /// <summary>
    /// Property of the node override.
    /// </summary>
    [Category("Appearance"), DefaultValue(null), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public virtual OverrideEx OverrideEx {
      get => overrideEx??(overrideEx=new OverrideEx(this));
      set {
        // Detach before attach, so an override never points to two nodes at once.
        if (value!=overrideEx) {
          overrideEx?.SetUltraTreeNodeEx(null);
          overrideEx=value;
          overrideEx?.SetUltraTreeNodeEx(this);
        } // End if
      } // End set
    } // End OverrideEx

    /// <summary>
    /// Returns the UltraTreeEx object that contains the UltraTreeNodeEx. Returns null if not derived from UltraTreeEx.
    /// </summary>
    public UltraTreeEx ControlEx => (Control as UltraTreeEx);

    [Category("Appearance"), DefaultValue("")]
    public string ImageSetItemName {
      get => imageSetItemName;
      set {
        if (value!=imageSetItemName) {
          imageSetItemName=value;
          // Changing the name immediately refreshes images and may cascade to the child nodes.
          Refresh();
        } // End if
      } // End set
    } // End ImageSetItemName

    public bool IsAncestorSelected {
      get {
        UltraTreeNode node=Parent;
        while (node!=null) {
          if (node.Selected)
            return true;
          node=node.Parent;
        } // End while
        return false;
      } // End get
    } // End IsAncestorSelected

    /// <summary>
    /// Checks only the direct parent; IsAncestorSelected walks the whole chain.
    /// </summary>
    public bool IsParentSelected => (Parent!=null && Parent.Selected);

    [Category("Behavior"), DefaultValue(false)]
    public bool RefreshBeforeExpand {
      get => refreshBeforeExpand;
      set => refreshBeforeExpand=value;
    } // End RefreshBeforeExpand

    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public object Tag2 {
      get => tag2;
      set => tag2=value;
    } // End Tag2
  } // End UltraTreeNodeEx class
} // End UltraTreeExs namespace
