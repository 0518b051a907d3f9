/*
 * A container tree used as a drop-down picker. Only nodes whose object is a Container can be
 * selected, and the selection follows the mouse. A left click on a node body, or the Return key,
 * raises SelectedContainerChanged, and Escape raises SelectionCancelled. Setup runs once, from
 * whichever of OnEndInit or OnCreateControl comes first: it turns off editing operations, adds
 * filter types and reloads the tree. Callers read or set SelectedContainer to get or show the
 * chosen Container.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinTree;
using PeltaVik.UI.UltraTreeExs;
using PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs;

namespace PeltaVik.Containers.UI
{
	public class DropDownContainerTreeEx : ContainerTreeEx
    {
        /// <summary>
        /// Set in OnMouseDown and read in OnMouseUp. A release commits only when the press began on
        /// a node's client area, not on an expander or on empty space.
        /// </summary>
        private bool mouseDownOnValidNode;
        private System.ComponentModel.Container components;

        #region Events
        [field: NonSerializedAttribute()]
        public event SelectedContainerChangedHandler SelectedContainerChanged;

        [field: NonSerializedAttribute()]
        public event SelectionCancelledHandler SelectionCancelled;
        #endregion

        #region Properties
		/// <summary>
		/// The getter returns the first selected object as a Container. It returns null when
		/// nothing is selected or when that object is not a Container.
		/// </summary>
		public Container SelectedContainer
        {
            get
            {
                if (this.SelectedObjectBases.Count > 0)
                    return this.SelectedObjectBases[0] as Container;
                return null;
            }
            set
            {
                // The selection is cleared first, so null, or a key with no matching node, leaves
                // nothing selected. A matching node, looked up by the container's key string, is
                // also made the active node.
                this.SelectedNodes.Clear();

                if (null != value)
                {
                    string key = value.Key.ToString();
                    UltraTreeNode node = this.GetNodeByKey(key);
                    if (node != null)
                    {
                        node.Selected = true;
                        this.ActiveNode = node;
                    }
                }
            }
        }
        #endregion

        #region Constructors
        public DropDownContainerTreeEx()
        {
            this.InitializeComponent();
        }
        /// <summary>
        /// Guards Initialize so that OnEndInit and OnCreateControl can both call it while the setup
        /// still runs only once.
        /// </summary>
        private bool initialized = false;
        #endregion

        #region Methods
        protected override void OnCreateControl()
        {
            if (!this.initialized)
                this.Initialize();
            base.OnCreateControl();
        }

        protected override void OnEndInit()
        {
            if (!this.initialized)
                this.Initialize();
            base.OnEndInit();
        }

        protected override void OnBeforeSelect(BeforeSelectEventArgs e)
        {
            base.OnBeforeSelect(e);

            if (e.NewSelections.Count > 0)
            {
                UltraTreeNode node = e.NewSelections[0];
                // Cancel by default. The selection is allowed again only when the first new node
                // is an object node holding a Container, so any other node cannot be selected.
                e.Cancel = true;

                if (node is ObjectBaseTreeNodeEx)
                {
                    ObjectBaseTreeNodeEx objNode = node as ObjectBaseTreeNodeEx;

                    if (objNode.ObjectBase is Container)
                        e.Cancel = false;
                }
            }
        }

        protected override void OnMouseMove(System.Windows.Forms.MouseEventArgs e)
        {
            base.OnMouseMove(e);

            // Hover selection is skipped over the scroll bar. The nearest node to the pointer
            // becomes the single selection, and only when it holds a Container.
            if (!this.IsMouseOverScrollBar())
            {
                UltraTreeNode node = this.GetNearestNodeFromPoint(new Point(e.X, e.Y));

                if (node is ObjectBaseTreeNodeEx)
                {
                    ObjectBaseTreeNodeEx objNode = node as ObjectBaseTreeNodeEx;

                    if (objNode.ObjectBase is Container)
                    {
                        this.SelectedNodes.Clear();
                        node.Selected = true;
                    }
                }
            }
        }

        protected override void OnKeyDown(System.Windows.Forms.KeyEventArgs e)
        {
            base.OnKeyDown(e);

            // Return commits and Escape cancels, and both mark the key as handled. The test
            // compares KeyData exactly, so a key pressed with a modifier does not match.
            if (e.KeyData == Keys.Return)
            {
                OnSelectedContainerChanged();
                e.Handled = true;
                return;
            }
            
            if (e.KeyData == Keys.Escape)
            {
                OnSelectionCancelled();
				e.Handled = true;
                return;
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            this.mouseDownOnValidNode = false;
            if (MouseButtons.Left == e.Button)
            {
                UIElement ele = this.UIElement.ElementFromPoint(new Point(e.X, e.Y));
                // A press counts only when the element under it lies inside a node's client area
                // and is not the expansion indicator, so expanding a branch does not commit a
                // choice.
                if (ele != null && !(ele is ExpansionIndicatorUIElement) && ele.GetAncestor(typeof(NodeClientAreaUIElement)) != null)
                    this.mouseDownOnValidNode = true;
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
			base.OnMouseUp(e);

            // Commits the current selection, which hover has already moved to a Container node.
            if (this.mouseDownOnValidNode == true)
            {
                OnSelectedContainerChanged();
            }
        }

        protected virtual void OnSelectedContainerChanged()
        {
            // Raises the event only when there are subscribers; nothing happens when no handler is
            // attached.
            if (this.SelectedContainerChanged != null)
                this.SelectedContainerChanged(this, System.EventArgs.Empty);
        }

        protected virtual void OnSelectionCancelled()
        {
            if (this.SelectionCancelled != null)
                this.SelectionCancelled(this, System.EventArgs.Empty);
        }

        #endregion

        #region Helper Methods

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        private void Initialize()
        {
            if (!this.initialized)
            {
                this.initialized = true;

                // Turns off the built-in selection type and the copy, cut, delete and paste
                // operations. Selection is set in code by OnMouseMove and by the SelectedContainer
                // setter.
                this.Override.SelectionType = Infragistics.Win.UltraWinTree.SelectType.None;
                this.Override.AllowCopy = Infragistics.Win.DefaultableBoolean.False;
                this.Override.AllowCut = Infragistics.Win.DefaultableBoolean.False;
                this.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
                this.Override.AllowPaste = Infragistics.Win.DefaultableBoolean.False;
                // The filter types are added before Reload so that the reload applies them.
                this.FilterTypes.Add(typeof(MsSqlDatabaseInfo));
                this.FilterTypes.Add(typeof(DynamicContainerReference));
                this.FilterTypes.Add(typeof(DynamicContainerQuery));
                this.Reload();
            }
        }
        #endregion

        #region SelectedContainerChangedHandler
        /// <summary>
        /// Both delegates share the plain sender and EventArgs signature; the events carry
        /// EventArgs.Empty, and callers read SelectedContainer for the result.
        /// </summary>
        public delegate void SelectedContainerChangedHandler(object sender, System.EventArgs e);
        #endregion

        #region SelectionCancelledHandler
        public delegate void SelectionCancelledHandler(object sender, System.EventArgs e);
        #endregion
    }
}
