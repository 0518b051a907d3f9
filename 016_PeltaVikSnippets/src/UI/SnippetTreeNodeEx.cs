/*
 * Defines the node used for every item in the snippet tree. It refuses all drops and cancels every
 * label edit after the base handler runs, so users cannot rearrange or rename the tree by hand.
 */
using System.Windows.Forms;
using PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs;
using Infragistics.Win.UltraWinTree;


namespace PeltaVik.Snippets.UI
{
    public class SnippetTreeNodeEx : ObjectBaseTreeNodeEx
    {
        #region CanDrop
        public override bool CanDrop( SelectedNodesCollection selectedNodes, bool copy, bool checkParentNode )
        {
            return false;
        }
        #endregion

        #region OnBeforeLabelEdit
        public override void OnBeforeLabelEdit( CancelableNodeEventArgs e )
        {
            base.OnBeforeLabelEdit( e );
            // Cancelling after the base call overrides anything the base set on e.
            e.Cancel = true;
        }
        #endregion
    }
}
