using System;
using Infragistics.Win;
using Infragistics.Win.UltraWinTree;

namespace PeltaVik.UI.UltraTreeExs
{
	/// <summary>
	/// Paints selected node text with the normal Control colors while the tree lacks focus. It
	/// applies only when HideSelection is false.
	/// </summary>
	public class FadeSelectionDrawFilter : IUIElementDrawFilter
	{
		/// <summary>
		/// The tree's event handlers keep a reference to this filter for the tree's lifetime.
		/// </summary>
		public FadeSelectionDrawFilter(UltraTree tree)
		{
			//------------------------------------------------------------------------------
			// Validate parameters
			//------------------------------------------------------------------------------
			if (tree == null)
				throw new System.ArgumentNullException("tree");

			//------------------------------------------------------------------------------
			// Subscribe to the Tree's GotFocus and LostFocus events so that we can
			// invalidate the Tree to cause a redraw when the focus is gained or lost.
			//------------------------------------------------------------------------------
			tree.GotFocus += new System.EventHandler(this.UltraTree_GotFocus);
			tree.LostFocus += new System.EventHandler(this.UltraTree_LostFocus);
		}

		public bool DrawElement(DrawPhase drawPhase, ref UIElementDrawParams drawParams)
		{
			//------------------------------------------------------------------------------
			// Determine whether this is one of the relevant DrawPhases
			//------------------------------------------------------------------------------
			if (drawPhase == DrawPhase.AfterDrawAppearance &&
				// Quick test to check if we're dealing with a NodeTextUIElement
				drawParams.Element is NodeTextUIElement)
			{
				//------------------------------------------------------------------------------
				// Extract our context
				//------------------------------------------------------------------------------
				UltraTreeNode node = drawParams.Element.GetContext(typeof(UltraTreeNode), true) as UltraTreeNode;
				// Check context exists and is as expected
				if (node != null)
				{
					UltraTree tree = node.Control;
					if (tree != null &&
						// Ensure the Node is selected
						node.Selected &&
						// Ensure the Tree doesn't already contain the focus
						!tree.ContainsFocus &&
						// Ensure the Tree hasn't been configured to keep selection appearance when unfocused
						!tree.HideSelection)
					{
						// Force the Tree's Node Text UIElement to be painted the same as non-selected
						drawParams.AppearanceData.BackColor = System.Drawing.SystemColors.Control;
						drawParams.AppearanceData.ForeColor = System.Drawing.SystemColors.ControlText;
					}
				}
			}

			// Returning false lets default drawing continue with the altered colors. Only the
			// appearance is changed here.
			return false;
		}

		public DrawPhase GetPhasesToFilter(ref UIElementDrawParams drawParams)
		{
			// Early out - only interested in NodeTextUIElement
			if (!(drawParams.Element is NodeTextUIElement))
				return 0;

			return DrawPhase.AfterDrawAppearance;
		}

		private void UltraTree_GotFocus(object sender, System.EventArgs e)
		{
			UltraTree tree = sender as UltraTree;

			// A focus change alone does not repaint node text, so the tree is invalidated to add
			// or drop the faded colors. Nothing is done when there is no selection or
			// HideSelection is set.
			if (tree != null &&
				!tree.IsDisposed &&
				!tree.HideSelection &&
				tree.SelectedNodes.Count != 0)
			{
				// Invalidate ourselves to cause the selected Node to be redrawn without
				// the unfocused styling applied
				tree.Invalidate();
			}
		}

		private void UltraTree_LostFocus(object sender, System.EventArgs e)
		{
			UltraTree tree = sender as UltraTree;

			if (tree != null &&
				!tree.IsDisposed &&
				!tree.HideSelection &&
				tree.SelectedNodes.Count != 0)
			{
				// Invalidate ourselves to cause the selected Node to be redrawn with
				// the unfocused styling applied
				tree.Invalidate();
			}
		}
	}
}
