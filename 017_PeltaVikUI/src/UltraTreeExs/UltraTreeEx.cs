/*
 * A tree control built on UltraTree that batches updates, defers selection events, runs drag and
 * drop with a drop highlight, and loads its node images from an embedded resource. Nested
 * BeginUpdate and EndUpdate calls share UpdateRefCount. The outermost BeginUpdate takes a bitmap
 * snapshot that OnPaint shows until the matching EndUpdate, and it can suspend sorting and restore
 * it later. BeginSelection and EndSelection share SelectionRefCount, so OnAfterSelect is held back
 * and raised once at the end. Expand, label-edit and drop-state callbacks are passed on to
 * UltraTreeNodeEx nodes before the base handlers run, and each node can veto or change them.
 */
#region Using...
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Reflection;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;

using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.UltraWinScrollBar;
using Infragistics.Win.UltraWinTree;

using log4net;

using PeltaVik.Diagnostics;
using PeltaVik.UI.ImageSets;
using PeltaVik.UI.UltraGridExs;
#endregion // Using...

namespace PeltaVik.UI.UltraTreeExs
{
	public class UltraTreeEx : UltraTree
	{
		#region Private Data Members
		/// <summary>
		/// Adding or removing the drop-highlight draw filter hangs on this flag, and every drag
		/// handler checks it first.
		/// </summary>
		private bool dragDropEnabled;
		[NonSerialized] private ImageGroup imageGroup;
		[NonSerialized] private ImageSet imageSet;
		private Bitmap offscreenBitmap;
		private OverrideEx overrideEx;
		private bool restoreSortType;
		private System.ComponentModel.Container components;
		#endregion // Private Data Members

		#region Static Data Members
		/// <summary>
		/// The logger is named after the declaring type, which is resolved by reflection when the
		/// class is first used.
		/// </summary>
		private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType);
		#endregion // Static Data Members

		#region Constructors/Destructor/Dispose

		public UltraTreeEx()
		{
			InitializeComponent();
			// The field initializer for dropHighLightDrawFilter has already run before the
			// constructor body, so the subscriptions here have an instance to attach to.
			dropHighLightDrawFilter.Invalidated += new EventHandler(dropHighLightDrawFilter_Invalidated);
			dropHighLightDrawFilter.QueryStateAllowedForNode += new UltraTreeDropHighLightDrawFilter.QueryStateAllowedForNodeEventHandler(dropHighLightDrawFilter_QueryStateAllowedForNode);

			// This uses the default imageGroupResourceName, which its field initializer set before
			// the constructor body ran.
			LoadImageGroupFromResource();

			// setup fade filter
			MultipleDrawFilter multipleDrawFilter = new MultipleDrawFilter();
			multipleDrawFilter.Filters.Add(new FadeSelectionDrawFilter(this));
			// The DrawFilter must stay a MultipleDrawFilter, because AddDrawFilter and
			// RemoveDrawFilter throw InvalidOperationException for any other type.
			DrawFilter = multipleDrawFilter;
		}
		#endregion // Constructors/Destructor

		#region Events

		[field: NonSerialized] public event EventHandler<EventArgs> AfterDragDrop;
		[field: NonSerialized] public event EventHandler<EventArgs> BeforeDragDrop;
		[field: NonSerialized] public event NodeDoubleClickedHandler NodeDoubleClicked;
		#endregion // Events

