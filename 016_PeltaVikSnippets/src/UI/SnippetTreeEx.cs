/*
 * Provides the tree control that shows snippet stores, folders and snippets, and it builds a
 * SnippetTreeNodeEx for each object. Copy, cut and delete are refused while the top stored object
 * is selected; otherwise the base decides. Nodes sort ascending with a comparer that puts folders
 * before snippets and otherwise orders by label text. OnPropertyChanged restores that comparer
 * when the Override settings change and leave it null.
 */
using System;
using System.ComponentModel;
using PeltaVik.UI;
using PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs;
using Infragistics.Win.UltraWinTree;
using System.Collections;

namespace PeltaVik.Snippets.UI
{
    public class SnippetTreeEx : ObjectBaseTreeEx
    {
        System.ComponentModel.Container components = null;


        #region CanCopy

        [Browsable(false)]
        public override bool CanCopy
        {
            get
            {
                // Refused while the top stored object is selected; in every other case the base
                // answer stands, and the same rule holds for cut and delete below.
                return !StoredObjectBaseSelected && base.CanCopy;
            }
        }
        #endregion

        #region CanCut
        [Browsable(false)]
        public override bool CanCut
        {
            get
            {
                return !StoredObjectBaseSelected && base.CanCut;
            }
        }
        #endregion

        #region CanDelete
        [Browsable(false)]
        public override bool CanDelete
        {
            get
            {
                return !StoredObjectBaseSelected && base.CanDelete;
            }
        }
        #endregion

        public SnippetTreeEx()
        {
            InitializeComponent();

            ImageSetName = "SnippetTreeEx";

            #region Sort Setup

            Override.SortComparer = new SnippetTreeExSortComparer();
            Override.Sort = SortType.Ascending;
            #endregion
        }

        #region CreateTreeNode
        protected override ObjectBaseTreeNodeEx CreateTreeNode( ObjectBase o )
        {
            // Every object gets the same node type whatever o is, so drops and label edits are
            // blocked throughout the tree.
            return new SnippetTreeNodeEx();
        }
        #endregion

        #region OnPropertyChanged
        /// <summary>
        /// Processes the PropertyChanged event associated with this Control.
        /// </summary>
        /// <param name="e">A PropertyChangedEventArgs that contains the event data.</param>
        protected override void OnPropertyChanged( Infragistics.Win.PropertyChangedEventArgs e )
        {
            // When the Override settings change and lose the comparer, it is put back before the
            // base handles the change, so folder-first sorting stays in effect.
            if( PropertyIds.Override == e.ChangeInfo.PropId &&
                null == Override.SortComparer )
            {
                Override.SortComparer = new SnippetTreeExSortComparer();
            }

            base.OnPropertyChanged( e );
        }
        #endregion

        #region InitializeComponent
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion
    }

    public class SnippetTreeExSortComparer : IComparer
    {
        #region Compare
        /// <summary>
        /// Text order is ordinal and so case-sensitive, with uppercase before lowercase, but a
        /// folder sorts before a snippet whatever their text. Example: folder "zeta" next to
        /// snippet "Alpha" gives -1, so the folder comes first. Arguments that are not tree nodes
        /// compare as equal.
        /// </summary>
        public int Compare( object x, object y )
        {
            int i = 0;
            UltraTreeNode node1 = x as UltraTreeNode;
            UltraTreeNode node2 = y as UltraTreeNode;

            if( null != node1 && null != node2 )
            {
                i = string.Compare( node1.Text, node2.Text, StringComparison.Ordinal );

                ObjectBaseTreeNodeEx nodeEx1 = x as ObjectBaseTreeNodeEx;
                ObjectBaseTreeNodeEx nodeEx2 = y as ObjectBaseTreeNodeEx;

                if( null != nodeEx1 && null != nodeEx2 &&
                    null != nodeEx1.ObjectBase && null != nodeEx2.ObjectBase )
                {
                    if( nodeEx1.ObjectBase is SnippetFolder &&
                        nodeEx2.ObjectBase is Snippet )
                    {
                        i = -1;
                    }
                    else if( nodeEx1.ObjectBase is Snippet &&
                        nodeEx2.ObjectBase is SnippetFolder )
                    {
                        i = 1;
                    }
                }
            }

            return i;
        }
        #endregion
    }
}
