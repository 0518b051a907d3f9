/*
 * Event data for drag-and-drop on an object tree, built from either selected tree nodes or an
 * object collection; the property not supplied by the chosen constructor stays null. DropItem and
 * PrepareForDragDrop are fixed at construction. OK, RefreshOnly and DragDropEffect are settable so
 * that handlers can report back.
 */
using System;
using System.Windows.Forms;

using Infragistics.Win.UltraWinTree;

namespace PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs
{
    public class ObjectBaseTreeExDragDropEventArgs : EventArgs
    {
        #region -- Public Fields --
        public bool OK { get; set; }

        public SelectedNodesCollection SelectedNodes { get; }

        public ObjectBaseCollection ObjectBases { get; }

        public ObjectBase DropItem { get; }

        public bool PrepareForDragDrop { get; }

        public bool RefreshOnly { get; set; }

        public DragDropEffects DragDropEffect { get; set; }
        #endregion

        #region -- CTORs --

        public ObjectBaseTreeExDragDropEventArgs(SelectedNodesCollection selectedNodes, ObjectBase dropItem, bool prepareForDragDrop)
        {
            SelectedNodes = selectedNodes;
            DropItem = dropItem;
            PrepareForDragDrop = prepareForDragDrop;
        }

        public ObjectBaseTreeExDragDropEventArgs(ObjectBaseCollection objectBaseCollection, ObjectBase dropItem, bool prepareForDragDrop)
        {
            ObjectBases = objectBaseCollection;
            DropItem = dropItem;
            PrepareForDragDrop = prepareForDragDrop;
        }
        #endregion
    }
}
