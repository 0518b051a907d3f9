/*
 * Tree node for the object browser that limits dragging and dropping to the part of the tree under
 * a CombineServers item. It also reports errors to the user. A node may be dragged only if it
 * holds a Server or a CombineGroup, and it may receive a drop only if it holds a CombineGroup or
 * CombineServers and sits under a CombineServers ancestor. HandleException moves onto the tree's
 * UI thread and shows the exception in a message box. For any exception other than
 * FailedOperationException, it also puts the nearest ancestor Server into its connect-failed
 * state.
 */
using System;
using System.Windows.Forms;

using Infragistics.Win.UltraWinTree;

using PeltaVik;
using PeltaVik.ObjectBrowser;
using PeltaVik.ObjectBrowser.MsSql;
using PeltaVik.UI.UltraTreeExs;

using Microsoft.SqlServer.Management.Smo;
using Microsoft.SqlServer.MessageBox;

namespace PeltaVik.ObjectBrowser.UI
{
    public class ObjectBrowserTreeNodeEx : PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs.ObjectBaseTreeNodeEx
    {
        public ObjectBrowserTreeNodeEx()
        {
        }
        public override ObjectBase ObjectBase
        {
            get
            {
                return base.ObjectBase;
            }
            set
            {
                // CombineServers and CombineGroup nodes keep the default auto-expand during drag.
                // All other nodes expand on drag hover, but only when their expansion indicator is
                // visible. The override is set before base.ObjectBase is assigned.
                if ((value is CombineServers) || (value is CombineGroup))
                {
                    this.Override.AllowAutoDragExpand = AllowAutoDragExpand.Default;
                }
                else
                {
                    this.Override.AllowAutoDragExpand = AllowAutoDragExpand.ExpandOnDragHoverWhenExpansionIndicatorVisible;
                }
                base.ObjectBase = value;
            }
        }

        public override PeltaVik.UI.UltraTreeExs.OverrideEx OverrideEx
        {
            get
            {
                // RefreshNodesOnRefresh is forced to False on both get and set, so any override
                // read or assigned through this property has that setting turned off.
                PeltaVik.UI.UltraTreeExs.OverrideEx ox = base.OverrideEx;
                if (ox != null)
                {
                    ox.RefreshNodesOnRefresh = PeltaVik.DefaultableBoolean.False;
                }
                return ox;
            }
            set
            {
                if (value != null)
                {
                    value.RefreshNodesOnRefresh = PeltaVik.DefaultableBoolean.False;
                }
                base.OverrideEx = value;
            }
        }

        public bool IsCombineServer
        {
            get
            {
                // Walks up from this node while each parent is an ObjectBrowserTreeNodeEx. The
                // walk stops at the first parent of another type.
                for (ObjectBrowserTreeNodeEx n = this; n != null; n = n.Parent as ObjectBrowserTreeNodeEx)
                {
                    if (n.ObjectBase is CombineServers)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public override bool CanDrag()
        {
            return this.ObjectBase is MsSql.Server || this.ObjectBase is CombineGroup;
        }

        public override bool CanDrop(SelectedNodesCollection selectedNodes, bool copy, bool checkParentNode)
        {
            // Nodes outside the combined-servers subtree never accept a drop.
            if (!IsCombineServer)
            {
                return false;
            }

            if (this.ObjectBase != null)
            {
                // Only the first selected node is checked. A move (not a copy) onto the node that
                // is already its parent is refused.
                if (!copy && selectedNodes.Count > 0 && selectedNodes[0].Parent != null &&
                    this.Key == selectedNodes[0].Parent.Key)
                {
                    return false;
                }
                if (this.ObjectBase is CombineGroup || this.ObjectBase is CombineServers)
                {
                    return true;
                }
            }
            return false;
        }

        public override bool CanMove()
        {
            return this.IsCombineServer;
        }

        public override void RefreshDynamicItems()
        {
            SourceObjectBase sob;
            if ((sob = this.ObjectBase as SourceObjectBase) != null)
            {
                // The second argument is true only when the item is a SourceFolderBase. The item's
                // own refresh runs before the base node refresh.
                sob.Refresh(true, sob is SourceFolderBase, false);
            }
            base.RefreshDynamicItems();
        }
        protected override bool HandleException(Exception ex, string operation)
        {
            UltraTree tree = this.Control;
            // Returns false when there is no live tree with a handle to show the message on.
            if (tree == null || tree.IsDisposed || !tree.IsHandleCreated)
            {
                return false;
            }
            if (tree.InvokeRequired)
            {
                // Runs the handler again on the UI thread, using BeginInvoke followed by
                // EndInvoke. The calling thread blocks until the handler finishes and then
                // receives its result.
                return (bool)tree.EndInvoke(tree.BeginInvoke(new HandleExceptionDelegate(HandleException), ex, operation));
            }
            if (ex != null)
            {
                // A FailedOperationException leaves the server's connection state alone. Any other
                // exception climbs to the nearest Server ancestor, if there is one, and marks it
                // as connect-failed.
                if (!(ex is FailedOperationException))
                {
                    PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs.ObjectBaseTreeNodeEx n = this;
                    while (n != null)
                    {
                        if (n.ObjectBase is MsSql.Server)
                        {
                            break;
                        }
                        n = n.Parent as PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs.ObjectBaseTreeNodeEx;
                    }
                    if (n != null)
                    {
                        MsSql.Server s = n.ObjectBase as MsSql.Server;
                        s.SetConnectFailedState();
                    }
                }
                ExceptionMessageBox ms = new ExceptionMessageBox(ex);
                ms.Caption = "TorvoLio Combine";
                ms.Show(tree);
            }
            // Returns true whenever a usable tree exists, even when ex is null and nothing is
            // shown.
            return true;
        }

    }
}