		#region Public Properties
		[Browsable(false)]
		public virtual bool CanCopy
		{
			get
			{
				return SelectedNodes.Count > 0;
			}
		}
		[Browsable(false)]
		public virtual bool CanCut
		{
			get
			{
				return SelectedNodes.Count > 0;
			}
		}
		[Browsable(false)]
		public virtual bool CanDelete
		{
			get
			{
				return SelectedNodes.Count > 0;
			}
		}
		/// <summary>
		/// An empty selection, or one holding only plain UltraTreeNode items, allows dragging. A
		/// single UltraTreeNodeEx whose CanDrag returns false blocks the whole drag.
		/// </summary>
		[Browsable(false)]
		public virtual bool CanDrag
		{
			get
			{
				UltraTreeNodeEx node;
				// go though all of the nodes and see if any of them disallow the drag
				// if they do we return false
				foreach (UltraTreeNode uNode in SelectedNodes)
				{
					if (null != (node = uNode as UltraTreeNodeEx))
					{
						if (!node.CanDrag())
						{
							return false;
						}
					}
				}

				return true;
			}
		}
		[Browsable(false)]
		public virtual bool CanPaste
		{
			get
			{
				// if were here, we allow pasting.
				return true;
			}
		}
		[Browsable(false)]
		public virtual bool CanRename
		{
			get
			{
				return 1 == SelectedNodes.Count;
			}
		}
		/// <summary>
		/// Turning this on adds the drop-highlight filter to the MultipleDrawFilter set in the
		/// constructor, and turning it off removes it. Assigning the current value again does
		/// nothing.
		/// </summary>
		[Category("Behavior")]
		[DefaultValue(false)]
		public bool DragDropEnabled
		{
			get
			{
				return this.dragDropEnabled;
			}

			set
			{
				if (value != dragDropEnabled)
				{
					this.dragDropEnabled = value;

					if (this.dragDropEnabled)
					{
						AddDrawFilter(this.dropHighLightDrawFilter);
					}
					else
					{
						RemoveDrawFilter(this.dropHighLightDrawFilter);
					}
				}
			}
		}
		[Browsable(false)]
		[DefaultValue(null)]
		[XmlIgnore]
		public ImageGroup ImageGroup
		{
			get
			{
				return this.imageGroup;
			}

			// Changing the group reloads the image set by the current ImageSetName and repaints
			// the control.
			set
			{
				if (value != this.imageGroup)
				{
					this.imageGroup = value;
					LoadImageSet();
					Refresh();
				}
			}
		}
		/// <summary>
		/// The default here must match the literal in its DefaultValue attribute,
		/// ResetImageGroupResourceName and ShouldSerializeImageGroupResourceName. If they differ,
		/// the designer serializes or resets the wrong value.
		/// </summary>
		private string imageGroupResourceName = "ultraTreeExImageGroup.xml";
		[Category("Appearance")]
		[DefaultValue("ultraTreeExImageGroup.xml")]
		public string ImageGroupResourceName
		{
			get
			{
				return this.imageGroupResourceName;
			}

			set
			{
				if (value != imageGroupResourceName)
				{
					imageGroupResourceName = value;
					LoadImageGroupFromResource();
					Refresh();
				}
			}
		}
		[Browsable(true)]
		[DefaultValue(null)]
		[XmlIgnore]
		public ImageSet ImageSet
		{
			get
			{
				return this.imageSet;
			}

			// Unlike the other setters there is no equality check, so assigning the same set still
			// rebinds base.ImageList and repaints. A null set clears the image list.
			set
			{
				this.imageSet = value;
				base.ImageList = (imageSet == null) ? null : imageSet.ImageList;
				Refresh();
			}
		}
		private string imageSetName = "";
		[Category("Appearance")]
		[DefaultValue("")]
		public string ImageSetName
		{
			get
			{
				return this.imageSetName;
			}

			set
			{
				if (value != imageSetName)
				{
					imageSetName = value;
					LoadImageSet();
				}
			}
		}
		public bool IsEditing
		{
			get
			{
				return ((ActiveNode != null) && (ActiveNode.IsEditing));
			}
		}
		[Category("Appearance")]
		[DefaultValue(null)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public OverrideEx OverrideEx
		{
			// The getter creates the object on first read, so after any read
			// ShouldSerializeOverrideEx reports true.
			get
			{
				return this.overrideEx ?? (this.overrideEx = new OverrideEx(this));
			}

			// The previous object is detached by passing null to SetUltraTreeEx before the new one
			// is attached, so only the current object points back at this tree.
			set
			{
				if (value != this.overrideEx)
				{
					if (this.overrideEx != null)
						this.overrideEx.SetUltraTreeEx(null);

					this.overrideEx = value;

					if (this.overrideEx != null)
						this.overrideEx.SetUltraTreeEx(this);
				}
			}
		}
		[Browsable(false)]
		public string TopNodeKey
		{
			get
			{
				if (TopNode == null)
				{
					return string.Empty;
				}
				else
				{
					return TopNode.Key;
				}
			}

			// The setter scrolls only when the visible nodes do not all fit in view. An unknown or
			// empty key leaves TopNode unchanged.
			set
			{
				bool allNodesInView = GetAllVisibleNodesAreInView();
				if (!allNodesInView)
				{
					UltraTreeNode node = GetNodeByKey(value);
					if (node != null)
					{
						TopNode = node;
					}
				}
			}
		}
		#endregion // Public Properties

		#region Private or Protected Properties
		protected bool SelectionChanged { get; set; }
		protected int SelectionRefCount { get; set; }
		private SortType savedSortType = SortType.None;
		private string savedTopNodeKey = string.Empty;
		protected int UpdateRefCount { get; set; }
		#endregion // Private or Protected Properties

		#region Public methods

		public override void BeginUpdate()
		{
			BeginUpdate(false);
		}
		/// <summary>
		/// The count is clamped at zero, so extra EndUpdate calls do nothing. Worked example:
		/// BeginUpdate(true) with Sort set to Ascending saves it, and a nested BeginUpdate(false)
		/// raises the count to 2. The first EndUpdate lowers it to 1 and does nothing else. The
		/// second lowers it to 0, restores Ascending, re-sorts, scrolls back to the saved top node,
		/// raises any deferred AfterSelect, and frees the snapshot.
		/// </summary>
		public override void EndUpdate(bool invalidate)
		{
			UpdateRefCount--;
			if (UpdateRefCount <= 0)
			{
				UpdateRefCount = 0;
				if (restoreSortType)
				{
					Override.Sort = savedSortType;
					RefreshSort();

					TopNodeKey = savedTopNodeKey;
				}
				EndSelection();
				base.EndUpdate(invalidate);
				FreeOffscreenBitmap();
			}
		}

		public override void Refresh()
		{
			// With RefreshNodesOnRefreshResolved set, only the root UltraTreeNodeEx nodes are
			// refreshed directly, and any deeper work is left to each node's own Refresh.
			if (OverrideEx.RefreshNodesOnRefreshResolved)
			{
				foreach (UltraTreeNode node in Nodes)
				{
					UltraTreeNodeEx nodeEx;
					if (null != (nodeEx = node as UltraTreeNodeEx))
					{
						nodeEx.Refresh();
					}
				}
			}

			base.Refresh();
		}
		#endregion // Public methods

		#region Protected Overrides

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		protected override void OnAfterExpand(NodeEventArgs e)
		{
			UltraTreeNodeEx node;
			if (null != (node = e.TreeNode as UltraTreeNodeEx))
			{
				node.OnAfterExpand(e);
			}
			base.OnAfterExpand(e);
		}
		protected override void OnAfterLabelEdit(NodeEventArgs e)
		{
			UltraTreeNodeEx node;
			if (null != (node = e.TreeNode as UltraTreeNodeEx))
			{
				node.OnAfterLabelEdit(e);
			}
			base.OnAfterLabelEdit(e);
		}
		/// <summary>
		/// While a selection batch is open, the event is swallowed and only recorded. EndSelection
		/// later calls this method again with the count at zero, so the event reaches the base
		/// class once.
		/// </summary>
		protected override void OnAfterSelect(SelectEventArgs e)
		{
			if (0 != SelectionRefCount)
			{
				SelectionChanged = true;
				return;
			}
			base.OnAfterSelect(e);
		}
		protected override void OnBeforeExpand(CancelableNodeEventArgs e)
		{
			UltraTreeNodeEx node;
			if (null != (node = e.TreeNode as UltraTreeNodeEx))
			{
				node.OnBeforeExpand(e);
			}
			base.OnBeforeExpand(e);
		}
		protected override void OnBeforeLabelEdit(CancelableNodeEventArgs e)
		{
			UltraTreeNodeEx node;
			if (null != (node = e.TreeNode as UltraTreeNodeEx))
			{
				node.OnBeforeLabelEdit(e);
			}
			base.OnBeforeLabelEdit(e);
		}
		/// <summary>
		/// BeforeDragDrop and AfterDragDrop are always raised as a pair, because the finally raises
		/// AfterDragDrop even when InternalOnDragDrop throws. The exception is then logged and
		/// reported, and the highlight is cleared. base.OnDragDrop runs whether or not drag and
		/// drop is enabled.
		/// </summary>
		protected override void OnDragDrop(DragEventArgs e)
		{
			if (dragDropEnabled)
			{
				try
				{
					OnBeforeDragDrop();
					try
					{
						InternalOnDragDrop(e, dropHighLightDrawFilter);
					}
					finally
					{
						OnAfterDragDrop();
					}
				}
				catch(Exception ex)
				{
					dropHighLightDrawFilter?.ClearDropHighlight();

					Lawg.Error(log, ex);
					MessageBox.Show(this, "An unknown error occurred during the drag-drop operation, please try again.", "Drag/Drop Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
				finally
				{
					dropHighLightDrawFilter?.ClearDropHighlight();
				}
			}

			base.OnDragDrop(e);
		}

		protected override void OnDragLeave(EventArgs e)
		{
			if (dragDropEnabled)
			{
				this.dropHighLightDrawFilter.ClearDropHighlight();
			}

			base.OnDragLeave(e);
		}
		/// <summary>
		/// A drop is offered only if all of these hold: a node is under the pointer, the data
		/// carries a SelectedNodesCollection whose first node belongs to this control,
		/// nodeEx.IsAncestorSelected is false, and nodeEx.CanDrop accepts the current selection. In
		/// every other case the effect is None and the highlight is cleared.
		/// </summary>
		protected override void OnDragOver(DragEventArgs e)
		{
			if (dragDropEnabled)
			{
				bool bClear = true;
                Point pt = PointToClient(new Point(e.X, e.Y));
				UltraTreeNodeEx nodeEx = (UltraTreeNodeEx)this.GetNodeFromPoint(pt);
				// Bit 8 of KeyState is the Ctrl key in WinForms drag events, and holding it asks
				// for a copy.
				bool bCopy = (int)(e.KeyState & 8) == 8;

				if (null != nodeEx)
				{
					if (null != e.Data)
					{
						if (e.Data.GetDataPresent(typeof(SelectedNodesCollection)))
						{
							object selectedNodesObject = e.Data.GetData(typeof(SelectedNodesCollection));

							SelectedNodesCollection selectedNodes = selectedNodesObject as SelectedNodesCollection;
							if ((null != selectedNodes) && (0 != selectedNodes.Count))
							{
								UltraTreeNode firstNode = selectedNodes[0];
								if ((null != firstNode) && (firstNode.Control == this))
								{
									if (!nodeEx.IsAncestorSelected)
									{
										if (nodeEx.CanDrop(this.SelectedNodes, bCopy))
										{
											// we can drop into dest node
											bClear = false;
											this.dropHighLightDrawFilter.SetDropHighlightNode(nodeEx, pt);

											// A copy is chosen only when Ctrl is held and the
											// source allows copying. Otherwise the drop falls back
											// to Move, even with Ctrl held.
											if (bCopy && ((e.AllowedEffect & DragDropEffects.Copy) == DragDropEffects.Copy))
											{
												e.Effect = DragDropEffects.Copy;
											}
											else
											{
												e.Effect = DragDropEffects.Move;
											}
										}
									}
								}
							}
						}
					}
				}

				if (bClear)
				{
					e.Effect = DragDropEffects.None;
					this.dropHighLightDrawFilter.ClearDropHighlight();
				}
			}

			base.OnDragOver(e);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			// A right click makes the node under the pointer active. It replaces the selection
			// only if that node is not already selected, so a multi-selection survives for a
			// context menu.
			if (MouseButtons.Right == e.Button)
			{
				try
				{
					UltraTreeNode node = base.GetNodeFromPoint(e.X, e.Y);
					if (node != null)
					{
						ActiveNode = node;
						if (!node.Selected)
						{
							SelectedNodes.Clear();
							node.Selected = true;
						}
					}
				}
				catch (Exception)
				{
				}
			}
			else if ((MouseButtons.Left == e.Button) && (2 == e.Clicks))
			{
				// double click
				if (!this.IsMouseOverCheckBox())
				{
					UltraTreeNode node = GetNodeFromPoint(e.X, e.Y);

					if (node != null)
					{
						// A node's own OverrideEx decides the action when the node is an
						// UltraTreeNodeEx. Otherwise the tree-level OverrideEx decides.
						NodeDoubleClickActionEx action;

						UltraTreeNodeEx nodeEx;

						if (null != (nodeEx = node as UltraTreeNodeEx))
						{
							action = nodeEx.OverrideEx.NodeDoubleClickActionExResolved;
						}
						else
						{
							action = this.OverrideEx.NodeDoubleClickActionExResolved;
						}

						if (NodeDoubleClickActionEx.FireNodeDoubleClickedEvent == action)
						{
							NodeDoubleClickedEventArgs args = new NodeDoubleClickedEventArgs(node);
							OnNodeDoubleClicked(args);
							// Returning here skips base.OnMouseDown, so the control's default
							// double-click handling does not run for this click.
							return;
						}
					}
				}
			}
			base.OnMouseDown(e);
		}
		protected override void OnPaint(PaintEventArgs pe)
		{
			// While updating, the control shows the snapshot from BeginUpdate, so intermediate
			// changes do not appear on screen. A missing snapshot is recreated on demand.
			if (IsUpdating)
			{
				if (offscreenBitmap == null)
				{
					UpdateOffscreenBitmap();
				}
				pe.Graphics.DrawImage(offscreenBitmap, 0, 0);
			}
			else
			{
				// Once updating ends, the snapshot is released and normal painting resumes.
				FreeOffscreenBitmap();
				base.OnPaint(pe);
			}
		}
		protected override void OnQueryContinueDrag(QueryContinueDragEventArgs e)
		{
			if (dragDropEnabled)
			{
				// Pressing Escape cancels the drag and removes any highlight left on a target
				// node.
				if (e.EscapePressed)
				{
					e.Action = DragAction.Cancel;
					this.dropHighLightDrawFilter.ClearDropHighlight();
				}
			}

			base.OnQueryContinueDrag(e);
		}
		protected override void OnSelectionDragStart()
		{
			if (dragDropEnabled && this.CanDrag)
			{
				EndLabelEdit();

				Control c = this as Control;

				// The SelectedNodes collection itself is the drag data, which is the format that
				// OnDragOver looks for.
				c.DoDragDrop(this.SelectedNodes, DragDropEffects.Copy | DragDropEffects.Move);
			}
			base.OnSelectionDragStart();
		}

		protected override void OnValidateLabelEdit(ValidateLabelEditEventArgs e)
		{
			UltraTreeNodeEx node;
			if (null != (node = e.Node as UltraTreeNodeEx))
			{
				node.OnValidateLabelEdit(e);
			}
			// A node handler that sets Cancel stops the base validation and its event.
			if (!e.Cancel)
			{
				base.OnValidateLabelEdit(e);
			}
		}
		#endregion // Protected Overrides

		#region Public Methods
		public virtual void BeginSelection()
		{
			// A fresh batch resets SelectionChanged, so only changes made inside this batch lead
			// to a deferred event.
			if (SelectionRefCount <= 0)
			{
				SelectionRefCount = 1;
				SelectionChanged = false;
			}
			else
			{
				SelectionRefCount++;
			}
		}
		/// <summary>
		/// base.BeginUpdate is called at every nesting level, but the snapshot, the selection batch
		/// and the sort suspension happen only at the outermost call. When the control is not
		/// updating, a leftover count is reset to 0 first.
		/// </summary>
		public virtual void BeginUpdate(bool disableSort)
		{
			if (!IsUpdating)
			{
				UpdateRefCount = 0;
			}
			UpdateRefCount++;
			base.BeginUpdate();
			if (1 == UpdateRefCount)
			{
				//catch update
				UpdateOffscreenBitmap();
				BeginSelection();

				// The top node key is saved before sorting is turned off, so EndUpdate can scroll
				// back to the same node after re-sorting.
				if (disableSort && (SortType.None != this.Override.Sort))
				{
					restoreSortType = true;
					savedTopNodeKey = TopNodeKey;

					savedSortType = this.Override.Sort;
					this.Override.Sort = SortType.None;
					return;
				}
				restoreSortType = false;
			}
		}
		public virtual void CheckAll()
		{
			foreach (UltraTreeNode treeNode in Nodes)
			{
				if (treeNode is UltraTreeNodeEx treeNodeEx)
					treeNodeEx.CheckAll();
				else
					treeNode.CheckedState = CheckState.Checked;
			}
		}
		/// <summary>
		/// Keys with no matching node are skipped. Only the first node found is scrolled into view,
		/// and no existing checks are cleared.
		/// </summary>
		public virtual void CheckNodes(List<string> keys, bool ensureFirstIsVisible)
		{
			if (keys != null && keys.Count > 0)
			{
				bool firstNodeVisible = false;
				foreach (string key in keys)
				{
					UltraTreeNode node = GetNodeByKey(key);
					if (node != null)
					{
						node.CheckedState = CheckState.Checked;
						if (ensureFirstIsVisible && !firstNodeVisible)
						{
							firstNodeVisible = true;
							node.BringIntoView();
						}
					}
				}
			}
		}
		public virtual void EndSelection()
		{
			SelectionRefCount--;
			if (SelectionRefCount <= 0)
			{
				SelectionRefCount = 0;
				// The deferred event is raised only if a change was recorded during the batch and
				// the window handle exists.
				if (IsHandleCreated && SelectionChanged)
				{
					SelectEventArgs e = new SelectEventArgs(SelectedNodes);
					OnAfterSelect(e);
				}
			}
		}
		/// <summary>
		/// The search is depth-first in pre-order, so a checked parent is returned before any
		/// checked descendant, and earlier siblings are searched before later ones.
		/// </summary>
		public virtual UltraTreeNode FindFirstChecked(TreeNodesCollection nodes)
		{
			UltraTreeNode retVal = null;
			foreach (UltraTreeNode node in nodes)
			{
				if (node != null)
				{
					if (CheckState.Checked == node.CheckedState)
					{
						return node;
					}
					retVal = FindFirstChecked(node.Nodes);
					if (retVal != null)
					{
						return retVal;
					}
				}
			}

			return null;
		}
		/// <summary>
		/// UltraTreeNodeEx roots handle the skip node themselves. A plain root is compared with
		/// skipNode by Key, and a null skipNode unchecks all plain roots.
		/// </summary>
		public virtual void UncheckAll(UltraTreeNode skipNode)
		{
			foreach (UltraTreeNode treeNode in Nodes)
			{
				if (treeNode is UltraTreeNodeEx treeNodeEx)
					treeNodeEx.UncheckAll(skipNode);
				else if (skipNode == null || skipNode.Key != treeNode.Key)
					treeNode.CheckedState = CheckState.Unchecked;
			}
		}
		#endregion // Public Methods

		#region Protected Virtual Methods

		/// <summary>
		/// This does nothing here; the drop work comes from overriding it. The highlight filter is
		/// passed in so an override can read the drop position.
		/// </summary>
		protected virtual void InternalOnDragDrop(DragEventArgs e, UltraTreeDropHighLightDrawFilter dropHighLightDrawFilter)
		{
		}
		protected virtual void LoadImageGroupFromResource()
		{
			if (ImageGroupResourceName.Length > 0)
			{
				try
				{
					// The resource is looked up in the assembly of the runtime type, so a subclass
					// in another assembly reads the resource from its own assembly. On failure the
					// exception is logged and the current ImageGroup is kept.
					ImageGroup = ImageGroup.LoadFromResource(ImageGroupResourceName, this.GetType().Assembly);
				}
				catch (Exception ex)
				{
					Lawg.Error(log, ex);
				}
			}
		}
		protected virtual void LoadImageSet()
		{
			if (ImageGroup != null)
			{
				try
				{
					// With a null ImageGroup nothing happens. On a lookup failure the error is
					// logged and the existing ImageSet is kept.
					ImageSet = ImageGroup.GetImageSet(ImageSetName, this.GetType());
				}
				catch (Exception ex)
				{
					Lawg.Error(log, ex);
				}
			}
		}
		protected virtual void OnAfterDragDrop()
		{
			OnAfterDragDrop(EventArgs.Empty);
		}
		protected virtual void OnAfterDragDrop(EventArgs e)
		{
			AfterDragDrop?.Invoke(this, e);
		}
		protected virtual void OnBeforeDragDrop()
		{
			OnBeforeDragDrop(EventArgs.Empty);
		}
		protected virtual void OnBeforeDragDrop(EventArgs e)
		{
			BeforeDragDrop?.Invoke(this, e);
		}
		protected virtual void OnNodeDoubleClicked(NodeDoubleClickedEventArgs e)
		{
			NodeDoubleClicked?.Invoke(this, e);
		}
		#endregion // Protected Virtual Methods

		#region Private Methods

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		/// <summary>
		/// Highlight changes trigger a repaint only while drag and drop is enabled.
		/// </summary>
		private void dropHighLightDrawFilter_Invalidated(object sender, EventArgs e)
		{
			if (this.dragDropEnabled)
			{
				Invalidate();
			}
		}
		private void dropHighLightDrawFilter_QueryStateAllowedForNode(object sender, UltraTreeDropHighLightDrawFilter.QueryStateAllowedForNodeEventArgs e)
		{
			if (this.dragDropEnabled)
			{
				UltraTreeNodeEx nodeEx = (UltraTreeNodeEx)e.Node;

				nodeEx.OnQueryStateAllowedForNode(this.dropHighLightDrawFilter, e);
			}
		}
		private UltraTreeDropHighLightDrawFilter dropHighLightDrawFilter = new UltraTreeDropHighLightDrawFilter();

		#endregion // Private Methods

		#region Public

		/// <summary>
		/// The filter is added to the MultipleDrawFilter set in the constructor. If that DrawFilter
		/// has been replaced with a different type, this throws.
		/// </summary>
		public void AddDrawFilter(IUIElementDrawFilter filter)
		{
			MultipleDrawFilter mdf = DrawFilter as MultipleDrawFilter;

			if (null == mdf)
			{
				throw new InvalidOperationException("Cannot add multiple filters when DrawFilter is not of type MultipleDrawFilter");
			}

			mdf.Filters.Add(filter);
		}
		public void CollapseAllSelected()
		{
			foreach (UltraTreeNode node in this.SelectedNodes)
			{
				node.CollapseAll();
			}
		}
		public void EndLabelEdit()
		{
			if ((null != this.ActiveNode) && this.ActiveNode.IsEditing)
			{
				this.ActiveNode.EndEdit(false);
			}
		}
		public void ExpandAllSelected()
		{
			this.ExpandAllSelected(ExpandAllType.OnlyNodesWithChildren);
		}
		public void ExpandAllSelected(ExpandAllType expand)
		{
			foreach (UltraTreeNode node in this.SelectedNodes)
			{
				node.ExpandAll(expand);
			}
		}
		public UltraTreeNode FindFirstChecked()
		{
			return this.FindFirstChecked(this.Nodes);
		}
		/// <summary>
		/// AllVisibleNodesAreInView is read from UltraTree by reflection. The result is false if
		/// the property is missing or does not return a bool, which lets the TopNodeKey setter go
		/// ahead and scroll.
		/// </summary>
		public bool GetAllVisibleNodesAreInView()
		{
			PropertyInfo info = typeof(UltraTree).GetProperty("AllVisibleNodesAreInView", BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
			if (null != info)
			{
				object obj = info.GetValue(this, BindingFlags.GetProperty, null, null, null);
				if (obj is bool)
				{
					return (bool)obj;
				}
			}
			return false;
		}
		public int GetHeightOfNodes()
		{
			return this.GetHeightOfNodes(this.Nodes);
		}
		/// <summary>
		/// Heights are summed recursively through expanded children. A node without a UI element
		/// adds a fixed 16 pixels. Example: two root rows 20 pixels high, with the first expanded
		/// over one unrendered child, give 20 + 16 + 20 = 56.
		/// </summary>
		public int GetHeightOfNodes(TreeNodesCollection nodes)
		{
			UIElement element = null;
			int height = 0;
			foreach (UltraTreeNode node in nodes)
			{
				element = node.UIElement;
				if (element == null)
				{
					height += 0x10;
				}
				else
				{
					height += element.Rect.Height;
				}
				if (node.Expanded)
				{
					height += this.GetHeightOfNodes(node.Nodes);
				}
			}

			return height;
		}
		/// <summary>
		/// Only the Y coordinate is compared. The first selected node is tried before the rest. The
		/// walk then goes down the visible nodes from TopNode and stops at the first node without a
		/// UI element, returning null.
		/// </summary>
		public UltraTreeNode GetNearestNodeFromPoint(Point pt)
		{
			UIElement element;
			UltraTreeNode node;
			if (this.SelectedNodes.Count > 0)
			{
				element = this.SelectedNodes[0].UIElement;
				if (((element != null) && (pt.Y >= element.Rect.Top)) && (pt.Y <= element.Rect.Bottom))
				{
					return this.SelectedNodes[0];
				}
			}
			element = null;

			node = this.TopNode;
			while (null != node)
			{
				element = node.UIElement;
				if (element == null)
				{
					break;
				}
				if ((pt.Y >= element.Rect.Top) && (pt.Y <= element.Rect.Bottom))
				{
					return node;
				}

				node = node.NextVisibleNode;
			}
			return null;
		}

		public UltraTreeNode GetNodeUnderCursor()
		{
			Point pt = Cursor.Position;
			pt = PointToClient(pt);

			return GetNodeFromPoint(pt);
		}

		/// <summary>
		/// LastElementEntered may be a child element, so the check also accepts any element whose
		/// ancestor is a check indicator.
		/// </summary>
		public bool IsMouseOverCheckBox()
		{
			UIElement element = this.ControlUIElement.LastElementEntered;

			if (null == element)
			{
				return false;
			}

			if (element is CheckIndicatorUIElement)
			{
				return true;
			}

			if (null != element.GetAncestor(typeof(CheckIndicatorUIElement)))
			{
				return true;
			}

			return false;
		}

		public bool IsMouseOverExpansionIndicator()
		{
			UIElement element = this.ControlUIElement.LastElementEntered;

			if (null == element)
			{
				return false;
			}

			if (element is ExpansionIndicatorUIElement)
			{
				return true;
			}

			if (null != element.GetAncestor(typeof(ExpansionIndicatorUIElement)))
			{
				return true;
			}

			return false;
		}

		public bool IsMouseOverPreNodeArea()
		{
			UIElement element = this.ControlUIElement.LastElementEntered;

			if (null == element)
			{
				return false;
			}

			if (element is PreNodeAreaUIElement)
			{
				return true;
			}

			if (null != element.GetAncestor(typeof(PreNodeAreaUIElement)))
			{
				return true;
			}

			return false;
		}

		public bool IsMouseOverScrollBar()
		{
			UIElement element = this.ControlUIElement.LastElementEntered;

			if (null == element)
			{
				return false;
			}

			if (element is ScrollBarUIElement)
			{
				return true;
			}

			if (null != element.GetAncestor(typeof(ScrollBarUIElement)))
			{
				return true;
			}

			return false;
		}
		public void RemoveDrawFilter(IUIElementDrawFilter filter)
		{
			MultipleDrawFilter mdf = DrawFilter as MultipleDrawFilter;

			if (null == mdf)
			{
				throw new InvalidOperationException("Cannot remove multiple filters when DrawFilter is not of type MultipleDrawFilter");
			}

			mdf.Filters.Remove(filter);
		}
		/// <summary>
		/// Removal goes backwards because each Remove shrinks SelectedNodes. Going forwards would
		/// skip items or run past the end.
		/// </summary>
		public void RemoveSelectedNodes()
		{
			for (int i = SelectedNodes.Count - 1; i >= 0; i--)
			{
				SelectedNodes[i].Remove();
			}
		}

		/// <summary>
		/// The Reset and ShouldSerialize pairs follow the WinForms designer convention for deciding
		/// which property values are written to designer code and how they are restored.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetDragDropEnabled()
		{
			this.DragDropEnabled = false;
		}
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetImageGroup()
		{
			ImageGroup = null;
		}
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetImageGroupResourceName()
		{
			ImageGroupResourceName = "ultraTreeExImageGroup.xml";
		}
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetImageSet()
		{
			ImageSet = null;
		}
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetImageSetName()
		{
			ImageSetName = "";
		}
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetOverrideEx()
		{
			this.overrideEx = null;
		}
		/// <summary>
		/// A null or empty key list leaves the selection untouched. Otherwise the selection is
		/// rebuilt inside one selection batch, so listeners get a single AfterSelect even when
		/// several nodes change. The finally closes the batch even if a lookup throws.
		/// </summary>
		public void SelectNodes(List<string> keys, bool ensureFirstIsVisible, bool activateFirstNode)
		{
			if ((null != keys) && (0 != keys.Count))
			{
				BeginSelection();
				try
				{
					SelectedNodes.Clear();

					bool firstNodeVisible = false;
					foreach (string key in keys)
					{
						UltraTreeNode node = GetNodeByKey(key);

						if (node != null)
						{
							node.Selected = true;
							// Only the first matched node is scrolled into view, and only that
							// node can become active. Without ensureFirstIsVisible,
							// activateFirstNode has no effect.
							if (ensureFirstIsVisible && !firstNodeVisible)
							{
								firstNodeVisible = true;

								node.BringIntoView();
								if (activateFirstNode)
								{
									ActiveNode = node;
								}
							}
						}
					}
				}
				finally
				{
					EndSelection();
				}
			}
		}

		public bool ShouldSerializeDragDropEnabled()
		{
			return this.dragDropEnabled;
		}
		public bool ShouldSerializeImageGroup()
		{
			return null != ImageGroup;
		}
		public bool ShouldSerializeImageGroupResourceName()
		{
			return "ultraTreeExImageGroup.xml" != ImageGroupResourceName;
		}
		public bool ShouldSerializeImageSet()
		{
			return null != ImageSet;
		}
		public bool ShouldSerializeImageSetName()
		{
			return "" != ImageSetName;
		}
		public bool ShouldSerializeOverrideEx()
		{
			return (null != this.overrideEx);
		}
		public void UncheckAll()
		{
			UncheckAll(null);
		}

		#endregion // Public

		#region Internal

		/// <summary>
		/// The snapshot is disposed and the field set to null, so OnPaint knows to recreate it if
		/// another update begins.
		/// </summary>
		protected void FreeOffscreenBitmap()
		{
			if (offscreenBitmap != null)
			{
				offscreenBitmap.Dispose();
				offscreenBitmap = null;
			}
		}
		/// <summary>
		/// Draws the current control into a new bitmap the size of the client area. A zero width or
		/// height is raised to one pixel so the Bitmap constructor does not throw.
		/// </summary>
		protected void UpdateOffscreenBitmap()
		{
			FreeOffscreenBitmap();

			Rectangle rect = ClientRectangle;
			offscreenBitmap = new Bitmap(Math.Max(1, rect.Width), Math.Max(1, rect.Height));
			Graphics g = Graphics.FromImage(offscreenBitmap);
			if (ControlUIElement != null)
			{
				ControlUIElement.Draw(g, rect, !GetStyle(ControlStyles.OptimizedDoubleBuffer), AlphaBlendMode);
			}
			else
			{
				// Without a UI element to draw, the snapshot is filled with the appearance back
				// color.
				g.Clear(Appearance.BackColor);
			}
			g.Dispose();
			g = null;
		}

		#endregion // Internal

		#region Internal Classes / Structs

		/// <summary>
		/// This signature is used by the NodeDoubleClicked event, which is raised from OnMouseDown
		/// when the resolved double-click action asks for it.
		/// </summary>
		public delegate void NodeDoubleClickedHandler(object sender, NodeDoubleClickedEventArgs e);

		#endregion // Internal Classes / Structs
	}
}
