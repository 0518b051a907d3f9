/*
 * Tree node bound to an ObjectBase. It mirrors the object's display name, state and key; it turns
 * label edits into validated renames; it decides where dragged nodes may drop; and it loads child
 * items on a thread-pool thread on first expand. Setting ObjectBase moves the event subscriptions
 * to the new object, and removal from a collection unbinds the whole subtree. Object events and
 * load progress can arrive off the UI thread, so those handlers re-invoke themselves on the tree
 * control before touching the node. Label editing passes through OnBeforeLabelEdit,
 * OnValidateLabelEdit and OnAfterLabelEdit, and ShouldStartLabelEdit carries a retry request
 * between them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

using Infragistics.Shared;
using Infragistics.Win.UltraWinTree;

using PeltaVik.Diagnostics;
using PeltaVik.Packages;
using PeltaVik.UI;

using log4net;

namespace PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs
{
	public class ObjectBaseTreeNodeEx : UltraTreeNodeEx
	{
		#region -- Fields --
		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
		/// <summary>
		/// Normally true; cleared only while EndLoadDynamicItems expands the node itself.
		/// </summary>
		private bool loadDynamicItemsOnExpand = true;
		#endregion

		#region -- Delegates --
		protected delegate bool HandleExceptionDelegate(Exception ex, string operation);
	    private delegate void objectBase_DisplayNameChangedDelegate(object sender, EventArgs e);
	    private delegate void objectBase_StateChangedDelegate(object sender, EventArgs e);
	    private delegate void StartLabelEditDelegate();
	    private delegate void objectBase_BeforeNameChangedDelegate(object sender, BeforeNameChangedEventArgs e);
	    private delegate void BeginLoadDynamicItemsDelegate();
	    private delegate void EndLoadDynamicItemsDelegate();
	    #endregion

	    #region -- Protected Fields --
		protected ObjectBase objectBase;
		#endregion

		#region -- Public Properties --
		/// <summary>
		/// Assigning the same object does nothing. Otherwise handlers come off the old object
		/// before going onto the new one, so a replaced object no longer refreshes this node. Null
		/// unbinds but leaves Key as it was.
		/// </summary>
		public virtual ObjectBase ObjectBase
		{
			get { return this.objectBase; }
			set
			{
				if(value != this.objectBase)
				{
					if(null != this.objectBase)
					{
						this.objectBase.BeforeNameChanged -= new ObjectBase.BeforeNameChangedHandler(objectBase_BeforeNameChanged);
						this.objectBase.DisplayNameChanged -= new ObjectBase.DisplayNameChangedHandler(objectBase_DisplayNameChanged);
						this.objectBase.StateChanged -= new ObjectBase.StateChangedHandler(objectBase_StateChanged);
					}

					this.objectBase = value;

					if(null != this.objectBase)
					{
						this.Key = this.objectBase.Key.ToString();

						this.objectBase.BeforeNameChanged += new ObjectBase.BeforeNameChangedHandler(objectBase_BeforeNameChanged);
						this.objectBase.DisplayNameChanged += new ObjectBase.DisplayNameChangedHandler(objectBase_DisplayNameChanged);
						this.objectBase.StateChanged += new ObjectBase.StateChangedHandler(this.objectBase_StateChanged);

						// An unloaded lazy object gets a collapsed node with a forced expansion
						// indicator, so the user can still expand it and reach OnBeforeExpand.
						if(this.ContainsDynamicNodes && !this.objectBase.DynamicItemsLoaded)
						{
							this.Expanded = false; // Must do this explicitly because exceptions will cause this not to occur
							this.Override.ShowExpansionIndicator = ShowExpansionIndicator.Always; // Must do this explicitly because exceptions will cause this not to occur
						}
					}

					this.Refresh();
				}
			}
		}

		public bool ShouldStartLabelEdit { get; set; }

		/// <summary>
		/// True when no object is bound. Even an object with dynamic items yields false inside an
		/// ObjectBaseTreeEx that forbids checkable items from having descendants, when this node's
		/// style is other than Default or Standard.
		/// </summary>
		protected bool ContainsDynamicNodes
		{
			get
			{
				var returnValue = true;
				if(null != this.ObjectBase)
				{
					returnValue = this.ObjectBase.ContainsDynamicItems;
				}

				if(returnValue)
				{
					if(this.ControlEx is ObjectBaseTreeEx objectBaseTree)
					{
						if(!objectBaseTree.CheckableAllowCheckableItemsToHaveDescendents && NodeStyle.Default != this.Override.NodeStyle && NodeStyle.Standard != this.Override.NodeStyle)
						{
							returnValue = false;
						}
					}
				}

				return returnValue;
			}
		}
		#endregion

		#region -- Public Methods --
		/// <summary>
		/// Accepts the drop when every selected node holds an object whose type is among this
		/// object's valid child types. Unless this object allows duplicates, none of those objects
		/// may duplicate one of its items. A null child-type list accepts everything. Failing that,
		/// with checkParentNode set, the parent is asked with checkParentNode false, so the climb
		/// stops after one level. An unbound node always refuses.
		/// </summary>
		public override bool CanDrop(SelectedNodesCollection selectedNodes, bool copy, bool checkParentNode)
		{
			if(null != this.ObjectBase)
			{
				var destinationType = this.ObjectBase.GetValidChildTypes();
				var onlyDestinationIsValid = false;
				if(null != destinationType)
				{
					foreach(ObjectBaseTreeNodeEx node in selectedNodes)
					{
						if(null != node.ObjectBase)
						{
							if(!TypeEx.IsAnyOf(node.ObjectBase.GetType(), destinationType))
							{
								onlyDestinationIsValid = true;
							}
							else if(
								null != this.ObjectBase && !this.ObjectBase.AllowDuplicateItems &&
								this.ObjectBase.Items.Cast<ObjectBase>().Any(item => node.ObjectBase.IsDuplicateItem(item)))
							{
								onlyDestinationIsValid = true;
							}
						}
						else
						{
							onlyDestinationIsValid = true;
						}

						if(onlyDestinationIsValid) break; // Save some time
					}
				}

				if(!onlyDestinationIsValid)
				{
					return true;
				}

				if(checkParentNode)
				{
					if(this.Parent is ObjectBaseTreeNodeEx parentNode && parentNode.CanDrop(selectedNodes, copy, false))
					{
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// A retry request from OnValidateLabelEdit reopens the editor through a posted
		/// StartLabelEdit call. That pass skips both the rename and the base handler.
		/// </summary>
		public override void OnAfterLabelEdit(NodeEventArgs e)
		{
			if(!this.IsInView)
			{
				this.BringIntoView();
			}

			if(this.ShouldStartLabelEdit)
			{
				this.ShouldStartLabelEdit = false;
				this.Control?.BeginInvoke(new StartLabelEditDelegate(this.StartLabelEdit));
				return;
			}

			try
			{
				if(null != this.ObjectBase)
				{
					// The setter may throw; the error is reported, and the text below is reset
					// from the display name either way, so a rejected name does not stay on
					// screen.
					this.ObjectBase.Name = this.Text;
				}
			}
			catch(Exception ex)
			{
				this.HandleException(ex, "renaming items");
			}

			// Use db name
			if(null != this.ObjectBase)
			{
				this.Text = this.ObjectBase.DisplayName;
			}
			
			base.OnAfterLabelEdit(e);
		}

	    public override void OnBeforeExpand(CancelableNodeEventArgs e)
		{
			base.OnBeforeExpand(e);

			// The expansion is cancelled and loading moves to the thread pool; EndLoadDynamicItems
			// expands the node afterwards. The DynamicItemsLoading check stops a second expand
			// attempt from queueing another load.
			if(this.loadDynamicItemsOnExpand && this.ContainsDynamicNodes && null != this.ObjectBase && !this.ObjectBase.DynamicItemsLoaded && !this.ObjectBase.DynamicItemsLoading)
			{
				e.Cancel = true;
				ThreadPool.QueueUserWorkItem(this.LoadDynamicItems, this.ObjectBase);
			}
		}

	    public override void OnBeforeLabelEdit(CancelableNodeEventArgs e)
		{
			// Objects that forbid renaming cancel before the base handler runs. When editing
			// proceeds, the label shows the bare name so that only the name is edited.
			if(null != this.ObjectBase && !this.ObjectBase.AllowRename)
			{
				e.Cancel = true;
			}

			base.OnBeforeLabelEdit(e);

			if(null != this.ObjectBase && !e.Cancel)
			{
				//Clears description text from list
				this.Text = this.ObjectBase.Name;
			}
		}

		/// <summary>
		/// Selected nodes allow only Above/Below, since the selection is what CanDrop treats as the
		/// dragged set. Other nodes gain On when this node accepts the drop and Above/Below when
		/// the parent does. EdgeSensitivity is then set from the result. For a 21-pixel node: 10
		/// for Above/Below alone, 7 for all three or for none, and -25 for On alone. Any error is
		/// logged and the highlight cleared.
		/// </summary>
		public override void OnQueryStateAllowedForNode(UltraTreeDropHighLightDrawFilter dropHighLightDrawFilter, UltraTreeDropHighLightDrawFilter.QueryStateAllowedForNodeEventArgs e)
		{
			if(this.Control == null) return;

			try
			{
				var selectedNodes = this.Control.SelectedNodes;
				if(e.Node.Selected)
				{
					e.StatesAllowed = UltraTreeDropLinePosition.AboveNode | UltraTreeDropLinePosition.BelowNode;
					dropHighLightDrawFilter.EdgeSensitivity = e.Node.Bounds.Height / 2;
				}
				else
				{
					e.StatesAllowed = UltraTreeDropLinePosition.None;
					if(null != this.ObjectBase)
					{
						if(this.CanDrop(selectedNodes, false, false))
						{
							e.StatesAllowed |= UltraTreeDropLinePosition.OnNode;
						}

						if(this.Parent is ObjectBaseTreeNodeEx parentNode && parentNode.CanDrop(selectedNodes, false, false))
						{
							e.StatesAllowed |= UltraTreeDropLinePosition.AboveNode | UltraTreeDropLinePosition.BelowNode;
						}

						if(UltraTreeDropLinePosition.OnNode == e.StatesAllowed)
						{
							dropHighLightDrawFilter.EdgeSensitivity = -25;
						}
						else if((UltraTreeDropLinePosition.AboveNode | UltraTreeDropLinePosition.BelowNode) == e.StatesAllowed)
						{
							dropHighLightDrawFilter.EdgeSensitivity = e.Node.Bounds.Height / 2;
						}
						else
						{
							dropHighLightDrawFilter.EdgeSensitivity = e.Node.Bounds.Height / 3;
						}
					}
				}
			}
			catch(Exception ex)
			{
				Lawg.Error(log, ex);
				dropHighLightDrawFilter.ClearDropHighlight();
			}
		}

		/// <summary>
		/// Only a changed name is validated. An invalid name always cancels the edit. Choosing OK
		/// instead of Cancel in the message box also sets ShouldStartLabelEdit, so OnAfterLabelEdit
		/// reopens the editor for another try.
		/// </summary>
		public override void OnValidateLabelEdit(ValidateLabelEditEventArgs e)
		{
			this.ShouldStartLabelEdit = false;

			if(null != this.ObjectBase && e.LabelEditText != this.ObjectBase.Name)
			{
				var validateResult = this.ObjectBase.ValidateName(e.LabelEditText);
				if(ValidateResult.Valid != validateResult)
				{
					var dialogResult = this.ShowValidateResultMessageBox(validateResult, MessageBoxButtons.OKCancel);
					if(DialogResult.Cancel == dialogResult)
					{
						e.Cancel = true;
					}
					else
					{
						e.Cancel = true; // Too bad we still have to do this.
						this.ShouldStartLabelEdit = true;
					}
				}
			}

			base.OnValidateLabelEdit(e);
		}

		/// <summary>
		/// The node text is taken from the object before the base refresh runs.
		/// </summary>
		public override void Refresh(bool expanded)
		{
			this.RefreshFromObjectBase();
			base.Refresh(expanded);
		}
		#endregion

		#region -- Protected Methods --
		protected override Type GetImageSetType()
		{
			if(null != this.ObjectBase)
			{
				return this.ObjectBase.GetType();
			}

			return base.GetImageSetType();
		}

		/// <summary>
		/// Static objects are cloned into the copy; dynamic ones are not bound, so the copy's
		/// ObjectBase is left as it was. Child nodes left without an object are then removed.
		/// </summary>
		protected override void InitializeFrom(UltraTreeNode source, bool deep)
		{
			base.InitializeFrom(source, deep);
			var objectBaseTreeNodeExSource = (ObjectBaseTreeNodeEx)source;
			if(null != objectBaseTreeNodeExSource.ObjectBase)
			{
				if(!objectBaseTreeNodeExSource.ObjectBase.IsDynamicItem)
				{
					this.ObjectBase = objectBaseTreeNodeExSource.ObjectBase.Clone(false, false) as ObjectBase;
				}

				if(objectBaseTreeNodeExSource.ObjectBase.ContainsDynamicItems)
				{
					this.Expanded = false;
				}
			}

			for(var index = this.Nodes.Count - 1; index >= 0; --index) // Iterate backwards because nodes may be removed
			{
				if(this.Nodes[index] is ObjectBaseTreeNodeEx objectBaseTreeNodeExChild)
				{
					if(null == objectBaseTreeNodeExChild.ObjectBase)
					{
						objectBaseTreeNodeExChild.Remove();
					}
				}
			}
		}

		/// <summary>
		/// Unbinding this node and all descendants detaches their object handlers, so removed nodes
		/// stop refreshing.
		/// </summary>
		protected override void OnRemovedFromCollection(KeyedSubObjectsCollectionBase primaryCollection)
		{
			this.ResetObjectBase(true);
			base.OnRemovedFromCollection(primaryCollection);
		}

		protected override string GetImageSetState()
		{
			if(null != this.ObjectBase)
			{
				return this.ObjectBase.State;
			}

			return base.GetImageSetState();
		}

		/// <summary>
		/// Collapses the node, drops the object's dynamic items, reloads through the tree, and
		/// re-expands the node if it was expanded. The re-expand goes through OnBeforeExpand, which
		/// can queue a fresh background load.
		/// </summary>
		public virtual void RefreshDynamicItems()
		{
			if(this.ContainsDynamicNodes)
			{
				var expanded = this.Expanded;
				this.Expanded = false; // Otherwise dynamic nodes will not be removed
				this.Override.ShowExpansionIndicator = ShowExpansionIndicator.Always; // Because we can now have right-clicked on unreadable objects (like encrypted procs)
				if(null != this.ObjectBase)
				{
					this.ObjectBase.RemoveDynamicItems();
				}

				if(this.ControlEx is ObjectBaseTreeEx objectBaseTree)
				{
					objectBaseTree.Reload(this);
				}

				if(expanded)
				{
					this.Expanded = true;
				}
			}
		}

		/// <summary>
		/// Picks a message: a generic text for a null exception, "An error occurred while loading
		/// items." for operation "loading items", or a plain one for an empty operation. Always
		/// returns true.
		/// </summary>
		protected virtual bool HandleException(Exception ex, string operation)
		{
			Lawg.StdExceptionProcessing((null == ex) ? "An unknown error occurred. If this problem persists, please contact Fabrikam." : (operation.Length > 0 ? string.Format("An error occurred while {0}.", operation) : "An error occurred."), this.Control, log, ex);
			return true;
		}

		/// <summary>
		/// Runs on a thread-pool thread, with the object passed as state. EndLoadDynamicItems sits
		/// in finally, so the suffix is removed and the node expanded even when loading failed and
		/// was reported.
		/// </summary>
		protected virtual void LoadDynamicItems(object state)
		{
			this.BeginLoadDynamicItems();

			try
			{
				if(state is ObjectBase ob)
				{
					try
					{
						ob.LoadDynamicItems();
					}
					catch(Exception ex)
					{
						this.HandleException(ex, "loading items");
					}
				}
			}
			finally
			{
				this.EndLoadDynamicItems();
			}
		}
		#endregion

		#region -- Public Methods --
		/// <summary>
		/// Skipped while the label is being edited, so typing is not overwritten. Also skipped
		/// during loading, so the " (expanding...)" suffix survives.
		/// </summary>
		public void RefreshFromObjectBase()
		{
			if(!this.IsEditing)
			{
				if(null != this.ObjectBase)
				{
					if(!this.ObjectBase.DynamicItemsLoading)
					{
						// Use db name
						this.Text = this.ObjectBase.DisplayName;
					}
				}
			}
		}

		/// <summary>
		/// For a package, returns the package file name when the node key equals the package key,
		/// and the tree path otherwise. Folders and scripts return their own FullPath. Any other
		/// node, including an unbound one, returns its label text. bIsFolder comes back true only
		/// for packages and folders.
		/// </summary>
		public string GetFullPathOfCurrentNode(ref bool bIsFolder)
		{
			bIsFolder = false;

			if(this.ObjectBase is Package package)
			{
				bIsFolder = true;

				if (string.CompareOrdinal(this.Key, package.Key.ToString()) == 0)
				{
					return package.PackageFileName;
				}
				return this.FullPath;
			}
			
			if(this.ObjectBase is PackableFolder packableFolder)
			{
				bIsFolder = true;
				return packableFolder.FullPath;
			}

			if(this.ObjectBase is PackableSqlScript pss)
			{
				bIsFolder = false;
				return pss.FullPath;
			}

			return this.Text;
		}

		public string GetFullPathOfCurrentNode()
		{
			var bIsFolder = false;
			return this.GetFullPathOfCurrentNode(ref bIsFolder);
		}

		protected bool HandleException(Exception ex)
		{
			return this.HandleException(ex, string.Empty);
		}

		/// <summary>
		/// Wrapping the work in BeginUpdate/EndUpdate lets the many per-node refreshes repaint
		/// once; the finally ends the update even if a child throws.
		/// </summary>
		protected void ResetObjectBase(bool includeDescendents)
		{
			var control = this.Control;
			control?.BeginUpdate();
			try
			{
				this.ObjectBase = null;
				if(includeDescendents)
				{
					foreach(ObjectBaseTreeNodeEx child in this.Nodes)
					{
						child.ResetObjectBase(true);
					}
				}
			}
			finally
			{
				control?.EndUpdate();
			}
		}

		protected DialogResult ShowValidateResultMessageBox(ValidateResult validateResult, MessageBoxButtons mbb)
		{
			return this.ShowValidateResultMessageBox(validateResult, mbb, null, null);
		}

		/// <summary>
		/// Shows a box only when an object is bound and the result is not Valid; otherwise it
		/// returns OK without showing anything. An empty type or name falls back to the object's
		/// type description or name.
		/// </summary>
		protected DialogResult ShowValidateResultMessageBox(ValidateResult validateResult, MessageBoxButtons mbb, string typeStr, string nameStr)
		{
			if(null != this.ObjectBase)
			{
				if (ValidateResult.Valid != validateResult)
				{
					if (string.IsNullOrEmpty(typeStr))
					{
						typeStr = TypeEx.GetDescription(this.ObjectBase.GetType());
					}

					if (string.IsNullOrEmpty(nameStr))
					{
						nameStr = this.ObjectBase.Name;
					}

					var messageString = $"Cannot rename {nameStr}: {EnumEx.GetDescription(validateResult, null)}";
					return MessageBox.Show(this.ControlEx, messageString, "Fabrikam Combine", mbb, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
				}
			}

			return DialogResult.OK;
		}
		#endregion

		#region -- Private Methods --
		/// <summary>
		/// Called from the worker thread, it re-invokes itself on the UI thread and waits on
		/// EndInvoke, so the suffix is on the label before loading starts.
		/// </summary>
		private void BeginLoadDynamicItems()
		{
			var control = this.Control;
			if(control == null)return;

			if(control.InvokeRequired)
			{
				var result = control.BeginInvoke(new BeginLoadDynamicItemsDelegate(this.BeginLoadDynamicItems));
				control.EndInvoke(result);
			}
			else
			{
				this.Text += " (expanding...)";
			}
		}

		/// <summary>
		/// Also waits for the UI thread. An InvalidOperationException from BeginInvoke, thrown for
		/// example when the control has no handle, is swallowed.
		/// </summary>
		private void EndLoadDynamicItems()
		{
			var control = this.ControlEx;
			if(control == null) return;
			
			if(control.InvokeRequired)
			{
				try
				{
					var result = control.BeginInvoke(new EndLoadDynamicItemsDelegate(this.EndLoadDynamicItems));
					control.EndInvoke(result);
				}
				catch(InvalidOperationException)
				{
				}
			}
			else
			{
				using(new WaitCursor())
				{
					control.BeginUpdate(true);
					try
					{
						try
						{
							// Expanding below must not queue another load from OnBeforeExpand; the
							// finally restores the flag.
							this.loadDynamicItemsOnExpand = false;

							// Use db name
							var index = this.Text.IndexOf(" (expanding...)");
							if(-1 != index)
							{
								this.Text = this.Text.Remove(index);
							}

							if(control is ObjectBaseTreeEx objectBaseTree)
							{
								objectBaseTree.Reload(this);
							}
							this.Expanded = true;
							this.Override.ShowExpansionIndicator = ShowExpansionIndicator.Default; // Shouldn't be showing the indicator unless the users does a refresh after having deleted all the children objects

							// Show children
							if(this.Selected)
							{
								// Deselecting and reselecting raises selection again, so anything
								// tied to the selection picks up the loaded children.
								this.Selected = false;
								this.Selected = true;
							}
						}
						finally
						{
							this.loadDynamicItemsOnExpand = true;
						}
					}
					finally
					{
						control.EndUpdate();
					}
				}
			}
		}

		/// <summary>
		/// Raised before a rename. An invalid result shows the message and cancels the rename. Off
		/// the UI thread, EndInvoke waits, so e.Cancel is set before the raiser reads it.
		/// </summary>
		private void objectBase_BeforeNameChanged(object sender, BeforeNameChangedEventArgs e)
		{
			if(this.Control.InvokeRequired)
			{
				// Do this so that it doesn't appear like the message box came from the name change thread
				this.Control.EndInvoke(this.Control.BeginInvoke(new objectBase_BeforeNameChangedDelegate(this.objectBase_BeforeNameChanged), new object[] { sender, e }));
			}
			else
			{
				if(ValidateResult.Valid != e.ValidateResult)
				{
					this.ShowValidateResultMessageBox(e.ValidateResult, MessageBoxButtons.OK);
					e.Cancel = true;
				}
			}
		}

		/// <summary>
		/// Both this and the state handler only refresh the node. Off the UI thread the call is
		/// posted without waiting, and a node with no control ignores the event.
		/// </summary>
		private void objectBase_DisplayNameChanged(object sender, EventArgs e)
		{
			if(this.Control == null) return;

			if(this.Control.InvokeRequired)
			{
				this.Control.BeginInvoke(new objectBase_DisplayNameChangedDelegate(this.objectBase_DisplayNameChanged), new object[] { sender, e });
			}
			else
			{
				this.Refresh();
			}
		}

		private void objectBase_StateChanged(object sender, EventArgs e)
		{
			if(this.Control == null) return;

			if(this.Control.InvokeRequired)
			{
				this.Control.BeginInvoke(new objectBase_StateChangedDelegate(this.objectBase_StateChanged), new object[] { sender, e });
			}
			else
			{
				this.Refresh();
			}
		}

		/// <summary>
		/// Runs later through BeginInvoke, so the editor reopens only if the node is still active
		/// by then.
		/// </summary>
		private void StartLabelEdit()
		{
			if(this.IsActive)
			{
				this.BeginEdit();
			}
		}
		#endregion
	}
}
