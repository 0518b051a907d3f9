// Stands in for the UIElement Infragistics gives for a tool (ToolBase.UIElement): the bounds of the tool's ToolStrip
// item, in the client coordinates of the form showing it, with the tool as its context.
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinToolbars
{
	public class ToolUIElement : UIElement
	{
		private readonly ToolBase tool;

		internal ToolUIElement(ToolBase tool, Rectangle rect) : base(null)
		{
			this.tool = tool;
			this.Rect = rect;
			this.Context = tool;
		}

		public ToolBase Tool
		{
			get { return this.tool; }
		}

		public override Control Control
		{
			get { return this.tool.ToolbarsManager?.DockWithinContainer; }
		}
	}
}
